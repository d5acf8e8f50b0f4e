using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	using Collections = ILOG.J2CsMapping.Collections.Collections;


	/// <summary>
	/// An if-node.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTaskIfNode:IlrSplitNode
	{
		/// <summary>The test to evaluate to branch into a flow</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTest test;

		/// <summary>Node to be executed if the <tt>test</tt> is <b>true</b>.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode trueNode;

		/// <summary>Node to be executed if the <tt>test</tt> is <b>false</b>.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlowNode falseNode;

		/// <summary>
		/// Creates a new input node in a run-time flow
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTaskIfNode(System.String name):base(name)
		{
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTest(IlrRtTest test_0)
		{
			this.test = test_0;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTest GetTest()
		{
			return this.test;
		}

		// Backlink description : nodes pointed by this node
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AddOutputNode(IlrFlowNode node)
		{
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTrueNode(IlrFlowNode node)
		{
			this.trueNode = node;
			// Calls the split-node base directly, because this class's own AddOutputNode does
			// nothing.
			base.AddOutputNode(node);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFalseNode(IlrFlowNode node)
		{
			this.falseNode = node;
			base.AddOutputNode(node);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}

		/// <summary>
		/// Maps the output at the given index of the statement onto the true or false branch of
		/// this run-time node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConnectRtNodes(IlrFactoryExplorer explorer, IlrFlowNodeStatement statement, IlrFlowNode rtnode, int index)
		{
			IlrFlowNodeStatement[] outputNodes;
			outputNodes = statement.GetOutputNodes();

			IlrTaskIfNodeStatement nodeStatement;
			nodeStatement = (IlrTaskIfNodeStatement) statement;

			// When both branches lead to the same node, the index cannot tell them apart, so the
			// true slot is filled first and then the false slot; further calls change nothing.
			if (nodeStatement.GetTrueNode() == nodeStatement.GetFalseNode())
			{
				if (trueNode == null)
				{
					SetTrueNode(rtnode);
				}
				else if(falseNode == null)
				{
					SetFalseNode(rtnode);
				}
			}
			else
			{
				// Any output that is not the true node is taken as the false branch.
				if (outputNodes[index] == nodeStatement.GetTrueNode())
				{
					SetTrueNode(rtnode);
				}
				else
				{
					SetFalseNode(rtnode);
				}
			}
		}
	}
}
