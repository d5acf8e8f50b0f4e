/*
 * Builds the parse-tree node for a while loop in a task flow and converts it into an
 * IlrTaskWhileNodeStatement. Explore creates the statement, registers the node with the flow, sets
 * its flow index and level, and explores scope and output nodes before connecting split and join
 * nodes. The loop test is stored by SetTestExpression and explored separately by ExploreTest,
 * which casts the statement that Explore creates and so must run after it.
 */
using System;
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
    internal class IlrTaskWhileNodeExpression:IlrSplitNodeExpression {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTestExpression test;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token opar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token cpar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskWhileNodeExpression(IlrFlowDefinition flow, Token keyword, Token opar_0, Token cpar_1):base(flow, keyword) {
            opar = opar_0;
            cpar = cpar_1;
            kind = 1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskWhileNodeExpression(IlrFlowDefinition flow, Token keyword, Token[] 
        tlabel, Token opar_0, Token cpar_1):base(flow, keyword, tlabel) {
            opar = opar_0;
            cpar = cpar_1;
            kind = 1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override System.String KindToString() {
            return "while";
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetTestExpression(IlrTestExpression test_0) {
            test = test_0;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrTaskWhileNodeExpression GetWhileNode() {
            return this;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer) {
            IlrTaskDefinition task = ((IlrFlowDefinition) flow).task;
            IlrRulesetParser parser = explorer.parser;
            statement = new IlrTaskWhileNodeStatement(name);
            flow.AddWhileNode(this);
            // As for switch nodes, the flow index is offset by the initial action block's support
            // when the task has initial actions.
            int sourceIndex = flowIndex;
            if (task.initialactions != null) {
                sourceIndex += task.ComputeInitialActionBlockSupport(parser, null);
            }
            ((IlrTaskWhileNodeStatement) statement).SetFlowIndex(sourceIndex);
            ExploreScopeNode(explorer);
            statement.SetFlowLevel(flowLevel);
            ExploreOutputNodes(explorer);
            ConnectSplitAndJoinNodes();
            return statement;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport 
        support) {
            IlrSourceZone topZone = parser.MakeSourceZone(opar, cpar);
            support.AddActionZone(topZone);
            // Only the output at position 0 gets an action zone, unlike a switch, which computes
            // one per alternative.
            ComputeActionZone(parser, support, 0);
            if (scope != null) {
                scope.ComputeActionZones(joinNode, parser, support);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreTest(IlrRuleExplorer explorer) {
            // The explored test is stored even when exploration yields null; statement must
            // already have been set by Explore.
            IlrTest test = this.test.Explore(explorer);
            ((IlrTaskWhileNodeStatement) statement).SetTest(test);
        }
    }
}
