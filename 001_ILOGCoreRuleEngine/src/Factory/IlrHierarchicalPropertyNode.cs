/*
 * One node of the tree kept by IlrHierarchicalProperty, holding a name, a father link, an ordered
 * child list with a by-name child table, and an index and bit sets that the owning hierarchy fills
 * in. AddChild links a child and hands it to the owner's StoreInNodes, which numbers it and
 * updates the name index and the leaf list. Ancestry checks read matchup and matchdown, which stay
 * null until the owner's Close computes them.
 */
using System;
using System.Collections;

using ILOG.J2CsMapping.Collections;

using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrHierarchicalPropertyNode
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrHierarchicalPropertyNode father;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList children;
		/// <summary>
		/// Child lookup by name for GetChild and GetNode; it is created together with children on
		/// the first AddChild.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary childrenTable;
		/// <summary>
		/// Slash-joined path from the root, built on first request and then cached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string pathFromRoot;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrHierarchicalProperty hierarchy;
		/// <summary>
		/// Indices of this node and its ancestors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal BitSet matchdown;
		/// <summary>
		/// Indices of this node and its descendants.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal BitSet matchup;
		/// <summary>
		/// Position in the owner's numbering and in both bit sets; it stays 0 until the owner
		/// stores the node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal int index;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyNode(String name, IlrHierarchicalProperty hierarchy)
		{
            this.index = 0;
            this.matchup = null;
            this.matchdown = null;
            this.name = name;
			this.hierarchy = hierarchy;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddChild(IlrHierarchicalPropertyNode child)
		{
			if (children == null)
			{
				children = new ArrayList();
				childrenTable = new Hashtable();
			}
			// The child must be listed and its father set before StoreInNodes runs, because that
			// method checks the father's child count to drop the father from the leaf list.
			Collections.Add(children, child);
            Collections.Put(childrenTable, child.name, child);
            child.father = this;
			hierarchy.StoreInNodes(child);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetChildren()
		{
			return children;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHierarchicalPropertyNode GetChild(String name)
		{
			if (childrenTable == null)
			{
				return null;
			}
			return (IlrHierarchicalPropertyNode)Collections.Get(childrenTable, name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFather(IlrHierarchicalPropertyNode father)
		{
			// Only the link changes; the father's child list, the owner's indexes and any cached
			// path stay as they were.
			this.father = father;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHierarchicalPropertyNode GetFather()
		{
			return father;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHierarchicalProperty GetHierarchy()
		{
			return hierarchy;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetName()
		{
			return name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetPropertyName()
		{
			return hierarchy.GetName();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetPathFromRoot()
		{
			if (pathFromRoot == null)
			{
				ComputePathFromRoot();
			}
			return pathFromRoot;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputePathFromRoot()
		{
			// Prepends each ancestor's name up to the root, so D under B under A gives "A/B/D".
			pathFromRoot = name;
			for (IlrHierarchicalPropertyNode node = father; node != null; node = node.father)
			{
				pathFromRoot = node.name + '/' + pathFromRoot;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsAncestor(IlrHierarchicalPropertyNode node)
		{
			// True when node is this node or one of its descendants; matchup is null until the
			// owner's Close has run.
			return matchup.Get(node.index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsDescendant(IlrHierarchicalPropertyNode node)
		{
			// True when node is this node or one of its ancestors.
			return matchdown.Get(node.index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHierarchicalPropertyNode GetNode(ArrayList path)
		{
			// Works on a copy, so the caller's list is not shortened. The first name picks a child
			// of this node, not this node itself: on A, ["B","D"] finds B, and then B resolves
			// ["D"] to D. A missing child or a childless node gives null, and the list must hold
			// at least one name.
			ArrayList startPath = new ArrayList(path);
			if (children == null)
			{
				return null;
			}

			String name = (String)startPath[0];
			IlrHierarchicalPropertyNode node = GetChild(name);
			if (startPath.Count == 1 || node == null)
			{
				return node;
			}

			Collections.RemoveAt(startPath, 0);
			return node.GetNode(startPath);
		}

	}
}
