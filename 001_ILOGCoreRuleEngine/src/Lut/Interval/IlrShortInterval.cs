/*
 * Represents an interval of Int16 values whose two bounds are each open or closed, and implements
 * the IlrInterval operations over it: membership, where a value lies relative to the interval,
 * inclusion, intersection, convex join and emptiness. Every method that takes another interval
 * casts it to IlrShortInterval, so both operands must be short intervals. Incoming values go
 * through Convert.ToInt16, which throws for numbers outside the Int16 range. Set and JoinsConvex
 * change the bounds in place, while NewInterval returns a new instance.
 */
using ILOG.CoreRuleEngine.Lut.Interval;
using System;
using System.Collections;

namespace ILOG.CoreRuleEngine.Lut.Interval
{
	
	/// <summary>
	/// An internal implementation class for intervals of short.
	/// Limited as it does not support null values.
	/// Instances are generated via the interval management API.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrShortInterval:IlrInterval
	{
		/// <summary>
		/// Lower bound; together with max and the inclusion flags passed to the base constructor,
		/// it is the whole state, and min greater than max is read as empty.
		/// </summary>
		internal System.Int16 min;
		internal System.Int16 max;
		public IlrShortInterval(System.Int16 min, System.Int16 max, bool minIncluded, bool maxIncluded):base(minIncluded, maxIncluded)
		{
			this.min = min;
			this.max = max;
		}
		
		public override IlrInterval NewInterval(System.Object min, System.Object max, bool minIncluded, bool maxIncluded)
		{
			return new IlrShortInterval(System.Convert.ToInt16((System.Object) min), System.Convert.ToInt16((System.Object) max), minIncluded, maxIncluded);
		}
		
		public override IlrInterval NewInterval()
		{
			// The copy holds its own short bounds, so later Set or JoinsConvex calls on either
			// instance leave the other unchanged.
			return new IlrShortInterval(min, max, minIncluded, maxIncluded);
		}
		
		public override void  Set(System.Object min, System.Object max, bool minIncluded, bool maxIncluded)
		{
			this.min = System.Convert.ToInt16((System.Object) min);
			this.max = System.Convert.ToInt16((System.Object) max);
			this.minIncluded = minIncluded;
			this.maxIncluded = maxIncluded;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Anonymous_C0:System.Collections.IComparer
		{
			/// <summary>
			/// Orders intervals by lower bound only, through CompareMinBound; o1 must be an
			/// IlrShortInterval.
			/// </summary>
			public int Compare(System.Object o1, System.Object o2)
			{
				IlrShortInterval c1 = (IlrShortInterval) o1;
				return c1.CompareMinBound((IlrInterval) o2);
			}

		    public override bool Equals(Object obj)
		    {
		        if (this == obj) return true;
                return outer_IlrShortInterval.CompareMinBound((IlrInterval)obj) == 0 && outer_IlrShortInterval.CompareMaxBound((IlrInterval)obj) == 0;
		    }
		    private readonly IlrShortInterval outer_IlrShortInterval;
            public Anonymous_C0(IlrShortInterval ilrShortInterval)
            {
                outer_IlrShortInterval = ilrShortInterval;
            }
        }
		
		public override System.Collections.IComparer GetMinComparator()
		{
			return new Anonymous_C0(this);
		}
		
		public override System.Type GetType()
		{
			return typeof(System.Int16);
		}

		/// <summary>
		/// At equal values, an included upper bound sorts after an excluded one: 5] against 5)
		/// gives 1, and 5) against 5] gives -1.
		/// </summary>
		private int CompareMaxBound(IlrInterval interval)
		{
		    IlrShortInterval ai = (IlrShortInterval) interval;
			if (max < ai.max)
				return - 1;
			if (max == ai.max)
			{
				if (maxIncluded)
				{
					if (!ai.maxIncluded)
						return 1;
					return 0;
				}
				if (!ai.maxIncluded)
					return 0;
				return - 1;
			}
			return 1;
		}

		/// <summary>
		/// At equal values, an included lower bound sorts first: [5 against (5 gives -1, and (5
		/// against [5 gives 1.
		/// </summary>
		private int CompareMinBound(IlrInterval interval)
		{
		    IlrShortInterval ai = (IlrShortInterval) interval;
			if (min < ai.min)
				return - 1;
			if (min == ai.min)
			{
				if (minIncluded)
				{
					if (!ai.minIncluded)
						return - 1;
					return 0;
				}
				if (!ai.minIncluded)
					return 0;
				return 1;
			}
			return 1;
		}

		public override bool Contains(object element)
		{
		    System.Int16 v = System.Convert.ToInt16(element);
            // For (1,4], Contains(1) is false because 1 equals the excluded lower bound, while
            // Contains(4) is true.
            return (min < v || (minIncluded && min == v)) && (v < max || (maxIncluded && max == v));
		}

	    public override int Locate(object element)
		{
		    System.Int16 v = System.Convert.ToInt16(element);
		    // Returns -1 below the lower bound, 1 above the upper bound and 0 inside; for [2,5),
		    // the values 1, 2 and 5 give -1, 0 and 1.
		    bool is_under = min < v || (minIncluded && min == v);
		    bool is_above = v < max || (maxIncluded && max == v);
			if (is_under) 
			   return is_above ? 0 : 1;
		    return -1;
		}


		public override bool IsIncludedIn(IlrInterval interval)
		{
		    IlrShortInterval ai = (IlrShortInterval) interval;
		    // An equal bound passes unless this interval includes it and the other does not, so
		    // [2,5] is not included in [2,5).
		    return ((ai.min < min || ((ai.minIncluded || !minIncluded) && ai.min == min)) && 
              (max < ai.max || ((ai.maxIncluded || !maxIncluded) && ai.max == max)));
		}
		
		public override bool IsIntersecting(IlrInterval interval)
		{
		    IlrShortInterval ai = (IlrShortInterval) interval;
		    // Touching at a shared endpoint counts only when both sides include it: [1,3] and
		    // [3,6] intersect, but [1,3) and [3,6] do not.
		    return ((min < ai.max || (minIncluded && ai.maxIncluded && min == ai.max)) && 
                 (max > ai.min || (maxIncluded && ai.minIncluded && max == ai.min)));
		}
		
		public override void  JoinsConvex(IlrInterval interval)
		{
		    IlrShortInterval ai = (IlrShortInterval) interval;
			// Widens this interval to the convex hull of both, gap included; on an equal bound the
			// closed flag wins, so [1,2] joined with (5,8) gives [1,8).
			if (ai.min < min)
			{
				min = ai.min; 
				minIncluded = ai.minIncluded;
			}
			else if (ai.min == min && ai.minIncluded)	
				minIncluded = ai.minIncluded;
			if (max < ai.max)
			{
				max = ai.max; 
				maxIncluded = ai.maxIncluded;
			}
			else if (ai.max == max && ai.maxIncluded)	
				maxIncluded = ai.maxIncluded;
		}
		
		public override  bool IsEmpty()
		{
			// (3,3] and [4,3] are empty, while [3,3] holds the single value 3.
			return min > max || (min == max && (!minIncluded || !maxIncluded));
		}
		
		public override System.Object GetMinValue()
		{
			// Returns the limits of the whole Int16 type, not this interval's bounds, which
			// GetMinBound and GetMaxBound give.
			return (System.Int16) System.Int16.MinValue;
		}
		
		public override object GetMaxValue()
		{
			return (System.Int16) System.Int16.MaxValue;
		}
		
		public override System.Object GetMinBound()
		{
			return (System.Int16) min;
		}
		
		public override  System.Object GetMaxBound()
		{
			return (System.Int16) max;
		}
	}
}
