/*
 * Arithmetic on long timestamps with three reserved values: plus infinity, minus infinity and
 * NOT_A_DATE. Plus and Minus saturate at the infinities instead of overflowing and return
 * NOT_A_DATE for undefined cases such as plus infinity plus minus infinity. Compare is built on
 * Minus, and Min and Max treat NOT_A_DATE as absent.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>
	/// Internal. Do not use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrTimestamp
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public const long PLUS_INFINITY = long.MaxValue;
		/// <summary>
		/// Set to -long.MaxValue rather than long.MinValue, so it stays distinct from NOT_A_DATE
		/// and negating it gives PLUS_INFINITY.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
	    public const long MINUS_INFINITY = -long.MaxValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const long NOT_A_DATE = long.MinValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTimestamp()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long DateValue(object number)
		{
			return IlrTimestamp.DateValue(System.Convert.ToInt64(number));
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long DateValue(long date)
		{
			if (date > PLUS_INFINITY)
			{
				return PLUS_INFINITY;
			}
			if (date < MINUS_INFINITY)
			{
				return MINUS_INFINITY;
			}
			return date;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static String ToString(long date)
		{
			if (date == NOT_A_DATE)
			{
				return "NaD";
			}
			if (date == MINUS_INFINITY)
			{
				return "-inf";
			}
			if (date == PLUS_INFINITY)
			{
				return "+inf";
			}
			return date.ToString();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Compare(long date1, long date2)
		{
			long result = Minus(date1, date2);
			if (result == NOT_A_DATE)
			{
				return 0;
			}
			if (result < System.Int32.MinValue)
			{
				return System.Int32.MinValue;
			}
			if (result > System.Int32.MaxValue)
			{
				return System.Int32.MaxValue;
			}
			return (int)result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long Plus(long date1, long date2)
		{
			if (date1 == NOT_A_DATE || date2 == NOT_A_DATE)
			{
				return NOT_A_DATE;
			}
			if (date1 == MINUS_INFINITY)
			{
				if (date2 == PLUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return MINUS_INFINITY;
			}
			if (date1 == PLUS_INFINITY)
			{
				if (date2 == MINUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return PLUS_INFINITY;
			}
			if (date2 == MINUS_INFINITY)
			{
				if (date1 == PLUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return MINUS_INFINITY;
			}
			if (date2 == PLUS_INFINITY)
			{
				if (date1 == MINUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return PLUS_INFINITY;
			}
			// The bound is checked before adding so the sum cannot wrap: PLUS_INFINITY - 5 plus 10
			// fails the check and returns PLUS_INFINITY.
			if (date2 >= 0)
			{
				if (date1 > PLUS_INFINITY - date2)
				{
					return PLUS_INFINITY;
				}
				return date1 + date2;
			}
			if (date1 < MINUS_INFINITY - date2)
			{
				return MINUS_INFINITY;
			}
			return date1 + date2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long Minus(long date1, long date2)
		{
			if (date1 == NOT_A_DATE || date2 == NOT_A_DATE)
			{
				return NOT_A_DATE;
			}
			if (date1 == MINUS_INFINITY)
			{
				if (date2 == PLUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return MINUS_INFINITY;
			}
			if (date1 == PLUS_INFINITY)
			{
				if (date2 == MINUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return PLUS_INFINITY;
			}
			if (date2 == MINUS_INFINITY)
			{
				if (date1 == PLUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return MINUS_INFINITY;
			}
			if (date2 == PLUS_INFINITY)
			{
				if (date1 == MINUS_INFINITY)
				{
					return NOT_A_DATE;
				}
				return PLUS_INFINITY;
			}
			// This mirrors Plus with the sign of date2 flipped: subtracting a negative can only
			// overflow upward, and subtracting a non-negative can only overflow downward.
			if (date2 < 0)
			{
				if (date1 > PLUS_INFINITY + date2)
				{
					return PLUS_INFINITY;
				}
				return date1 - date2;
			}
			if (date1 < MINUS_INFINITY + date2)
			{
				return MINUS_INFINITY;
			}
			return date1 - date2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long Minus(long date)
		{
			if (date == NOT_A_DATE)
			{
				return NOT_A_DATE;
			}
			if (date > PLUS_INFINITY)
			{
				return MINUS_INFINITY;
			}
			return -date;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long Min(long date1, long date2)
		{
			if (date1 == NOT_A_DATE)
			{
				return date2;
			}
			if (date2 == NOT_A_DATE)
			{
				return date1;
			}
			if (date1 < date2)
			{
				return date1;
			}
			return date2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long Max(long date1, long date2)
		{
			if (date1 == NOT_A_DATE)
			{
				return date2;
			}
			if (date2 == NOT_A_DATE)
			{
				return date1;
			}
			if (date1 > date2)
			{
				return date1;
			}
			return date2;
		}
	}
}
