using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// Reads the strings of an embedded resource table and formats them with arguments.
	/// A missing name gives null.
	/// </summary>
	public class ResourceProvider
	{
		private readonly ResourceManager _resourceManager;

		public ResourceProvider(string baseName, Assembly assembly)
		{
			_resourceManager = new ResourceManager(baseName, assembly);
		}

		public string GetString(string name, params object[] args)
		{
			return GetString(CultureInfo.CurrentUICulture, name, args);
		}

		public string GetString(CultureInfo culture, string name, params object[] args)
		{
			string text;
			try
			{
				text = _resourceManager.GetString(name, culture);
			}
			catch (MissingManifestResourceException)
			{
				text = null;
			}
			if (text == null || args == null || args.Length == 0)
			{
				return text;
			}
			return string.Format(culture, text, args);
		}

		/// <summary>
		/// A resource of any type (an image...); null when missing.
		/// </summary>
		public object GetObject(string name, CultureInfo culture)
		{
			try
			{
				return _resourceManager.GetObject(name, culture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
