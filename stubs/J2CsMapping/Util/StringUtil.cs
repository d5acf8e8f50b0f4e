// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Java String helpers.
	/// </summary>
	public static class StringUtil
	{
		/// <summary>new String(char[]).</summary>
		public static string NewString(char[] chars)
		{
			return new string(chars);
		}

		/// <summary>String.indexOf(str, fromIndex): -1 when not found, a start past the end finds nothing.</summary>
		public static int IndexOf(string text, string value, int fromIndex)
		{
			if (fromIndex < 0)
				fromIndex = 0;
			if (fromIndex > text.Length)
				return value.Length == 0 ? text.Length : -1;
			return text.IndexOf(value, fromIndex, System.StringComparison.Ordinal);
		}
	}
}
