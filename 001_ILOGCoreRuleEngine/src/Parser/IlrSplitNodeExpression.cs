/*
 * Base behaviour for flow nodes that split control into several branches, which later meet at a
 * paired join node. Branch targets are kept in order in outputNodes and exposed as an array. Close
 * creates the matching join node, carrying over kind, and hands both nodes to the flow so pending
 * branches can be connected to the join. ComputeActionZone walks one branch depth first, building
 * support once for each node in this split's scope. ConnectSplitAndJoinNodes later links the
 * statements built for the split and its join, so Close must run before it.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.J2CsMapping.Collections;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSplitNodeExpression : IlrControlNodeExpression
    {
        /// <summary>
        /// Branch targets in insertion order; the index given to ComputeActionZone refers to this
        /// order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IList outputNodes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskJoinNodeExpression joinNode;

        /// <summary>
        /// Nodes already handled by ComputeActionZones. Nothing here clears it, so each node gets
        /// BuildSupport at most once per split, across all branches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList zoneComputed;

        /// <summary>
        /// Copied into the join node created by CreateJoinNode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int kind;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSplitNodeExpression(IlrFlowDefinition flow, Token keyword)
            : base(flow, keyword)
        {
            zoneComputed = new ArrayList();
            outputNodes = new ArrayList(5);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSplitNodeExpression(IlrFlowDefinition flow, Token keyword, Token[] tlabel)
            : base(flow, keyword, tlabel)
        {
            zoneComputed = new ArrayList();
            outputNodes = new ArrayList(5);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node)
        {
            Collections.Add(outputNodes, node);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddOutputNode(IlrFlowNodeExpression node, int index)
        {
            // Inserts at a position and shifts later branches up; index must be between zero and
            // Count.
            outputNodes.Insert(index, node);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrFlowNodeExpression[] GetOutputNodes()
        {
            int count = outputNodes.Count;
            IlrFlowNodeExpression[] array = new IlrFlowNodeExpression[count];
            // An empty list yields a zero-length array without calling the copy helper.
            if (count > 0)
            {
                Collections.ToArray(outputNodes, (object[])array);
            }

            return array;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeActionZone(IlrRulesetParser parser, IlrBlockSourceSupport support, int index)
        {
            // With no branches nothing is built; otherwise index must name an existing branch. The
            // support level is raised for the walk and lowered after it.
            if (outputNodes.Count != 0)
            {
                IlrFlowNodeExpression node = (IlrFlowNodeExpression)outputNodes[index];
                support.IncrementLevel();
                ComputeActionZones(node, parser, support);
                support.DecrementLevel();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeActionZones(IlrFlowNodeExpression node, IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            // Only nodes scoped to this split are visited, which stops the walk at nodes outside
            // it.
            if (node.scope != this)
            {
                return;
            }

            int num = zoneComputed.IndexOf(node);
            if (num == -1)
            {
                // The node is marked before its support is built and its successors are visited,
                // so a branch that loops back to it is not walked again.
                Collections.Add(zoneComputed, node);
                node.BuildSupport(parser, support);
                IlrFlowNodeExpression[] outputNodes = node.GetOutputNodes();
                int num2 = outputNodes.Length;
                for (int i = 0; i < num2; i++)
                {
                    // Successors already handled are skipped here, which avoids a needless
                    // recursive call.
                    num = zoneComputed.IndexOf(outputNodes[i]);
                    if (num == -1)
                    {
                        ComputeActionZones(outputNodes[i], parser, support);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Close(IlrFlowDefinition flow, Token keyword)
        {
            // joinNode is set before the flow connects pending nodes, and the join points back to
            // this split.
            IlrTaskJoinNodeExpression ilrTaskJoinNodeExpression = joinNode = CreateJoinNode(keyword);
            ilrTaskJoinNodeExpression.splitNode = this;
            flow.ConnectPendingNodesTo(this, ilrTaskJoinNodeExpression);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ConnectSplitAndJoinNodes()
        {
            // Needs the joinNode set by Close. Linking happens only once the join has a statement;
            // this node's statement must then be a split statement, and the two statements are
            // tied to each other in both directions.
            if (joinNode.statement != null)
            {
                Factory.IlrSplitNodeStatement ilrSplitNodeStatement = (Factory.IlrSplitNodeStatement)statement;
                Factory.IlrTaskJoinNodeStatement ilrTaskJoinNodeStatement = (Factory.IlrTaskJoinNodeStatement)joinNode.statement;
                ilrSplitNodeStatement.joinNode = ilrTaskJoinNodeStatement;
                ilrTaskJoinNodeStatement.splitNode = ilrSplitNodeStatement;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskJoinNodeExpression CreateJoinNode(Token keyword)
        {
            return new IlrTaskJoinNodeExpression(flow, keyword, kind);
        }
    }
}
