/*
 * Keeps a directed graph of rule groups in which each node links to the groups it overrides (its
 * children) and back to its fathers, with one node per group held in a group-keyed table.
 * CreateRelation and MergeWith build the graph and maintain the root flags and the roots list.
 * DetectCycles walks down from the roots, optionally also through a second graph, to report a
 * looping path. ApplyOverridingRelations recomputes depths, sorts nodes deepest first and drops
 * every requested group that has an ancestor also requested. The cycle search keeps its working
 * state in fields, so two searches on one instance cannot run at once.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Text;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// <para>
	/// This class is internal and should not be used.
	/// </para>
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRuleOverridingGraph 
	{
		/// <summary>
		/// <para>
		/// Creates a new IlrRuleOverridingGraph
		/// </para>
		/// <para>
		/// This class is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public IlrRuleOverridingGraph()
		{
		}

		/// <summary>
		/// <para>
		/// Creates a new overriding mapping between a group and the list of
		/// groups directly overridden by it.
		/// </para>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		/// <param name="group">the overriden group</param>
		/// <param name="children">the list of overriding groups</param>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void CreateRelation(IlrGroupInterface group, ArrayList children) 
		{
			// The group's node is reused when it already exists, so repeated calls for the same
			// group add children to one node rather than creating a second node.
			RuleOverridingNode father = GetOrCreateNode(group);
			ArrayList childrenNodes = GetOrCreateNodes(children);
			// Linking must come before the root update: AddChild gives each child a father and
			// clears its root flag, and UpdateRoots then reads those.
			Link(father, childrenNodes);
			UpdateRoots(father, childrenNodes);
		}

		/// <summary>
		/// <para>
		/// Returns the node of the overriding graph corresponding to the given
		/// group.
		/// </para>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public RuleOverridingNode GetNode(IlrGroupInterface group) 
		{
			// Stays null when no relation has been created yet, or when the lookup finds nothing
			// for the group.
			RuleOverridingNode result = null;
			if (nodes != null) {
				result = (RuleOverridingNode)Collections.Get(nodes, group);

			}
			return result;
		}

		/// <summary>
		/// Looks up first, so each group maps to at most one node across all relations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private RuleOverridingNode GetOrCreateNode(IlrGroupInterface group) 
		{
			RuleOverridingNode result = GetNode(group);
			if (result == null)
				result = CreateNode(group);
			return result;
		}

		/// <summary>
		/// Registers the node under its group and creates the table on the first node; a new node
		/// starts with no children and the root flag off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private RuleOverridingNode CreateNode(IlrGroupInterface group) 
		{
			RuleOverridingNode result = new RuleOverridingNode(group);
			if(nodes == null) 
				nodes = new Hashtable();
			Collections.Put(nodes, group, result);
			return result;
		}

		/// <summary>
		/// Converts groups to nodes in the same order, creating nodes for groups seen for the first
		/// time; a null list would throw on Count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ArrayList GetOrCreateNodes(ArrayList children) 
		{
			ArrayList result = new ArrayList();
			int size = children.Count;
			for(int i = 0; i < size; i++) {
				IlrGroupInterface child = (IlrGroupInterface) children[i];
				RuleOverridingNode childNode = GetOrCreateNode(child);
				result.Add(childNode);
			}
			return result;
		}

		/// <summary>
		/// Each child gets this father; AddChild skips children already present, so repeating a
		/// relation does not duplicate edges.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void Link(RuleOverridingNode father, ArrayList childrenNodes) 
		{
			if(childrenNodes == null) {
				return;
			}
			int size = childrenNodes.Count;
			for(int i = 0; i < size; i++) {
				RuleOverridingNode child = (RuleOverridingNode) childrenNodes[i];
				father.AddChild(child);
			}
		}

		/// <summary>
		/// A father that already has fathers is not a root, so nothing changes; otherwise it is
		/// flagged and listed as a root and RemoveRoot is applied to each child.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void UpdateRoots(RuleOverridingNode node, ArrayList children) 
		{
			if(node.fathers.Count > 0) {
				return;
			}
			if(roots == null) 
				roots = new ArrayList();
			AddRoot(node);
			int size = children.Count;
			for(int i = 0; i < size; i++) {
				RuleOverridingNode child = (RuleOverridingNode) children[i];
				RemoveRoot(child);
			}
		}		
		
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void AddRoot(RuleOverridingNode node) 
		{
			// The flag keeps the same node from being listed twice in roots.
			if(!node.GetRoot()) {
				Collections.Add(roots, node);
				node.SetRoot(true);
			}
		}

		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void RemoveRoot(RuleOverridingNode node) 
		{
			// Only flagged nodes are taken out of roots; for the rest nothing changes.
			if(!node.GetRoot()) {
				return;
			}		
			Collections.Remove(roots, node);
			node.SetRoot(false);
		}

		/// <summary>
		/// <para>
		/// Merges two IlrRuleOverridingGraph objects into a single one.
		/// </para>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		/// <param name="graph">An IlrRuleOverridingGraph to merge with 
		/// the current IlrRuleOverridingGraph</param>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void MergeWith(IlrRuleOverridingGraph graph) 
		{
			// With no nodes yet, this graph takes the other graph's table and root list as they
			// are, so both graphs then refer to the same collections and later changes show in
			// both.
			if(nodes == null) {
				nodes = graph.nodes;
				roots = graph.roots;
			} else {
				// Otherwise each root of the other graph is merged recursively into this graph's
				// nodes, matched by group.
				int length = graph.roots == null ? 0 : graph.roots.Count;
				for(int i = 0; i < length; i++) {
					RuleOverridingNode root = (RuleOverridingNode) graph.roots[i];
					RuleOverridingNode rootMerged = MergeNode(root);
					// MergeNode sets the root flag on the twin, so roots of the other graph that
					// stay roots here are added when missing from the list.
					if(rootMerged.root && roots.IndexOf(rootMerged) == -1) {
						Collections.Add(roots, rootMerged);
					}
				}
			}
		}

		/// <summary>
		/// The result keeps the root flag only when the incoming node is a root and the twin has no
		/// fathers here. Example: if this graph has B as a root and the other graph has B under A,
		/// merging A's subtree finds twin B flagged root while the incoming B is not, so B leaves
		/// roots and, after AddChild, hangs under this graph's A. Children are merged depth first
		/// and linked with AddChild, which ignores edges already present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private RuleOverridingNode MergeNode(RuleOverridingNode node) 
		{
			// get the node having the same group as the given one
			RuleOverridingNode twin = GetTwinNode(node);
			if(twin == null) { // if twin does not exists we create it
				twin = CreateNode(node.group);
			} else if(twin.root && !node.root) {
				RemoveRoot(twin);
			}
			twin.root = node.root && twin.fathers.Count == 0;

			if(node.children != null) {
				int length = node.children.Count;
				for(int i = 0; i < length; i++) {
					RuleOverridingNode child = (RuleOverridingNode) node.children[i];
					RuleOverridingNode childMerged = MergeNode(child);
					twin.AddChild(childMerged);
				}
			}
			return twin;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private RuleOverridingNode GetTwinNode(RuleOverridingNode node) 
		{
			// Lookup is by group, which is what ties nodes of two different graphs together, both
			// in merging and in the cross-graph cycle search.
			return (RuleOverridingNode)Collections.Get(nodes, node.group);
		}

		/// <summary>
		/// <para>
		/// Detects cycles inside an IlrRuleOverridingGraph.
		/// </para>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public ArrayList DetectCycles() 
		{
			// Passing null searches this graph alone; the working fields are cleared afterwards,
			// and the returned list is empty when no cycle was found.
			ArrayList wrongPath = DetectCycles(null);
			visitedNodes = null;
			this.wrongPath = null;
			return wrongPath;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		public ArrayList DetectCycles(IlrRuleOverridingGraph graph) 
		{
			// Fresh state for each search; this overload leaves visitedNodes and wrongPath set
			// after it returns.
			visitedNodes = new Hashtable();
			wrongPath = new ArrayList();
			if (roots != null) {
				int length = roots.Count;
				bool isCircular = false;
				// The search starts only from entries of roots; after a root's subtree comes back
				// clean, its group is taken off the path before the next root is tried.
				for(int i = 0; i < length; i++) {
					RuleOverridingNode root = (RuleOverridingNode) roots[i];
					isCircular = DetectCycles(root, graph, false);
					if(isCircular) {
						return wrongPath;
					} else {
						UnregisterNodeVisit(root);
					}
				}
			}
			return wrongPath;
		}

		/// <summary>
		/// Depth-first walk in which visitedNodes holds the groups on the current path and
		/// wrongPath the same groups in order. Meeting a group already on the path appends it once
		/// more and stops. For local A→B and a second graph where B→A, the walk goes A, B, then the
		/// child A of B's twin, giving the path A, B, A.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private bool DetectCycles(RuleOverridingNode node, 
			IlrRuleOverridingGraph graph, 
			bool remote) 
		{
			if(IsNodeVisited(node)) {
				Collections.Add(wrongPath, node.group);
				return true;
			}
			RegisterNodeVisit(node);
			bool isCircular = DetectCyclesInChildren(node, graph, remote);
			if(isCircular) {
				return true;
			}
			// After its local children, a node from this graph also continues into its twin's
			// children in the other graph; remote is then true, so nodes reached there follow only
			// that graph's own children and never switch graphs again.
			if(graph != null && !remote) {
				RuleOverridingNode remoteNode = graph.GetTwinNode(node);
				if(remoteNode != null) {
					isCircular = DetectCyclesInChildren(remoteNode, graph, true);
				}		
			}
			return isCircular;
		}

		/// <summary>
		/// Stops at the first child that closes a cycle, keeping the path intact for the caller;
		/// children that come back clean are taken off the path so sibling subtrees can reach the
		/// same group without a false cycle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private bool DetectCyclesInChildren(RuleOverridingNode node, 
			IlrRuleOverridingGraph graph, 
			bool remote) 
		{
			if(node.children == null) {
				return false;
			}
			int length = node.children.Count;
			for(int i = 0; i < length; i++) {
				RuleOverridingNode child = (RuleOverridingNode) node.children[i];
				bool isCircular = DetectCycles(child, graph, remote);
				if(isCircular) {
					return true;
				} else {
					UnregisterNodeVisit(child);
				}
			}
			return false;
		}

		/// <summary>
		/// Both collections are keyed by group, so nodes of two graphs for the same group count as
		/// the same visit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void RegisterNodeVisit(RuleOverridingNode node) 
		{
			Collections.Put(visitedNodes, node.group, node);
			Collections.Add(wrongPath, node.group);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void UnregisterNodeVisit(RuleOverridingNode node)
		{
			Collections.Remove(visitedNodes, node.group);
			Collections.Remove(wrongPath, node.group);
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private bool IsNodeVisited(RuleOverridingNode node) 
		{
			return Collections.Get(visitedNodes, node.group) != null;
		}	

		/// <summary>
		/// <para>
		/// Returns a string representing an overriding path.
		/// </para>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public static string PathToString(ArrayList wrongPath) 
		{
			// Names are joined with " -> ", e.g. groups A, B, A give "A -> B -> A"; an empty path
			// gives an empty string.
			string result = "";
			int size = wrongPath.Count;
			for(int i = 0; i < size; i++) {
				IlrGroupInterface group = (IlrGroupInterface) wrongPath[i];
				result += group.GetName();
				if(i < size - 1) {
					result += " -> ";
				}
			}
			return result;
		}
	
		/// <summary>
		/// Depth is the distance from a roots entry; a node reached along several paths keeps the
		/// value from the last walk that reached it. roots is read without a null check, so it must
		/// already exist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void ComputeNodesDepth() 
		{
			int length = roots.Count;
			for(int i = 0; i < length; i++) {
				RuleOverridingNode root = (RuleOverridingNode)roots[i];
				root.depth = 0;
				PropagateDepth(root.children, root.depth);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void PropagateDepth(ArrayList children, int depth) 
		{
			if (children == null) {
				return;
			}
			int length = children.Count;
			for(int i = 0; i < length; i++) {
				RuleOverridingNode child = 
					(RuleOverridingNode)children[i];
				// Example: root A with child B with child C gives depths 0, 1 and 2.
				child.depth = depth + 1;
				PropagateDepth(child.children, child.depth);
			}
		}

		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public HashedSet ApplyOverridingRelations(ArrayList groupsList) 
		{
			// Depths must be fresh here because the sort in ApplyOverridingOnNodes orders nodes by
			// them.
			ComputeNodesDepth();
			HashedSet simplifiedList = new HashedSet();
			ArrayList list = new ArrayList();
			for(IIterator it = new IteratorAdapter(groupsList.GetEnumerator()); it.HasNext(); ) {
				IlrGroupInterface group = (IlrGroupInterface) it.Next();
				RuleOverridingNode node = GetNode(group);
				// Groups that take part in no relation cannot be overridden and go straight into
				// the result; the set form also collapses duplicate groups.
				if(node != null) {
					list.Add(node);
				} else {
					simplifiedList.Add(group);
				}
			}
			ArrayList notOverriddenNodes = ApplyOverridingOnNodes(list);
			for(IIterator it = new IteratorAdapter(notOverriddenNodes.GetEnumerator()); it.HasNext(); ) {
				RuleOverridingNode node = (RuleOverridingNode) it.Next();
				simplifiedList.Add(node.group);
			}
			return simplifiedList;
		}

		/// <summary>
		/// Nodes are sorted deepest first. A node flagged root is kept as is; any other node is
		/// kept only when no ancestor, at any distance along its fathers, is in the input list.
		/// Example: input B and A, with A father of B, sorts as B (depth 1), A (depth 0); B has
		/// ancestor A in the list and is dropped, and A, a root, is kept, so the result is A.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public ArrayList ApplyOverridingOnNodes(ArrayList nodesList) 
		{
			RuleOverridingNode[] simplifiedOrderedNodes = new RuleOverridingNode[nodesList.Count];
			Collections.ToArray(nodesList, simplifiedOrderedNodes);
			Array.Sort(simplifiedOrderedNodes, new DepthComparator());
			IList sortedList = Arrays.AsList(simplifiedOrderedNodes);
			IIterator iter = new IteratorAdapter(sortedList.GetEnumerator());
			ArrayList isNotOverridenList = new ArrayList();
			HashedSet alreadyVisited = new HashedSet();
			while(iter.HasNext()) {
				RuleOverridingNode node = (RuleOverridingNode)iter.Next();
				// Only nodes handed to Simplify are marked here, so a non-root node listed twice
				// is handled once.
				if(alreadyVisited.Contains(node)) {
					continue;
				}
				if(node.root) {
					isNotOverridenList.Add(node);
				} else {
					ArrayList nodesToSimplify = new ArrayList();
					nodesToSimplify.Add(node);
					Simplify(nodesToSimplify, isNotOverridenList, sortedList, alreadyVisited);
				}				
			}
			return isNotOverridenList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private void Simplify(ArrayList nodes_0, 
			ArrayList notOverriden, 
			IList sortedList, HashedSet alreadyVisited) 
		{
			// The node is kept when no ancestor lies in the list and it is not already in
			// notOverriden; a node with an ancestor in the list is simply dropped.
			while(nodes_0.Count > 0) {
				RuleOverridingNode node = (RuleOverridingNode)nodes_0[0];
				alreadyVisited.Add(node);
				ArrayList lastChildren = new ArrayList();
				lastChildren.Add(node);
				ArrayList ancestorList = FindAncestorInList(lastChildren, sortedList);
				if(ancestorList.Count == 0) {
					if(notOverriden.IndexOf(node) == -1) {
						notOverriden.Add(node);
					} else {
						nodes_0.AddRange(ancestorList);
					}
				}
				nodes_0.Remove(node);
			}			
		}

		/// <summary>
		/// Climbs through fathers using the given list as a work queue, which it empties. A father
		/// found in list is recorded and not climbed past; any other father is queued so its own
		/// fathers are checked. The result may name the same ancestor more than once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ArrayList FindAncestorInList(ArrayList children, IList list) 
		{
			ArrayList result = new ArrayList();
			while(children.Count > 0) {
				RuleOverridingNode node = (RuleOverridingNode)children[0];
				ArrayList fathers = node.fathers;
				int length = fathers.Count;
				for(int i = 0; i < length; i++) {
					RuleOverridingNode father = (RuleOverridingNode) fathers[i];
					int index = list.IndexOf(father);
					if (index != -1) {
						result.Add(father);
					} else {
						children.Add(father);
					}
				}
				children.Remove(node);
			}
			return result;
		}

		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override string ToString() 
		{
			// An empty graph prints as an empty string; otherwise there is one line per roots
			// entry.
			if(nodes == null) {
				return "";
			}
			string result = "";
			int size = roots.Count;
			for(int i = 0; i < size; i++) {
				RuleOverridingNode node = (RuleOverridingNode) roots[i];
				result += ToString(node);
				result += "\n";
			}
			return result;
		}

		/// <summary>
		/// Prints the node's name followed by each child's subtree in parentheses, recursively; for
		/// A with a single child B it gives "A (B)".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private string ToString(RuleOverridingNode node) 
		{
			string result = "";		
			result = node.name;
			if (node.children == null) {
				return result;
			}
			int size = node.children.Count;
			for(int i = 0; i < size; i++) {
				RuleOverridingNode child = (RuleOverridingNode) node.children[i];
				result = result + " (" + ToString(child) + ")";
				if(i < size - 1) {
					result += " ";
				}
			}
			return result;
		}

		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public Factory.IlrRuleOverridingFactory MakeFactory() 
		{
			// Null when the graph holds no nodes.
			if(nodes == null) {
				return null;
			}
			Factory.IlrRuleOverridingFactory factory = 
				new Factory.IlrRuleOverridingFactory();
			// Keys are cast to IlrGroup, so this only works when every group given to the graph is
			// of that type; only nodes with children produce a relation, keyed by node name with
			// the child names.
			for(IIterator it = new IteratorAdapter(new ListSet(nodes.Keys).GetEnumerator()); it.HasNext(); ) {
				IlrGroup group = (IlrGroup)it.Next();
				RuleOverridingNode node = 
					(RuleOverridingNode)Collections.Get(nodes, group);
				ArrayList children = node.GetChildrenNames();
				if(children != null) {
					factory.AddRelation(node.name, children);
				}
			}
			return factory;
		}

		/// <summary>
		/// Maps each group to its single node; created by the first CreateNode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private IDictionary nodes;
		/// <summary>
		/// Root entries in insertion order; created on the first root update or taken from a merged
		/// graph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ArrayList roots;
		/// <summary>
		/// Groups on the current cycle-search path, keyed by group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private Hashtable visitedNodes;
		/// <summary>
		/// The current cycle-search path in order, ending with the repeated group when a cycle is
		/// found.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ArrayList wrongPath;

		/// <summary>
		/// One group in the graph: children are the groups it overrides and fathers the groups that
		/// override it.
		/// </summary>
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public class RuleOverridingNode 
		{
			/// <summary>
			/// Taken once from group.GetName() at construction and not refreshed afterwards.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			internal string name;
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public IlrGroupInterface group;
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public ArrayList children;
			[EditorBrowsable(EditorBrowsableState.Never)] 
			internal ArrayList fathers;
			/// <summary>
			/// Set through the roots handling and cleared whenever the node gains a father through
			/// AddChild.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public bool root;
			/// <summary>
			/// Filled by ComputeNodesDepth and read by DepthComparator.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public int depth;
			
			[EditorBrowsable(EditorBrowsableState.Never)] 
			internal RuleOverridingNode(IlrGroupInterface group) 
			{
				this.depth = 0;
				this.root = false;
				this.fathers = new ArrayList();
				this.group = group;
				this.name = group.GetName();
			}
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public bool GetRoot() 
			{
				return this.root;
			}
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void SetRoot(bool root) 
			{
				this.root = root;
			}
		
			/// <summary>
			/// Adds each edge once, in both directions, and clears the child's root flag; the
			/// children list is created on first use and stays null for leaf nodes.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void AddChild(RuleOverridingNode child) 
			{
				if(children == null)
					children = new ArrayList();
				if (children.IndexOf(child) == -1) {
					Collections.Add(children, child);
					Collections.Add(child.fathers, this);
					child.root = false;
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)] 
			public ArrayList GetChildren() 
			{
				return children;
			}

			/// <summary>
			/// Null for a leaf, which MakeFactory uses to skip the node; otherwise the names follow
			/// child order.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public ArrayList GetChildrenNames() 
			{	
				if(children == null) {
					return null;
				}
				ArrayList temp = new ArrayList();
				int length = children.Count;
				for(int i = 0; i < length; i++) {
					RuleOverridingNode child = (RuleOverridingNode)children[i];
					Collections.Add(temp, child.name);
				}
				return temp;
			}

		}

		/// <summary>
		/// Example: depths 2 and 0 give 0 - 2 = -2, so the deeper node sorts first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public class DepthComparator : IComparer 
		{
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public virtual int Compare(Object obj1, Object obj2) 
			{
				RuleOverridingNode node1 = (RuleOverridingNode)obj1;
				RuleOverridingNode node2 = (RuleOverridingNode)obj2;
				int depth1 = node1.depth;
				int depth2 = node2.depth;
				// sorted descendingly with respect to the depth
				return depth2 - depth1; 
			}
		}
	}
}
