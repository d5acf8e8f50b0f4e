/*
 * Decides whether the conditions of a decision-table partition leave gaps in the range of a
 * comparable value type. ComputeIntervals asks the builder for the intervals of each usable
 * condition and merges them into one list. CheckGap then reads that list: null or at most one
 * interval means no gap, and more intervals mean a gap. The exception is the optional cycle check,
 * which accepts two intervals that reach the builder's minimum and maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ILOG.Rules.Dtx.Services.Check
{
    /// <summary>
    /// Utility class to analyse the Gap in a #DTPartition. This class works for the
    /// comparable type.
    /// </summary>
    /// <typeparam name="T">Must implement the #IComparable intereface.</typeparam>
    internal class DTGapAnalyzer<T> : IDTGapAnalyzer
        where T : IComparable
    {
        private readonly DTIntervalBuilder<T> _builder;
        private readonly bool _checkCycle;

        public DTGapAnalyzer() : this(new DTIntervalBuilder<T>(), false) { }

        public DTGapAnalyzer(DTIntervalBuilder<T> builder) : this(builder, false) { }

        public DTGapAnalyzer(DTIntervalBuilder<T> builder, bool checkCycle)
        {
            _builder = builder;
            _checkCycle = checkCycle;
        }

        #region IDTGapAnalyzer Members
        public GapCheckResult CheckGap(DTPartition partition)
        {
            ICollection<DTInterval<T>> intervals = ComputeIntervals(partition);
            // A null list means an otherwise condition is present. A single interval is reported
            // as no gap without being compared to the builder's bounds.
            if (intervals == null || intervals.Count <= 1)
            {
                return GapCheckResult.NoGap;
            }
            // This treats the range as wrapping around. For example, with builder min 0 and max
            // 23, the intervals [0..3] and [20..23] give NoGap.
            if (_checkCycle && intervals.Count == 2)
            {
                T min, max;
                // If the builder cannot supply both bounds, the wrap-around case cannot be judged.
                if (!_builder.GetMinValue(out min) || !_builder.GetMaxValue(out max))
                {
                    return GapCheckResult.Undefined;
                }

                // This relies on the order of the merged list: its first element must hold the low
                // end and its second the high end.
                T start = intervals.ElementAt(0).Min;
                if (start.Equals(min))
                {
                    if (intervals.ElementAt(1).Max.Equals(max))
                    {
                        return GapCheckResult.NoGap;
                    }
                }
            }
            return GapCheckResult.Gap;
        }

        #endregion

        protected virtual ICollection<DTInterval<T>> ComputeIntervals(DTPartition partition)
        {
            // An otherwise condition covers whatever the others miss, so no intervals are
            // computed.
            bool anyOtherwise = partition.Conditions.Any(condition => condition.Expression.IsOtherwisePredicate);
            if (anyOtherwise)
            {
                return null;
            }

            List<DTInterval<T>> result = new List<DTInterval<T>>(partition.Conditions.Count);
            foreach (DTCondition condition in partition.Conditions)
            {
                DTExpressionInstance instance = condition.Expression;
                // Invalid or incomplete expressions are skipped and contribute no interval.
                if (instance.IsValid && instance.IsExpressionComplete)
                {
                    ICollection<DTInterval<T>> newIntervals = _builder.CreateIntervals(instance.BrlExpressionInstance);
                    if (newIntervals != null)
                    {
                        foreach (DTInterval<T> newInterval in newIntervals)
                        {
                            if (newInterval != null)
                            {
                                // Null intervals from the builder are ignored; each other interval
                                // is merged into the shared result list.
                                DTInterval<T>.Merge(result, newInterval);
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
