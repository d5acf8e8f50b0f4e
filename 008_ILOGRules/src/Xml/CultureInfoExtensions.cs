using System;
using System.Globalization;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// The culture names that rule files carry, in the form "en_US".
	/// </summary>
	public static class CultureInfoExtensions
	{
		/// <summary>
		/// "en_US" for en-US; the language alone for a neutral culture.
		/// </summary>
		public static string BrlName(this CultureInfo culture)
		{
			return culture.Name.Replace('-', '_');
		}

		/// <summary>
		/// The culture of a name such as "en_US" or "en-US"; null if it is empty or unknown.
		/// </summary>
		public static CultureInfo FromBrlName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			try
			{
				return CultureInfo.GetCultureInfo(name.Trim().Replace('_', '-'));
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
