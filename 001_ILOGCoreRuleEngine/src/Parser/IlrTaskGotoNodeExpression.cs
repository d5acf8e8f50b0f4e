/*
 * Builds the parsed form of a jump node in a task flow, covering goto, break and continue as
 * selected by kind. The parser fills in the target node, and for loops the enclosing while node,
 * before Explore runs. Explore creates an IlrTaskGotoNodeStatement and shifts its flow index by
 * the initial-action block. It makes sure the while and target nodes have statements of their own,
 * exploring them first if needed, and wires those statements into the jump. The node has at most
 * one output, held in outputNode.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression parser class for representing a jump statement : goto, break or continue
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrTaskGotoNodeExpression : IlrControlNodeExpression
	{
        /// <summary>
        /// These are the values of kind, and KindToString maps each one back to its keyword.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int Goto = 0;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int Break = 1;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int Continue = 2;
        /// <summary>
        /// Set through SetTargetNode; while it is null, Explore returns null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFlowNodeExpression targetNode;
        /// <summary>
        /// When set, its statement is attached to the jump statement and handed back by
        /// GetWhileNode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrTaskWhileNodeExpression whileNode;
        /// <summary>
        /// The single successor; AddOutputNode overwrites any earlier value rather than appending.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFlowNodeExpression outputNode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int kind;
        /// <summary>
        /// Tokens naming the jump target, stored as parsed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal Token[] target;
        /// <summary>
        /// The last token of the jump, used with keyword to bound its source zone.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal Token end;

        /// <summary>
        /// Constructor
        /// </summary>
        ///<include file='CoreRuleDoc/RuleEngine.xml' path='IlrCoreRuleParser/IlrExpression'/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskGotoNodeExpression(IlrFlowDefinition flow, Token keyword, Token[] target_0, int kind_1, Token end_2) : base(flow, keyword)
		{
			target = target_0;
			kind = kind_1;
			end = end_2;
		}
        /// <summary>
        /// Sets the target of the jump
        /// </summary>
        /// <param name="target_0">Target node expression</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void SetTargetNode(IlrFlowNodeExpression target_0)
		{
			targetNode = target_0;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override string KindToString()
		{
			// Any kind other than the three constants yields an empty string.
			if (kind == Goto)
			{
				return "goto";
			}
			if (kind == Break)
			{
				return "break";
			}
			if (kind == Continue)
			{
				return "continue";
			}
			return "";
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node)
        {
            this.outputNode = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrFlowNodeExpression[] GetOutputNodes()
        {
            // Returns a one-element array when an output is set, and an empty array (never null)
            // otherwise.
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
            return (IlrTaskWhileNodeExpression)this.whileNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrTaskDefinition task = this.flow.task;
			// The statement field is assigned before the target check, so it stays set even when
			// this method returns null.
			statement = new IlrTaskGotoNodeStatement(kind);
			int index = flowIndex;
			if (task.initialactions != null)
			{
				index += task.ComputeInitialActionBlockSupport(explorer.parser, null);
			}
			((IlrTaskGotoNodeStatement)statement).SetFlowIndex(index);
			// With no resolved target, nothing is wired and the caller gets null.
			if (targetNode == null)
			{
				return null;
			}
			if (whileNode != null)
			{
				// A while node that has not been explored yet has no statement; exploring it here
				// gives the jump a statement to point to.
				if (whileNode.statement == null)
				{
					whileNode.Explore(explorer);
				}
				((IlrTaskGotoNodeStatement)statement).SetWhileNode((IlrTaskWhileNodeStatement)whileNode.statement);
			}
			ExploreScopeNode(explorer);
			statement.SetFlowLevel(flowLevel);
			// The target is explored on demand in the same way, because a forward jump can reach a
			// node that has not been visited yet.
			if (targetNode.statement == null)
			{
				targetNode.Explore(explorer);
			}
			((IlrTaskGotoNodeStatement)statement).SetTargetNode(targetNode.statement);
            ExploreOutputNodes(explorer);
            return statement;
		}

	    /// <summary>
	    /// Compute action zones for the Block support 
	    /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support) {		
		
		    // The zone spans the whole jump, from its keyword to its end token.
		    IlrSourceZone zone =  parser.MakeSourceZone(keyword, end);
            support.AddActionZone(zone);
	    }
    }
}
