// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Globalization;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Java-style number to text (Integer.toString / Long.toString), culture-independent.
	/// </summary>
	public static class IlNumber
	{
		public static string ToString(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string ToString(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value in the given radix (2 to 36), with a leading minus sign when negative.
		/// </summary>
		public static string ToString(long value, int radix)
		{
			if (radix < 2 || radix > 36)
				radix = 10;
			if (value == 0)
				return "0";
			bool negative = value < 0;
			ulong rest = negative ? (ulong)(-(value + 1)) + 1 : (ulong)value;
			char[] digits = new char[65];
			int pos = digits.Length;
			while (rest != 0)
			{
				int digit = (int)(rest % (ulong)radix);
				digits[--pos] = (char)(digit < 10 ? '0' + digit : 'a' + digit - 10);
				rest /= (ulong)radix;
			}
			if (negative)
				digits[--pos] = '-';
			return new string(digits, pos, digits.Length - pos);
		}
	}
}
