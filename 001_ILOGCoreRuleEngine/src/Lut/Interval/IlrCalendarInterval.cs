/*
 * Represents an interval whose bounds are Calendar values, with each end independently open or
 * closed. The constructor, Set and both factory methods store the Calendar values they are given
 * without checking their order. The nested comparer sorts intervals by calling the first
 * interval's CompareMinBound against the second. Its Equals uses CompareMinBound and
 * CompareMaxBound against the interval that created it.
 */
using System.Collections;
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public partial class IlrCalendarInterval:IlrInterval
	{
		/// <summary>
		/// Lower and upper bounds; whether each belongs to the interval is kept in the inherited
		/// inclusion flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ILOG.J2CsMapping.Util.Calendar min;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ILOG.J2CsMapping.Util.Calendar max;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrCalendarInterval(ILOG.J2CsMapping.Util.Calendar min, ILOG.J2CsMapping.Util.Calendar max, bool minIncluded, bool maxIncluded):base(minIncluded, maxIncluded)
		{
			this.min = min;
			this.max = max;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Both arguments must be Calendar instances or null; anything else throws
			// InvalidCastException.
			return new IlrCalendarInterval((ILOG.J2CsMapping.Util.Calendar) min, (ILOG.J2CsMapping.Util.Calendar) max, minIncluded, maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval()
		{
			// The new interval receives the same min and max values and the same flags as this
			// one.
			return new IlrCalendarInterval(this.min, this.max, this.minIncluded, this.maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  Set(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Overwrites the bounds and flags in place, with the same cast rule as NewInterval.
			this.min = (ILOG.J2CsMapping.Util.Calendar) min;
			this.max = (ILOG.J2CsMapping.Util.Calendar) max;
			this.minIncluded = minIncluded;
			this.maxIncluded = maxIncluded;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Collections.IComparer GetMinComparator()
		{
			// The comparer keeps this interval, which only its Equals uses.
			return new Anonymous_C0(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type GetType()
		{
			return typeof(ILOG.J2CsMapping.Util.Calendar);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinBound()
        {
            // Returns the stored Calendar bound itself, as an object.
            return this.min;
        }
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMaxBound()
        {
            return this.max;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Anonymous_C0:System.Collections.IComparer
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private readonly IlrCalendarInterval outer_IlrCalendarInterval;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int Compare(Object o1, Object o2)
			{
				// The first argument must be an IlrCalendarInterval; the second is passed to
				// CompareMinBound as an IlrInterval.
				IlrCalendarInterval inter1 = (IlrCalendarInterval) o1;
				return inter1.CompareMinBound((IlrInterval) o2);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool Equals(Object obj)
			{
				// Apart from the same comparer object, equality means both bound comparisons
				// between the outer interval and the argument return 0.
				if ((Object) this == obj)
					return true;
				else
					return ((outer_IlrCalendarInterval.CompareMinBound((IlrInterval) obj) == 0) && (outer_IlrCalendarInterval.CompareMaxBound((IlrInterval) obj) == 0));
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Anonymous_C0(IlrCalendarInterval ilrCalendarInterval)
			{
				this.outer_IlrCalendarInterval = ilrCalendarInterval;
			}
		}
	}
}
