/*
 * Specializes the comparable interval for decimal bounds. The constructor passes the two decimals
 * up as boxed IComparable bounds, and every comparison, containment and join test is inherited
 * from IlrComparableInterval. The factory methods unbox the stored bounds back to decimal, and the
 * reported value range is the Int32 range written as decimal.
 */
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrBigDecimalInterval:IlrComparableInterval
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrBigDecimalInterval(decimal min, decimal max, bool minIncluded, bool maxIncluded):base(min, max, minIncluded, maxIncluded)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Unboxing needs each argument to be a boxed decimal; a boxed int or double throws
			// InvalidCastException instead of being converted.
			return new IlrBigDecimalInterval((decimal) min, (decimal) max, minIncluded, maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval()
		{
			// Builds a separate interval from the stored bounds and flags, unboxing each bound to
			// decimal.
			return new IlrBigDecimalInterval((decimal) this.min, (decimal) this.max, this.minIncluded, this.maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type GetType()
		{
			return typeof(decimal);
		}
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            // The reported lowest value is Int32.MinValue (-2147483648) widened to decimal, not
            // decimal.MinValue; GetMaxValue likewise gives 2147483647.
            return new decimal(System.Int32.MinValue);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return new decimal(System.Int32.MaxValue);
        }
    }
}
