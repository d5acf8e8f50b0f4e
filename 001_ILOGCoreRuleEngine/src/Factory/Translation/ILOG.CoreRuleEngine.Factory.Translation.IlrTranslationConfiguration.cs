/*
 * Holds one translation configuration: an id, a member case-sensitivity setting that starts as
 * EXACT, and class translations keyed by their business name. The translations live in a
 * SortedList, so GetClassTranslations yields them in key order. Lookups and removals both go
 * through the business name.
 */
using System;
using System.Collections;

using ILOG.J2CsMapping.Collections;
using CaseSensitivity = ILOG.CoreRuleEngine.Factory.Translation.IlrTranslationConstants_Constants.CaseSensitivity;

namespace ILOG.CoreRuleEngine.Factory.Translation
{
    /// <summary>
    /// Serializable, so the id, the case sensitivity and the sorted translation map all belong to
    /// the serialized state.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrTranslationConfiguration
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IDictionary classTranslations;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private string id;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private CaseSensitivity globalMemberCaseSensitivity;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTranslationConfiguration()
        {
            globalMemberCaseSensitivity = CaseSensitivity.EXACT;
            // SortedList keeps its keys ordered with the default comparer and rejects a null key
            // with ArgumentNullException.
            classTranslations = new SortedList();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetId()
        {
            return id;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetId(string id)
        {
            this.id = id;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetCaseSensitivity(CaseSensitivity caseSensitivity)
        {
            globalMemberCaseSensitivity = caseSensitivity;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public CaseSensitivity GetCaseSensitivity()
        {
            return globalMemberCaseSensitivity;
        }

        /// <summary>
        /// The first translation stored for a business name wins, and a later one with the same
        /// name is ignored rather than replacing it. Example: adding A and then B, both named
        /// "Loan", leaves A in place; calling RemoveClassTranslation("Loan") first lets B be
        /// stored.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddClassTranslation(IlrClassTranslation classTranslation)
        {
            if (!classTranslations.Contains(classTranslation
                .GetBusinessName()))
            {
                Collections.Put(classTranslations,
                    classTranslation.GetBusinessName(), classTranslation);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool RemoveClassTranslation(string businessName)
        {
            // Returns true when Collections.Remove reports a removed entry for businessName, and
            // false when none was stored.
            return (Collections.Remove(classTranslations, businessName) != null);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrClassTranslation GetClassTranslation(string businessName
            )
        {
            // Returns the translation stored under businessName, cast from the untyped map.
            return ((IlrClassTranslation)Collections.Get(classTranslations,
                businessName));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IIterator GetClassTranslations()
        {
            // Iterates over the values only, in business-name order because of the SortedList.
            return new ILOG.J2CsMapping.Collections.IteratorAdapter(classTranslations.Values.GetEnumerator());
        }
    }
}
