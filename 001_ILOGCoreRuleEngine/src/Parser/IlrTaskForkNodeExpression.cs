/*
 * Builds the parsed form of a fork node in a task flow. Explore checks that the fork has at least
 * two branches and reports an error if it does not. It then creates an IlrTaskForkNodeStatement,
 * offsets its flow index by the task's initial-action block, and explores the scope and the
 * branches. Last, it links the split to its join. BuildSupport records the source zones covered by
 * the fork keyword, each branch and the enclosing scope.
 */
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression parser class for representing a fork statement
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrTaskForkNodeExpression : IlrSplitNodeExpression
    {

        /// <summary>
        /// Constructor
        /// </summary>
        ///  <include file='CoreRuleDoc/RuleEngine.xml' path='IlrCoreRuleParser/IlrExpression'/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskForkNodeExpression(IlrFlowDefinition flow, Token keyword) : base(flow, keyword)
        {
            // The kind field is inherited from the split node; fork nodes use 0, and the if node
            // in IlrTaskIfNodeExpression uses 1.
            kind = 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskForkNodeExpression(IlrFlowDefinition flow, Token keyword,
            Token[] tlabel ) : base(flow, keyword, tlabel)
        
        {
            kind = 0;
        }		
        				
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            return "fork";
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
		
		    IlrTaskDefinition 	      task = flow.task;
		    IlrRulesetParser parser = explorer.parser;
		    IlrFlowNodeExpression [] nodes = GetOutputNodes();
		
		    // A fork with zero or one branch is reported as a parser error, but exploration goes
		    // on and a statement is still built and returned.
		    if (nodes == null || nodes.Length < 2) {
			    IlrSourceSupport support = parser.support;
			    // The error zone covers only the fork keyword token.
			    IlrSourceZone zone = parser.MakeSourceZone(keyword);
			    //Fork node should have at least two output nodes
			    string msg = IlrMessages.GetMessage("messages.Task.7");
			    IlrParserError err =  new IlrParserError(zone, msg,
						     support, parser.currentDefinition);
               	        
			    // The section being parsed is recorded on the error so the reporter can place it.
			    err.errorPlace = parser.currentParsedSection;
			    parser.reporter.InsertError(err);
		    }
		
		    this.statement = new IlrTaskForkNodeStatement(name);
		    // When the task has initial actions, the index is shifted by the value
		    // ComputeInitialActionBlockSupport returns; for example, flowIndex 2 and a returned 1
		    // give 3. Goto, if and instance nodes apply the same shift.
		    int index = flowIndex;
		    if (task.initialactions != null) {
			    index += task.ComputeInitialActionBlockSupport(parser,null);
		    }
		    ((IlrTaskForkNodeStatement)statement).SetFlowIndex(index);
            // The scope is explored and the flow level is set before the branches, and the split
            // and join are connected only after every branch has been explored.
            ExploreScopeNode(explorer);
		    statement.SetFlowLevel(flowLevel);
            ExploreOutputNodes(explorer);
            ConnectSplitAndJoinNodes();
		    return statement;
	    }
        
           

	    /**
	     * Compute action zones for the Block support
	     */
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    internal override void BuildSupport(IlrRulesetParser parser,
		    IlrBlockSourceSupport support) {
		
		    IlrSourceZone zone = parser.MakeSourceZone(keyword);
            support.AddActionZone(zone);
            // Each branch index gets its own action zone, after the zone for the keyword.
            for (int i = 0; i < outputNodes.Count; i++) 
			    ComputeActionZone(parser, support, i);
            if (scope != null)
                scope.ComputeActionZones(joinNode, parser, support);
	    }
    }
}
