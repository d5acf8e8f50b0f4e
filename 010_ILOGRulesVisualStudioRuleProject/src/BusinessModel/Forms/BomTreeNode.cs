using System;
using System.Windows.Forms;

namespace ILOG.Rules.BusinessModel.Forms
{
	/// <summary>
	/// A node of a <see cref="BomTreeView"/>: a model, namespace, type or member.
	/// </summary>
	public class BomTreeNode : TreeNode
	{
		/// <summary>
		/// The kind of BOM element a node shows.
		/// </summary>
		public enum Type
		{
			Model,
			Namespace,
			Class,
			InterfaceClass,
			Property,
			Method
		}

		private readonly Type _kind;
		private readonly BomElement _object;

		public BomTreeNode(BomElement element, Type kind, string text)
			: base(text)
		{
			_object = element;
			_kind = kind;
		}

		/// <summary>The element the node shows.</summary>
		public BomElement Object
		{
			get { return _object; }
		}

		public Type Kind
		{
			get { return _kind; }
		}
	}
}
