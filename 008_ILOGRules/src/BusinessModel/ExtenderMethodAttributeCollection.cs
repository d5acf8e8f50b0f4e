using System;
using System.Collections.Generic;
using System.ComponentModel;
using ILOG.Rules.BusinessObjectModel;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Represents a typed collections of method attributes that cannot
    /// contain two instances of the same matching criteria.
    /// </summary>
    class ExtenderMethodAttributeCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Allows adding all attributes from another collection to this instance.
        /// </summary>
        /// <param name="attributes">The collection of attributes to add.</param>
        public void AddRange(ExtenderMethodAttributeCollection attributes)
        {
            // Each item goes through List.Add, so OnInsert validates every item and the first
            // duplicate matching category throws partway through, after the earlier items are
            // added.
            foreach (ExtenderMethodAttribute attribute in attributes)
            {
                this.List.Add(attribute);
            }
        }

        /// <summary>
        /// Allows adding a single attribute.
        /// </summary>
        /// <param name="attribute">The attribute to add.</param>
        public void Add(ExtenderMethodAttribute attribute)
        {
            this.List.Add(attribute);
        }

        /// <summary>
        /// Allows testing of the containment of 
        /// an attribute in this instance.
        /// </summary>
        /// <param name="attribute">The attribute to test.</param>
        /// <returns>True if the attribute is contained in this instance, false otherwise.</returns>
        public bool Contains(ExtenderMethodAttribute attribute)
        {
            // A null attribute is reported as absent rather than passed to List.Contains.
            return attribute != null && this.List.Contains(attribute);
        }

        /// <summary>
        /// Allows indexed access to this collection.
        /// </summary>
        public ExtenderMethodAttribute this[int index]
        {
            get { return (ExtenderMethodAttribute)this.List[index]; }
        }

        /// <summary>
        /// Tests the inclusion of a specific matching criteria type
        /// in this instance.
        /// </summary>
        /// <param name="category">The matching criteria category for which inclusion has to be tested.</param>
        /// <returns>True if the matching criteria category is included in this instance, false otherwise.</returns>
        public bool ContainsMatching(MatchingCategory category)
        {
            foreach (ExtenderMethodAttribute attribute in this.List)
            {
                // Only MatchingCriteriaAttribute items take part. Other attribute types never
                // block a matching category.
                if (attribute is MatchingCriteriaAttribute &&
                    ((MatchingCriteriaAttribute)attribute).Category == category)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests whether an extender method DimensionMatching
        /// can be added to the collection: A method cannot
        /// hold both Match and NoMatch criteria.
        /// </summary>
        /// <param name="category">The matching criteria to add</param>
        /// <returns>True if the criteria can be added, false otherwise</returns>
        public bool CanAddMatching(MatchingCategory category)
        {
            // A category is allowed only if it is not present yet, and Match and NoMatch exclude
            // each other.
            return !ContainsMatching(category) &&
                (category != MatchingCategory.Match ||
                !ContainsMatching(MatchingCategory.NoMatch)) &&
                (category != MatchingCategory.NoMatch ||
                !ContainsMatching(MatchingCategory.Match));
        }



        /// <summary>
        /// Validates an item before it is inserted into the collection.
        /// </summary>
        /// <param name="index">The index at which the item is inserted.</param>
        /// <param name="value">The item to insert.</param>
        protected override void OnInsert(int index, Object value)
        {
            // Only the category is checked for duplicates, not the Match/NoMatch exclusion, which
            // callers enforce through CanAddMatching.
            if (!(value is ExtenderMethodAttribute))
                throw new ArgumentException();
            MatchingCriteriaAttribute attribute = value as MatchingCriteriaAttribute;
            if (attribute != null && ContainsMatching(attribute.Category))
                throw new ArgumentException("Duplicate Matching");
        }

        /// <summary>
        /// Validates an item before it replaces another item in the collection.
        /// </summary>
        /// <param name="index">The index of the item that is replaced.</param>
        /// <param name="oldValue">The oldValue parameter does not apply to this collection.</param>
        /// <param name="newValue">The new item.</param>
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (!(newValue is ExtenderMethodAttribute))
                throw new ArgumentException();
            MatchingCriteriaAttribute attribute = newValue as MatchingCriteriaAttribute;
            // The item being replaced is still in the list at this point, so setting a slot to an
            // attribute with its own category throws as a duplicate.
            if (attribute != null && ContainsMatching(attribute.Category))
                throw new ArgumentException("Duplicate Matching");
        }
    }
}
