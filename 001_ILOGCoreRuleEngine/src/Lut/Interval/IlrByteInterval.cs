/*
 * Represents an interval of byte values whose two ends are each open or closed. The bounds are
 * stored as raw bytes, so every test uses plain numeric comparison. Values that arrive as objects
 * go through Convert.ToByte, so any convertible numeric type is accepted. Contains, Locate,
 * IsIncludedIn and IsIntersecting only read the interval, while Set and JoinsConvex change it in
 * place. The nested comparer orders intervals by their lower bound, and on equal values a closed
 * lower end sorts before an open one.
 */
using System.Collections;
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrByteInterval:IlrInterval
	{
		/// <summary>
		/// Lower and upper bounds; whether each bound belongs to the interval is kept in the
		/// inherited minIncluded and maxIncluded flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal byte min;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal byte max;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrByteInterval(byte min, byte max, bool minIncluded, bool maxIncluded):base(minIncluded, maxIncluded)
		{
			this.min = min;
			this.max = max;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Convert.ToByte throws OverflowException for values outside 0..255 and turns a null
			// argument into 0.
			return new IlrByteInterval((System.Byte) System.Convert.ToByte(min), (System.Byte) System.Convert.ToByte(max), minIncluded, maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrInterval NewInterval()
		{
			return new IlrByteInterval(this.min, this.max, this.minIncluded, this.maxIncluded);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  Set(Object min, Object max, bool minIncluded, bool maxIncluded)
		{
			// Overwrites both bounds and both flags in place, with the same conversion rules as
			// NewInterval; it does not check that min is at most max.
			this.min = (System.Byte) System.Convert.ToByte(min);
			this.max = (System.Byte) System.Convert.ToByte(max);
			this.minIncluded = minIncluded;
			this.maxIncluded = maxIncluded;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Collections.IComparer GetMinComparator()
		{
			// The comparer keeps a reference to this interval; that reference is used only by its
			// Equals, while Compare works on its two arguments.
			return new Anonymous_C0(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type GetType()
		{
			return typeof(byte);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int CompareMaxBound(IlrInterval interval)
		{
			IlrByteInterval staticInterval = (IlrByteInterval) interval;
			
			if (this.max < staticInterval.max)
				return - 1;
			else if (this.max == staticInterval.max)
			{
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
			IlrByteInterval staticInterval = (IlrByteInterval) interval;
			
			if (this.min < staticInterval.min)
				return - 1;
			else if (this.min == staticInterval.min)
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
			// A null element converts to 0, and a value above 255 throws OverflowException.
			byte b = (System.Byte) System.Convert.ToByte(element);
			
			// True when the element lies at or above the lower end; for (2,5], the element 2 fails
			// here while 3 passes.
			bool bInfMax = (this.min < b || this.minIncluded && this.min == b);
			
			bool bSupMin = (b < this.max || this.maxIncluded && this.max == b);
			
			return (bInfMax && bSupMin);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int Locate(Object element)
		{
			// Uses the same two tests as Contains but reports which side fails: -1 below the lower
			// end, 1 above the upper end, 0 inside.
			byte b = (System.Byte) System.Convert.ToByte(element);
			
			bool bInfMax = (this.min < b || this.minIncluded && this.min == b);
			
			bool bSupMin = (b < this.max || this.maxIncluded && this.max == b);
			
			// The lower test is checked first, so an element that fails both tests, as any element
			// of an empty interval like [6,5] can, is reported as -1.
			if (bInfMax)
				if (bSupMin)
					return 0;
				else
					return 1;
			else
				return - 1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIncludedIn(IlrInterval interval)
		{
			IlrByteInterval compInterval = (IlrByteInterval) interval;
			// Tests whether this interval lies inside the argument; at an equal bound it passes if
			// the argument includes that value or this interval excludes it, so (3,5] is inside
			// [3,5] but [3,5] is not inside (3,5].
			bool bInfMax = (compInterval.min < this.min || (compInterval.minIncluded || !this.minIncluded) && compInterval.min == this.min);
			bool bSupMin = (this.max < compInterval.max || (compInterval.maxIncluded || !this.maxIncluded) && compInterval.max == this.max);
			
			return bInfMax && bSupMin;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsIntersecting(IlrInterval interval)
		{
			IlrByteInterval compInterval = (IlrByteInterval) interval;
			// Intervals that only touch at one value intersect only if both include it: [1,3] and
			// [3,6] intersect, while [1,3) and [3,6] do not.
			bool bInfMax = (this.min < compInterval.max || (this.minIncluded && compInterval.maxIncluded) && this.min == compInterval.max);
			bool bSupMin = (this.max > compInterval.min || (this.maxIncluded && compInterval.minIncluded) && this.max == compInterval.min);
			
			return bInfMax && bSupMin;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void  JoinsConvex(IlrInterval interval)
		{
			IlrByteInterval compInterval = (IlrByteInterval) interval;
			// Widens this interval in place to the smallest one covering both; for example [2,4)
			// joined with (1,4] becomes (1,4].
			if (compInterval.min < this.min)
			{
				this.min = compInterval.min;
				this.minIncluded = compInterval.minIncluded;
			}
			else if (compInterval.min == this.min && compInterval.minIncluded)
			{
				this.minIncluded = compInterval.minIncluded;
			}
			if (this.max < compInterval.max)
			{
				this.max = compInterval.max;
				this.maxIncluded = compInterval.maxIncluded;
			}
			else if (compInterval.max == this.max && compInterval.maxIncluded)
			{
				this.maxIncluded = compInterval.maxIncluded;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsEmpty()
		{
			// Empty when the bounds are reversed, or when they are equal and either end is open:
			// [5,5] holds 5, while [5,5) and [6,5] hold nothing.
			return this.min > this.max || (this.min == this.max && (!this.minIncluded || !this.maxIncluded));
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            // The full byte range, 0 and 255, boxed as objects.
            return (System.Byte) (System.Byte.MinValue);
        }
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return (System.Byte) (System.Byte.MaxValue);
        }
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMinBound()
        {
            // The current bounds, boxed as bytes.
            return (System.Byte) (this.min);
        }
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object GetMaxBound()
        {
            return (System.Byte) (this.max);
        }
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed class Anonymous_C0:System.Collections.IComparer
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private readonly IlrByteInterval outer_IlrByteInterval;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int Compare(Object o1, Object o2)
			{
				// Both arguments must be IlrByteInterval objects, or the casts throw
				// InvalidCastException.
				IlrByteInterval inter1 = (IlrByteInterval) o1;
				return inter1.CompareMinBound((IlrInterval) o2);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool Equals(Object obj)
			{
				// Apart from the same comparer object, equality means the argument is an interval
				// whose lower and upper bounds both compare as equal to the outer interval's.
				if ((Object) this == obj)
					return true;
				else
					return ((outer_IlrByteInterval.CompareMinBound((IlrInterval) obj) == 0) && (outer_IlrByteInterval.CompareMaxBound((IlrInterval) obj) == 0));
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Anonymous_C0(IlrByteInterval ilrByteInterval)
			{
				this.outer_IlrByteInterval = ilrByteInterval;
			}
		}
	}
}
