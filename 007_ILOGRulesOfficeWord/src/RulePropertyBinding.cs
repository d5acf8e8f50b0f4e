/*
 * Records which Word content controls are bound to properties of a rule artifact.
 * RulePropertyBindingCollection is a plain list of bindings searched linearly by control ID. Each
 * RulePropertyBinding stores only the artifact and the control's ID; the control, the mapped
 * property name and its PropertyDescriptor are recomputed from the document on every access.
 */
using System;
using ILOG.Rules.Office.Word.Utilities;
using Microsoft.Office.Interop.Word;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;

namespace ILOG.Rules.Office.Word
{
	internal sealed class RulePropertyBindingCollection : ICollection<RulePropertyBinding>
	{
		/// <since>7.1</since>
		#region Internal API and helpers

		List<RulePropertyBinding> _innerList =
			new List<RulePropertyBinding>();

		internal RulePropertyBindingCollection(RuleDocumentArtifact artifact)
		{
		}

		#endregion

		#region Public API


		/// <since>7.1</since>
		public RulePropertyBinding this[string id]
		{
			get
			{
				// Linear search; with duplicate IDs the first binding added wins, and an unknown
				// ID gives null.
				foreach (RulePropertyBinding binding in _innerList)
				{
					if (binding.ID == id)
					{
						return binding;
					}
				}
				return null;
			}
		}

		/// <since>7.1</since>
		public void Add(RulePropertyBinding binding)
		{
			_innerList.Add(binding);
		}

		/// <since>7.1</since>
		public void Remove(string id)
		{
			// An unknown ID passes null to List.Remove, which removes nothing unless a null
			// binding was added.
			_innerList.Remove(this[id]);
		}

		/// <since>7.1</since>
		public void Clear()
		{
			_innerList.Clear();
		}

		/// <since>7.1</since>
		public int Count
		{
			get { return _innerList.Count; }
		}
		#endregion

		#region ICollection<RulePropertyBinding> Members


		bool ICollection<RulePropertyBinding>.Contains(RulePropertyBinding binding)
		{
			return _innerList.Contains(binding);
		}

		void ICollection<RulePropertyBinding>.CopyTo(RulePropertyBinding[] array, int arrayIndex)
		{
			_innerList.CopyTo(array, arrayIndex);
		}

		bool ICollection<RulePropertyBinding>.Remove(RulePropertyBinding binding)
		{
			return _innerList.Remove(binding);
		}

		bool ICollection<RulePropertyBinding>.IsReadOnly
		{
			get { return false; }
		}

		#endregion

		#region IEnumerable<RulePropertyBinding> Members

		IEnumerator<RulePropertyBinding> IEnumerable<RulePropertyBinding>.GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		#endregion
	}

	internal sealed class RulePropertyBinding
	{
		private RuleDocumentArtifact _artifact;
		private string _id;
		internal RulePropertyBinding(RuleDocumentArtifact artifact,
		   ContentControl propertyControl)
		{
			_artifact = artifact;
			// Only the ID is kept; PropertyControl resolves it again from the artifact's document
			// each time.
			_id = propertyControl.ID;
		}

		public RuleDocumentArtifact Artifact
		{
			get { return _artifact; }
		}

		public string PropertyName
		{
			get {
				// The document store maps the control to an XML qualified name; an unmapped
				// control yields a null name.
				XmlQualifiedName xsdName = Data.RuleDocumentStore.GetMappedPropertyName(PropertyControl);
				return xsdName != null ? xsdName.ToString() : null;
			}
		}


		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				string name = PropertyName;
				if (name == null)
					return null;
				// Looks the name up among the artifact's TypeDescriptor properties, so the indexer
				// returns null when no property has that name.
				return TypeDescriptor.GetProperties(_artifact)[name];
			}
		}

		public string ID
		{
			get { return _id; }
		}

		public ContentControl PropertyControl
		{
			get
			{
				return WordUtilities.GetControlFromID(_artifact.DocumentManager.Document, _id);
			}
		}
	}
}
