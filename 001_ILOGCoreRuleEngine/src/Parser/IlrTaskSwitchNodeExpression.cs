/*
 * Builds the parse-tree node for a switch inside a task flow and turns it into an
 * IlrTaskSwitchNodeStatement. While parsing, SetCaseNode and SetDefaultNode append a case
 * constant, or null for the default, to alternatives and the target node to the inherited output
 * nodes in step, so the i-th alternative labels the i-th output. Explore rejects a second default,
 * registers the switch with the flow, creates the statement and explores scope and outputs before
 * linking split and join nodes. ConnectStatementNodes and ExploreValue then fill that statement,
 * so both rely on Explore having run first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTaskSwitchNodeExpression:IlrSplitNodeExpression {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList alternatives;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression value_ren;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token opar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token cpar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskSwitchNodeExpression(IlrFlowDefinition flow, Token keyword, Token opar_0, Token cpar_1):base(flow, keyword) {
            {alternatives = new ArrayList(5);}
            opar = opar_0;
            cpar = cpar_1;
            kind = 1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskSwitchNodeExpression(IlrFlowDefinition flow, Token[] tlabel, Token keyword, Token opar_0, Token cpar_1):base(flow, keyword, tlabel) {
            {alternatives = new ArrayList(5);}
            opar = opar_0;
            cpar = cpar_1;
            kind = 1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetExpression(IlrExpression value_ren) {
            this.value_ren = value_ren;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node) {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetCaseNode(IlrConstantValue value_ren, IlrFlowNodeExpression node) {
            alternatives.Add(value_ren);
            base.AddOutputNode(node);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetCaseNode(IlrConstantValue value_ren, IlrFlowNodeExpression node, int index) {
            alternatives.Insert(index, value_ren);
            AddOutputNode(node, index);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetDefaultNode(IlrFlowNodeExpression node) {
            // The null entry is what ConnectStatementNodes and the duplicate-default check in
            // Explore treat as the default branch.
            alternatives.Add(null);
            base.AddOutputNode(node);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override System.String KindToString() {
            return "switch";
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer) {
            IlrTaskDefinition task = ((IlrFlowDefinition) flow).task;
            IlrRulesetParser parser = explorer.parser;
            // IndexOf and LastIndexOf differ only when null appears more than once, meaning more
            // than one default: for [c1, null, c2, null] they give 1 and 3 and an error is raised,
            // while with no default both are -1 and with one default both give its position.
            int nullIndex = alternatives.IndexOf(null);
            int lastDefaultIndex = alternatives.LastIndexOf(null);
            
            if (nullIndex != lastDefaultIndex) {
                IlrSourceSupport support = parser.support;
                IlrSourceZone sourceZone = parser.MakeSourceZone(keyword, keyword);
                System.String message = IlrMessages.GetMessage("messages.Lexical.50");
                IlrParserError error = new IlrParserError(sourceZone, message, support, 
                    parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
                // Returning null skips registering the switch with the flow and building its
                // statement.
                return null;
            }
            flow.AddSwitchNode(this);
            this.statement = new IlrTaskSwitchNodeStatement(name);
            IlrTaskSwitchNodeStatement statement = (IlrTaskSwitchNodeStatement) this.statement;
            // The statement's flow index is shifted by the support of the task's initial action
            // block when the task has initial actions.
            int sourceIndex = flowIndex;
            if (task.initialactions != null) {
                sourceIndex += task.ComputeInitialActionBlockSupport(parser, null);
            }
            statement.SetFlowIndex(sourceIndex);
            // The statement exists before scope, flow level and outputs are handled, and split and
            // join nodes are connected last.
            ExploreScopeNode(explorer);
            this.statement.SetFlowLevel(flowLevel);
            ExploreOutputNodes(explorer);
            ConnectSplitAndJoinNodes();
            return this.statement;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport 
        support) {
            IlrSourceZone topZone = parser.MakeSourceZone(opar, cpar);
            support.AddActionZone(topZone);
            // One action zone per alternative, the default included, in output order.
            for (int i = 0; i < alternatives.Count; i ++) {
                ComputeActionZone(parser, support, i);
            }
            if (scope != null) {
                scope.ComputeActionZones(joinNode, parser, support);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectStatementNodes(IlrFlowNodeExpression node, int index) {
            var statement = (IlrTaskSwitchNodeStatement)this.statement;
            // Outputs whose exploration produced no statement are skipped; index selects the
            // matching alternative, so it must be that output's position among the outputs.
            if (node.statement != null) {
                var value = (IlrConstantValue)alternatives[index];
                if (value == null) {
                    statement.SetDefaultNode(node.statement);
                }
                else {
                    statement.SetCaseNode(value, node.statement);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreValue(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            IlrValue value = value_ren.GetValue(explorer);
            // A value that fails to evaluate still reaches the statement, as null, after its
            // errors are reported.
            if (value == null) {
                value_ren.InsertErrors(parser);
            }
            IlrTaskSwitchNodeStatement statement = (IlrTaskSwitchNodeStatement) this.statement;
            statement.SetValue(value);
        }
    }
}
