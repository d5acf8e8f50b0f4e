/*
 * Gives a shared implementation for intervals whose bounds are IComparable objects, so typed
 * subclasses only provide construction, type and range. Every test compares bounds through
 * CompareTo reduced to -1, 0 or 1, then uses the inclusion flags to settle ties at equal values.
 * Contains, Locate, IsIncludedIn, IsIntersecting and IsEmpty only read the interval; Set and
 * JoinsConvex change it in place. The nested comparer orders intervals by lower bound, using
 * CompareMinBound.
 */
using System.Collections;
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrComparableInterval:IlrInterval
	{
		/// <summary>
		/// Bounds are compared with CompareTo, so both must be non-null and of mutually comparable
		/// types; a null bound throws NullReferenceException in every test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.IComparable min;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.IComparable max;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrComparableInterval(System.IComparable min, System.IComparable max, bool minIncluded, bool maxIncluded):base(minIncluded, maxIncluded)
		{
			this.min = min;
			this.max = max;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  Set(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Accepts any IComparable without checking its type or the order of the bounds; an
			// object that is not IComparable throws InvalidCastException.
			this.min = (System.IComparable) min;
			this.max = (System.IComparable) max;
			this.minIncluded = minIncluded;
			this.maxIncluded = maxIncluded;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Collections.IComparer GetMinComparator()
		{
			// Only the comparer's Equals uses this interval; Compare works on its two arguments.
			return new Anonymous_C0(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type GetType()
		{
			// Base answer for the value type; both typed subclasses shown here override it with
			// decimal and long.
			return typeof(int);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int CompareMaxBound(IlrInterval interval)
		{
			IlrComparableInterval staticInterval = (IlrComparableInterval) interval;
			// The comparison result is reduced to its sign, so any negative result counts as "less".
			int communCompare = Math.Sign(this.max.CompareTo(staticInterval.max));
			
			if (communCompare == - 1)
				return - 1;
			else if (communCompare == 0)
			{
				// Both ends closed or both open tie at 0; a closed end beats an open one.
				if (this.maxIncluded)
				{
					if (!staticInterval.maxIncluded)
						return 1;
					else
						return 0;
				}
				else if (!staticInterval.maxIncluded)
					return 0;
				else
					return - 1;
			}
			return 1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int CompareMinBound(IlrInterval interval)
		{
			IlrComparableInterval staticInterval = (IlrComparableInterval) interval;
			int communCompare = Math.Sign(this.min.CompareTo(staticInterval.min));
			
			if (communCompare == - 1)
				return - 1;
			else if (communCompare == 0)
			{
				if (this.minIncluded)
				{
					if (!staticInterval.minIncluded)
						return - 1;
					else
						return 0;
				}
				else if (!staticInterval.minIncluded)
					return 0;
				else
					return 1;
			}
			return 1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Contains(Object element)
		{
			// The element must share the bounds' runtime type; CompareTo on a boxed decimal or
			// long throws ArgumentException for another type, such as a boxed int.
			IComparable c = (IComparable) element;
			
			// A result of -1 means min < element, so the element clears the lower end; 0 passes
			// only if that end is closed.
			int compMax = Math.Sign(this.min.CompareTo(c));
			bool bInfMax = (compMax == - 1) || (this.minIncluded && compMax == 0);
			
			// A result of 1 means max > element; for [2,5), the element 5 gives 0 and fails
			// because the upper end is open.
			int compMin = Math.Sign(this.max.CompareTo(c));
			bool bSupMin = (compMin == 1) || (this.maxIncluded && compMin == 0);
			
			return (bInfMax && bSupMin);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int Locate(Object element)
		{
			IComparable c = (IComparable) element;
			// Same tests as Contains, but the result says which side fails, using the LOWER,
			// INSIDE and GREATER constants.
			int compMax = Math.Sign(this.min.CompareTo(c));
			int compMin = Math.Sign(this.max.CompareTo(c));
			bool bInfMax = (compMax == - 1) || (this.minIncluded && compMax == 0);
			bool bSupMin = (compMin == 1) || (this.maxIncluded && compMin == 0);
			
			// The lower test runs first, so an element that fails both tests, as in an empty
			// interval, reports LOWER.
			if (bInfMax)
				if (bSupMin)
					return INSIDE;
				else
					return GREATER;
			else
				return LOWER;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIncludedIn(IlrInterval interval)
		{
			IlrComparableInterval compInterval = (IlrComparableInterval) interval;
			// The argument's bounds are compared against this interval's, so -1 here means the
			// argument starts lower.
			int compMax = Math.Sign(compInterval.min.CompareTo(this.min));
			int compMin = Math.Sign(compInterval.max.CompareTo(this.max));
			// At an equal bound, inclusion holds if the argument includes that value or this
			// interval excludes it: (3,5] lies in [3,5], while [3,5] does not lie in (3,5].
			bool bInfMax = (compMax == - 1) || ((compInterval.minIncluded || !this.minIncluded) && compMax == 0);
			bool bSupMin = (compMin == 1) || ((compInterval.maxIncluded || !this.maxIncluded) && compMin == 0);
			
			return bInfMax && bSupMin;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIntersecting(IlrInterval interval)
		{
			IlrComparableInterval compInterval = (IlrComparableInterval) interval;
			// Each interval's lower end is tested against the other's upper end.
			int compMax = Math.Sign(this.min.CompareTo(compInterval.max));
			int compMin = Math.Sign(this.max.CompareTo(compInterval.min));
			// Intervals that meet at a single value intersect only if both include it: [1,3] with
			// [3,6] intersects, while [1,3) with [3,6] does not.
			bool bInfMax = (compMax == - 1) || ((this.minIncluded && compInterval.maxIncluded) && compMax == 0);
			bool bSupMin = (compMin == 1) || ((this.maxIncluded && compInterval.minIncluded) && compMin == 0);
			
			return bInfMax && bSupMin;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  JoinsConvex(IlrInterval interval)
		{
			IlrComparableInterval compInterval = (IlrComparableInterval) interval;
			// Widens this interval in place to cover both: joining [2,4) with (1,4] moves the
			// lower end to 1 (open) and closes the upper end, giving (1,4].
			int communCompare = Math.Sign(compInterval.min.CompareTo(this.min));
			if (communCompare == - 1)
			{
				this.min = compInterval.min;
				this.minIncluded = compInterval.minIncluded;
			}
			else if (communCompare == 0 && compInterval.minIncluded)
			{
				this.minIncluded = compInterval.minIncluded;
			}
			// The same comparison is repeated for the upper ends, taking the larger value.
			communCompare = Math.Sign(compInterval.max.CompareTo(this.max));
			if (communCompare == 1)
			{
				this.max = compInterval.max;
				this.maxIncluded = compInterval.maxIncluded;
			}
			else if (communCompare == 0 && compInterval.maxIncluded)
			{
				this.maxIncluded = compInterval.maxIncluded;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsEmpty()
		{
			// Empty when min > max, or when the bounds are equal and either end is open: [5,5]
			// holds 5, while [5,5) holds nothing.
			int comp = Math.Sign(this.min.CompareTo(this.max));
			return comp == 1 || (comp == 0 && (!this.minIncluded || !this.maxIncluded));
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinBound()
		{
			// Returns the stored bound as it is.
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
			private readonly IlrComparableInterval outer_IlrComparableInterval;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int Compare(Object o1, Object o2)
			{
				IlrComparableInterval inter1 = (IlrComparableInterval) o1;
				return inter1.CompareMinBound((IlrInterval) o2);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool Equals(Object obj)
			{
				// Apart from the same comparer object, equality means the argument is an interval
				// whose two bounds both compare as equal to the outer interval's.
				if ((Object) this == obj)
					return true;
				else
					return ((outer_IlrComparableInterval.CompareMinBound((IlrInterval) obj) == 0) && (outer_IlrComparableInterval.CompareMaxBound((IlrInterval) obj) == 0));
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Anonymous_C0(IlrComparableInterval ilrComparableInterval)
			{
				this.outer_IlrComparableInterval = ilrComparableInterval;
			}
		}
	}
}
