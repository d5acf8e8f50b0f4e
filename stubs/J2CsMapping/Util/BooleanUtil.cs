// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Java Boolean helpers.
	/// </summary>
	public static class BooleanUtil
	{
		/// <summary>Boolean.valueOf(String): true only for "true", in any case.</summary>
		public static bool ValueOf(string text)
		{
			return string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
