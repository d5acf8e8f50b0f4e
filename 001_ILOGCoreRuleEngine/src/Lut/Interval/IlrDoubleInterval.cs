/*
 * Models a range of doubles whose two ends are each open or closed, and tests values and other
 * ranges against it. Contains and Locate check a value against each end the same way: strictly
 * inside passes, and equal passes only when that end is closed. Methods that take a second
 * interval cast it to this class and read its fields directly, so mixing interval classes throws
 * InvalidCastException. Set and JoinsConvex change the instance in place, while the parameterless
 * NewInterval returns a separate copy.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Interval
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDoubleInterval : IlrInterval
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal double min;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal double max;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDoubleInterval(double min_0, double max_1, bool minIncluded, bool maxIncluded)
            : base(minIncluded, maxIncluded)
        {
            min = min_0;
            max = max_1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            return new IlrDoubleInterval(Convert.ToDouble(min_0), Convert.ToDouble(max_1), minIncluded, maxIncluded);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrInterval NewInterval()
        {
            return new IlrDoubleInterval(min, max, minIncluded, maxIncluded);
        }

        /// <summary>
        /// Bounds are stored as given with no ordering check, so Set(5, 1, true, true) leaves an
        /// interval that IsEmpty reports as empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Set(object min_0, object max_1, bool minIncluded, bool maxIncluded)
        {
            min = Convert.ToDouble(min_0);
            max = Convert.ToDouble(max_1);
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
            return typeof(double);
        }

        /// <summary>
        /// At an equal max a closed end ranks above an open one, since [1,3] reaches 3 and [1,3)
        /// does not; 0 means that both the value and the flag match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMaxBound(IlrInterval interval)
        {
            IlrDoubleInterval a = (IlrDoubleInterval)interval;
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
        /// The inclusion sense is reversed from CompareMaxBound: at an equal min a closed end comes
        /// first, so comparing [2,5] against (2,5) gives -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int CompareMinBound(IlrInterval interval)
        {
            IlrDoubleInterval a = (IlrDoubleInterval)interval;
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
            double o = Convert.ToDouble(element);
            // For [1,5), 1 passes the lower test by being equal to a closed end, and 5 fails the
            // upper test. NaN fails every comparison and is not contained.
            return (min < o || minIncluded && min == o) && (o < max || maxIncluded && max == o);
        }

        /// <summary>
        /// The result is -1 below the lower end, 1 above the upper end and 0 inside: for (1,5], 1
        /// gives -1, 7 gives 1 and 5 gives 0. The lower test decides first, so NaN gets -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Locate(object element)
        {
            double d = Convert.ToDouble(element);
            bool w1 = (min < d || minIncluded && min == d);
            bool w2 = (d < max || maxIncluded && max == d);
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
        /// Each end of the argument must lie strictly beyond this one's, or tie with the argument's
        /// end closed or this one's end open. So (2,5) is included in [2,5], but [2,5] is not
        /// included in (2,5).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIncludedIn(IlrInterval interval)
        {
            IlrDoubleInterval a = (IlrDoubleInterval)interval;
            return (a.min < min || ((a.minIncluded || !minIncluded) && a.min == min)) && (max < a.max || ((a.maxIncluded || !maxIncluded) && a.max == max));
        }

        /// <summary>
        /// Touching ends count as overlap only when both are closed: [1,3] intersects [3,5], and
        /// [1,3) does not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsIntersecting(IlrInterval interval)
        {
            IlrDoubleInterval a = (IlrDoubleInterval)interval;
            return (min < a.max || minIncluded && a.maxIncluded && min == a.max) && (max > a.min || maxIncluded && a.minIncluded && max == a.min);
        }

        /// <summary>
        /// Widens this interval to the smallest one covering both and fills any gap, so [1,2]
        /// joined with [4,5] becomes [1,5]. A tied end becomes closed if the argument's end is
        /// closed, so (0,3) joined with [0,2] becomes [0,3).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void JoinsConvex(IlrInterval interval)
        {
            IlrDoubleInterval a = (IlrDoubleInterval)interval;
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

        /// <summary>
        /// [3,3] holds 3, while [3,3) and (3,3] hold nothing; reversed ends are always empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEmpty()
        {
            return min > max || min == max && (!minIncluded || !maxIncluded);
        }

        /// <summary>
        /// double.MinValue is the most negative finite double, not negative infinity.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMinValue()
        {
            return double.MinValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMaxValue()
        {
            return double.MaxValue;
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
        /// Sorts intervals of this class by lower end; Compare reads only its two arguments and
        /// never the interval given to the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0 : IComparer
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrDoubleInterval outer_IlrDoubleInterval;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Compare(object o1, object o2)
            {
                IlrDoubleInterval a = (IlrDoubleInterval)o1;
                return a.CompareMinBound((IlrInterval)o2);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool Equals(object obj)
            {
                if (this == obj)
                {
                    return true;
                }

                return outer_IlrDoubleInterval.CompareMinBound((IlrInterval)obj) == 0 && outer_IlrDoubleInterval.CompareMaxBound((IlrInterval)obj) == 0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(IlrDoubleInterval ilrDoubleInterval)
            {
                outer_IlrDoubleInterval = ilrDoubleInterval;
            }
        }
    }
}
