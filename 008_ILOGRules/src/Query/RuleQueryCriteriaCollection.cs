/*
 * Holds an ordered, bindable list of rule query criteria and evaluates them against a rule's
 * properties, requiring either every one or any one to match. The collection can carry a query
 * context. The insert and set hooks give that context to each criterion put in. The remove, set
 * and clear hooks take it back from criteria that still point to it. Criteria report their own
 * edits through OnRuleQueryCriteriaChanged, which raises an ItemChanged list notification for
 * bound views.
 */
using System;
using System.ComponentModel;

using ILOG.Rules.ComponentModel;
using ILOG.Rules.Model;

namespace ILOG.Rules.Query
{
    public class RuleQueryCriteriaCollection : BindingListBase
    {
        private readonly IRuleQueryContext _context;

        public RuleQueryCriteriaCollection()
            : this(null)
        {
        }

        public RuleQueryCriteriaCollection(IRuleQueryContext context)
        {
            _context = context;
        }

        public IRuleQueryContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Stops early: with anyCriteria at the first true result, otherwise at the first false,
        /// and it returns the last result evaluated. An empty collection returns true in both
        /// modes. Example: results false, true, false give true after two evaluations with
        /// anyCriteria, and false after one without.
        /// </summary>
        public bool Validate(RuleProperties ruleProperties, bool anyCriteria)
        {
            bool validate = true;
            foreach (RuleQueryCriteria criteria in InnerList)
            {
                validate = criteria.Evaluate(ruleProperties);
                if (anyCriteria)
                {
                    if (validate)
                        break;
                }
                else
                {
                    if (!validate)
                        break;
                }
            }
            return validate;
        }

        public RuleQueryCriteria this[int index]
        {
            get { return (RuleQueryCriteria)List[index]; }
            set { List[index] = value; }
        }

        public void Add(RuleQueryCriteria criteria)
        {
            List.Add(criteria);
        }

        public int IndexOf(RuleQueryCriteria criteria)
        {
            return List.IndexOf(criteria);
        }

        public void Insert(int index, RuleQueryCriteria criteria)
        {
            List.Insert(index, criteria);
        }

        public void Remove(RuleQueryCriteria criteria)
        {
            List.Remove(criteria);
        }

        internal void OnRuleQueryCriteriaChanged(RuleQueryCriteria criteria)
        {
            // Criteria not found in this collection are ignored; the index tells bound views which
            // row changed.
            int index = IndexOf(criteria);
            if (index != -1)
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        protected override void OnClear()
        {
            // detach from the context to avoid retain references on the context
            foreach (RuleQueryCriteria criteria in List)
            {
                // Only criteria bound to this collection's context are detached, so a criterion
                // given another context keeps it.
                if (_context == criteria.Context)
                    criteria.Context = null;
            }
        }

        /// <summary>
        /// The new item takes the context first; the old item is detached only if it still points
        /// to this collection's context.
        /// </summary>
        protected override void OnSet(int index, object oldObj, object newObj)
        {
            if (!(newObj is RuleQueryCriteria))
                throw new ArgumentException("RuleQueryCriteria object expected");
            // passing the reference to the context
            if (_context != null)
                ((RuleQueryCriteria)newObj).Context = _context;
            // detach from the context to avoid retain references on the context
            if (_context == ((RuleQueryCriteria)oldObj).Context)
                ((RuleQueryCriteria)oldObj).Context = null;
        }

        protected override void OnInsert(int index, object obj)
        {
            // The type check runs before base.OnInsert, so a wrong object throws before the base
            // hook runs and before any context is assigned.
            if (!(obj is RuleQueryCriteria))
                throw new ArgumentException("RuleQueryCriteria object expected");
            base.OnInsert(index, obj);
            // passing the reference to the context
            if (_context != null)
                ((RuleQueryCriteria)obj).Context = _context;
        }

        protected override void OnRemove(int index, object obj)
        {
            // The context is cleared only if it is still this collection's, leaving a criterion
            // attached to another context alone.
            base.OnRemove(index, obj);
            // detach from the context to avoid retain references on the context
            if (_context == ((RuleQueryCriteria)obj).Context)
                ((RuleQueryCriteria)obj).Context = null;
        }
    }
}
