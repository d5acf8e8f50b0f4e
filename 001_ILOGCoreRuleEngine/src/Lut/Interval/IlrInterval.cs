/*
 * Defines the common contract for typed intervals: bounds that are each open or closed, membership
 * and position tests, and the relations between two intervals. A static table maps a value Type to
 * a prototype interval. NewInterval(Type) copies that prototype, so callers obtain the right
 * subclass from a Type alone. The five-argument static overload then sets the bounds on the copy.
 * Both inclusion flags are shared by every subclass, while each subclass stores its own bounds.
 */
using System.Collections;
using System;
using ILOG.CoreRuleEngine.Lut.Interval;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Lut.Interval
{
	using String = System.String;

	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrInterval
	{
		/// <summary>
		/// EQUAL and INSIDE are both 0; Locate returns LOWER, INSIDE or GREATER to show where an
		/// element falls.
		/// </summary>
		public const int EQUAL = 0;
		public const int LOWER = - 1;
		public const int GREATER = 1;
		public const int INSIDE = 0;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool minIncluded = true;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool maxIncluded = true;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static System.Collections.Hashtable  intervalFromClass = null;
		private static readonly Object intervalFromClassLock = new Object();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IlrInterval NewInterval();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract void  Set(Object min, Object max, bool minIncluded, bool maxIncluded);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract System.Collections.IComparer GetMinComparator();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract Type GetType();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool Contains(Object element);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract int Locate(Object element);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsIntersecting(IlrInterval interval);
		/// <summary>
		/// Widens this interval in place to the smallest convex interval covering it and the
		/// argument; the argument must be the same subclass.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract void  JoinsConvex(IlrInterval interval);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsEmpty();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsIncludedIn(IlrInterval interval);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object GetMinValue();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object GetMaxValue();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object GetMinBound();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object GetMaxBound();
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrInterval(bool minIncluded, bool maxIncluded)
        {
            this.minIncluded = minIncluded;
            this.maxIncluded = maxIncluded;
        }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static IlrInterval NewInterval(Type clazz)
		{
			// The table is built lazily on first use, under a lock.
			lock (intervalFromClassLock)
			{
			if (intervalFromClass == null)
			{
				// Each prototype is a closed interval of zero or default values; only its subclass
				// and its NewInterval() matter here.
				intervalFromClass = new System.Collections.Hashtable();
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(byte) , new IlrByteInterval(0, 0, true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(short) , new IlrShortInterval(0, 0, true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(int) , new IlrIntInterval(0, 0 , true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(long) , new IlrLongInterval(0L , 0, true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(float) , new IlrFloatInterval(0.0F, 0, true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(double) , new IlrDoubleInterval(0.0, 0, true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(ILOG.J2CsMapping.Util.Calendar) , new IlrCalendarInterval(new ILOG.J2CsMapping.Util.GregorianCalendar(), new ILOG.J2CsMapping.Util.GregorianCalendar(), true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(decimal) , new IlrBigDecimalInterval(new decimal(0), new decimal(0), true, true));
				ILOG.J2CsMapping.Collections.Collections.Put(intervalFromClass, typeof(long) , new IlrBigIntegerInterval(0L, 0L, true, true));
			}
			}
			
			// The table is read after the lock is released; it is only assigned inside the lock,
			// and it is already filled before the assignment to the shared field.
			IlrInterval result = (IlrInterval) ILOG.J2CsMapping.Collections.Collections.Get(intervalFromClass, clazz);
			return result.NewInterval();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrInterval NewInterval(Object min, Object max, bool minIncluded, bool maxIncluded, Type clazz)
        {
            IlrInterval result = NewInterval(clazz);
            // Set is applied to the instance that NewInterval(clazz) returns; for the interval
            // classes shown here, that is a new object built by the prototype's NewInterval(), so
            // the table entry stays unchanged.
            result.Set(min, max, minIncluded, maxIncluded);
            return result;
        }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsMinIncluded()
		{
			return minIncluded;
		}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsMaxIncluded()
		{
			return maxIncluded;
		}
	}
}
