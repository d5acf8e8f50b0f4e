/*
 * Lets a plain IlrTool be driven through the IlrDebugger hooks. The constructor captures the tool,
 * and each override either forwards its event with the same arguments or swallows it. Rule,
 * working-memory, rule-instance, initial-rule, task and rule-flow events reach the tool. Function
 * begin, end and declaration, the firing brackets, task sets, ruleset clearing and variables, task
 * instances and every reflection event are dropped. DelegateControl never holds execution, and
 * NotifyNextAction is passed on only when the tool also implements IlrExecNotifier.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System;
    using System.Reflection;
    using System.Collections;
    using System.ComponentModel;

    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    using ILOG.Rules;
    using ILOG.CoreRuleEngine.Data;

    /// <summary>
    /// The Object-typed overloads are inherited from IlrDebugger, so an untyped task, function or
    /// task-instance call is cast there and then lands on the typed overrides here; for functions
    /// and task instances that means a cast followed by nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDebuggerAdapter : IlrDebugger
    {
        /// <summary>
        /// The only state; it is set by the constructor and never reassigned in this class, so
        /// every forwarding call of an instance reaches the same tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTool tool;

        /// <summary>
        /// Stores the tool as given, with no null check. With null, each forwarding override would
        /// throw NullReferenceException on its first call, while the empty handlers and
        /// NotifyNextAction (whose type test fails for null) return normally.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDebuggerAdapter(IlrTool tool)
        {
            this.tool = tool;
        }

        /// <summary>
        /// Returns at once whatever lockLoop says, so a hold requested through this adapter never
        /// pauses execution.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void DelegateControl(bool lockLoop)
        {
            /* Nothing to doing */
        }

        /// <summary>
        /// Connection state is not tracked here; connect and disconnect go straight to the tool, so
        /// repeated calls reach it repeatedly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyConnect()
        {
            tool.NotifyConnect();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDisconnect()
        {
            tool.NotifyDisconnect();
        }

        /// <summary>
        /// The four rule events pass the same RuleBase through; the adapter keeps no copy or
        /// registry of rules.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddRule(RuleBase rule)
        {
            tool.NotifyAddRule(rule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveRule(RuleBase rule)
        {
            tool.NotifyRemoveRule(rule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyActivateRule(RuleBase rule)
        {
            tool.NotifyActivateRule(rule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDeactivateRule(RuleBase rule)
        {
            tool.NotifyDeactivateRule(rule);
        }

        /// <summary>
        /// Declaration is dropped, so the wrapped tool sees only the definition event for a
        /// function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDeclareFunction(IlrFunction function)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDefineFunction(IlrFunction function)
        {
            tool.NotifyDefineFunction(function);
        }

        /// <summary>
        /// Empty, like every other reflection hook in this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateReflect()
        {
        }

        /// <summary>
        /// Working-memory events pass the engine's own object reference, so identity comparisons in
        /// the tool see the same instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertObject(Object obj0)
        {
            tool.NotifyAssertObject(obj0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertLogical(Object obj0)
        {
            tool.NotifyAssertLogical(obj0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractObject(Object obj0)
        {
            tool.NotifyRetractObject(obj0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateObject(Object obj0)
        {
            tool.NotifyUpdateObject(obj0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractAll()
        {
            tool.NotifyRetractAll();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyReset()
        {
            tool.NotifyReset();
        }

        /// <summary>
        /// Function begin and end are swallowed, including calls arriving through the inherited
        /// Object overloads after their IlrFunction cast.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginFunction(IlrFunction function)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndFunction(IlrFunction function,
                                               Object returnValue)
        {
        }

        /// <summary>
        /// The new instance and previous are handed on in the same order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddInstance(RuleInstance instance,
                                               RuleInstance previous)
        {
            tool.NotifyAddInstance(instance, previous);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveInstance(RuleInstance instance)
        {
            tool.NotifyRemoveInstance(instance);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveAllInstances()
        {
            tool.NotifyRemoveAllInstances();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginInstance(RuleInstance instance)
        {
            tool.NotifyBeginInstance(instance);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndInstance(RuleInstance instance)
        {
            tool.NotifyEndInstance(instance);
        }

        /// <summary>
        /// The tool receives the same tuple array instance, not a copy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginSequentialInstance(RuleBase rule,
                                                           Object[] tuple,
                                                           int priority)
        {
            tool.NotifyBeginSequentialInstance(rule, tuple, priority);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndSequentialInstance(RuleBase rule,
                                                         Object[] tuple,
                                                         int priority)
        {
            tool.NotifyEndSequentialInstance(rule, tuple, priority);
        }

        /// <summary>
        /// The firing brackets are dropped; a wrapped tool still gets the begin and end instance
        /// events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeforeFireRule()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAfterFireRule()
        {
        }

        /// <summary>
        /// The ArrayList reference is passed on as is, without copying.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifySetInitialRule(ArrayList initialStatements)
        {
            tool.NotifySetInitialRule(initialStatements);
        }

        /// <summary>
        /// From here through NotifyRetractAction every reflection hook is empty, so method calls,
        /// assignments and action events never reach the tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyMethodCall(Object obj0,
                                              MethodInfo method)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyStaticMethodCall(MethodInfo method)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignVariable(String name,
                                                  IlrReflectClass type,
                                                  Object value_ren,
                                                  bool inActions)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignRulesetVariable(String name,
                                                         IlrReflectClass type,
                                                         Object value_ren,
                                                         bool inActions)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignArrayElement(Object array,
                                                      int[] indexes)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignField(Object obj0,
                                               FieldInfo field,
                                               Object newvalue)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndAssignField(Object obj0,
                                                  FieldInfo field,
                                                  Object newvalue)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignStaticField(FieldInfo field,
                                                     Object newvalue)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndAssignStaticField(FieldInfo field,
                                                        Object newvalue)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertAction(Object obj0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyApplyAction(Object obj0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyModifyAction(Object obj0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateAction(Object obj0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractAction(Object obj0)
        {
        }

        /// <summary>
        /// Task and rule-flow events are forwarded; the inherited Object overloads cast to TaskBase
        /// first, so an argument of the wrong type fails before it reaches the tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginTask(TaskBase task)
        {
            tool.NotifyBeginTask(task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndTask(TaskBase task)
        {
            tool.NotifyEndTask(task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyStartRuleFlow(TaskBase task)
        {
            tool.NotifyStartRuleFlow(task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndRuleFlow(TaskBase task)
        {
            tool.NotifyEndRuleFlow(task);
        }

        /// <summary>
        /// The task-instance, task-set, ruleset-clear and ruleset-variable events are dropped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyTaskInstance(IlrRtTaskInstance instance)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddTaskset(IlrTaskset taskset)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyClearRuleset()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRulesetVariables(IlrRulesetFactory factory)
        {
        }

        ///<see cref="IlrExecNotifier.NotifyNextAction"/>
        public override void NotifyNextAction(string actionName,
                                              IlrActionKey key)
        {
            // A type test rather than a cast: a tool that does not implement IlrExecNotifier, or a
            // null tool, is skipped silently instead of throwing InvalidCastException.
            if (tool is IlrExecNotifier)
            {
                ((IlrExecNotifier)tool).NotifyNextAction(actionName, key);
            }
        }
    }
}
