using System;
using System.Collections.Generic;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The localized strings of the framework: each owner registers a resource provider, and a
	/// string is looked up in every registered provider.
	/// </summary>
	public static class Vs
	{
		/// <summary>
		/// Gives the localized text for a resource key, or null when it has none.
		/// </summary>
		public interface IResourceProvider
		{
			string GetResourceString(string resID);
		}

		private static readonly Dictionary<object, IResourceProvider> providers = new Dictionary<object, IResourceProvider>();

		public static void RegisterResourceProvider(object owner, IResourceProvider provider)
		{
			lock (providers)
			{
				providers[owner] = provider;
			}
		}

		public static void UnregisterResourceProvider(object owner)
		{
			lock (providers)
			{
				providers.Remove(owner);
			}
		}

		/// <summary>
		/// The text of a resource key from the registered providers; the key itself when none knows it.
		/// </summary>
		public static string GetResourceString(string resID)
		{
			lock (providers)
			{
				foreach (IResourceProvider provider in providers.Values)
				{
					string text = provider.GetResourceString(resID);
					if (text != null)
					{
						return text;
					}
				}
			}
			return resID;
		}
	}
}
