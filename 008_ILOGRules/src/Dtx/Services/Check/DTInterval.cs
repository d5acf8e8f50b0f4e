using System;
using System.Collections.Generic;

namespace ILOG.Rules.Dtx.Services.Check
{
    /// <summary>
    /// Represents a constraint on an attribute.
    /// </summary>
    /// @since 7.1
    public partial class DTInterval<T> : IComparable<DTInterval<T>>, IComparable where T : IComparable
    {
        /// <summary>
        /// The minimum value of the interval.
        /// </summary>
        private readonly T _min;

        /// <summary>
        /// The maximum value of the interval.
        /// </summary>
        private readonly T _max;

        /// <summary>
        /// Whether the minimum value of the interval is included.
        /// </summary>
        private readonly bool _minIncluded;

        /// <summary>
        /// Whether the maximum value of the interval is included.
        /// </summary>
        private readonly bool _maxIncluded;

        /// <summary>
        /// Creates a new DTInterval with a minimum included and a maximum included.
        /// </summary>
        public DTInterval(T value)
            : this(value, true, value, true)
        {
        }

        /// <summary>
        /// Creates a new DTInterval for a minimum value and a maximum value. The minimum
        /// value and the maximum value are included in the interval.
        /// </summary>
        public DTInterval(T min, T max)
            : this(min, true, max, true)
        {
        }

        /// <summary>
        /// Creates a new DTInterval for the specified minimum value, a boolean telling
        /// whether or not the minimum value is included, the maximum value and a
        /// boolean telling whether or not the maximum value is included.
        /// </summary>
        public DTInterval(T min, bool minIncluded, T max, bool maxIncluded)
        {
            _min = min;
            _max = max;
            _minIncluded = minIncluded;
            _maxIncluded = maxIncluded;
        }

        /// <summary>
        /// Returns the minimum of the interval.
        /// </summary>
        public T Min
        {
            get { return _min; }
        }

        ///<summary>
        ///Returns the maximum of the interval.
        ///</summary>
        public T Max
        {
            get { return _max; }
        }

        ///<summary>
        ///Returns the minimum inclusion.
        ///</summary>
        public bool MinIncluded
        {
            get { return _minIncluded; }
        }
        
        ///<summary>
        ///Returns the maximum inclusion.
        ///</summary>
        public bool MaxIncluded
        {
            get { return _maxIncluded; }
        }

        ///<summary>
        ///Compares this DTInterval to the specified DTInterval.
        ///</summary>
        public int CompareTo(DTInterval<T> other)
        {
            // Intervals are ordered by their lower bound only; the upper bound is ignored, so [1,
            // 2] and [1, 9] compare as equal.
            T min = Min;
            if (min.CompareTo(other.Min) < 0)
            {
                return -1;
            }
            else
            {
                if (Min.CompareTo(other.Min) > 0)
                {
                    return 1;
                }
                else
                {
                    // On equal minimums an included bound sorts first: [3, 5] comes before ]3, 5].
                    if (MinIncluded != other.MinIncluded)
                    {
                        return MinIncluded ? -1 : 1;
                    }
                    else
                        return 0;
                }
            }
        }

        ///<summary>
        ///Returns a textual representation of this DTInterval.
        ///</summary>
        public override string ToString()
        {
            return StringExtensions.FormatString("{0}{1}, {2}{3}",
                _minIncluded ? "[" : "]", _min, _max, _maxIncluded ? "]" : "[");
        }

        ///<summary>
        ///Returns the hash code of this DTInterval.
        ///</summary>
        public override int GetHashCode()
        {
            T min = Min;
            // Equals also checks both inclusion flags, so intervals that differ only in inclusion
            // share a hash code, which is allowed.
            return min.GetHashCode() ^ Max.GetHashCode();
        }

