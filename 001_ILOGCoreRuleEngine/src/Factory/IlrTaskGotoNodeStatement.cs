namespace ILOG.CoreRuleEngine.Factory
{
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.J2CsMapping.Util;
	using System;
	using System.ComponentModel;

	/// <summary>The <code>IlrFlowGotoNodeStatement</code> is a implementation
	/// of <i>Node</i> in the two Design Patterns : <i>Composite</i>, and
	/// <i>Visitor.</i></summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTaskGotoNodeStatement : IlrControlNodeStatement
	{
		/// <summary>Constant to denote a <i>goto </i>node.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int Goto = 0;

		/// <summary>Constant to denote a <i>break </i>node.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int Break = 1;

		/// <summary>Constant to denote a <i>continue </i>node.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int Continue = 2;

		/// <summary>
		/// Node the jump leads to; filled when goto nodes are explored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement targetNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFlowNodeStatement outputNode;

		/// <summary>
		/// Enclosing while node, used to resolve break and continue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTaskWhileNodeStatement whileNode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.String gotoLabel;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int kind;

		/// <summary>Constructs a Flow <i>goto </i>node.</summary>
		/// <param name="kind">The kind of goto to create: <code>Goto</code>,
		/// <code>Continue</code>, or <code>Break</code>.</param>
		/// <seealso cref="IlrTaskGotoNodeStatement.GetKind">
		/// IlrTaskGotoNodeStatement.GetKind</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskGotoNodeStatement(int kind)
            : base(null)
		{
			Init(kind);
		}

		/// <summary>Constructs a Flow <i>goto </i>node and set its previous node.</summary>
		/// <param name="kind">The kind of goto to create: <code>Goto</code>,
		/// <code>Continue</code>, or <code>Break</code>.</param>
		/// <param name="previousNode">An IlrFlowStatement representing the previous node.
		/// Can be <code>null</code>.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskGotoNodeStatement(int kind, IlrFlowNodeStatement previousNode)
            : base(null, previousNode)
		{
			Init(kind);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Init(int kind)
		{
			// Only the three kind constants, 0 to 2, are accepted; any other value throws and the
			// node is never built.
			if (kind == Goto || kind == Break || kind == Continue)
			{
				this.kind = kind;
			}
			else
			{
				System.String msg = IlrMessages.GetMessage("messages.Task.18");
				throw new System.ArgumentException(msg);
			}
		}

		/// <summary>Gets the output node of this node.</summary>
		/// <returns>An IlrFlowStatement.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetOutputNode()
		{
			return outputNode;
		}

		/// <summary>Sets the <i>label </i>of the target node for a Go To node.</summary>
		/// <param name="label">The goto's label. A goto statement will always
		/// branch to the node of the same.</param>
		/// <seealso cref="IlrTaskGotoNodeStatement.GetGotoLabel()">
		/// IlrTaskGotoNodeStatement.getGotoLabel</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetGotoLabel(System.String label)
		{
			// A label is meaningful only for a plain goto; break and continue get their targets
			// from the enclosing while node, so setting a label on them throws.
			if (kind != Goto)
			{
				System.String msg = IlrMessages.GetMessage("messages.Task.24");
				System.ArgumentException ex = new System.ArgumentException(msg);
				throw ex;
			}
			this.gotoLabel = label;
		}

		/// <summary>Returns the <i>label </i>of the target node for a go to node.</summary>
		/// <returns>The goto's label. Can be null..</returns>
		/// <seealso cref="IlrTaskGotoNodeStatement.SetGotoLabel(System.String)">
		/// IlrTaskGotoNodeStatement.SetGotoLabel</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetGotoLabel()
		{
			return this.gotoLabel;
		}

		/// <summary>Gets the <i>kind </i>of the goto node.</summary>
		/// <returns>One of <code>Goto</code>,
		/// <code>Continue</code>, or <code>Break</code>.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetKind()
		{
			return kind;
		}

		/// <summary>Sets the <i>target </i>of the goto node.</summary>
		/// <param name="target">The node that the goto indicates.</param>
		/// <seealso cref="IlrTaskGotoNodeStatement.GetTargetNode()">
		/// IlrTaskGotoNodeStatement.GetTargetNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTargetNode(IlrFlowNodeStatement target)
		{
			targetNode = target;
		}

		/// <summary>Returns the target of the goto node.</summary>
		/// <returns>An IlrFlowStatement.</returns>
		/// <seealso cref="IlrTaskGotoNodeStatement.SetTargetNode(
		/// IlrFlowNodeStatement)">IlrTaskGotoNodeStatement.SetTargetNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNodeStatement GetTargetNode()
		{
			return targetNode;
		}

		/// <summary>Sets the node of the while node with the same label in its
		/// Goto_label.</summary>
		/// <param name="whileNode">The while switch with the Label.</param>
		/// <seealso cref="IlrTaskGotoNodeStatement.GetWhileNode()">
		/// IlrTaskGotoNodeStatement.GetWhileNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetWhileNode(IlrTaskWhileNodeStatement whileNode)
		{
			this.whileNode = whileNode;
		}

		/// <summary>Gets the node of the while node with the same label.</summary>
		/// <returns>The while switch with the Label. Can be
		/// <code>null</code>.</returns>
		/// <seealso cref="IlrTaskGotoNodeStatement.SetWhileNode(
		/// IlrTaskWhileNodeStatement)">IlrTaskGotoNodeStatement.SetWhileNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrTaskWhileNodeStatement GetWhileNode()
		{
			return whileNode;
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
			// Always returns a new array: an empty one when no next node is set, otherwise one
			// holding exactly that node.
			IlrFlowNodeStatement[] outputNodes;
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

		/// <summary>
		/// Resolves where this jump leads and then walks on. The node registers itself with the
		/// flow first, and its enclosing while node is looked up before the kind is examined,
		/// because break and continue both depend on it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ExploreGotoNodes(IlrFlowFactory flow)
		{
			flow.AddGotoNode(this);
			this.whileNode = flow.LookForWhile(this);
			switch (kind)
			{
				
				// A plain goto is resolved by label alone; if the flow has no node with that
				// label, the target becomes whatever GetNode returns for it, and no exception is
				// raised here.
				case Goto:
					{
						// look for gotoNode
						IlrFlowNodeStatement node = (IlrFlowNodeStatement) flow.GetNode(gotoLabel);
						SetTargetNode(node);
						break;
					}
				
				default: 
					{
						// Break and continue have meaning only inside a while loop, so finding no
						// enclosing while node makes the graph ill-formed and stops the walk with
						// an exception.
						if (whileNode == null)
						{
							System.String msg = IlrMessages.GetMessage("messages.Task.11");
							IlrFlowFactory.IlrBadFormedGraphException ex = new IlrFlowFactory.IlrBadFormedGraphException(msg);
							throw ex;
						}
						else
						{
							switch (kind)
							{
								
								case Break: 
									{
										// Break leaves the loop, so it targets the join node that
										// follows the while node.
										SetTargetNode(whileNode.joinNode);
										break;
									}
								
								case Continue: 
									{
										// Continue goes back to the loop head, which is the while
										// node itself, so its test is evaluated again.
										SetTargetNode(whileNode);
										break;
									}
								}
						}
						break;
					}
				
			}
			// Exploration goes on through the single output node, if any. Join nodes are skipped
			// so that a join reached from several branches is not walked again from here.
			IlrFlowNodeStatement[] nodes = GetOutputNodes();
			for (int i = 0; i < nodes.Length; i++)
			{
				
				if (!nodes[i].IsJoinNode())
				{
					
					nodes[i].ExploreGotoNodes(flow);
				}
			}
		}
	}
}
