////////////////////////////////////////////////////////////////////////////////
// File: ilrexecflownode.cs
////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Inset
{
    using Node = ILOG.CoreRuleEngine.Engine.Base.IlrFlowNode;
    using System.ComponentModel;

    /// <summary>
    /// Base of executable flow nodes. Each node keeps a link to its runtime node, its successor and
    /// its enclosing split scope, and can create work items for a task engine.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrExecFlowNode : IlrExecStatement
    {
        /// <summary>
        /// Runtime node set through SetRtNode. IlrWorkItem stores this node rather than the exec
        /// node itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Node rtnode; //( may be null )
        /// <summary>
        /// Successor read by IlrWorkItem's constructor. Null marks the end of the sequence and
        /// leaves the work item's rtnext null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecFlowNode next; //( may be null )
        /// <summary>
        /// Enclosing split node, set through SetScope.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecSplitNode scope; //( may be null )
        /// <summary>
        /// Index that Instantiate copies into each work item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int flowIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int flowLevel;

        /*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_CONSTRUCTORS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecFlowNode()
            : base()
        {
            // Both values start at 0 until SetFlowLevel and SetFlowIndex are called.
            flowLevel = 0;
            flowIndex = 0;
        }

        /*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_METHODS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecFlowNode GetNext()
        {
            return (next);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetScope(IlrExecSplitNode scope_0)
        {
            this.scope = scope_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFlowIndex(int index)
        {
            this.flowIndex = index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFlowLevel(int level)
        {
            this.flowLevel = level;
        }

        /// <summary>
        /// The kind predicates all return false here. Subclasses override the one that applies, as
        /// IlrExecControlNode does for IsControlNode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsTaskInvocationNode()
        {
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool IsWhileNode()
        {
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsJoinNode()
        {
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool IsSplitNode()
        {
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsControlNode()
        {
            return (false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRtNode(Node node)
        {
            rtnode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Node GetRtNode()
        {
            return (rtnode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Engine.IlrWorkItem Instantiate(ILOG.CoreRuleEngine.Engine.IlrTaskEngine engine)
        {
            // The label is this node's ToString and the session comes from the engine. The work
            // item copies the runtime nodes of this node and its successor at this moment, so a
            // later SetRtNode is not seen by the item.
            ILOG.CoreRuleEngine.Engine.IlrWorkItem item = new ILOG.CoreRuleEngine.Engine.IlrWorkItem(this, engine.GetSession(), ToString());
            // flowIndex is not a constructor argument, so it is set here after construction.
            item.flowIndex = flowIndex;
            return item;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ConnectExecNodes(ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer explorer, ILOG.CoreRuleEngine.Engine.Base.IlrFlowNode statement, IlrExecFlowNode execnode, int index)
        {
            // The default connection ignores explorer, statement and index and only registers
            // execnode as an output.
            AddOutputNode(execnode);
        }

        /// <summary>
        /// Each subclass decides how its output nodes are stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void AddOutputNode(IlrExecFlowNode node);

        /// <summary>
        /// Work-item form of execution, returning an int whose meaning each implementation defines.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract int Execute(ILOG.CoreRuleEngine.Engine.IlrTaskEngine engine, ILOG.CoreRuleEngine.Engine.IlrWorkItem item, bool executeAll, bool onetask);

        /// <summary>
        /// Second form of execution, run against a match context instead of a work item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Execute(IlrMatchContext env);

        /// <summary>
        /// Number of statements the node holds, as each subclass counts them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract int GetStatementCount();
    }
}
