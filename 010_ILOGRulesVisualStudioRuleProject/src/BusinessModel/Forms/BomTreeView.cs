using System;
using System.Windows.Forms;

namespace ILOG.Rules.BusinessModel.Forms
{
	/// <summary>
	/// A tree of business object models: namespaces, types and, if asked, their members.
	/// </summary>
	public class BomTreeView : TreeView
	{
		private readonly BomTreeBuilder _treeBuilder = new BomTreeBuilder();

		public BomTreeBuilder TreeBuilder
		{
			get { return _treeBuilder; }
		}

		/// <summary>Rebuild the nodes when a shown model changes.</summary>
		public bool AutoRefresh { get; set; }

		/// <summary>Whether a double click expands a node (else it only selects it).</summary>
		public bool ExpandOnDoubleClick { get; set; }

		/// <summary>Show nested namespaces flat, under their full names.</summary>
		public bool FlatNamespaceHierarchy { get; set; }

		/// <summary>Whether the user may change the check marks.</summary>
		public bool IsReadOnly { get; set; }

		/// <summary>When set, the only type shown at the root.</summary>
		public BomType SingleRoot { get; set; }

		/// <summary>
		/// Adds a model at the root: its namespaces and types.
		/// </summary>
		/// <param name="expand">Whether to expand the model's node.</param>
		public void AddModel(BomModel model, bool expand)
		{
			BomTreeNode root = new BomTreeNode(model, BomTreeNode.Type.Model, model.FullName);
			AddNamespaceContent(root, model);
			Nodes.Add(root);
			if (expand)
			{
				root.Expand();
			}
		}

		private void AddNamespaceContent(TreeNode parent, BomNamespace ns)
		{
			foreach (BomNamespace child in ns.Namespaces)
			{
				if (FlatNamespaceHierarchy)
				{
					// One node per namespace holding types, named in full; nested ones beside it.
					if (child.Types.Count > 0)
					{
						BomTreeNode flat = new BomTreeNode(child, BomTreeNode.Type.Namespace, child.FullName);
						parent.Nodes.Add(flat);
						AddTypes(flat, child);
					}
					AddNamespaceContent(parent, child);
				}
				else
				{
					BomTreeNode nested = new BomTreeNode(child, BomTreeNode.Type.Namespace, child.Name);
					parent.Nodes.Add(nested);
					AddNamespaceContent(nested, child);
				}
			}
			if (!FlatNamespaceHierarchy || ns is BomModel)
			{
				AddTypes(parent, ns);
			}
		}

		private void AddTypes(TreeNode parent, BomNamespace ns)
		{
			foreach (BomType type in ns.Types)
			{
				if (SingleRoot != null && type != SingleRoot)
				{
					continue;
				}
				BomTreeNode typeNode = new BomTreeNode(type, type.Category == BomTypeCategory.Interface ? BomTreeNode.Type.InterfaceClass : BomTreeNode.Type.Class, type.FullName);
				parent.Nodes.Add(typeNode);
				if (_treeBuilder.ShowMembers)
				{
					foreach (BomRuntimeMember member in type.RuntimeMembers)
					{
						if (member is BomProperty)
						{
							typeNode.Nodes.Add(new BomTreeNode(member, BomTreeNode.Type.Property, member.Name));
						}
						else if (member is BomMethod)
						{
							typeNode.Nodes.Add(new BomTreeNode(member, BomTreeNode.Type.Method, member.Name));
						}
					}
				}
			}
		}

		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			if (IsReadOnly)
			{
				e.Cancel = true;
			}
			base.OnBeforeCheck(e);
		}

		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseDoubleClick(e);
			if (!ExpandOnDoubleClick)
			{
				e.Node.Toggle();
			}
		}
	}
}
