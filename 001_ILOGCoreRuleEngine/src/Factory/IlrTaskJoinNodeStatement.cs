namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;

	using ILOG.CoreRuleEngine.Util.Prefs;

	/// <summary>A node to model join node in a flow after an if node, a goto node.
	/// <list>
	/// <item> <code>IlrFlowIfStatement</code>: <code>
	/// Before-> IfNode-> AJoin-> After</code></item>
	/// <item> <code>IlrFlowGotoStatement</code>: <code>
	/// Before-> LabelNode-> Goto-> AJoin-> After</code></item>
	/// </list></summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskJoinNodeStatement : IlrControlNodeStatement
	{
		/// <summary>Constant to denote an <i>and </i> join.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int And = 0;

		/// <summary>Constant to denote a <i>xor </i> join.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int Xor = 1;

		/// <summary>Type of the split node that this node is the join of.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int type;

		/// <summary>Split node that this node is the join of.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSplitNodeStatement splitNode;

		/// <summary>Output node of a join node.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement outputNode;

		/// <summary>
		/// Constructs an IlrTaskJoinStatement.
		/// </summary>
		/// <param name="type">The type of the join associated with this node.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskJoinNodeStatement(int type)
            : base(null)
		{
			Init(type);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Init(int type)
		{
			// Only And (0) and Xor (1) are accepted; any other type throws ArgumentException.
			if (type == And || type == Xor)
			{
				this.type = type;
			}
			else
			{
				System.String msg = IlrMessages.GetMessage("messages.Task.16");
				throw new System.ArgumentException(msg);
			}
		}

		/// <summary>
		/// Lets goto exploration stop at joins instead of walking past them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsJoinNode()
		{
			return true;
		}

		/// <summary>Gets the output node of this node.</summary>
		/// <returns>An IlrFlowStatement.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetOutputNode()
		{
			return outputNode;
		}

		/// <summary>Gets the type of an IlrFlowJoinStatement.</summary>
		/// <returns>The type of an IlrFlowJoinStatement. Can be <code>And</code>
		/// or <code>Xor</code>.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetType()
		{
			return type;
		}

		/// <summary>
		/// Links this join to its split node. The link back is set only while the split has no join
		/// yet, so an existing pairing is never overwritten.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSplitNode(IlrSplitNodeStatement splitNode)
		{
			this.splitNode = splitNode;
			if (splitNode.joinNode == null)
			{
				splitNode.SetJoinNode(this);
			}
		}

		/// <summary> Gets the split node of this join node. </summary>
		/// <returns> The split node of this join node. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSplitNodeStatement GetSplitNode()
		{
			return splitNode;
		}

		/// <summary>Sets the next node of a statement <i>node </i>.</summary>
		/// <param name="node">the next node.</param>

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
			// A join merges branches into one path, so it has at most one output node.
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTaskWhileNodeStatement GetWhileNode()
		{
			IlrTaskWhileNodeStatement whileNode = null;
			// Only a join that closes a while loop reports a while node; joins of if or switch
			// nodes return null. The split node must be set before this is called.
			if (splitNode.IsWhileNode())
			{
				whileNode = (IlrTaskWhileNodeStatement) splitNode;
			}
			return whileNode;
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
