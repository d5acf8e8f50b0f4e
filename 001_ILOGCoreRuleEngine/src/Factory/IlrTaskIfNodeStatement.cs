namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;

    using ILOG.J2CsMapping.Collections;

	using ILOG.CoreRuleEngine.Util.Prefs;

	/// <summary>A node to model the if node of a flow.
	/// This node has two output nodes: one for the <code>true</code>
	/// case and one for the <code>false</code> case.</summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskIfNodeStatement : IlrSplitNodeStatement
	{
		/// <summary>
		/// Condition that picks between the true and false branches.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTest test;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement trueNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement falseNode;

		/// <summary>Constructs an IlrFlowIfStatement.</summary>
		/// <param name="name">An optional name for the node..</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskIfNodeStatement(System.String name)
            : base(name)
		{
			// The if node records the kind value 1, the same value the switch and while nodes set.
			kind = 1;
		}

		/// <summary>Constructs an IlrFlowIfStatement and set its previous node.</summary>
		/// <param name="name">An optional name for the node.</param>
		/// <param name="previousNode">An IlrFlowStatement representing the previous node.
		/// Can be <code>null</code>.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskIfNodeStatement(System.String name, IlrFlowNodeStatement previousNode)
            : base(name, previousNode)
		{
			kind = 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsIfNode()
		{
			return true;
		}

		/// <summary>Sets the test of the if node.</summary>
		/// <param name="test">An IlrTest.</param>
		/// <seealso cref="IlrTaskIfNodeStatement.GetTest()">
		/// IlrTaskIfNodeStatement.GetTest</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTest(IlrTest test)
		{
			this.test = test;
		}

		/// <summary>Gets the test of the if node.</summary>
		/// <returns>The test of the if node. Cannot be <code>null</code>.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTest GetTest()
		{
			return test;
		}

        /// <summary>Sets the node of a node. </summary>
        /// <param name="node">The node to set. </param>
        /// <seealso cref="IlrFlowNodeStatement.GetNode()">
        /// IlrFlowNodeStatement.GetNode()
        /// </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNextNode(IlrFlowNodeStatement node)
        {

            // An if node has two distinct exits, so a single untyped next node is refused; callers
            // must use SetTrueNode or SetFalseNode instead.
            System.String msg = IlrMessages.GetMessage("messages.Task.16");
            throw new System.NotSupportedException(msg);
        }

		/// <summary>Sets the <code>true</code> output node of an IlrFlowIfStatement node.</summary>
		/// <param name="node">the node to set.</param>
		/// <seealso cref="IlrTaskIfNodeStatement.GetTrueNode()">
		/// IlrTaskIfNodeStatement.GetTrueNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTrueNode(IlrFlowNodeStatement node)
		{
			// Replacing the true branch first drops the old node from the shared output list, so
			// the list never holds a stale branch next to the new one.
			if (trueNode != null)
			{
                Collections.Remove(this.outputNodes, trueNode);
			}
			trueNode = node;
			// The base call appends the node to the output list, so the order of the list follows
			// the order in which the branches were set.
			base.SetNextNode(node);
		}

		/// <summary>Gets the <code>true</code> output node of an IlrFlowIfStatement node.</summary>
		/// <returns>The <code>true</code> node of an IlrFlowIfStatement.</returns>
		/// <seealso cref="IlrTaskIfNodeStatement.SetTrueNode(
		/// IlrFlowNodeStatement)">IlrTaskIfNodeStatement.SetTrueNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetTrueNode()
		{
			return trueNode;
		}

		/// <summary>
        /// Sets the <code>false</code> output node of an IlrFlowIfStatement node. 
        /// </summary>
		/// <param name="node">the node to set.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFalseNode(IlrFlowNodeStatement node)
		{
			// Same replacement rule as for the true branch: the previous false node is removed
			// before the new one is added.
			if (falseNode != null)
			{
                Collections.Remove(this.outputNodes, falseNode);
			}
			falseNode = node;
			base.SetNextNode(node);
		}

		/// <summary>Gets the <code>false</code> output node of an IlrFlowIfStatement node.</summary>
		/// <returns>The <code>false</code> node of an IlrFlowIfStatement:
		/// may return <code>null</code>.</returns>
		/// <seealso cref="IlrTaskIfNodeStatement.SetFalseNode(
		/// IlrFlowNodeStatement)">IlrTaskIfNodeStatement.SetFalseNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetFalseNode()
		{
			return falseNode;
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
