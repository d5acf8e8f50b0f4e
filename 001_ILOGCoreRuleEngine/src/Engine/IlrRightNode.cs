/*
 * Network node that connects one discrimination node to the join nodes and iterated rule nodes fed
 * from it. Its lifetime follows those consumers. Each removal of a join node or an iterated rule
 * node checks both lists, and once both are empty the node detaches itself from its disc node.
 */
using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrRightNode : IlrNode
	{

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrDiscNode discNode;

		/// <summary>
		///  The list of ILOG.CoreRuleEngine.Engine.IlrIteratedRuleNode
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Collections.ArrayList iteratedRuleNodes;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRightNode(IlrNetwork network,
							  IlrDiscNode discNode_0)
			: base(network)
		{
			iteratedRuleNodes = new System.Collections.ArrayList();
			discNode = discNode_0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  RemoveNode(IlrIteratedRuleNode ruleNode)
		{
			((System.Collections.IList) iteratedRuleNodes).Remove(ruleNode);
			// The check runs even when the node was not in the list, because ArrayList.Remove does
			// nothing for an absent item. For example, removing the last iterated rule node when
			// no join nodes remain detaches this node.
			if (joinNodes.Count == 0 && iteratedRuleNodes.Count == 0)
				discNode.RemoveNode(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void  RemoveNode(IlrJoinNode joinNode)
		{
			((System.Collections.IList) joinNodes).Remove(joinNode);
			if (joinNodes.Count == 0 && iteratedRuleNodes.Count == 0)
				discNode.RemoveNode(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool GetContextDependency()
		{
			// Context dependency belongs to the disc node feeding this node, so it is read from
			// there.
			return discNode.GetContextDependency();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void  AddIteratedRuleNode(IlrIteratedRuleNode ruleNode)
		{
			iteratedRuleNodes.Add(ruleNode);
		}
	}
}
