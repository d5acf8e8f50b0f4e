using System.Collections;
using System.Collections.Specialized;

namespace ILOG.Rules.Dtx.Services.Check
{
    /// <summary>
    /// Represents a set of decision table row (column) conditions to be checked for potential overlaps.
    /// </summary>
    public class DTOverlapSet
    {
        private readonly DTCondition _condition;
        /// <summary>
        /// Used as a set of conditions: only keys matter, and the values are always null.
        /// </summary>
        private readonly IDictionary _overlappers;

        /// <summary>
        /// Constructs an overlap set with a specified decision table row (column) condition
        /// as part of a collection of conditions to be checked for overlaps.
        /// </summary>
        public DTOverlapSet(DTCondition condition)
        {
            _condition = condition;
            // HybridDictionary keeps small sets as a list and switches to a hash table once they
            // grow.
            _overlappers = new HybridDictionary();
        }

        /// <summary>
        /// The decision table row (column) condition referred to by this set.
        /// </summary>
        public DTCondition Condition 
        {
            get { return _condition; }
        }

        /// <summary>
        /// The collections of decision table row (column) conditions which overlaps this
        /// decision table row (column) condition.
        /// </summary>
        public ICollection OverlappedConditions 
        { 
            get { return _overlappers.Keys; }
        }

        /// <summary>
        /// Indicates whether at least one decision table row (column) condition overlaps this
        /// decision table row (column) condition.
        /// </summary>
        public bool IsOverlapped
        {
            get { return OverlappedConditions.Count > 0; }
        }

        /// <summary>
        /// Indicates whether the specified decision table row (column) condition overlaps this
        /// decision table row (column) condition.
        /// </summary>
        /// <param name="condition">A decision table row(column) condition</param>
        /// <returns>True if the specified condition overlaps this condition.</returns>
        public bool IsOverlapping(DTCondition condition)
        {
            return _overlappers.Contains(condition);
        }

        /// <summary>
        /// Clears overlapping information of this set.
        /// </summary>
        public void Clear()
        {
            // Removes this condition from each partner set first, so both sides stay in step
            // before the local keys are cleared.
            foreach (DTCondition overlapped in OverlappedConditions)
            {
                DTOverlapSet set = DTCheckUtilities.GetOverlapSet(overlapped, false);
                // The partner may have no set, in which case there is nothing to update.
                set?.SetOverlaped(_condition, false);
            }

            // Clears only after the loop, because the loop enumerates these keys.
            _overlappers.Clear();
        }

        /// <summary>
        /// Checks a pair of overlap sets and updates both sets with the information that
        /// one overlaps the other one.
        /// </summary>
        /// <param name="set">Another overlap set.</param>
        /// <returns>A value indicating whether the conditions overlap.</returns>
        public bool CheckOverlap(DTOverlapSet set)
        {
            OverlapCheckResult checkResult = DTOverlapChecker.CheckOverlap(_condition.Expression, set.Condition.Expression);
            bool overlap = checkResult == OverlapCheckResult.Overlap;

            // Both sets are updated, so the overlap relation stays symmetric.
            SetOverlaped(set.Condition, overlap);
            set.SetOverlaped(Condition, overlap);

            return overlap;
        }

        /// <summary>
        /// Marks overlapping or not and records the result.
        /// </summary>
        /// <param name="condition">The condition to be recorded as overlapping or not.</param>
        /// <param name="isOverlaped">A value indicating whether the conidition overlaps.</param>
        public void SetOverlaped(DTCondition condition, bool isOverlaped)
        {
            if (isOverlaped)
            {
                // The indexer adds or overwrites, so recording the same condition twice leaves a
                // single key.
                _overlappers[condition] = null;
            }
            else
            {
                // Removing a condition that is absent does nothing.
                _overlappers.Remove(condition);
            }
        }
    }
}
