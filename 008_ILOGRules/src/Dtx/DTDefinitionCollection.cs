using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Provides the base class for a strongly-typed list of DTDefinition objects
    /// that can be accessed by index.
    /// </summary>
    /// @since 5.0
    public abstract class DTDefinitionCollection<TDefinition> : ReadOnlyListBase<TDefinition>
                                                                where TDefinition : DTDefinition
    {
        // The document that owns this collection
        private readonly DTDocument _owner;

        // The hash table of IDs that makes a quick access
        private readonly IDictionary _table;

        /// <summary>
        /// Creates a new definition collection for the specified owner.
        /// </summary>
        /// <param name="owner">The owner of the definition collection.</param>
        protected DTDefinitionCollection(DTDocument owner)
        {
            _owner = owner;
            // ListDictionary does linear lookups, which suits small collections but slows
            // GenerateId on large ones.
            _table = new System.Collections.Specialized.ListDictionary ();
        }

        /// <summary>
        /// Returns the owner of this collection of definitions.
        /// </summary>
        public DTDocument OwnerDTDocument { get { return _owner; } }

        /// <summary>
        /// Returns a new ID that is not already in this collection.
        /// </summary>
        /// <returns>Returns a new ID that is not already in this collection.</returns>
        public abstract string GenerateDefinitionId();

        /// <summary>
        /// Returns a new ID that is not already in this collection.
        /// </summary>
        /// <param name="prefix">The prefix to use.</param>
        /// <returns>Returns a new ID that is not already in this collection.</returns>
        protected string GenerateId(string prefix)
        {
            // Tries prefix1, prefix2 and so on, and returns the first that is not taken; with ids
            // "C1" and "C2" already used it returns "C3".
            for (int i = 1; i < int.MaxValue; i++)
            {
                string id = prefix + i;
                if (!_table.Contains(id))
                    return id;
            }
            // Reached only when every numbered id up to int.MaxValue is taken.
            return Guid.NewGuid().ToString();
        }

         /// <summary>
         /// Provides a hash table maintaining a collection of ID/definition pairs.
         /// </summary>
        protected IDictionary Table { get { return _table; } }
        
        #region Internal members

        internal void AddInternal(TDefinition definition)
        {
            // The list and the id table must change together; Table.Add throws on a duplicate id
            // after the list has already been changed.
            InnerList.Add(definition);
            Table.Add(definition.Id, definition);
        }

        internal void InsertInternal(int index, TDefinition definition)
        {
            InnerList.Insert(index, definition);
            Table.Add(definition.Id, definition);
        }

        internal void RemoveInternal(TDefinition definition)
        {
            InnerList.Remove(definition);
            // Removes by the id the definition has now, so its id must not have changed since it
            // was added.
            Table.Remove(definition.Id);
        }

        internal void ClearInternal()
        {
            InnerList.Clear();
            Table.Clear();
        }
        #endregion
    }
}
