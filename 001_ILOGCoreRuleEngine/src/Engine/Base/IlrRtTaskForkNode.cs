using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using IList = System.Collections.IList;


	/// <summary>
	/// An input node in a run-time flow
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSplitNode:IlrControlNode
	{
		/// <summary>List of output flow nodes</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList outputNodes;

		/// <summary>The automatically built join node</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskJoinNode joinNode;

		/// <summary>
		/// Creates a new input node in a run-time flow
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSplitNode(System.String name):base(name)
		{
			// 5 is a reasonnable max
			outputNodes = new System.Collections.ArrayList(5);
		}

		
		/// <summary>
		/// Returns a fresh array, so changing it leaves the output list untouched; with no outputs
		/// the array is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrFlowNode[] GetOutputNodes()
		{
			int n = outputNodes.Count;
			IlrFlowNode[] nodes = new IlrFlowNode[n];
			Collections.ToArray(outputNodes, nodes);
			return nodes;
		}

		/// <summary>
		/// Outputs are appended in call order, and duplicates are kept.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AddOutputNode(IlrFlowNode node)
		{
			Collections.Add(outputNodes, node);
		}
	}

	/// <summary>
	/// A fork node.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTaskForkNode:IlrSplitNode
	{
		/// <summary>Creates a new fork node.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskForkNode(System.String name):base(name)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
