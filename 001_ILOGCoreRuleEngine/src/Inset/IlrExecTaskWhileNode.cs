/*
 * Represents a while loop in a task flow as a split node whose first output node is the loop body
 * and whose join node is the exit. ComputeNodeForTest turns the loop test result into the next
 * node for the work item. When the loop ends, it also marks the item; the XOR join node reads that
 * mark to decide between looping back and leaving.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrExecTaskWhileNode : IlrExecSplitNode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecTest test;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecTaskWhileNode() : base()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsWhileNode()
        {
            return true;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetStatementCount()
        {
            // Counts the loop node itself plus all statements of its branches, so a join can skip
            // the entire loop with flowIndex plus this count.
            return ComputeBranchLengths() + 1;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTest(IlrExecTest test_0)
        {
            test = test_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecTest GetTest()
        {
            return test;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override string KindToString()
        {
            return "while";
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ComputeNext(IlrMatchContext env, ILOG.CoreRuleEngine.Engine.IlrWorkItem item)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ComputeNodeForTest(bool value_ren, ILOG.CoreRuleEngine.Engine.IlrWorkItem item)
        {
            // A false test sends the item to the join node and sets breakDone, which makes the
            // join leave the loop. A true test enters the body at output node 0.
            if (value_ren == false)
            {
                item.SetNext(joinNode);
                item.breakDone = true;
            }
            else
            {
                IlrExecFlowNode nodefortrue = (IlrExecFlowNode)outputNodes[0];
                item.SetNext(nodefortrue);
            }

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
    }
}
