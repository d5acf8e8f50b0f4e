namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;

	/// <summary>An implementation of the Design Pattern <i>Composite</i> that
	/// represents a call to a rule. There are two possibilities: a rule
	/// (a leaf), and a rule set. The method <code>IsRuleSet</code> will
	/// return <code>true</code> for rule sets and <code>false</code> for rules.</summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskInstanceStatement : IlrFlowNodeStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskFactory task;

		/// <summary>
		/// Single successor of this call; null until SetNextNode is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement outputNode;

		/// <summary>Build an IlrFlowTaskStatement and set its name to
		/// <code>&amp;&amp;t&lt;count&gt;</code> where count is the global count
		/// of such statements (base = IlrTaskFactory.getCount()).</summary>
		/// <param name="label">An optional name for the node.</param>
		/// <param name="task">The target task.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskInstanceStatement(System.String label, IlrTaskFactory task)
            : base(null)
		{
			// A given label becomes the node name. Without a label, only the shared IlrTaskFactory
			// counter is advanced, and it counts the unlabelled calls made so far.
			if (label != null)
				name = label;
			else
				IlrTaskFactory.Count++;
            this.task = task;
		}

		/// <summary>Build an IlrFlowTaskStatement and set its name to
		/// <code>&amp;&amp;t&lt;count&gt;</code> where count is the global count
		/// of such statements (base = IlrTaskFactory.getCount()) and sets
		/// its previous node.</summary>
		/// <param name="label">An optional name for the node.</param>
		/// <param name="task">The target task.</param>
		/// <param name="previousNode">An IlrFlowStatement representing the previous node.
		/// Can be <code>null</code>.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskInstanceStatement(System.String label, IlrTaskFactory task, IlrFlowNodeStatement previousNode)
            : base(null, previousNode)
		{
			// Same naming rule as the other constructor; only the previous node differs.
			if (label != null)
				name = label;
			else
				IlrTaskFactory.Count++;
            this.task = task;
		}

		/// <summary>Gets the task of a node.</summary>
		/// <returns>The task to get.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFactory GetTask()
		{
			return task;
		}

		/// <summary>Gets the output node of this node.</summary>
		/// <returns>An IlrFlowStatement.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetOutputNode()
		{
			return outputNode;
		}

		/// <summary>Sets the next node of a statement <i>node </i>.</summary>
		/// <param name="node">the next node.</param>
		/// <seealso cref="IlrJoinListener.GetNextNode()">
		/// IlrJoinListener.GetNextNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetNextNode(IlrFlowNodeStatement node)
		{
			outputNode = node;
		}

		/// <summary>
		/// Retrieves the list of output nodes for this node.
		/// </summary>
		/// <returns> the list of output nodes for this node. </returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrFlowNodeStatement[] GetOutputNodes()
		{
			IlrFlowNodeStatement[] outputNodes;
			// A task call has at most one successor, so the result holds zero or one node, in a
			// new array each time.
			if (outputNode != null)
			{
				outputNodes = new IlrFlowNodeStatement[1];
				outputNodes[0] = outputNode;
			}
			else
			{
				outputNodes = new IlrFlowNodeStatement[0];
			}
			return outputNodes;
		}

		/// <summary>Calls <code>ExploreStatement()</code> method of an
		/// <code>IlrFactoryExplorer</code> to explore a node.</summary>
		/// <param name="explorer">The explorer.</param>
		/// <returns>The result returned by the
		/// <code>IlrFactoryExplorer</code>.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
