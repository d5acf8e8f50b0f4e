using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A namespace of a business object model: the types declared in it and its sub-namespaces.
	/// The model itself is the root namespace, with an empty name.
	/// </summary>
	public class BomNamespace : BomElement
	{
		private BomModel _model;
		private readonly string _fullName;
		private BomNamespace _parentNamespace;
		private readonly BomTypeCollection _types = new BomTypeCollection();
		private readonly BomNamespaceCollection _namespaces;

		public BomNamespace(BomModel model, string fullName)
		{
			_model = model;
			_fullName = fullName ?? string.Empty;
			_namespaces = new BomNamespaceCollection(this);
		}

		protected void SetModel(BomModel model)
		{
			_model = model;
		}

		public override BomModel Model
		{
			get { return _model; }
		}

		public override string FullName
		{
			get { return _fullName; }
		}

		/// <summary>
		/// The last part of the full name: "B" for "A.B".
		/// </summary>
		public string Name
		{
			get { return _fullName.Substring(_fullName.LastIndexOf('.') + 1); }
		}

		public BomNamespace ParentNamespace
		{
			get { return _parentNamespace; }
		}

		internal void SetParentNamespace(BomNamespace parent)
		{
			_parentNamespace = parent;
		}

		public override BomElement Parent
		{
			get { return _parentNamespace; }
		}

		/// <summary>
		/// The types declared directly in this namespace.
		/// </summary>
		public BomTypeCollection Types
		{
			get { return _types; }
		}

		/// <summary>
		/// The namespaces directly below this one.
		/// </summary>
		public BomNamespaceCollection Namespaces
		{
			get { return _namespaces; }
		}

		internal void AddTypeNS(BomType type)
		{
			_types.Add(type);
			type.SetModelNamespace(this);
			Model.OnTypeAdded(type);
		}

		internal void RemoveTypeNS(BomType type)
		{
			_types.Remove(type);
			type.SetModelNamespace(null);
			Model.OnTypeRemoved(type);
		}

		/// <summary>
		/// Forgets the types of this namespace and of the namespaces below it.
		/// </summary>
		internal void ClearTypesNS()
		{
			_types.Clear();
			foreach (BomNamespace ns in _namespaces)
			{
				ns.ClearTypesNS();
			}
		}

		public override string ToString()
		{
			return _fullName;
		}
	}
}
