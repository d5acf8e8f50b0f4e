// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Globalization;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// The number format that Java's Double.parseDouble and friends use: culture-independent.
	/// </summary>
	public static class NumberFormatProvider
	{
		public static NumberFormatInfo NumberFormat
		{
			get { return NumberFormatInfo.InvariantInfo; }
		}
	}
}
