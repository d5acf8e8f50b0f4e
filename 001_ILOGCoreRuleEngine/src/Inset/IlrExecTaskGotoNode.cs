/*
 * Flow node for a jump. At run time, ComputeNext sends the work item to targetNode and moves the
 * match context's action key index and level to the target's flow position. A kind of 1 also sets
 * breakDone on the work item that belongs to the linked while node. Execute hands the node to the
 * task engine, and the node always counts as one statement.
 */
using System;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Subclass of <code>IlrNode</code> which represents the goto
    /// statement defined in a rule task component definition. 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecTaskGotoNode : IlrExecControlNode
    {
        /// <summary>
        /// Set through SetTargetNode. ComputeNext and KindToString both dereference it, so it must
        /// be set before either runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode targetNode;
        /// <summary>
        /// Successor in the flow graph. It becomes next only if next was still empty when it was
        /// added.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode outputNode;
        /// <summary>
        /// Needed only when kind is 1; its work item in the current session is the one marked
        /// breakDone.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTaskWhileNode whileNode;
        /// <summary>
        /// A value of 1 adds the break behaviour in ComputeNext. Other values only jump.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int kind;

        /// <summary> 
        /// Creates a new execution node for goto statement. 
        /// </summary> 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTaskGotoNode(int kind_0)
            : base()
        {
            this.kind = kind_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTargetNode(IlrExecFlowNode target)
        {
            targetNode = target;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetWhileNode(IlrExecTaskWhileNode whileNode_0)
        {
            this.whileNode = whileNode_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Int32 GetStatementCount()
        {
            return 1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override String KindToString()
        {
            return ("goto " + (targetNode).ToString());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
            outputNode = node;
            // The first output added becomes next. Later additions replace outputNode but leave
            // next unchanged.
            if (next == null)
                next = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ComputeNext(IlrMatchContext env, IlrWorkItem item)
        {
            if (kind == 1)
            {
                // The while loop's work item is fetched from the session so its flag is set on the
                // loop, not on this goto's item.
                IlrWorkItem whileitem = item.session.GetWorkItemFrom(whileNode);
                whileitem.breakDone = true;
            }
            item.SetNext(targetNode);
            // The action key is moved to the target's flow index and level, so numbering continues
            // from the target's position.
            env.actionKey.index = targetNode.flowIndex;
            env.actionKey.level = targetNode.flowLevel;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int Execute(IlrTaskEngine engine, IlrWorkItem item, 
                                    Boolean executeAll, Boolean onetask)
        {
            return engine.Execute(this, item, executeAll);
        }
    }
}
