/*
 * Keeps a named tree of string-labelled nodes and answers ancestor, descendant and identity
 * questions about node names or slash-separated paths. The tree is built top-down: CreateRoot or
 * SetRoot first, then AddChildren or the node's AddChild. Each of these passes the new node to
 * StoreInNodes, which numbers it, indexes it by name and tracks which nodes are leaves. Close then
 * registers every path and precomputes two bit sets per node: matchdown holds the node and its
 * ancestors, and matchup holds the node and its descendants. IsAncestor and IsDescendant read
 * those bit sets, so Close has to run after the last node is added.
 */
using System;
using System.Collections;

using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;

using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrHierarchicalProperty :IlrHierarchicalPropertyElement
        , IlrRulesetElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly String name;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrHierarchicalPropertyNode root;
        /// <summary>
        /// Nodes without children, in the order they were added to this list; a parent is removed
        /// when it gets its first child, and Close starts the matchup pass from each entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList leaves;
        /// <summary>
        /// Maps a name to its node, or to an ArrayList of every node with that name once a second
        /// one is stored, so readers must test which of the two they got.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary nodeByNames;
        /// <summary>
        /// Maps a full path such as "A/B/D" to its node; AddChildren fills it for new children and
        /// Close fills it for the whole tree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary nodeByPaths;
        /// <summary>
        /// Next index to hand out, which also equals the number of nodes stored since construction
        /// or Clear, and the size given to every bit set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int nbNodes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalProperty(String name)
        {
            nbNodes = 0;
            nodeByPaths = new Hashtable();
            nodeByNames = new Hashtable();
            this.name = name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyNode CreateRoot(string rootName)
        {
            // The root goes through SetRoot, so on a fresh or cleared hierarchy it is stored first
            // and gets index 0, which ComputeMatchDownBitSets relies on.
            IlrHierarchicalPropertyNode result = new IlrHierarchicalPropertyNode(rootName, this);
            SetRoot(result);
            return result;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRoot(IlrHierarchicalPropertyNode root )
        {
            this.root = root;
            // Storing the root numbers it and, while it has no children, lists it as a leaf.
            StoreInNodes(root);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public String GetName()
        {
            return name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyNode GetRoot()
        {
            return root;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear()
        {
            root = null;
            nodeByNames.Clear();
            Collections.Clear(leaves);
            // Resetting the counter makes the next stored node, normally a new root, get index 0
            // again.
            nbNodes = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void StoreInNodes(IlrHierarchicalPropertyNode node)
        {
            // Indices follow storage order, so they run from 0 to nbNodes-1 and each one is a bit
            // position in matchdown and matchup.
            node.index = nbNodes++;

            string nodeName = node.GetName();
            object nodeWithSameName = Collections.Get(nodeByNames, nodeName);
            // The first duplicate replaces the single entry with a two-element ArrayList, and
            // later duplicates are appended. For example, storing three nodes named B leaves a
            // list of three under "B".
            if (nodeWithSameName != null)
            {
                if (nodeWithSameName is IlrHierarchicalPropertyNode)
                {
                    IList al = new ArrayList();
                    Collections.Add(al, nodeWithSameName);
                    Collections.Add(al, node);
                    Collections.Put(nodeByNames, nodeName, al);
                }
                else
                {
                    IList al = (IList)nodeWithSameName;
                    Collections.Add(al, node);
                }
            }
            else
            {
                Collections.Put(nodeByNames, nodeName, node);
            }
            if (leaves == null)
            {
                leaves = new ArrayList();
            }
            // A node counts as a leaf while it has no child list.
            if (node.GetChildren() == null)
            {
                Collections.Add(leaves, node);
            }
            IlrHierarchicalPropertyNode father = node.GetFather();
            // AddChild appends the child and sets its father before calling here, so a count of 1
            // means this is the father's first child and the father stops being a leaf.
            if (father != null && father.GetChildren().Count == 1)
            {
                Collections.Remove(leaves, father);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Print()
        {
            Console.Out.WriteLine(name + ": nodes = " + nodeByNames);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddChildren(string parentPath, IList children)
        {
            // A null or empty child list does nothing, even when parentPath names no node.
            if (children == null || children.Count == 0)
            {
                return;
            }

            // A slash marks a full path, which is found only once an earlier AddChildren or Close
            // has registered it. A bare name must match exactly one node, because GetUniqueNode
            // returns null for a shared name.
            int index = parentPath.IndexOf('/');
            IlrHierarchicalPropertyNode nodeParent;
            if (index != -1)
            {
                nodeParent = GetNodeFromPath(parentPath);
            }
            else
            {
                nodeParent = GetUniqueNode(parentPath);
            }
            // An unknown, unregistered or ambiguous parent raises ArgumentException with a
            // formatted message.
            if (nodeParent == null)
            {
                string message = IlrMessages.Format("messages.Hierarchy.5", parentPath);

                throw new ArgumentException(message);
            }

            int nbNewChildren = children.Count;
            for (int i = 0; i < nbNewChildren; i++)
            {
                // Each element must be a string. AddChild stores the new node by name and index,
                // and its path is then registered; for example, parent "A/B" and child "D" give
                // "A/B/D".
                string child = (string)children[i];
                IlrHierarchicalPropertyNode childHierarchy = new IlrHierarchicalPropertyNode(child, this);
                nodeParent.AddChild(childHierarchy);
                Collections.Put(nodeByPaths, childHierarchy.GetPathFromRoot(), childHierarchy);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyNode GetUniqueNode(String name)
        {
            object node = Collections.Get(nodeByNames, name);

            if (node == null)
            {
                return null;
            }
            
            // A name shared by several nodes is stored as an ArrayList and is treated like an
            // unknown name.
            if (node is ArrayList)
            {
                return null;
            }
            return (IlrHierarchicalPropertyNode)node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrHierarchicalPropertyNode GetNodeFromPath(String path)
        {
            // Returns null for a path that is not yet registered.
            return (IlrHierarchicalPropertyNode)Collections.Get(nodeByPaths, path);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyNode GetNode(String id)
        {
            // Any slash makes the id a path; otherwise it is a name that must be unique.
            int index = id.IndexOf('/');
            if (index != -1)
            {
                return GetNodeFromPath(id);
            }
            else
            {
                return GetUniqueNode(id);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsAncestor(String name1, String name2)
        {
            IlrHierarchicalPropertyNode node1 = GetNode(name1);
            IlrHierarchicalPropertyNode node2 = GetNode(name2);
            // False when either id is unknown or ambiguous. Otherwise it reads node1's matchup, so
            // a node counts as its own ancestor, and Close must have run first.
            return (node1 != null && node2 != null && node1.IsAncestor(node2));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsDescendant(String name1, String name2)
        {
            IlrHierarchicalPropertyNode node1 = GetNode(name1);
            IlrHierarchicalPropertyNode node2 = GetNode(name2);
            // Reads node1's matchdown, so the result is true when node2 is node1 or one of node1's
            // ancestors.
            return (node1 != null && node2 != null && node1.IsDescendant(node2));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsSameNode(String name1, String name2)
        {
            IlrHierarchicalPropertyNode node1 = GetNode(name1);
            IlrHierarchicalPropertyNode node2 = GetNode(name2);
            // Compares references, so two distinct nodes are never the same here, whatever their
            // names.
            return (node1 != null && node2 != null && node1 == node2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Close()
        {
            // An empty hierarchy has nothing to index.
            if (root == null)
            {
                return;
            }
            // store nodes from a root path
            StoreNodesFromRootPath();

            // compute match down bit set and store them 
            ComputeMatchDownBitSets();

            // compute match up bit set - works from a leaf and push the information up 
            ComputeMatchUpBitSets();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void StoreNodesFromRootPath()
        {
            if (root == null)
            {
                return;
            }

            StoreNodeFromRootPath(this.root);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void StoreNodeFromRootPath(IlrHierarchicalPropertyNode node)
        {
            // Walks the tree depth-first, so this also registers the root's own path, which
            // AddChildren never does.
            Collections.Put(nodeByPaths, node.GetPathFromRoot(), node);
            ArrayList children = node.GetChildren();
            if (children == null)
            {
                return;
            }

            int nb = children.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrHierarchicalPropertyNode childNode =
                    (IlrHierarchicalPropertyNode)children[i];
                StoreNodeFromRootPath(childNode);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeMatchDownBitSets()
        {
            // Bit 0 is set for the root on the assumption that it holds index 0, which is true
            // when it was the first node stored.
            root.matchdown = new BitSet(nbNodes);
            root.matchdown.Set(0);
            ComputeMatchDownBitSet(root);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DisplayBitSet(IlrHierarchicalPropertyNode node, int bitset, string bitsetName)
        {
            Console.Out.Write(node.GetName() + "." + bitsetName + " = ");
            // Selector 0 prints matchdown and 1 prints matchup. Any other value writes only the
            // name prefix, and the walk still recurses over every child.
            switch (bitset)
            {
                case 0:
                    Console.Out.WriteLine(node.matchdown);
                    break;
                case 1:
                    Console.Out.WriteLine(node.matchup);
                    break;
            }
            ArrayList children = node.GetChildren();
            if (children == null)
            {
                return;
            }

            int nb = children.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrHierarchicalPropertyNode childNode = (IlrHierarchicalPropertyNode)children[i];
                DisplayBitSet(childNode, bitset, bitsetName);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeMatchDownBitSet(IlrHierarchicalPropertyNode node)
        {
            ArrayList children = node.GetChildren();
            if (children == null)
            {
                return;
            }

            int nb = children.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrHierarchicalPropertyNode childNode = (IlrHierarchicalPropertyNode)children[i];

                // Each child copies its parent's set and adds its own bit, so matchdown holds the
                // node and all its ancestors. Example: root A (0), child B (1) and grandchild D
                // (3) give D.matchdown = {0,1,3}.
                childNode.matchdown = (BitSet)node.matchdown.Clone();
                childNode.matchdown.Set(childNode.index);

                ComputeMatchDownBitSet(childNode);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeMatchUpBitSets()
        {
            // Each leaf starts a set holding only its own bit, then pushes that set up through its
            // ancestors.
            int nb = leaves.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrHierarchicalPropertyNode childNode =
                    (IlrHierarchicalPropertyNode)leaves[i];
                childNode.matchup = new BitSet(nbNodes);
                childNode.matchup.Set(childNode.index);
                ComputeMatchUpBitSet(childNode.GetFather(), childNode.matchup);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeMatchUpBitSet(IlrHierarchicalPropertyNode father, BitSet matchup)
        {
            if (father == null)
            {
                return;
            }

            // An ancestor's set is created once, with its own bit, the first time a leaf below
            // reaches it; later leaves only OR into it.
            if (father.matchup == null)
            {
                father.matchup = new BitSet(nbNodes);
                father.matchup.Set(father.index);
            }
            // The father's accumulated set, not the leaf's, is passed further up, so every
            // ancestor gathers all the bits below it. Example: root A (0) with children B (1) and
            // C (2), and D (3) under B, gives B.matchup = {1,3} and A.matchup = {0,1,2,3}.
            father.matchup.Or(matchup);
            ComputeMatchUpBitSet(father.GetFather(), father.matchup);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrPackageElement GetPackageElement()
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual String GetShortName()
        {
            return name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsValueDefined(String value)
        {
            // True for a unique name or a registered path; a name shared by several nodes counts
            // as undefined.
            return (GetNode(value) != null);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator GetNodeNames()
        {
            // Each name appears once, even when several nodes share it, because the dictionary
            // keys are distinct.
            return new IteratorAdapter(new ListSet(nodeByNames.Keys).GetEnumerator());
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator GetNodes()
        {
            // Each value is either a single node or an ArrayList of nodes that share a name.
            return new IteratorAdapter(nodeByNames.Values.GetEnumerator());
        }
    }
}
