/*
 * Flow node for an if statement. SetTrueNode and SetFalseNode record each branch in its own field
 * and in the inherited output list, while the AddOutputNode override drops all other additions.
 * ComputeNodeForAlternative receives the test outcome, points the work item at the chosen branch,
 * and on false advances the action key index past the true branch. ConnectExecNodes maps the
 * outputs of a runtime IlrRtTaskIfNode onto these setters.
 */
using System;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Subclass of <code>IlrExecSplitNode</code> which represents the
    /// if statement in a rule task component definition. 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecTaskIfNode : IlrExecSplitNode
    {
        /// <summary>
        /// Stored and returned here but not evaluated in this class; only its result reaches
        /// ComputeNodeForAlternative.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTest test;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode trueNode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode falseNode;

        /// <summary> 
        /// Creates a new execution node for if statement. 
        /// </summary> 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTaskIfNode()
            : base()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTest(IlrExecTest test_0)
        {
            test = test_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTest GetTest()
        {
            return test;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTrueNode(IlrExecFlowNode node)
        {
            trueNode = node;
            // This also appends to outputNodes, so the order of the Set calls fixes branch
            // indexes. ComputeNodeForAlternative measures index 0 as the true branch.
            base.AddOutputNode(node);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecFlowNode GetTrueNode()
        {
            return trueNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetFalseNode(IlrExecFlowNode node)
        {
            falseNode = node;
            // This appends after the true node when set second, giving it branch index 1.
            base.AddOutputNode(node);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecFlowNode GetFalseNode()
        {
            return falseNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override String KindToString()
        {
            return "if";
        }

        /// <summary>
        /// Left empty, so only SetTrueNode and SetFalseNode, which call the base method directly,
        /// fill outputNodes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ComputeNodeForAlternative(IlrMatchContext env, Boolean value_renamed, 
                                              IlrWorkItem item)
        {
            next = null;
            if (value_renamed)
                next = trueNode;
            else
            {
                next = falseNode;
                // Example: the index is 10 and the true branch is 3 statements long, so the false
                // branch starts at 13.
                env.actionKey.index += ComputeBranchLength(0);
            }
            item.SetNext(next);
        }

        /// <summary>
        /// The branch is chosen by ComputeNodeForAlternative instead; this override does nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ComputeNext(IlrMatchContext env, IlrWorkItem item)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int Execute(IlrTaskEngine engine, IlrWorkItem item,
                              Boolean executeAll, Boolean onetask)
        {
            return engine.Execute(this, item, executeAll);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConnectExecNodes(IlrValueExplorer explorer,
                                              IlrFlowNode statement,
                                              IlrExecFlowNode execnode,
                                              Int32 index)
        {
            IlrRtTaskIfNode rtstmt = (IlrRtTaskIfNode)statement;
            IlrFlowNode[] output_nodes = rtstmt.GetOutputNodes();

            // When both runtime outputs are the same node, successive calls fill the true slot
            // first, then the false slot. Any call after both are set changes nothing.
            if (rtstmt.trueNode == rtstmt.falseNode)
            {
                if (GetTrueNode() == null)
                    SetTrueNode(execnode);
                else if (GetFalseNode() == null)
                    SetFalseNode(execnode);
            }
            else
            {
                // Otherwise the runtime output at this index is compared with the runtime true
                // node to decide which branch execnode becomes.
                if (output_nodes[index] == rtstmt.trueNode)
                    SetTrueNode(execnode);
                else
                    SetFalseNode(execnode);
            }
        }
    }
}
