using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{

	using Collections = ILOG.J2CsMapping.Collections.Collections;


	/// <summary>
	/// A node to create the instance of subtask in a task flow
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTaskInstance:IlrFlowNode
	{
		/// <summary>
		/// The instance of subtask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object task;

		/// <summary>
		/// Output node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode outputNode;

		/// <summary>
		/// Creates a new flow node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskInstance(System.String name, System.Object task):base(name)
		{
			this.task = task;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object GetTask()
		{
			return task;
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
		/// Keeps a single output, so a later call overwrites the earlier one.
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
