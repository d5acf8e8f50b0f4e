/*
 * Models a range of ints whose two ends are each open or closed, and tests values and other int
 * ranges against it. A value passes an end when it is strictly inside it, or equal to it with that
 * end closed, and the same rule drives Contains and Locate. Methods that take another interval
 * cast it to IlrIntInterval and read its min and max directly. The instance changes through Set
 * and JoinsConvex, while NewInterval() gives an independent copy.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Interval
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrIntInterval : IlrInterval
    {
        /// <summary>
        /// The lower end is internal so the nested comparer and the other methods can read it
        /// directly from a cast interval.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int min;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int max;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIntInterval(int min_0, int max_1, bool minIncluded, bool maxIncluded)
            : base(minIncluded, maxIncluded)
        {
            min = min_0;
            max = max_1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            // Convert.ToInt32 rounds a fractional bound to the nearest even integer, so 2.5
            // becomes 2 and 3.5 becomes 4, and it throws OverflowException outside the int range.
            return new IlrIntInterval(Convert.ToInt32(min_0), Convert.ToInt32(max_1), minIncluded, maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval()
        {
            return new IlrIntInterval(min, max, minIncluded, maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Set(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            // Uses the same conversion as NewInterval, applied in place; the bounds are not
            // checked for order.
            min = Convert.ToInt32(min_0);
            max = Convert.ToInt32(max_1);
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
            return typeof(int);
        }

        /// <summary>
        /// The larger max ranks higher. At an equal max a closed end outranks an open one, so [0,5]
        /// against [0,5) gives 1 and the reverse gives -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMaxBound(IlrInterval interval)
        {
            IlrIntInterval a = (IlrIntInterval)interval;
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
        /// At an equal min a closed end sorts first, so [5,9] against (5,9] gives -1, and two equal
        /// open ends give 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMinBound(IlrInterval interval)
        {
            IlrIntInterval a = (IlrIntInterval)interval;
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
            int o = Convert.ToInt32(element);
            // For (0,3], 0 fails the lower test because that end is open, and 3 passes the upper
            // test because that end is closed.
            return (min < o || minIncluded && min == o) && (o < max || maxIncluded && max == o);
        }

        /// <summary>
        /// The result is -1 below, 1 above and 0 inside: with [10,20), 9 gives -1, 20 gives 1 and
        /// 10 gives 0. A value that fails both tests, which requires an empty interval, gets -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Locate(object element)
        {
            int i = Convert.ToInt32(element);
            bool w1 = (min < i || minIncluded && min == i);
            bool w2 = (i < max || maxIncluded && max == i);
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIncludedIn(IlrInterval interval)
        {
            IlrIntInterval a = (IlrIntInterval)interval;
            // The argument covers this interval when its min is lower, or ties with an allowed
            // flag pair, and the same holds for max. A tie fails only when this end is closed and
            // the argument's end is open, so [1,4] is not in (1,4].
            return (a.min < min || ((a.minIncluded || !minIncluded) && a.min == min)) && (max < a.max || ((a.maxIncluded || !maxIncluded) && a.max == max));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIntersecting(IlrInterval interval)
        {
            IlrIntInterval a = (IlrIntInterval)interval;
            // Two intervals that touch at one value intersect only if both touching ends are
            // closed: [1,4] and [4,8] intersect, while [1,4] and (4,8] do not.
            return (min < a.max || minIncluded && a.maxIncluded && min == a.max) && (max > a.min || maxIncluded && a.minIncluded && max == a.min);
        }

        /// <summary>
        /// Stretches this interval to also cover the argument, including any gap. So [0,2] joined
        /// with [5,7] becomes [0,7], and (3,6] joined with [3,4) becomes [3,6].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void JoinsConvex(IlrInterval interval)
        {
            IlrIntInterval a = (IlrIntInterval)interval;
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
            // [4,4] contains 4 and [4,4) contains nothing, and an interval whose min is above its
            // max is empty whatever its flags.
            return min > max || min == max && (!minIncluded || !maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            // Returns boxed int.MinValue and int.MaxValue, the limits of the bounds this class
            // stores.
            return int.MinValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return int.MaxValue;
        }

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
        /// A lower-end comparer: Compare casts both arguments to IlrIntInterval and ignores the
        /// interval stored at construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : IComparer
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrIntInterval outer_IlrIntInterval;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Compare(object o1, object o2)
            {
                IlrIntInterval a = (IlrIntInterval)o1;
                return a.CompareMinBound((IlrInterval)o2);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool Equals(object obj)
            {
                if (this == obj)
                {
                    return true;
                }

                return outer_IlrIntInterval.CompareMinBound((IlrInterval)obj) == 0 && outer_IlrIntInterval.CompareMaxBound((IlrInterval)obj) == 0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(IlrIntInterval ilrIntInterval)
            {
                outer_IlrIntInterval = ilrIntInterval;
            }
        }
    }
}
