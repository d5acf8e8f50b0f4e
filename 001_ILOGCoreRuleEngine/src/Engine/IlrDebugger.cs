/*
 * Defines the abstract debugger contract the engine drives. One object takes three kinds of hooks:
 * the rule-set and working-memory events listed under IlrTool, the per-action hook of
 * IlrExecNotifier and the reflection hooks of IlrReflectListener. Almost every member is abstract,
 * so a concrete debugger must supply each handler itself. The only method bodies are Object-typed
 * overloads for function, task, rule-flow and task-instance events. Each of these casts its
 * argument and hands it to the typed abstract overload, so a subclass only has to implement typed
 * handlers. Every member is hidden from editor completion with EditorBrowsable(Never).
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System;
    using System.Reflection;
    using System.Collections;
    using System.ComponentModel;

    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.Rules;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Inset;

    /// <summary>
    /// <see cref="IlrDebugger"/> provides a flexible mechanism for a customized 
    /// debugger. It receives the execution events of the engine and the
    /// reflection events raised by the executed actions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrDebugger : IlrExecNotifier, IlrTool, IlrReflectListener
    {
        /// <summary>
        /// Notifies a hold of the execution because of a debugging session.
        /// </summary>
        /// <param name="lockLoop">True for start a separate Loop.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void DelegateControl(bool lockLoop);

        /// <summary>
        /// Connection hook; IlrDebuggerAdapter passes it and NotifyDisconnect straight to its
        /// wrapped tool, so a wrapping debugger sees the same connect and disconnect calls as the
        /// tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyConnect"/>
        public abstract void NotifyConnect();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyDisconnect"/>
        public abstract void NotifyDisconnect();

        /// <summary>
        /// Rule-set changes come as add/remove and activate/deactivate pairs, each receiving the
        /// RuleBase concerned; IlrDebuggerAdapter forwards all four unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAddRule"/>
        public abstract void NotifyAddRule(RuleBase rule);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRemoveRule"/>
        public abstract void NotifyRemoveRule(RuleBase rule);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyActivateRule"/>
        public abstract void NotifyActivateRule(RuleBase rule);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyDeactivateRule"/>
        public abstract void NotifyDeactivateRule(RuleBase rule);

        /// <summary>
        /// Declaring and defining a function are separate events; IlrDebuggerAdapter drops the
        /// declaration and forwards only the definition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyDeclareFunction"/>
        public abstract void NotifyDeclareFunction(IlrFunction function);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyDefineFunction"/>
        public abstract void NotifyDefineFunction(IlrFunction function);

        /// <summary>
        /// The assert, logical-assert, retract and update events take the object as Object, so
        /// implementations must not assume its type; NotifyRetractAll and NotifyReset carry no
        /// argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAssertObject"/>
        public abstract void NotifyAssertObject(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAssertLogical"/>
        public abstract void NotifyAssertLogical(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRetractObject"/>
        public abstract void NotifyRetractObject(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyUpdateObject"/>
        public abstract void NotifyUpdateObject(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRetractAll"/>
        public abstract void NotifyRetractAll();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyReset"/>
        public abstract void NotifyReset();

        /// <summary>
        /// Typed entry point for the start of a function; the Object overload below funnels into
        /// it, so overriding this one method covers both callers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeginFunction"/>
        public abstract void NotifyBeginFunction(IlrFunction function);

        /// <summary>
        /// Bridges callers that hold the function only as Object; because it is virtual, a subclass
        /// may also intercept the untyped call before the cast happens.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Forwards an untyped function to
        /// IlrDebugger.NotifyBeginFunction(IlrFunction function).
        /// </summary> 
        ///<see cref="IlrTool.NotifyBeginFunction"/>
        public virtual void NotifyBeginFunction(Object function)
        {
            // The explicit cast makes overload resolution pick the abstract IlrFunction method;
            // without it the call would bind back to this Object overload and recurse until the
            // stack overflows. A non-IlrFunction argument throws InvalidCastException here, while
            // null passes the cast and reaches the typed handler as null.
            NotifyBeginFunction((IlrFunction)function);
        }


        /// <summary>
        /// Receives the function together with returnValue; it is the closing partner of
        /// NotifyBeginFunction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndFunction"/>
        public abstract void NotifyEndFunction(IlrFunction function,
                                               Object returnValue);


        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Forwards an untyped function to
        /// IlrDebugger.NotifyEndFunction(IlrFunction function, Object returnValue).
        /// </summary>
        ///<see cref="IlrTool.NotifyEndFunction"/>
        public virtual void NotifyEndFunction(Object function,
                                              Object returnValue)
        {
            // Same cast pattern as NotifyBeginFunction(Object): returnValue is forwarded untouched
            // and only the function is narrowed, so an InvalidCastException here always concerns
            // the first argument.
            NotifyEndFunction((IlrFunction)function, returnValue);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeginTask"/>
        public virtual void NotifyBeginTask(Object task)
        {
            // The cast selects the TaskBase overload declared just below; an argument of any other
            // type fails with InvalidCastException before any subclass code runs.
            NotifyBeginTask((TaskBase)task);
        }

        /// <summary>
        /// Typed task-start handler reached from the Object overload above; IlrDebuggerAdapter
        /// forwards it and its end counterpart to the wrapped tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeginTask"/>
        public abstract void NotifyBeginTask(TaskBase task);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndTask"/>
        public virtual void NotifyEndTask(Object task)
        {
            // Casting to TaskBase reaches the typed NotifyEndTask instead of re-entering this
            // method.
            NotifyEndTask((TaskBase)task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndTask"/>
        public abstract void NotifyEndTask(TaskBase task);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyStartRuleFlow"/>
        public virtual void NotifyStartRuleFlow(Object task)
        {
            // Narrows to TaskBase, the same type the task events use, and forwards to the typed
            // rule-flow handler.
            NotifyStartRuleFlow((TaskBase)task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyStartRuleFlow"/>
        public abstract void NotifyStartRuleFlow(TaskBase task);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndRuleFlow"/>
        public virtual void NotifyEndRuleFlow(Object task)
        {
            // Mirror of NotifyStartRuleFlow(Object) for the end of a rule flow.
            NotifyEndRuleFlow((TaskBase)task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndRuleFlow"/>
        public abstract void NotifyEndRuleFlow(TaskBase task);

        /// <summary>
        /// Same bridge shape, but it narrows to IlrRtTaskInstance; in IlrDebuggerAdapter the typed
        /// target is empty, so the cast is the only work done for this event there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Forwards an untyped task instance to
        /// IlrDebugger.NotifyTaskInstance(IlrRtTaskInstance instance).
        /// </summary>
        public virtual void NotifyTaskInstance(Object instance)
        {
            NotifyTaskInstance((IlrRtTaskInstance)instance);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyTaskInstance"/>
        public abstract void NotifyTaskInstance(IlrRtTaskInstance instance);

        /// <summary>
        /// Covers adding a task set, clearing the rule set and passing its variables through an
        /// IlrRulesetFactory; IlrDebuggerAdapter ignores all three.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAddTaskset"/>
        public abstract void NotifyAddTaskset(IlrTaskset taskset);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyClearRuleset"/>
        public abstract void NotifyClearRuleset();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRulesetVariables"/>
        public abstract void NotifyRulesetVariables(IlrRulesetFactory factory);

        /// <summary>
        /// NotifyAddInstance receives a second RuleInstance named previous alongside the new one;
        /// IlrDebuggerAdapter forwards the add, remove, remove-all, begin and end instance events
        /// unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAddInstance"/>
        public abstract void NotifyAddInstance(RuleInstance instance,
                                               RuleInstance previous);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRemoveInstance"/>
        public abstract void NotifyRemoveInstance(RuleInstance instance);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyRemoveAllInstances"/>
        public abstract void NotifyRemoveAllInstances();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeginInstance"/>
        public abstract void NotifyBeginInstance(RuleInstance instance);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndInstance"/>
        public abstract void NotifyEndInstance(RuleInstance instance);

        /// <summary>
        /// Counterpart of the begin/end instance events: instead of a RuleInstance it receives the
        /// rule, an object tuple and an integer priority.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeginSequentialInstance"/>
        public abstract void NotifyBeginSequentialInstance(RuleBase rule,
                                                           object[] tuple,
                                                           int priority);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyEndSequentialInstance"/>
        public abstract void NotifyEndSequentialInstance(RuleBase rule,
                                                         object[] tuple,
                                                         int priority);

        /// <summary>
        /// Argument-less brackets named for rule firing; IlrDebuggerAdapter ignores both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyBeforeFireRule"/>
        public abstract void NotifyBeforeFireRule();

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifyAfterFireRule"/>
        public abstract void NotifyAfterFireRule();

        /// <summary>
        /// The initial statements arrive as an untyped ArrayList, so this signature does not fix
        /// the element type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrTool.NotifySetInitialRule"/>
        public abstract void NotifySetInitialRule(ArrayList initialStatements);

        /// <summary>
        /// Per-action hook, keyed by the action name and an IlrActionKey; IlrDebuggerAdapter
        /// forwards it only when its wrapped tool also implements IlrExecNotifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrExecNotifier.NotifyNextAction"/>
        public abstract void NotifyNextAction(string actionName,
                                              IlrActionKey key);

        /// <summary>
        /// Instance and static method calls arrive as MethodInfo, with the target object supplied
        /// only for instance calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyMethodCall"/>
        public abstract void NotifyMethodCall(Object obj0, MethodInfo method);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyStaticMethodCall"/>
        public abstract void NotifyStaticMethodCall(MethodInfo method);

        /// <summary>
        /// Carries the variable name, its IlrReflectClass type, the new value and the inRhs flag;
        /// ruleset variables are reported through the separate method below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssignVariable"/>
        public abstract void NotifyAssignVariable(String name,
                                                  IlrReflectClass type,
                                                  Object value_ren,
                                                  bool inRhs);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssignRulesetVariable"/>
        public abstract void NotifyAssignRulesetVariable(String name,
                                                         IlrReflectClass type,
                                                         Object value_ren,
                                                         bool inRhs);

        /// <summary>
        /// Reports the array and its index vector; the assigned value is not among the arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssignArrayElement"/>
        public abstract void NotifyAssignArrayElement(Object array,
                                                      int[] indexes);

        /// <summary>
        /// Receives the same object, FieldInfo and new value as NotifyEndAssignField, so a handler
        /// can match the two calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssignField"/>
        public abstract void NotifyAssignField(Object obj0,
                                               FieldInfo field,
                                               Object newvalue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyEndAssignField"/>
        public abstract void NotifyEndAssignField(Object obj0,
                                                  FieldInfo field,
                                                  Object newvalue);

        /// <summary>
        /// Static-field form of the pair above, without a target object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssignStaticField"/>
        public abstract void NotifyAssignStaticField(FieldInfo field,
                                                     Object newvalue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyEndAssignStaticField"/>
        public abstract void NotifyEndAssignStaticField(FieldInfo field,
                                                        Object newValue);

        /// <summary>
        /// Each action kind (assert, apply, modify, update and retract) has its own method that
        /// receives only the object concerned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyAssertAction"/>
        public abstract void NotifyAssertAction(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyApplyAction"/>
        public abstract void NotifyApplyAction(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyModifyAction"/>
        public abstract void NotifyModifyAction(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyUpdateAction"/>
        public abstract void NotifyUpdateAction(Object obj0);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyRetractAction"/>
        public abstract void NotifyRetractAction(Object obj0);

        /// <summary>
        /// Takes no arguments; IlrDebuggerAdapter leaves it empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ///<see cref="IlrReflectListener.NotifyUpdateReflect"/>
        public abstract void NotifyUpdateReflect();
    }
}
