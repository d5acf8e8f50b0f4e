/*
 * A flow node for a jump of a given kind, which keeps its jump target apart from its single
 * successor. The constructor passes a null name to the base node. targetNode is set through
 * SetTargetNode and is never returned among the output nodes. outputNode decides whether
 * GetOutputNodes returns one node or none, and each AddOutputNode call replaces it.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using IList = System.Collections.IList;


	/// <summary>
	/// A goto node.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTaskGotoNode:IlrControlNode
	{
		/// <summary>Target node</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode targetNode;

		/// <summary>Output node</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode outputNode;

		/// <summary>The while node associated to a continue goto node</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskWhileNode whileNode;

		/// <summary>Kind of goto. IlrFlowNode.GOTO, IlrFlowNode.BREAK, IlrFlowNode.RETURN, or IlrFlowNode.CONTINUE.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int kind;

		/// <summary>
		/// Creates a new goto node.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskGotoNode(int kind_0):base(null)
		{
			// The kind is stored as given, with no range check here.
			this.kind = kind_0;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTargetNode(IlrFlowNode target)
		{
			this.targetNode = target;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode GetTargetNode()
		{
			return this.targetNode;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrFlowNode[] GetOutputNodes()
		{
			// An unset output gives an empty array, never null; for example, after
			// AddOutputNode(n) the result is {n}.
			int n = (this.outputNode == null) ? 0 : 1;
			IlrFlowNode[] nodes = new IlrFlowNode[n];
			if (this.outputNode != null)
				nodes[0] = this.outputNode;
			return nodes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AddOutputNode(IlrFlowNode node)
		{
			// Overwrites any earlier successor, so a second call drops the first node.
			this.outputNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
