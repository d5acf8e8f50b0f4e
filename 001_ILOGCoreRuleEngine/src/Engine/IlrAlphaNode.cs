/*
 * Sits under a discrimination node at level 0. The event mask is 1 when the discrimination node's
 * class node is an event node and 0 otherwise. Each removal overload detaches the node from its
 * discrimination node only once both its child list and its join list are empty, so a remaining
 * child of either kind keeps it in place.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	using ILOG.J2CsMapping.Collections;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrAlphaNode:IlrLeftNode
	{
		internal IlrDiscNode discNode;
		
		internal IlrAlphaNode(IlrNetwork network,IlrDiscNode discNode_0,int kind):base(network,0,kind)
		{
			discNode = discNode_0;
		}
		
		internal override int GetEventMask()
		{
			if (discNode.classNode.isEventNode)
			{
				return 1;
			}
			return 0;
		}
		
		internal override void RemoveNode(IlrJoinNode joinNode)
		{
			Collections.Remove(joinNodes,joinNode);
			if (childNodes.Count == 0 && joinNodes.Count == 0)
			{
				discNode.RemoveNode(this);
			}
		}
		
		internal override void RemoveNode(IlrWatchNode watchNode)
		{
			Collections.Remove(childNodes,watchNode);
			if (childNodes.Count == 0 && joinNodes.Count == 0)
			{
				discNode.RemoveNode(this);
			}
		}
		
		internal override void RemoveNode(IlrRuleNode ruleNode)
		{
			Collections.Remove(childNodes,ruleNode);
			if (childNodes.Count == 0 && joinNodes.Count == 0)
			{
				discNode.RemoveNode(this);
			}
		}
		
		/// <summary>
		/// Context dependency is taken from the discrimination node.
		/// </summary>
		internal override bool GetContextDependency()
		{
			return discNode.GetContextDependency();
		}
	}
}
