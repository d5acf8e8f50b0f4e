// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Globalization;

namespace ILOG.J2CsMapping.Util.Culture
{
	/// <summary>
	/// Java's Locale constants.
	/// </summary>
	public static class CultureInfoHelper
	{
		/// <summary>Locale.US.</summary>
		public static CultureInfo US
		{
			get { return CultureInfo.GetCultureInfo("en-US"); }
		}
	}
}