        ///<summary>
        ///Compares whether this DTInterval is equal to the specified object.
        ///</summary>
        public override bool Equals(object obj)
        {
            DTInterval<T> interval = obj as DTInterval<T>;
            if (interval != null && MinIncluded == interval.MinIncluded)
            {
                T min = Min;
                if (min.CompareTo(interval.Min) == 0)
                {
                    if (Max.CompareTo(interval.Max) == 0)
                    {
                        return MaxIncluded == interval.MaxIncluded;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if the two intervals have a value in common: [1, 3] and [3, 5] overlap, [1, 3[ and
        /// [3, 5] do not.
        /// </summary>
        public bool Overlaps(DTInterval<T> other)
        {
            return !IsBefore(this, other, false) && !IsBefore(other, this, false);
        }

        /// <summary>
        /// The union of the two intervals when it is an interval, that is when they overlap or
        /// meet ([1, 3[ and [3, 5] give [1, 5]); null when a gap separates them.
        /// </summary>
        public DTInterval<T> Merge(DTInterval<T> other)
        {
            if (IsBefore(this, other, true) || IsBefore(other, this, true))
            {
                return null;
            }
            int minComparison = Min.CompareTo(other.Min);
            int maxComparison = Max.CompareTo(other.Max);
            T min = minComparison <= 0 ? Min : other.Min;
            bool minIncluded = minComparison < 0 ? MinIncluded : minComparison > 0 ? other.MinIncluded : MinIncluded || other.MinIncluded;
            T max = maxComparison >= 0 ? Max : other.Max;
            bool maxIncluded = maxComparison > 0 ? MaxIncluded : maxComparison < 0 ? other.MaxIncluded : MaxIncluded || other.MaxIncluded;
            return new DTInterval<T>(min, minIncluded, max, maxIncluded);
        }

        /// <summary>
        /// True if all of first lies below all of second; with meetingAllowed, intervals that only
        /// meet at a bound one of them includes ([1, 3[ and [3, 5]) are not counted as apart.
        /// </summary>
        private static bool IsBefore(DTInterval<T> first, DTInterval<T> second, bool meetingAllowed)
        {
            int comparison = first.Max.CompareTo(second.Min);
            if (comparison != 0)
            {
                return comparison < 0;
            }
            return meetingAllowed ? !(first.MaxIncluded || second.MinIncluded) : !(first.MaxIncluded && second.MinIncluded);
        }

        public int CompareTo(object obj)
        {
            DTInterval<T> intervalObj = obj as DTInterval<T>;
            // Any object that is not a DTInterval of the same T sorts after this one, null
            // included.
            return intervalObj == null ? -1 : CompareTo(intervalObj);
        }

        /// <summary>
        /// Tries to merge the specified DTInterval with one of the intervals of 
        /// the specified list.
        /// </summary>
        public static void Merge(List<DTInterval<T>> intervals, DTInterval<T> interval)
        {
            // The list must already be sorted by CompareTo for BinarySearch to give a usable
            // insertion point.
            int index = intervals.BinarySearch(interval);
            // A non-negative index means an interval with the same minimum and minimum inclusion
            // is already present, and the new interval is then merged into that entry.
            if (index < 0)
            {
                // Turns the bitwise complement from BinarySearch back into the insertion point: -4
                // gives 3.
                index = -index - 1;
                // The previous neighbour is tried first; only when it cannot merge is the next one
                // tried, and only when neither merges is the interval inserted.
                if (index > 0)
                {
                    DTInterval<T> previous = intervals[index - 1];
                    DTInterval<T> merged = interval.Merge(previous);
                    if (merged != null)
                    {
                        intervals[index - 1] = merged;
                        // A merged interval can now reach later entries, so the following items
                        // are folded into it.
                        ProcessIntervals(intervals, index - 1);
                        return;
                    }
                }
                if (index < intervals.Count)
                {
                    DTInterval<T> next = intervals[index];
                    DTInterval<T> merged = interval.Merge(next);
                    if (merged != null)
                    {
                        intervals[index] = merged;
                        ProcessIntervals(intervals, index);
                        return;
                    }
                }
                intervals.Insert(index, interval);
            }
            else
            {
                DTInterval<T> merged = interval.Merge(intervals[index]);
                if (merged != null)
                {
                    intervals[index] = merged;
                    ProcessIntervals(intervals, index);
                }
            }
        }

        ///<summary>
        /// Tries to merge all the intervals of the specified list.
        ///</summary>
        private static void ProcessIntervals(IList<DTInterval<T>> intervals, int index)
        {
            DTInterval<T> intervalToCompare = intervals[index];
            // Stops at the first neighbour that does not merge; this relies on the list being
            // sorted, so nothing further can touch the merged interval.
            while (index + 1 < intervals.Count)
            {
                DTInterval<T> next = intervals[index + 1];
                DTInterval<T> merged = intervalToCompare.Merge(next);
                if (merged != null)
                {
                    intervals[index] = merged;
                    intervals.RemoveAt(index + 1);
                    intervalToCompare = merged;
                }
                else
                {
                    return;
                }
            }
        }
    }
}
