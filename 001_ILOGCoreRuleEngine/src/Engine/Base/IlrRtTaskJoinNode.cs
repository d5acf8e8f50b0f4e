using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{

	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using IList = System.Collections.IList;


	/// <summary>
	/// Join node
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTaskJoinNode:IlrControlNode
	{
		/// <summary>The node to be branch after the join node.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode outputNode;

		/// <summary>Join type, must one of <c>IlrFlowNode.AND</c>, <c>IlrFlowNode.OR</c>, <c>IlrFlowNode.XOR</c>.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int type;

		/// <summary>The split node corresponding to this join node</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSplitNode splitNode;

		/// <summary>Creates a new join node.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskJoinNode(int type_0):base(null)
		{
			this.type = type_0;
		}

		
		/// <summary>
		/// At most one output; the array is empty until an output is added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrFlowNode[] GetOutputNodes()
		{
			IlrFlowNode[] nodes;
			if (this.outputNode != null)
			{
				nodes = new IlrFlowNode[1];
				nodes[0] = this.outputNode;
			}
			else
			{
				nodes = new IlrFlowNode[0];
			}

			return nodes;
		}

		/// <summary>
		/// A join has one successor, so a later call replaces the earlier output.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AddOutputNode(IlrFlowNode node)
		{
			this.outputNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
