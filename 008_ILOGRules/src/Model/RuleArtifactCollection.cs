using System.Collections;
using System.Collections.Generic;
using System;
using System.Collections.Specialized;
using System.Linq;
using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Model
{
   /// <summary>
   /// A collection of <see cref="RuleArtifact"/> objects.
   /// </summary>
	public class RuleArtifactCollection : CollectionBase, IEnumerable<RuleArtifact> {

    #region Constructor

    readonly IRuleArtifactContainer _owner;
		readonly IDictionary _table;

		public RuleArtifactCollection() : this(null) {
		}

		public RuleArtifactCollection(IRuleArtifactContainer owner) {
			_table = new HybridDictionary();
			_owner = owner;
		}

		public IRuleArtifactContainer Owner {
			get { return _owner; }
		}

		#endregion

		//---------------------------------------------------------------------
		#region Classic collection methods
		//---------------------------------------------------------------------

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="rule">The item to add.</param>
		public void Add(RuleArtifact rule) {
			List.Add(rule);
		}

		/// <summary>
		/// Inserts an item into the collection.
		/// </summary>
		/// <param name="index">The item index.</param>
		/// <param name="rule">The item to add.</param>
		public void Insert(int index, RuleArtifact rule) {
			List.Insert(index, rule);
		}

		/// <summary>
		/// Updates list and table without notifying the owner; Add throws if the Guid is already in
		/// the table.
		/// </summary>
		internal void AddInternal(RuleArtifact rule) {
			InnerList.Add(rule);
			_table.Add(rule.Guid, rule);
		}

		/// <summary>
		/// Adds a collection of RuleArtifacts to this collection.
		/// </summary>
		/// <param name="rules">The RuleArtifacts to add.</param>
		public void AddRange(RuleArtifactCollection rules) {
			foreach (RuleArtifact rule in rules) {
				Add(rule);
			}
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="rule"></param>
		/// <returns>The index of the value if found in the list; otherwise, -1.</returns>
		public int IndexOf(RuleArtifact rule) {
			return InnerList.IndexOf(rule);
		}

	   public void CopyTo(RuleArtifact[] array, int index) {
	      List.CopyTo(array, index);
	   }

	   /// <summary>
		/// Removes the first occurrence of a specific item from the collection.
		/// </summary>
		/// <param name="rule">The item to remove from the collection.</param>
	   public void Remove(RuleArtifact rule) {
		   List.Remove(rule);
	   }

	   internal void RemoveInternal(RuleArtifact rule) {
	      InnerList.Remove(rule);
	      _table.Remove(rule.Guid);
	   }

	   /// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <param name="rule">The object to locate in the collection.</param>
		public bool Contains(RuleArtifact rule) {
	      // Looks up by Guid, so another instance with the same Guid also counts as contained.
	      return rule != null && _table.Contains(rule.Guid);
		}

		/// <summary>
		/// Gets or sets an item in the collection at the specified index.
		/// </summary>
		public RuleArtifact this[int index] {
			get { return (RuleArtifact)List[index]; }
			set { List[index] = value; }
		}

	   /// <summary>
	   /// Gets an item from its guid.
	   /// </summary>
	   public RuleArtifact this[Guid guid] {
	      get { return (RuleArtifact)_table[guid]; }
	   }

      #endregion
		//---------------------------------------------------------------------
		#region Validation and event handling
		//---------------------------------------------------------------------
		protected override void OnValidate(object value) {
			if ((!(value is RuleArtifact)))
				throw new ArgumentException();
		}

		protected override void OnInsertComplete(int index, object value) {
			OnRuleArtifactAdded((RuleArtifact) value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			Guid newGuid = ((RuleArtifact) newValue).Guid;
			if (!((RuleArtifact) oldValue).Guid.Equals(newGuid) && _table.Contains(newGuid))
				throw new ArgumentException();
			OnRuleArtifactRemoved((RuleArtifact) oldValue);
			OnRuleArtifactAdded((RuleArtifact) newValue);
		}

		protected override void OnRemoveComplete(int index, object value) {
			OnRuleArtifactRemoved((RuleArtifact) value);
		}

		protected override void OnClearComplete() {
			// The values are copied first because removing entries while iterating the table would
			// invalidate the enumeration.
			foreach (RuleArtifact rule in new ArrayList(_table.Values)) {
				OnRuleArtifactRemoved(rule);
			}
		}

		private void OnRuleArtifactAdded(RuleArtifact ruleArtifact) {
			// Throws on a duplicate Guid, so the same artifact cannot be added twice through the
			// public methods.
			_table.Add(ruleArtifact.Guid, ruleArtifact);
			if (_owner != null) {
				_owner.OnRuleArtifactAdded(ruleArtifact);
			}
		}

		private void OnRuleArtifactRemoved(RuleArtifact ruleArtifact) {
			_table.Remove(ruleArtifact.Guid);
			if (_owner != null) {
				_owner.OnRuleArtifactRemoved(ruleArtifact);
			}
		}
		#endregion

      #region IEnumerable<RuleArtifact> Members

      IEnumerator<RuleArtifact> IEnumerable<RuleArtifact>.GetEnumerator() {
	      return ((IEnumerable)InnerList).Cast<RuleArtifact>().GetEnumerator();
      }

      #endregion
   }
}
