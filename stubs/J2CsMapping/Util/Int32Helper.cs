// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Java Integer helpers.
	/// </summary>
	public static class Int32Helper
	{
		/// <summary>
		/// Integer.decode: an optional sign, then "0x", "0X" or "#" for hexadecimal, a leading "0"
		/// for octal, else decimal. Throws FormatException on bad text.
		/// </summary>
		public static int Decode(string text)
		{
			if (text == null || text.Length == 0)
				throw new FormatException("Zero length string");
			int index = 0;
			bool negative = false;
			if (text[0] == '-' || text[0] == '+')
			{
				negative = text[0] == '-';
				index++;
			}
			int radix = 10;
			if (string.CompareOrdinal(text, index, "0x", 0, 2) == 0 || string.CompareOrdinal(text, index, "0X", 0, 2) == 0)
			{
				radix = 16;
				index += 2;
			}
			else if (string.CompareOrdinal(text, index, "#", 0, 1) == 0)
			{
				radix = 16;
				index++;
			}
			else if (string.CompareOrdinal(text, index, "0", 0, 1) == 0 && text.Length > index + 1)
			{
				radix = 8;
				index++;
			}
			string digits = text.Substring(index);
			if (digits.Length == 0 || digits[0] == '-' || digits[0] == '+')
				throw new FormatException("Bad number: " + text);
			long value = Convert.ToInt64(digits, radix);
			return checked((int)(negative ? -value : value));
		}
	}
}
