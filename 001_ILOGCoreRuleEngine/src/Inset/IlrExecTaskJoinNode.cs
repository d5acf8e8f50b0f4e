/*
 * Joins the branches of a split node in a task flow and decides where execution goes once a branch
 * reaches the join. The type code picks the behavior. With 0 the join waits for the split's
 * branches. With 1 it takes a single branch and, when the split is a while loop, either loops back
 * to it or leaves it. On leaving, the action index is moved past all of the split's statements.
 * The split node must be set through SetSplitNode before ComputeNext runs, because the split's
 * work item is looked up from the session by that node.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrExecTaskJoinNode : IlrExecControlNode
    {
        /// <summary>
        /// Join kind: 0 is AND, 1 is XOR. Any other value gives an empty KindToString and makes
        /// ComputeNext do nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int type;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecSplitNode splitNode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecFlowNode outputNode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecTaskJoinNode(int type_0)
        {
            type = type_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsJoinNode()
        {
            return true;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            switch (type)
            {
                case 0:
                    {
                        return "AND Join";
                    }

                case 1:
                    {
                        return "XOR Join";
                    }

                default:
                    {
                        return "";
                    }

            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
            // outputNode is replaced on every call, while next keeps only the first node added.
            // After two calls, the AND path goes to the second node and the XOR path to the first.
            outputNode = (IlrExecFlowNode)node;
            if (next == null)
            {
                next = (IlrExecFlowNode)node;
            }

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ComputeNext(IlrMatchContext env, ILOG.CoreRuleEngine.Engine.IlrWorkItem item)
        {
            switch (type)
            {
                case 0:
                    {
                        // AND join: the split's branch count is compared with numBranch of the
                        // split's work item. When they match (e.g. 3 and 3), that work item is
                        // dropped, control goes to outputNode and the index skips the whole split.
                        // Otherwise the split computes the next node for its work item and this
                        // item follows it.
                        ILOG.CoreRuleEngine.Engine.IlrWorkItem workItem = item.session.GetWorkItemFrom(splitNode);
                        int nbBranches = splitNode.GetNbBranches();
                        if (workItem.numBranch == nbBranches)
                        {
                            workItem.RemoveFromSession(splitNode);
                            item.SetNext(outputNode);
                            env.actionKey.index = splitNode.flowIndex + splitNode.GetStatementCount();
                            env.DecrementLevel();
                        }
                        else
                        {
                            splitNode.ComputeNext(env, workItem);
                            item.SetNext(workItem.GetNext());
                        }

                        break;
                    }

                case 1:
                    {
                        // XOR join after an ordinary split continues to next and skips the split's
                        // statements, without touching the session work item or the level.
                        if (splitNode.IsWhileNode() == false)
                        {
                            item.SetNext(next);
                            env.actionKey.index = splitNode.flowIndex + splitNode.GetStatementCount();
                        }
                        else
                        {
                            ILOG.CoreRuleEngine.Engine.IlrWorkItem workItem = item.session.GetWorkItemFrom(splitNode);
                            // breakDone is set by the while node when its test is false. In that
                            // case the loop work item is removed and control leaves past the loop.
                            // Otherwise control returns to the while node with the index reset to
                            // the loop's flowIndex.
                            if (workItem.breakDone == true)
                            {
                                item.SetNext(next);
                                workItem.RemoveFromSession(splitNode);
                                env.actionKey.index = splitNode.flowIndex + splitNode.GetStatementCount();
                                env.DecrementLevel();
                            }
                            else
                            {
                                item.SetNext(splitNode);
                                env.actionKey.index = splitNode.flowIndex;
                                env.DecrementLevel();
                            }

                        }

                        break;
                    }

            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetStatementCount()
        {
            // The join counts as a single statement in the action index.
            return 1;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Execute(ILOG.CoreRuleEngine.Engine.IlrTaskEngine engine, ILOG.CoreRuleEngine.Engine.IlrWorkItem item, bool executeAll, bool onetask)
        {
            // The onetask flag is not passed on to the engine.
            return engine.Execute(this, item, executeAll);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSplitNode(IlrExecSplitNode splitNode_0)
        {
            splitNode = splitNode_0;
        }
    }
}
