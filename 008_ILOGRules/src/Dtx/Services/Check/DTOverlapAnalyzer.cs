using System;
using System.Collections.Generic;
using ILOG.Rules.Dtx.Services.Check;

namespace ILOG.Rules.Dtx.Services.Check
{
    ///<summary>
    /// Analyzer that checks the overlaps between two predicates by using the
    /// DTIntervalBuilder class.
    ///</summary>
    ///<typeparam name="T">The type of values to use.</typeparam>
    /// @since 7.0
    internal class DTOverlapAnalyzer<T> : IDTOverlapAnalyzer where T : IComparable
    {
        /// <summary>
        /// The interval builder.
        /// </summary>
        private readonly DTIntervalBuilder<T> _builder;

        /// <summary>
        /// Creates a new DTOverlapAnalyzer.
        /// </summary>
        public DTOverlapAnalyzer() : this(new DTIntervalBuilder<T>())
        {
        }

        /// <summary>
        /// Creates a new DTOverlapAnalyzer for the specified DTIntervalBuilder.
        /// </summary>
        /// <param name="builder">The DTIntervalBuilder to use.</param>
        public DTOverlapAnalyzer(DTIntervalBuilder<T> builder)
        {
            _builder = builder;
        }

        /// <summary>
        /// Reports Overlap as soon as any interval of the first predicate overlaps any interval of
        /// the second; the check is pairwise, so 3 and 4 intervals mean up to 12 comparisons.
        /// </summary>
        public OverlapCheckResult CheckOverlap(DTExpressionInstance predicate1, DTExpressionInstance predicate2)
        {
            ICollection<DTInterval<T>> intervals1 = _builder.CreateIntervals(predicate1.BrlExpressionInstance);
            ICollection<DTInterval<T>> intervals2 = _builder.CreateIntervals(predicate2.BrlExpressionInstance);
            // When the builder cannot turn either predicate into intervals, the pair cannot be
            // analyzed and is reported as Undefined.
            if (intervals1 != null && intervals2 != null)
            {
                foreach (DTInterval<T> interval1 in intervals1)
                {
                    foreach (DTInterval<T> interval2 in intervals2)
                    {
                        if (interval1.Overlaps(interval2))
                            return OverlapCheckResult.Overlap;
                    }
                }
            }
            else
                return OverlapCheckResult.Undefined;
            return OverlapCheckResult.Distinct;
        }
    }
}
