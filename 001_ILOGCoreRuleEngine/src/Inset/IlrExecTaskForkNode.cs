using System;
using System.Collections;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Subclass of <code>IlrExecSplitNode</code> which represents a Fork of the
    /// code. 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecTaskForkNode : IlrExecSplitNode
    {
        /// <summary> 
        /// Creates a new execution node for fork statement. 
        /// </summary> 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTaskForkNode()
            : base()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override String KindToString()
        {
            return "fork";
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ComputeNext(IlrMatchContext env, IlrWorkItem item)
        {
            // Each call hands out the next branch in list order and advances numBranch. Once the
            // branches are used up, next is cleared, so the work item is given no further node.
            IList nodes = outputNodes;
            if (nodes != null && item.numBranch < nodes.Count)
                next = (IlrExecFlowNode) nodes[item.numBranch];
            else
                next = null;
            item.numBranch++;
            item.SetNext(next);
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
