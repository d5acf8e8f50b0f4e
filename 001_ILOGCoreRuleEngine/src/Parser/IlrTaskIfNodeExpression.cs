/*
 * Builds the parsed form of an if node in a task flow. It keeps the test expression, the true and
 * false branch nodes, and the parenthesis tokens around the test. The branches are added through
 * SetTrueNode and SetFalseNode, which also append them to the inherited output list in call order.
 * Explore turns the test into an IlrTest and builds an IlrTaskIfNodeStatement.
 * ConnectStatementNodes then places each explored branch statement into the true or false slot.
 * BuildSupport records zones for the test and for the branches that have source.
 */
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression parser class for representing an if statement
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrTaskIfNodeExpression : IlrSplitNodeExpression
    {
        /// <summary>
        /// Both branches may reference the same node; ConnectStatementNodes handles that case
        /// separately.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFlowNodeExpression trueNode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFlowNodeExpression falseNode;
        /// <summary>
        /// Must be set through SetTest before Explore runs, because Explore calls test.Explore
        /// without a null check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTestExpression test;
        /// <summary>
        /// The opening and closing parentheses of the test; BuildSupport uses them as the test's
        /// action zone.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;

        /// <summary>
        /// Constructor
        /// </summary>
        ///<include file='CoreRuleDoc/RuleEngine.xml' path='IlrCoreRuleParser/IlrExpression'/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskIfNodeExpression(IlrFlowDefinition flow, Token keyword, Token opar_0, Token cpar_1) : base(flow, keyword)
        {
            opar = opar_0;
            cpar = cpar_1;
            // The kind value 1 marks an if node, where the fork node uses 0.
            kind = 1;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskIfNodeExpression(IlrFlowDefinition flow, Token[] tlabel,Token keyword,
            Token opar_0, Token cpar_1)
            : base(flow, keyword, tlabel)
        {
            opar = opar_0;
            cpar = cpar_1;
            kind = 1;
        }

        /// <summary>
        /// Sets the test expression of the if statement
        /// </summary>
        /// <param name="test_0">Test expression</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetTest(IlrTestExpression test_0)
        {
            test = test_0;
        }
        /// <summary>
        /// No effect. Use SetTrueNode and SetFalseNode
        /// </summary>
        /// <seealso cref="SetTrueNode"/>
        /// <seealso cref="SetFalseNode"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node)
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetTrueNode(IlrFlowNodeExpression node)
        {
            trueNode = node;
            // The branch is also added to the base output list, so output index 0 is whichever
            // branch was set first.
            base.AddOutputNode(node);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetFalseNode(IlrFlowNodeExpression node)
        {
            falseNode = node;
            // When SetTrueNode is called first, this branch lands at output index 1, which is the
            // index HasElsePart checks.
            base.AddOutputNode(node);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            return "if";
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrTaskDefinition task = this.flow.task;
            IlrRulesetParser parser = explorer.parser;
            statement = new IlrTaskIfNodeStatement(name);
            IlrTaskIfNodeStatement ifstat = (IlrTaskIfNodeStatement)statement;
            int index = flowIndex;
            if (task.initialactions != null)
            {
                index += task.ComputeInitialActionBlockSupport(parser, null);
            }
            ifstat.SetFlowIndex(index);
            // The test is explored after the flow index is set and before the scope and branches.
            IlrTest ifTest = test.Explore(explorer);
            ifstat.SetTest(ifTest);
            ExploreScopeNode(explorer);
            statement.SetFlowLevel(flowLevel);
            ExploreOutputNodes(explorer);
            ConnectSplitAndJoinNodes();
            return statement;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ConnectStatementNodes(IlrFlowNodeExpression node, int index)
        {
            IlrTaskIfNodeStatement ifstat = (IlrTaskIfNodeStatement)statement;
            // A branch whose statement does not exist yet is skipped.
            if (node.statement != null)
            {
                // When both branches are the same node, the first call fills the true slot and the
                // second fills the false slot; any later call changes nothing.
                if (trueNode == falseNode)
                {
                    if (ifstat.GetTrueNode() == null)
                    {
                        ifstat.SetTrueNode(node.statement);
                    }
                    else
                    {
                        if (ifstat.GetFalseNode() == null)
                        {
                            ifstat.SetFalseNode(node.statement);
                        }
                    }
                }
                else
                {
                    // Distinct branches are matched by identity, and any node other than trueNode
                    // goes to the false slot.
                    if (node == trueNode)
                    {
                        ifstat.SetTrueNode(node.statement);
                    }
                    else
                    {
                        ifstat.SetFalseNode(node.statement);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool HasElsePart()
        {
            IlrFlowNodeExpression[] outputs = GetOutputNodes();
            // Reads the second output without a length check, so at least two outputs must have
            // been added. When the second output is the join node, the false path falls straight
            // through and there is no else part.
            return !outputs[1].IsJoinNode();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser,
            IlrBlockSourceSupport support)
        {

            // The first zone covers the parenthesised test, not the if keyword.
            IlrSourceZone zone = parser.MakeSourceZone(opar, cpar);
            support.AddActionZone(zone);
            // Output 0 always gets a zone; output 1 gets one only when it holds real else code.
            ComputeActionZone(parser, support, 0);
            if (HasElsePart()) {
                ComputeActionZone(parser, support, 1);
            }
            if (scope != null)
                scope.ComputeActionZones(joinNode, parser, support);
        }
    }
}
