/*
 * Flow node that runs one named task instance. When rtinstance is set, Execute derives a new
 * action key one level below the engine's current top key, recording it only when executeAll is
 * true, and notifies a listener if notification is on. It then runs the task through the task
 * engine, counts the executed task, and pops the key unless the work item is suspended.
 * Instantiate ties the new work item to the runtime task.
 */
using System;


using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine;
using IlrActionKey = ILOG.CoreRuleEngine.Data.IlrActionKey;

namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Subclass of <code>IlrExecFlowNode</code> which represents an instance
    /// of a rule task named in a rule flow exec node. 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecTaskInstance : IlrExecFlowNode
    {
        /// <summary>
        /// May be null; ToString then falls back to the task's own name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal String name;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode outputNode;
        /// <summary>
        /// The task to run. Its runtime task is bound to each work item this node instantiates.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTask task;
        /// <summary>
        /// A non-null value marks an interpreted instance and enables the action key handling and
        /// notification in Execute.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRtTaskInstance rtinstance;

        /// <summary> 
        /// Creates a new execution node for a task instance. 
        /// </summary> 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTaskInstance(String name_0,IlrExecTask task_1) : base()
        {
            name = name_0;
            task = task_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Boolean IsTaskInvocationNode()
        {
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public String GetName()
        {
            return (name);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override String ToString()
        {
            if (name == null)
                return (task.GetName());
            else
                return (name);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecTask GetTask()
        {
            return (task);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetRtInstance(IlrRtTaskInstance instance)
        {
            rtinstance = instance;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
            outputNode = node;
            // The first output node added becomes next; later calls only replace outputNode.
            if (next == null)
                next = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Int32 GetStatementCount()
        {
            return 1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Execute(IlrMatchContext env)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int Execute(IlrTaskEngine engine, IlrWorkItem item,
                                    Boolean executeAll, Boolean onetask)
        {
            IlrMatchContext env = engine.GetMatchContext();
            IlrActionKey key;

            // If this is an interpreted instance
            if (rtinstance != null)
            {
                if (executeAll)
                {
                    // The new key takes the source identifier of the engine's current top key with
                    // its level plus one, and RecordActionKey then stores it.
                    key = engine.PeekActionKey();
                    env.SetActionKeyIdentifier(key.sourceIdentifier);
                    env.SetActionKeyLevel(key.level + 1);
                    engine.RecordActionKey();
                }

                // The progress message and the task instance event are produced only when the
                // match context reports notification as enabled.
                if (env.IsNotified())
                {
                    env.NextAction("Executing Task Instance " + task.GetName());
                    env.NotifyTaskInstance(rtinstance);
                }
            }

            int done = engine.Execute(this, item, executeAll, onetask);
            engine.AddExecutedTask();
            // If this is an interpreted instance
            if ((rtinstance != null) && (item.state != ILOG.Rules.RuleEngineBase.Suspended))
            {
                engine.PopActionKey();
            }
            return done;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrWorkItem Instantiate(IlrTaskEngine engine)
        {
            IlrWorkItem item = base.Instantiate(engine);
            // The item gets the runtime form of the task, taken from the exec task at
            // instantiation time.
            item.SetTask(task.GetRtTask());
            return item;
        }
    }
}
