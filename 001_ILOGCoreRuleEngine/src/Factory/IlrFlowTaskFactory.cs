/*
 * Defines a task whose body is a flow graph held in an IlrFlowFactory. Construction and Reset
 * install a flow with a null root. SetRoot builds a new flow around the given root, and SetFlow
 * replaces the flow directly. Compile runs scope propagation and goto collection over the graph,
 * then the flow's three goto checks, and registers the flow with the taskset only if all of them
 * pass. GetAllStatements adds every node reachable from the root to the statements collected by
 * the base class.
 */
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrFlowTaskFactory : IlrTaskFactory
	{
		/// <summary>
		/// The constructors and Reset always leave this non-null; SetFlow may store any value,
		/// which is why GetAllStatements checks for null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrFlowFactory flow;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFlowTaskFactory(IlrReflect reflect, string name)
			: this(reflect, null, name)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFlowTaskFactory(IlrReflect reflect, IlrPackageFactory pkg, string name)
			: base(reflect, pkg, name)
		{
			CreateEmptyBody();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void CreateEmptyBody()
		{
			IlrFlowFactory flow = new IlrFlowFactory(null);
			this.flow = flow;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFlowFactory GetFlow()
		{
			return this.flow;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetFlow(IlrFlowFactory flow)
		{
			this.flow = flow;
		}
		
		/// <summary>
		/// Builds a new IlrFlowFactory instead of calling flow.SetRoot, so the goto and target
		/// collections start empty for the new graph.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetRoot(IlrFlowNodeStatement root)
		{
			IlrFlowFactory flow = new IlrFlowFactory(root);
			this.flow = flow;
		}
		
		/// <summary>
		/// Order matters: scope propagation must run before goto exploration, and the checks read
		/// the goto list that the exploration fills.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Compile()
		{
			// Clears state left by an earlier compile, so nodes from an earlier run are not
			// treated as already visited.
			ILOG.J2CsMapping.Collections.Collections.Clear((ILOG.J2CsMapping.Collections.IExtendedCollection)flow.visitedNodes);
			flow.namedNodes.Clear();
			IlrFlowNodeStatement startNode = flow.GetRoot();
			// An empty body returns before AddFlow, so the taskset never receives a flow without a
			// root.
			if (startNode == null)
				return ;
			startNode.PropagateScopeNode(flow);
			// Cleared again so the goto pass can revisit nodes that scope propagation already
			// marked.
			ILOG.J2CsMapping.Collections.Collections.Clear((ILOG.J2CsMapping.Collections.IExtendedCollection)flow.visitedNodes);
			startNode.ExploreGotoNodes(flow);
			// Any of these three calls may throw IlrBadFormedGraphException, in which case AddFlow
			// is skipped.
			flow.ExploreNeverReachNodes();
			flow.CheckGotoInWhileStatements();
			flow.CheckGotoInForkStatements();
			taskset.AddFlow(flow);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override object ExploreTask(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreTask(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void PrintTaskBody(IlrRuleWriter writer)
		{
			writer.PrintTaskBody(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsInterchangeableWith(IlrTaskFactory task)
		{
			// Any two flow tasks count as interchangeable, whatever their graphs contain.
			return (task is IlrFlowTaskFactory);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Reset()
		{
			// Replaces flow with an empty graph, so HasEmptyBody and Compile still work until
			// SetFlow or SetRoot is called.
			CreateEmptyBody();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool HasEmptyBody()
		{
			// Reads flow.root without a null check on flow, unlike GetAllStatements.
			return (flow.root == null);
		}
		
		/// <summary>
		/// Lists the base statements first, then the root, then the other reachable nodes in
		/// depth-first preorder. The visited set is seeded with the root, so an edge back to the
		/// root does not add it a second time.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ArrayList GetAllStatements()
		{
			ArrayList statements = base.GetAllStatements();
			if (this.flow != null)
			{
				IlrFlowNodeStatement root = flow.root;
				if (root != null)
				{
					ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)statements, (object)root);
					HashedSet visitedNodes = new HashedSet();
					ILOG.J2CsMapping.Collections.Collections.Add((ILOG.J2CsMapping.Collections.IExtendedCollection)visitedNodes, (object)root);
					CollectFlowStatements(statements, root, visitedNodes);
				}
			}
			return statements;
		}
		
		/// <summary>
		/// Relies on Add returning true only for a node not yet in the set, so each node is listed
		/// once even when the graph has cycles or shared joins. Recursion depth grows with the
		/// longest new path from the root.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void CollectFlowStatements(IList statements, IlrFlowNodeStatement node, ISet visitedNodes)
		{
			IlrFlowNodeStatement[] children = node.GetOutputNodes();
			int max = children.Length;
			for (int i = 0; i < max; i++)
			{
				IlrFlowNodeStatement child = children[i];
				if (ILOG.J2CsMapping.Collections.Collections.Add((ILOG.J2CsMapping.Collections.IExtendedCollection)visitedNodes, (object)child))
				{
					ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)statements, (object)child);
					CollectFlowStatements(statements, child, visitedNodes);
				}
			}
		}
	}
}
