/*
 * Compares mixed numeric types and DateTime using the CompareTo sign convention: negative when the
 * left operand is smaller, zero when equal, positive when larger. A uint or ulong on the left
 * against an int or long on the right returns early when the right value is negative. Otherwise
 * both sides are converted with Convert to one common type, and that type's CompareTo decides.
 * DateTime takes part through its Ticks converted to decimal, and the overloads with a DateTime on
 * the left call back into the decimal overloads here. IsPRED and IsSUCC test whether two values
 * are exactly one apart.
 */
using System;
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Jit
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class SolbevanJITCSharpComparator
	{
		/// <summary>
		/// Returns true when first is exactly one below second, as in IsPRED(4, 5). With second 0,
		/// second - 1 wraps to ulong.MaxValue in an unchecked context and throws OverflowException
		/// in a checked one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsPRED(ulong first , ulong second)
		{
			return first == (second - 1);
		}

		/// <summary>
		/// Decimal values compare exactly, so IsPRED(1.5m, 2.5m) is true. With second equal to
		/// decimal.MinValue, second - 1 throws OverflowException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsPRED(decimal first , decimal second)
		{
			return first == (second - 1);
		}

		/// <summary>
		/// Returns true when first is exactly one above second, as in IsSUCC(6, 5). With second
		/// equal to ulong.MaxValue, second + 1 wraps to 0 in an unchecked context.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsSUCC(ulong first , ulong second)
		{
			return first == (second + 1);
		}

		/// <summary>
		/// With second equal to decimal.MaxValue, second + 1 throws OverflowException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsSUCC(decimal first , decimal second)
		{
			return first == (second + 1);
		}

		/// <summary>
		/// A negative i is ordered below every uint; other values are converted with
		/// Convert.ToUInt32 and compared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , int i)
		{
			return i < 0 ? 1 : @uint. CompareTo(Convert.ToUInt32(i));
		}

		/// <summary>
		/// The uint is widened losslessly; a negative l is ordered below every uint.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , long l)
		{
			return l < 0 ? 1 : Convert.ToUInt64(@uint). CompareTo(Convert.ToUInt64(l));
		}

		/// <summary>
		/// The uint is converted to float and float.CompareTo decides. A NaN f is ordered below
		/// every number, so the result is then positive.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , float f)
		{
			return Convert.ToSingle(@uint). CompareTo(f);
		}

		/// <summary>
		/// double holds every uint exactly, so only the order of the values decides. A NaN d gives
		/// a positive result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , double d)
		{
			return Convert.ToDouble(@uint). CompareTo(d);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , uint @uint0)
		{
			return @uint. CompareTo(@uint0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , ulong @ulong)
		{
			return Convert.ToUInt64(@uint). CompareTo(@ulong);
		}

		/// <summary>
		/// decimal represents every uint exactly, so this comparison loses nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @uint , decimal @decimal)
		{
			return Convert.ToDecimal(@uint). CompareTo(@decimal);
		}

		/// <summary>
		/// A negative i is ordered below every ulong.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , int i)
		{
			return i < 0 ? 1 : @ulong. CompareTo(Convert.ToUInt64(i));
		}

		/// <summary>
		/// Compare(0UL, -1L) returns 1 without any conversion. A non-negative l converts to ulong
		/// with no loss.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , long l)
		{
			return l < 0 ? 1 : @ulong. CompareTo(Convert.ToUInt64(l));
		}

		/// <summary>
		/// The ulong is converted to float first, so values beyond float's 24-bit precision are
		/// rounded before they are compared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , float f)
		{
			return Convert.ToSingle(@ulong). CompareTo(f);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , double d)
		{
			return Convert.ToDouble(@ulong). CompareTo(d);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , uint @uint)
		{
			return @ulong. CompareTo(Convert.ToUInt64(@uint));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , ulong @ulong0)
		{
			return @ulong. CompareTo(@ulong0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @ulong , decimal @decimal)
		{
			return Convert.ToDecimal(@ulong). CompareTo(@decimal);
		}

		/// <summary>
		/// An int widens to decimal exactly before decimal.CompareTo runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , int i)
		{
			return @decimal. CompareTo(Convert.ToDecimal(i));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , long l)
		{
			return @decimal. CompareTo(Convert.ToDecimal(l));
		}

		/// <summary>
		/// Convert.ToDecimal(float) throws OverflowException for NaN, infinity or magnitudes beyond
		/// decimal's range, so such an f produces an exception rather than a result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , float f)
		{
			return @decimal. CompareTo(Convert.ToDecimal(f));
		}

		/// <summary>
		/// The same OverflowException applies when d is NaN, infinite or outside decimal's range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , double d)
		{
			return @decimal. CompareTo(Convert.ToDecimal(d));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , uint @uint)
		{
			return @decimal. CompareTo(Convert.ToDecimal(@uint));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , ulong @ulong)
		{
			return @decimal. CompareTo(Convert.ToDecimal(@ulong));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(decimal @decimal , decimal @decimal0)
		{
			return @decimal. CompareTo(@decimal0);
		}

		/// <summary>
		/// A DateTime is ordered against a number by its Ticks, both taken as decimal: with the
		/// number on the right, the decimal overloads above compare them. This holds for the
		/// DateTime overloads that follow with a numeric operand on either side.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , int i)
		{
			// For example, a DateTime with Ticks 100 compared with 5 becomes Compare(100m, 5),
			// which returns a positive value.
			return Compare(Convert.ToDecimal(@decimal.Ticks), i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , long l)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), l);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , float f)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), f);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , double d)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), d);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , uint @uint)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), @uint);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , ulong @ulong)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), @ulong);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , decimal @decimal0)
		{
			return Compare(Convert.ToDecimal(@decimal.Ticks), @decimal0);
		}

		/// <summary>
		/// Compares the two instants' ticks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(DateTime @decimal , DateTime decimal0)
		{
			return @decimal. CompareTo(decimal0);
		}

		/// <summary>
		/// With a number on the left, both sides become decimal and the number is compared straight
		/// against the tick count. Compare(0, DateTime.MinValue) is 0, because MinValue has 0
		/// ticks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(int @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(long @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(short @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(float @decimal , DateTime decimal0)
		{
			// A NaN or infinite float throws OverflowException in Convert.ToDecimal before any
			// comparison happens.
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(double @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(char @decimal , DateTime decimal0)
		{
			// The char is cast to int first, so 'A' is compared as 65 ticks.
			return Convert.ToDecimal((int)@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(uint @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ushort @decimal , DateTime decimal0)
		{
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(ulong @decimal , DateTime decimal0)
		{
			// A ulong converts to decimal exactly, so large values keep their order against the
			// tick count.
			return Convert.ToDecimal(@decimal). CompareTo(Convert.ToDecimal(decimal0.Ticks));
		}
	}
}
