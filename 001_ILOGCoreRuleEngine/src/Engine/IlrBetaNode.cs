/*
 * Models a node that hangs under a join node and takes that node's level. Its constructor links it
 * to its father, which records it, and the event mask and context dependency are read from the
 * father. Once the last child or join node is removed, the node removes itself from its father,
 * pruning unused branches upward.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine 
{
	/// <exclude/>
	/// <summary>
	/// Base class for beta nodes, that is, join or not nodes.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrBetaNode : IlrLeftNode 
	{
		/// <summary>
		/// This is the join node given at construction; it supplies the level, the event mask and
		/// the context dependency.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinNode father;

    	[EditorBrowsable(EditorBrowsableState.Never)]
    	internal IlrBetaNode(IlrNetwork network, IlrJoinNode joinNode, int kind)
		: base(network, joinNode.level, kind)
    	{
        	this.father = joinNode;
        	father.AddBetaNode(this);
    	}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int GetEventMask()
    	{
        	return father.eventMask;
    	}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveNode(IlrJoinNode joinNode) 
		{
			Collections.Remove(joinNodes, joinNode);
			// Both lists must be empty before the node detaches itself; each of the three
			// RemoveNode overloads makes the same check.
			if (childNodes.Count == 0 && joinNodes.Count == 0) 
			{
				this.father.RemoveNode(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveNode(IlrWatchNode watchNode) 
		{
			Collections.Remove(childNodes, watchNode);
			if (childNodes.Count == 0 && joinNodes.Count == 0) 
			{
				this.father.RemoveNode(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveNode(IlrRuleNode ruleNode) 
		{
			Collections.Remove(childNodes, ruleNode);
			if (childNodes.Count == 0 && joinNodes.Count == 0) 
			{
				this.father.RemoveNode(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool GetContextLocalDependency() 
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool GetContextDependency()
		{
			// A context dependency comes from either a local dependency or one in the father. The base
			// class returns no local dependency.
			return GetContextLocalDependency() || this.father.GetContextDependency(false);
		}
	}
}
