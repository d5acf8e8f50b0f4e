/*
 * Builds the parsed form of the join node that closes a split, with type selecting an AND or an
 * XOR join. The join keeps a reference to its split node and has at most one output. Explore
 * creates an IlrTaskJoinNodeStatement and explores the scope and the output. When the split
 * already has a statement, it links the join and split statements to each other. GetWhileNode
 * reports the split as a loop when that split is a while node.
 */
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression parser class for representing a join statement (xor or and)
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrTaskJoinNodeExpression : IlrControlNodeExpression
    {
        /// <summary>
        /// These are the values of type, and KindToString names each one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int And = 0;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int Xor = 1;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int type;
        /// <summary>
        /// Must be set before Explore or GetWhileNode runs, because both read it without a null
        /// check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSplitNodeExpression splitNode;
        /// <summary>
        /// The single successor; AddOutputNode replaces it rather than appending.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFlowNodeExpression outputNode;

        /// <summary>
        /// Constructor
        /// </summary>
        ///<include file='CoreRuleDoc/RuleEngine.xml' path='IlrCoreRuleParser/IlrExpression'/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskJoinNodeExpression(IlrFlowDefinition flow, Token keyword, int type_0) : base(flow, keyword)
        {
            type = type_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            // Any type other than And or Xor yields an empty string.
            switch (type)
            {

                case And:
                    return "AND Join";
                case Xor:
                    return "XOR Join";
                default:
                    return "";
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node)
        {
            this.outputNode = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrFlowNodeExpression[] GetOutputNodes()
        {
            if (outputNode != null)
            {
                IlrFlowNodeExpression[] output = { outputNode };
                return output;
            }
            else
            {
                return new IlrFlowNodeExpression[]{ };
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrTaskWhileNodeExpression GetWhileNode()
        {
            // A join whose split is a while node is the loop's closing point, so that while node
            // is returned; any other split gives null.
            if (splitNode.IsWhileNode())
            {
                return (IlrTaskWhileNodeExpression)splitNode;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            // Unlike the goto, if and instance nodes, the join sets no flow index here.
            this.statement = new IlrTaskJoinNodeStatement(type);
            ExploreScopeNode(explorer);
            statement.SetFlowLevel(flowLevel);
            ExploreOutputNodes(explorer);
            // The two statements are linked only when the split has already been explored;
            // otherwise neither link is set by this method.
            if (splitNode.statement != null)
            {
                IlrTaskJoinNodeStatement join = (IlrTaskJoinNodeStatement)statement;
                IlrSplitNodeStatement split = (IlrSplitNodeStatement)splitNode.statement;
                // The link is written in both directions, so each statement can reach the other.
                join.splitNode = split;
                split.joinNode = join;
            }
            return statement;
        }

        /// <summary>
        /// Adds no action zone for the join; its source is covered by the split node's scope, which
        /// computes zones using the join node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
              internal override void BuildSupport(IlrRulesetParser parser,
            IlrBlockSourceSupport support) { }
        
    }
}
