/*
 * Keeps rule set parameters in the CollectionBase list and mirrors them in a SortedList keyed by
 * name, so names stay unique and can be looked up. Every insert, replace, remove and clear passes
 * through the CollectionBase hooks into OnParameterAdded or OnParameterRemoved. These update the
 * name table, set or clear the parameter's model link, and notify the owning model when there is
 * one.
 */
using System.Collections;
using System.Collections.Generic;

using Res = ILOG.Rules.ShellResources;

namespace ILOG.Rules.Model
{
    public class RuleSetParameterCollection : CollectionBase, IEnumerable<RuleSetParameter>
    {
        private readonly RuleModel _owner;
        /// <summary>
        /// Map from name to parameter, kept in step with List by the hooks below; Contains and the
        /// string indexer read it.
        /// </summary>
        private readonly IDictionary _table;

        public RuleSetParameterCollection(RuleModel owner)
        {
            _table = new SortedList();
            _owner = owner;
        }

        public RuleModel Owner
        {
            get { return _owner; }
        }

        public void Remove(RuleSetParameter parameter)
        {
            List.Remove(parameter);
        }

        public void Add(RuleSetParameter parameter)
        {
            // A parameter already linked to a model is refused before any hook runs.
            if (parameter.Model != null)
                throw new System.InvalidOperationException(
                    Res.GetString("RuleModel.ParameterAlreadyInModel.Error"));
            List.Add(parameter);
        }

        public void Insert(int index, RuleSetParameter parameter)
        {
            ((IList)this).Insert(index, parameter);
        }

        public int IndexOf(RuleSetParameter parameter)
        {
            return ((IList)this).IndexOf(parameter);
        }

        public void CopyTo(RuleSetParameter[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        public bool Contains(RuleSetParameter parameter)
        {
            // Membership is by name: a different parameter object with the same name reports true.
            return parameter != null && _table.Contains(parameter.Name);
        }

        public RuleSetParameter this[int index]
        {
            get { return (RuleSetParameter)List[index]; }
            set { List[index] = value; }
        }

        public RuleSetParameter this[string name]
        {
            // Returns null for an unknown name.
            get { return (RuleSetParameter)_table[name]; }
        }

        /// <summary>
        /// CollectionBase calls this before storing the item, so a non-parameter or a duplicate
        /// name throws and leaves the list unchanged.
        /// </summary>
        protected override void OnInsert(int index, object obj)
        {
            RuleSetParameter parameterObj = obj as RuleSetParameter;
            if (parameterObj == null)
                throw new System.ArgumentException(string.Empty);
            OnParameterAdded(parameterObj);
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            RuleSetParameter oldParameter = oldValue as RuleSetParameter;
            RuleSetParameter newParameter = newValue as RuleSetParameter;
            if (newParameter == null)
                throw new System.ArgumentException(string.Empty);
            // A replacement may keep the old name; only a different name already in the table is
            // rejected, before the old entry leaves it.
            if (oldParameter.Name != newParameter.Name && _table.Contains(newParameter.Name))
                throw new System.ArgumentException("RuleModel.ParameterNameAlreadyExists.Error");
            // Removing first frees the old name, so OnParameterAdded's duplicate check passes when
            // the name is unchanged.
            OnParameterRemoved(oldParameter);
            OnParameterAdded(newParameter);
        }

        protected override void OnRemove(int index, object obj)
        {
            OnParameterRemoved((RuleSetParameter)obj);
        }

        /// <summary>
        /// Each parameter is detached and the owner notified before the table is cleared.
        /// </summary>
        protected override void OnClear()
        {
            foreach (RuleSetParameter parameter in InnerList)
                OnParameterRemoved(parameter);
            _table.Clear();
        }

        private void OnParameterAdded(RuleSetParameter parameter)
        {
            if (_table.Contains(parameter.Name))
                throw new System.ArgumentException(
                    "RuleModel.ParameterNameAlreadyExists.Error");

            // The model link is set before the owner is notified, so the owner sees an attached
            // parameter.
            parameter._model = _owner;
            _table.Add(parameter.Name, parameter);

            if (_owner != null)
                _owner.OnElementAdded(parameter);
        }

        private void OnParameterRemoved(RuleSetParameter parameter)
        {
            _table.Remove(parameter.Name);
            parameter._model = null;
            if (_owner != null)
                _owner.OnElementRemoved(parameter);
        }

        #region IEnumerable<RuleSetParameter> Membres

        /// <summary>
        /// Hides the non-generic enumerator; the cast relies on OnInsert and OnSet keeping
        /// non-parameters out of List.
        /// </summary>
        public new IEnumerator<RuleSetParameter> GetEnumerator()
        {
            foreach (var param in this.List)
            {
                yield return (RuleSetParameter)param;
            }
        }

        #endregion
    }
}
