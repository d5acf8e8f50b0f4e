/*
 * Concrete interval builders for three kinds of value: numbers as doubles, integers as longs, and
 * dates cut to whole days. The integer and date builders are discrete and step by one unit, one
 * day for dates.
 */
using System;


namespace ILOG.Rules.Dtx.Services.Check
{
	class DTNumberIntervalBuilder : DTIntervalBuilder<double>
	{
		protected override bool GetExpressionValue(object value, out double outValue)
		{
			if (value is long)
			{
				outValue = Convert.ToDouble(value);
				return true;
			}
			if (value is double)
			{
				outValue = (double) value;
				return true;
			}
			outValue = 0;
			return false;
		}
	}

	class DTIntegerIntervalBuilder : DTDiscreteIntervalBuilder<long>
	{
		protected override bool GetExpressionValue(object value, out long outValue)
		{
			if (value is long)
			{
				outValue = (long) value;
				return true;
			}
			if (value is double)
			{
				// Convert.ToInt64 rounds a double to the nearest whole number instead of
				// truncating it.
				outValue = Convert.ToInt64(value);
				return true;
			}
			outValue = 0L;
			return false;
		}

		protected override long Increment(long value)
		{
			return value = value + 1;
		}
	}

	class DTSimpleDateIntervalBuilder : DTDiscreteIntervalBuilder<DateTime>
	{
		protected override bool GetExpressionValue(object value, out DateTime outValue)
		{
			if (base.GetExpressionValue(value, out outValue))
			{
				// Drops the time of day so that all instants on one day compare equal and
				// Increment moves in whole days.
				outValue = new DateTime(outValue.Year, outValue.Month, outValue.Day);
				return true;
			}
			outValue = DateTime.MinValue;
			return false;
		}

		protected override DateTime Increment(DateTime value)
		{
			return value.AddDays(1);
		}
	}
}
