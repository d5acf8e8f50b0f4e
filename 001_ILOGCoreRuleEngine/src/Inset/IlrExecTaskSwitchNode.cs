/*
 * Routes a task flow to one of several case branches by comparing a value with constant
 * alternatives. Alternatives and output nodes are added in pairs through SetCaseNode and
 * SetDefaultNode, with null marking the default. As a result, a position in alternatives is also a
 * position in outputNodes. ConnectExecNodes builds these pairs from the runtime switch statement.
 * ComputeNodeForAlternative then picks the first matching case, else the default, else the join
 * node. It advances the action index past the skipped branches and hands the chosen node to the
 * work item.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using System.Collections;
using System.ComponentModel;
using System;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrExecTaskSwitchNode : IlrExecSplitNode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecValue value_ren;
        /// <summary>
        /// One entry per output node, in insertion order: a case constant, or null for the default
        /// branch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList alternatives;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecTaskSwitchNode()
        {
            alternatives = new ArrayList(5);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetValue(IlrExecValue value_ren)
        {
            this.value_ren = value_ren;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecValue GetValue()
        {
            return value_ren;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            return "switch";
        }
        /// <summary>
        /// Output nodes passed here are ignored. Only SetCaseNode and SetDefaultNode add them,
        /// which keeps outputNodes aligned with alternatives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCaseNode(IlrExecConstantValue value_ren, IlrExecFlowNode node)
        {
            ((ArrayList)alternatives).Add(value_ren);
            base.AddOutputNode(node);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDefaultNode(IlrExecFlowNode node)
        {
            ((ArrayList)alternatives).Add(null);
            base.AddOutputNode(node);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ComputeNodeForAlternative(IlrMatchContext env, object value_ren, ILOG.CoreRuleEngine.Engine.IlrWorkItem item)
        {
            next = null;
            int k = -1;
            // -1 when no default branch was added; with no matching case the switch is then left
            // through its join node.
            int defaultIndex = ((ArrayList)alternatives).IndexOf(null);
            int i;
            // Linear scan for the first case whose evaluated constant equals the value. The
            // default entry is skipped, and if case constants are duplicated, the earlier one
            // wins.
            for (i = 0; i < ((ArrayList)alternatives).Count; i++)
            {
                IlrExecConstantValue caseValue = (IlrExecConstantValue)((ArrayList)alternatives)[i];
                if (caseValue != null)
                {
                    object altValue = caseValue.GetValue(env);
                    if (altValue.Equals(value_ren))
                    {
                        k = i;
                        break;
                    }
                }
            }

            if ((k >= 0) && (k <= (((ArrayList)alternatives).Count - 1)))
            {
                next = (IlrExecFlowNode)outputNodes[k];
            }
            else if (defaultIndex >= 0)
            {
                next = (IlrExecFlowNode)outputNodes[defaultIndex];
            }
            else
            {
                next = joinNode;
            }

            // The action index advances by the summed lengths of all branches before the chosen
            // one. With alternatives [A, null, B] and a match on B, k is 2, so the lengths of
            // branches 0 and 1 are added. With no match, the default at position 1 adds only
            // branch 0. With no match and no default, affectedIndex is -1 and nothing is added.
            int affectedIndex;
            if (k != -1)
            {
                affectedIndex = k;
            }
            else
            {
                affectedIndex = defaultIndex;
            }

            for (i = 0; i < (affectedIndex); i++)
            {
                env.actionKey.index += ComputeBranchLength(i);
            }

            item.SetNext(next);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ComputeNext(IlrMatchContext env, ILOG.CoreRuleEngine.Engine.IlrWorkItem item)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Execute(ILOG.CoreRuleEngine.Engine.IlrTaskEngine engine, ILOG.CoreRuleEngine.Engine.IlrWorkItem item, bool executeAll, bool onetask)
        {
            return engine.Execute(this, item, executeAll);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConnectExecNodes(IlrValueExplorer explorer, IlrFlowNode statement, IlrExecFlowNode execnode, int index)
        {
            IlrRtTaskSwitchNode switchnode = (IlrRtTaskSwitchNode)statement;
            IlrExecConstantValue execvalue = null;
            // The runtime alternative at the same index as the exec node. A null alternative, or
            // one that explores to no exec constant, makes the node the default branch.
            IlrRtConstantValue alternative = switchnode.GetAlternativeAt(index);
            if (alternative != null)
            {
                execvalue = (IlrExecConstantValue)alternative.ExploreValue(explorer);
            }

            if (execvalue == null)
            {
                SetDefaultNode(execnode);
            }
            else
            {
                SetCaseNode(execvalue, execnode);
            }

        }
    }
}
