/*
 * Models a range of longs whose two ends are each open or closed, and answers membership,
 * position, containment, overlap and emptiness questions. Arguments are turned into long by
 * Convert.ToInt64, while a second interval is cast to IlrLongInterval and its fields are read
 * directly. Set and JoinsConvex change this instance, and NewInterval() returns a copy that later
 * changes do not touch. GetMinComparator hands out a comparer that sorts intervals by lower end,
 * with closed before open at a tie.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Interval
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrLongInterval : IlrInterval
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal long min;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal long max;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrLongInterval(long min_0, long max_1, bool minIncluded, bool maxIncluded)
            : base(minIncluded, maxIncluded)
        {
            min = min_0;
            max = max_1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            // Convert.ToInt64 rounds a fractional bound to the nearest even integer, 1.5 to 2 and
            // 2.5 to 2, and throws OverflowException beyond the long range; a null bound becomes
            // 0.
            return new IlrLongInterval(Convert.ToInt64(min_0), Convert.ToInt64(max_1), minIncluded, maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval()
        {
            return new IlrLongInterval(min, max, minIncluded, maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Set(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            min = Convert.ToInt64(min_0);
            max = Convert.ToInt64(max_1);
            this.minIncluded = minIncluded;
            this.maxIncluded = maxIncluded;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IComparer GetMinComparator()
        {
            return new Anonymous_C0(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type GetType()
        {
            return typeof(long);
        }

        /// <summary>
        /// The larger max ranks higher, and at an equal max closed outranks open, so [0,100]
        /// against [0,100) gives 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMaxBound(IlrInterval interval)
        {
            IlrLongInterval a = (IlrLongInterval)interval;
            if (max < a.max)
            {
                return-1;
            }

            if (max == a.max)
            {
                if (maxIncluded)
                {
                    if (!a.maxIncluded)
                    {
                        return 1;
                    }

                    return 0;
                }
                else
                {
                    if (!a.maxIncluded)
                    {
                        return 0;
                    }

                    return-1;
                }
            }

            return 1;
        }

        /// <summary>
        /// At an equal min, closed sorts before open, and only a matching value and flag give 0. So
        /// (7,9) against (7,9] also gives 0, because max is not consulted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMinBound(IlrInterval interval)
        {
            IlrLongInterval a = (IlrLongInterval)interval;
            if (min < a.min)
            {
                return-1;
            }

            if (min == a.min)
            {
                if (minIncluded)
                {
                    if (!a.minIncluded)
                    {
                        return-1;
                    }

                    return 0;
                }
                else
                {
                    if (!a.minIncluded)
                    {
                        return 0;
                    }

                    return 1;
                }
            }

            return 1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Contains(object element)
        {
            long o = Convert.ToInt64(element);
            // [-5,5) contains -5 because it equals a closed end, but it does not contain 5, its
            // open end.
            return (min < o || minIncluded && min == o) && (o < max || maxIncluded && max == o);
        }

        /// <summary>
        /// The sign tells where the value sits: -1 below, 0 inside, 1 above. For (0,100], 0 gives
        /// -1, 100 gives 0 and 101 gives 1. A value that fails both tests, which is possible only
        /// for an empty interval, gets -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Locate(object element)
        {
            long l = Convert.ToInt64(element);
            bool w1 = (min < l || minIncluded && min == l);
            bool w2 = (l < max || maxIncluded && max == l);
            if (w1)
            {
                if (!w2)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return-1;
            }
        }

        /// <summary>
        /// Compares end by end: the argument's min must be lower, or tie where this end is not the
        /// only closed one, and the same holds for max. So (0,10) is in [0,10], but [0,10] is not
        /// in (0,10).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIncludedIn(IlrInterval interval)
        {
            IlrLongInterval a = (IlrLongInterval)interval;
            return (a.min < min || ((a.minIncluded || !minIncluded) && a.min == min)) && (max < a.max || ((a.maxIncluded || !maxIncluded) && a.max == max));
        }

        /// <summary>
        /// Each interval must start strictly before the other ends, or at a shared value where both
        /// ends are closed. [0,5] and [5,9] intersect, and [0,5) and [5,9] do not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIntersecting(IlrInterval interval)
        {
            IlrLongInterval a = (IlrLongInterval)interval;
            return (min < a.max || minIncluded && a.maxIncluded && min == a.max) && (max > a.min || maxIncluded && a.minIncluded && max == a.min);
        }

        /// <summary>
        /// Enlarges this interval to the convex hull of both, so [0,1] with [8,9] gives [0,9]. A
        /// tied end becomes closed if the argument's end is closed, so (2,6) with [2,6] gives
        /// [2,6].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void JoinsConvex(IlrInterval interval)
        {
            IlrLongInterval a = (IlrLongInterval)interval;
            if (a.min < min)
            {
                min = a.min;
                minIncluded = a.minIncluded;
            }
            else if (a.min == min && a.minIncluded)
            {
                minIncluded = a.minIncluded;
            }

            if (max < a.max)
            {
                max = a.max;
                maxIncluded = a.maxIncluded;
                // Stopping here skips the tie check, which would only copy the same flag again.
                return;
            }

            if (a.max == max && a.maxIncluded)
            {
                maxIncluded = a.maxIncluded;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEmpty()
        {
            // Reversed ends are empty, as are equal ends with either end open: [9,9] holds 9, and
            // (9,9] holds nothing.
            return min > max || min == max && (!minIncluded || !maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            // These limits equal long.MinValue and long.MaxValue boxed as long, so every long
            // bound lies within them.
            return long.MinValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return long.MaxValue;
        }

        /// <summary>
        /// Boxes the stored bound, so each call allocates a new object, and the result must be
        /// unboxed as long.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMinBound()
        {
            return min;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMaxBound()
        {
            return max;
        }

        /// <summary>
        /// Sorts intervals of this class by lower end through CompareMinBound. Compare does not
        /// read the interval stored by its constructor, and arguments of other interval classes
        /// throw InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : IComparer
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrLongInterval outer_IlrLongInterval;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Compare(object o1, object o2)
            {
                IlrLongInterval a = (IlrLongInterval)o1;
                return a.CompareMinBound((IlrInterval)o2);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool Equals(object obj)
            {
                if (this == obj)
                {
                    return true;
                }

                return outer_IlrLongInterval.CompareMinBound((IlrInterval)obj) == 0 && outer_IlrLongInterval.CompareMaxBound((IlrInterval)obj) == 0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(IlrLongInterval ilrLongInterval)
            {
                outer_IlrLongInterval = ilrLongInterval;
            }
        }
    }
}
