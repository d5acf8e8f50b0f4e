namespace ILOG.CoreRuleEngine.Factory
{
	using ILOG.J2CsMapping.Collections;
	using System;
    using System.ComponentModel;

	/// <summary>A node to model the while node of a flow.</summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskWhileNodeStatement : IlrSplitNodeStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTest test;

		/// <summary>Constructs an IlrFlowWhileStatement.</summary>
		/// <param name="name">An optional name for the node..</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskWhileNodeStatement(System.String name)
            : base(name)
		{
			kind = 1;
		}

		/// <summary>Constructs an IlrFlowWhileStatement and set its previous node.</summary>
		/// <param name="name">An optional name for the node.</param>
		/// <param name="previousNode">An IlrFlowStatement representing the previous node.
		/// Can be <code>null</code>.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskWhileNodeStatement(System.String name, IlrFlowNodeStatement previousNode)
            : base(name, previousNode)
		{
			kind = 1;
		}

		/// <summary>
		/// Marks this split as a loop, which a join node checks in GetWhileNode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsWhileNode()
		{
			return true;
		}

		/// <summary>Sets the test of the while node.</summary>
		/// <param name="test">An IlrTest.</param>
		/// <seealso cref="IlrTaskWhileNodeStatement.GetTest()">
		/// IlrTaskWhileNodeStatement.GetTest</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTest(IlrTest test)
		{
			this.test = test;
		}

		/// <summary>Gets the  test of the while node.</summary>
		/// <returns>The test of the while node.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTest GetTest()
		{
			return test;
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

		/// <summary>
		/// A while node is its own enclosing loop, so break and continue inside it can resolve
		/// against it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTaskWhileNodeStatement GetWhileNode()
		{
			return this;
		}

        /// <summary>Sets the node of a node. </summary>
        /// <param name="node">The node to set. </param>
        /// <seealso cref="IlrFlowNodeStatement.GetNode()">
        /// IlrFlowNodeStatement.GetNode()
        /// </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNextNode(IlrFlowNodeStatement node)
        {
			// A while node keeps only one output: setting the next node clears any earlier one
			// first, so the list holds at most one node.
			if (outputNodes.Count > 0)
			{
				Collections.Clear(outputNodes);
			}
			base.SetNextNode(node);
        }
	}
}
