/*
 * Represents one reflected class in a network together with the discrimination nodes under it.
 * CreateDiscNode reuses a disc node with the same tests and an equivalent enum node when the
 * network allows sharing; otherwise it creates and records a new one. RemoveNode drops a disc node
 * and, once none remain, removes this class node from the network's classNodes list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;

namespace ILOG.CoreRuleEngine.Engine 
{
	/// <exclude/>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrClassNode 
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNetwork network;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass clazz;

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool isEventNode;

		/// <summary>
		/// List of discrimination nodes connected to this node.
		/// System.Collections.ArrayList 
		/// ILOG.CoreRuleEngine.Engine.IlrDiscNode
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList discNodes;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassNode(IlrNetwork network, IlrReflectClass clazz, bool isEventNode) 
		{
			this.network = network;
			this.clazz = clazz;
			this.isEventNode = isEventNode;
			this.discNodes = new ArrayList(10);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveNode(IlrDiscNode discNode) 
		{
			Collections.Remove(discNodes, discNode);
			if (discNodes.Count == 0) 
			{
				Collections.Remove(network.classNodes, this);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode FindSharing(IlrEnumNode enumNode, ArrayList tests) 
		{
			int len = discNodes.Count;
			for (int i = 0; i < len; i++) 
			{
				IlrDiscNode discNode = (IlrDiscNode)discNodes[i];
				// Enum nodes match when both are null or when the given one is equivalent to the
				// stored one. A null argument never matches a disc node that has an enum node.
				if (discNode.HasSameTests(tests) && (enumNode == null ?
             	discNode.enumNode == null :       
             	enumNode.IsEquivalentTo(discNode.enumNode))) 
				{
					return discNode;
				}
			}
			return null;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDiscNode CreateDiscNode(IlrEnumNode enumNode, ArrayList tests) 
		{
			IlrDiscNode result = null;
			// Without sharing, every call creates a new disc node, even for identical tests.
			if (network.GetSharing()) 
			{
				result = FindSharing(enumNode, tests);
			}
			if (result != null) 
			{
				return result;
			}
			result = new IlrDiscNode(this, tests);
			// The enum node is assigned after construction, so it is still null while the
			// IlrDiscNode constructor runs.
			result.enumNode = enumNode;
			Collections.Add(discNodes, result);
			return result;
		}
	}
}
