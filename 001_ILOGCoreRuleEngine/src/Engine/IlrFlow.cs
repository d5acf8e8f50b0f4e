/*
 * Holds the root node of a task flow. The root is fixed at construction and has no setter; it is
 * read through GetRoot or directly by internal callers such as IlrFlowTask.FillFactory.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFlow
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFlowNode root;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFlow(IlrFlowNode root_0)
        {
            root = root_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFlowNode GetRoot()
        {
            return root;
        }
    }
}
