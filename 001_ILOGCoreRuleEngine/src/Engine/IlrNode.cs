/*
 * Supplies the base node types of the network. IlrNode keeps its network and the join nodes
 * attached to it. IlrLeftNode adds a kind code, a level and a child list that can hold both watch
 * nodes and rule nodes. Subclasses decide how a removal cascades.
 */
using System.Collections;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine
{
	using System;


	[System.Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal abstract class IlrNode
	{
		internal IlrNetwork network;
		internal ArrayList joinNodes;
		
		internal abstract void RemoveNode(IlrJoinNode joinNode);
		
		internal IlrNode(IlrNetwork network_0)
		{
			joinNodes = new System.Collections.ArrayList(5);
			network = network_0;
		}
		
		internal void AddJoinNode(IlrJoinNode joinNode)
		{
			Collections.Add(joinNodes,joinNode);
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal abstract class IlrLeftNode:IlrNode
	{
		/// <summary>
		/// IlrLeftMem.NewMem maps values 0 to 3 to memory classes for alpha and beta nodes. Watch
		/// memories are chosen by node type instead.
		/// </summary>
		internal const int PlainNode = 0;
		internal const int NotNode = 1;
		internal const int ExistsNode = 2;
		internal const int CollectNode = 3;
		internal const int WatchNode = 4;
		internal int kind;
		internal int level;
		internal ArrayList childNodes;

		internal abstract int GetEventMask();
		
		internal abstract void RemoveNode(IlrWatchNode watchNode);
		
		internal abstract void RemoveNode(IlrRuleNode ruleNode);
		
		internal abstract bool GetContextDependency();
		
		/// <summary>
		/// Alpha nodes pass level 0 here.
		/// </summary>
		internal IlrLeftNode(IlrNetwork network,int level_0,int kind_1):base(network)
		{
			childNodes = new System.Collections.ArrayList(4);
			kind = kind_1;
			level = level_0;
		}
		
		internal void AddWatchNode(IlrWatchNode watchNode)
		{
			Collections.Add(childNodes,watchNode);
		}
		
		internal void AddRuleNode(IlrRuleNode ruleNode)
		{
			Collections.Add(childNodes,ruleNode);
		}
	}
}
