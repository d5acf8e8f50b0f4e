/*
 * Specializes the comparable interval for long bounds and inherits all of its comparison logic
 * from IlrComparableInterval. The constructor boxes the two longs as IComparable bounds, and the
 * factory methods unbox them again. The reported type is long, and the value range is the full
 * Int64 range.
 */
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrBigIntegerInterval:IlrComparableInterval
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrBigIntegerInterval(long min, long max, bool minIncluded, bool maxIncluded):base(min, max, minIncluded, maxIncluded)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Both objects must be boxed longs: unboxing a boxed int throws InvalidCastException
			// even when its value would fit.
			return new IlrBigIntegerInterval((long) min, (long) max, minIncluded, maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval()
		{
			// Builds a separate interval from the stored bounds and flags, unboxing each bound to
			// long.
			return new IlrBigIntegerInterval((long) this.min, (long) this.max, this.minIncluded, this.maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type GetType()
		{
			return typeof(long);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            // These return boxed longs, with the full long range.
            return System.Int64.MinValue;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return System.Int64.MaxValue;
        }
    }
}
