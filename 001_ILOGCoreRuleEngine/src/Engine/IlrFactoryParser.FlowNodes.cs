/*
 * Turns task-flow statements into runtime flow nodes, and keeps each one in rtnodes keyed by its
 * statement so that a statement reached again through a goto target, a scope, a while link or a
 * split/join pair gives back the same node. Each ExploreStatement first returns any cached node.
 * Otherwise it creates the node, copies the flow index and level, and registers it before building
 * its outputs, targets or join. MakeOutputNodes and MakeJoinNode then connect it to the rest of
 * the flow. Two nested types are also here: Result holds parser output, and EventConditionTracker
 * is a visitor that records whether it met an event condition.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    public partial class IlrFactoryParser : IlrFactoryExplorer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskSwitchNodeStatement statement) 
        {
            // A miss gives null, which the check below reads as "not built yet"; a hit returns the
            // shared node so the flow graph has one node for each statement.
            IlrRtTaskSwitchNode node = (IlrRtTaskSwitchNode) rtnodes[statement];
            if (node != null) {
                return node;
            }
            node = new IlrRtTaskSwitchNode(statement.GetName());
            node.flowIndex = statement.GetFlowIndex();
            node.flowLevel = statement.GetFlowLevel();
            // Registering before exploring the value and outputs means a path that leads back to
            // this statement finds this node instead of building a second one.
            rtnodes[statement] = node;
            IlrRtValue value_ren = (IlrRtValue) statement.GetValue().ExploreValue(this);
            // The switch value's type is compared by reference with the reflect int type. On a
            // mismatch an error is recorded and no value is set, but the node is still wired and
            // returned.
            IlrReflectClass valueType = Map(value_ren.type);
            if ((object) valueType != (object) reflect.IntType()) {
                AddError(IlrMessages.GetMessage("messages.Expr.43"));
            }
            else {
                node.SetValue(value_ren);
            }
            // Outputs are built before the join node, the same order used by the fork and while
            // methods.
            MakeOutputNodes(statement, node);
            MakeJoinNode(statement, node);
            return node;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskForkNodeStatement statement) 
        {
            IlrRtTaskForkNode node = (IlrRtTaskForkNode) rtnodes[statement];
            if (node != null) {
                return node;
            }
            node = new IlrRtTaskForkNode(statement.GetName());
            node.flowIndex = statement.GetFlowIndex();
            node.flowLevel = statement.GetFlowLevel();
            rtnodes[statement] = node;
            MakeOutputNodes(statement, node);
            MakeJoinNode(statement, node);
            return node;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskGotoNodeStatement statement) {
            IlrRtTaskGotoNode node = (IlrRtTaskGotoNode) rtnodes[statement];
            if (node != null) {
                return node;
            }
            // Unlike the other nodes, a goto node is built from the statement's kind, not its
            // name.
            node = new IlrRtTaskGotoNode(statement.GetKind());
            node.flowIndex = statement.GetFlowIndex();
            node.flowLevel = statement.GetFlowLevel();
            // Registered before its target is resolved, so a target whose outputs lead back to
            // this goto reuses this node.
            rtnodes[statement] = node;
            // Reuses the target if it was already built, and otherwise builds it on demand through
            // MakeNode.
            IlrFlowNode target = (IlrFlowNode) rtnodes[statement.GetTargetNode()];
            if (target == null) {
                target = MakeNode(statement.GetTargetNode());
            }
            node.SetTargetNode(target);
            // The while link is optional. When present, the cast relies on MakeNode producing an
            // IlrRtTaskWhileNode for a while statement.
            if (statement.GetWhileNode() != null) {
                IlrRtTaskWhileNode whileNode = (IlrRtTaskWhileNode) rtnodes[statement.GetWhileNode()];
                if (whileNode == null) {
                    whileNode = (IlrRtTaskWhileNode) MakeNode(statement.GetWhileNode());
                }
                node.whileNode = whileNode;
            }
            // A goto gets outputs but no MakeJoinNode call.
            MakeOutputNodes(statement, node);
            return node;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskJoinNodeStatement statement) {
            IlrRtTaskJoinNode node = (IlrRtTaskJoinNode) rtnodes[statement];
            if (node != null) {
                return node;
            }
            // A join node gets no flow index or level, unlike the other nodes here.
            node = new IlrRtTaskJoinNode(statement.GetType());
            rtnodes[statement] = node;
            MakeOutputNodes(statement, node);
            IlrSplitNodeStatement split = statement.splitNode;
            // The split is linked in both directions only if its runtime node already exists; if
            // it has not been built yet, nothing is linked here.
            IlrSplitNode splitNode = (IlrSplitNode) rtnodes[split];
            if (splitNode != null) {
                node.splitNode = splitNode;
                splitNode.joinNode = node;
            }
            return node;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskWhileNodeStatement statement) {
            IlrRtTaskWhileNode node = (IlrRtTaskWhileNode) rtnodes[statement];
            if (node != null) {
                return node;
            }
            node = new IlrRtTaskWhileNode(statement.GetName());
            node.flowIndex = statement.GetFlowIndex();
            node.flowLevel = statement.GetFlowLevel();
            // The loop test is built before the node is registered in rtnodes.
            node.test = this.MakeTest(statement.GetTest());
            rtnodes[statement] = node;
            MakeOutputNodes(statement, node);
            MakeJoinNode(statement, node);
            return node;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExploreScopeNode(IlrFlowNode node, IlrFlowNodeStatement statement) {
            IlrSplitNodeStatement scope = statement.GetScope();
            if (scope != null) {
                IlrSplitNode splitNode = (IlrSplitNode) rtnodes[scope];
                if (splitNode == null) {
                    splitNode = (IlrSplitNode) MakeNode(scope);
                }
                node.scope = splitNode;
            }
        }
        
        #region Nested types

        /// <summary>
        ///  Parser result.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class Result {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal string rulesetName;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal PropertyList properties;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList errors;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList warnings;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IDictionary newPackages;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrPackage defaultPackage;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IDictionary modifiedFunctions;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList variables;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IDictionary groups;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrRuleOverridingGraph ruleOverridingGraph;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal TaskBase mainTaskDeclared;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IDictionary taskInstances;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Result() {
                taskInstances = new Hashtable();
                groups = new Hashtable();
                variables = new ArrayList(10);
                modifiedFunctions = new Hashtable();
                defaultPackage = null;
                newPackages = new Hashtable();
                warnings = new ArrayList(10);
                errors = new ArrayList(10);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void PutGroup(IlrGroup group) {
                if (groups == null) {
                    groups = new Hashtable();
                }
                groups[group.GetName()] = group;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class EventConditionTracker : IlrFactoryProcessor {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool eventConditionSeen;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public EventConditionTracker() {
                eventConditionSeen = false;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object ExploreValue(IlrObjectValue value_ren) {
                if (value_ren.GetCondition().IsEventCondition()) {
                    eventConditionSeen = true;
                }
                return base.ExploreValue(value_ren);
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object ExploreValue(IlrEventTimeValue value_ren) {
                // The event inside an event-time value is walked with this tracker so that event
                // conditions nested there also set the flag. A null event is skipped, and the base
                // walk then continues as usual.
                IlrValue evt = value_ren.GetEvent();
                if (evt != null) {
                    evt.ExploreValue(this);
                }
                return base.ExploreValue(value_ren);
            }
        }

        #endregion
    }
}
