/*
 * Bridges engine tool notifications to the public events of a RuleEngineBase. Each forwarding
 * method wraps its argument in an event-args object (RuleEventArgs, WorkingMemoryEventArgs,
 * AgendaEventArgs or TaskEventArgs) and calls the matching On... method on the engine given to the
 * constructor. Notifications with no corresponding engine event have empty bodies. The
 * sequential-instance notifications have no RuleInstance to pass, so they build one and reuse the
 * ordinary begin/end-instance events.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Data;
using System.Collections;

namespace ILOG.Rules
{

    internal class ToolEventDispatcher : IlrTool
    {
        /// <summary>
        /// Set once by the constructor and never checked for null. With a null engine, every
        /// forwarding method throws NullReferenceException.
        /// </summary>
        private RuleEngineBase ruleEngine;

        public ToolEventDispatcher(RuleEngineBase ruleEngine)
        {
            this.ruleEngine = ruleEngine;
        }

        public virtual void NotifyConnect()
        {
            /* Nothing to do here */
        }

        public virtual void NotifyDisconnect()
        {
            /* Nothing to do here */
        }

        public virtual void NotifyDefineFunction(IlrFunction ilrfunction)
        {
            /* Nothing to do here */
        }

        // Rule related events

        public virtual void NotifyAddRule(RuleBase ilrrule)
        {
            ruleEngine.OnRuleAdded(new RuleEventArgs(ilrrule));
        }

        public virtual void NotifyRemoveRule(RuleBase ilrrule)
        {
            ruleEngine.OnRuleRemoved(new RuleEventArgs(ilrrule));
        }

        public virtual void NotifyActivateRule(RuleBase ilrrule)
        {
            ruleEngine.OnRuleActivated(new RuleEventArgs(ilrrule));
        }

        public virtual void NotifyDeactivateRule(RuleBase ilrrule)
        {
            ruleEngine.OnRuleDeactivated(new RuleEventArgs(ilrrule));
        }

        public virtual void NotifySetInitialRule(ArrayList vector)
        {
            /* Nothing to do here */
        }

        // Memory change events

        public virtual void NotifyAssertObject(object obj)
        {
            ruleEngine.OnObjectAsserted(new WorkingMemoryEventArgs(obj));
        }

        /// <summary>
        /// Intentionally raises nothing, so objects asserted this way do not reach ObjectAsserted
        /// handlers, unlike NotifyAssertObject.
        /// </summary>
        public virtual void NotifyAssertLogical(object obj)
        {
        }

        public virtual void NotifyRetractObject(object obj)
        {
            ruleEngine.OnObjectRetracted(new WorkingMemoryEventArgs(obj));
        }

        public virtual void NotifyUpdateObject(object obj)
        {
            ruleEngine.OnObjectUpdated(new WorkingMemoryEventArgs(obj));
        }

        public virtual void NotifyRetractAll()
        {
            /* Nothing to do here */
        }

        public virtual void NotifyReset()
        {
            /* Nothing to do here */
        }

        // Instances related events

        public virtual void NotifyAddInstance(RuleInstance instance, RuleInstance previous)
        {
            // The previous instance goes into AgendaEventArgs with the new one. Removal uses the
            // single-argument constructor.
            ruleEngine.OnInstanceAdded(new AgendaEventArgs(instance, previous));
        }

        public virtual void NotifyRemoveInstance(RuleInstance instance)
        {
            ruleEngine.OnInstanceRemoved(new AgendaEventArgs(instance));
        }

        public virtual void NotifyRemoveAllInstances()
        {
            /* Nothing to do here */
        }

        public virtual void NotifyBeginInstance(RuleInstance instance)
        {
            ruleEngine.OnBeginInstance(new AgendaEventArgs(instance));
        }

        public virtual void NotifyEndInstance(RuleInstance instance)
        {
            ruleEngine.OnEndInstance(new AgendaEventArgs(instance));
        }

        // Tasks related events

        public virtual void NotifyBeginTask(TaskBase ilrtask)
        {
            ruleEngine.OnTaskStarted(new TaskEventArgs(ilrtask));
        }

        public virtual void NotifyEndTask(TaskBase ilrtask)
        {
            ruleEngine.OnTaskEnded(new TaskEventArgs(ilrtask));
        }

        public virtual void NotifyStartRuleFlow(TaskBase ilrtask)
        {
            ruleEngine.OnRuleFlowStarted(new TaskEventArgs(ilrtask));
        }

        public virtual void NotifyEndRuleFlow(TaskBase ilrtask)
        {
            ruleEngine.OnRuleFlowEnded(new TaskEventArgs(ilrtask));
        }

        public void NotifyBeginSequentialInstance(RuleBase ilrrule, object[] objects, int i)
        {
            // A new RuleInstance is built on every call from the rule name, objects and index. The
            // begin and end events for the same sequential firing therefore carry different
            // RuleInstance objects, and handlers cannot match them by reference.
            ruleEngine.OnBeginInstance(new AgendaEventArgs(new RuleInstance(ruleEngine, ilrrule.Name, objects, i)));
        }

        public void NotifyEndSequentialInstance(RuleBase ilrrule, object[] objects, int i)
        {
            ruleEngine.OnEndInstance(new AgendaEventArgs(new RuleInstance(ruleEngine, ilrrule.Name, objects, i)));
        }
    }
}
