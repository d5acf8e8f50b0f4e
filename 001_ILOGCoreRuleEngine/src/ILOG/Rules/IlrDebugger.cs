/*
 * Declares the debugger callback contract and a concrete do-nothing implementation. IlrDebugger
 * combines three notifier interfaces and leaves almost every callback abstract. The object-typed
 * IlrExecNotifier overloads are the exception: each casts its argument and dispatches to the typed
 * abstract overload, so subclasses implement only the typed versions. Debugger, in another
 * namespace, overrides every abstract member with an empty body. Its one exception is
 * NotifyNextAction, which forwards to the nextAction delegate when one is set.
 */
using System;
using System.Reflection;

using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;

#region IlrDebugger: Interface handling action-level callbacks
namespace ILOG.Rules
{
	/// <summary>Interface for callback from the execution engine in debug mode.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public abstract class IlrDebugger:IlrExecNotifier,IlrTool,IlrReflectListener
	{
		/// <summary>
		/// These parameterless notifications carry no data, so an implementation can only record
		/// that the event happened.
		/// </summary>
		public abstract void  NotifyUpdateReflect();
		
		public abstract void  NotifyReset();
		
		
		public abstract void  NotifyRetractAll();
		
		
		public abstract void  NotifyClearRuleset();
		
		// IlrReflectListener
		
		public abstract void  NotifyAssertObject(System.Object obj);
		
		/// <summary>
		/// The working-memory and action notifications receive the object as System.Object, so any
		/// type test is left to the implementation.
		/// </summary>
		public abstract void  NotifyAssertLogical(System.Object obj);
		
		public abstract void  NotifyUpdateObject(System.Object obj);
		
		public abstract void  NotifyRetractObject(System.Object obj);
		
		public abstract void  NotifyAssertAction(System.Object obj);
		
		public abstract void  NotifyApplyAction(System.Object obj);
		
		public abstract void  NotifyModifyAction(System.Object obj);
		
		public abstract void  NotifyUpdateAction(System.Object obj);
		
		public abstract void  NotifyRetractAction(System.Object obj);
		
		/// <summary>
		/// Method calls are reported with reflection handles rather than names. The static variant
		/// has no target object.
		/// </summary>
		public abstract void  NotifyMethodCall(System.Object obj,MethodInfo method);
		
		public abstract void  NotifyStaticMethodCall(MethodInfo method);
		
		public abstract void  NotifyAssignVariable(System.String str, IlrReflectClass ilrreflectclass, System.Object obj, bool flag);
		
		public abstract void  NotifyAssignRulesetVariable(System.String str, IlrReflectClass ilrreflectclass, System.Object obj, bool flag);
		
		public abstract void  NotifyAssignArrayElement(System.Object obj, int[] mask);
		
		/// <summary>
		/// Paired with NotifyEndAssignField, which takes the same three arguments.
		/// </summary>
		public abstract void  NotifyAssignField(System.Object obj, FieldInfo field, System.Object arg);
		
		public abstract void  NotifyEndAssignField(System.Object obj, FieldInfo field, System.Object arg);
		
		public abstract void  NotifyAssignStaticField(FieldInfo field, System.Object obj);
		
		public abstract void  NotifyEndAssignStaticField(FieldInfo field, System.Object obj);
		
		
		// General methods
		
		public abstract void  NotifyBeginFunction(IlrFunction ilrfunction);
		
		public abstract void  NotifyEndFunction(IlrFunction ilrfunction, System.Object obj);
		
		/// <summary>
		/// These three members are internal abstract, so only a class in this assembly can override
		/// them. A subclass declared elsewhere can never be concrete.
		/// </summary>
		internal abstract void  NotifyTaskInstance(IlrRtTaskInstance ilrrttaskinstance);
		
		internal abstract void  NotifyRulesetVariables(IlrRulesetFactory ilrrulesetfactory);
		
		internal abstract void  NotifyAddTaskset(IlrTaskset ilrtaskset);
		
		
		// Rules methods
		
		public abstract void  NotifyAddRule(RuleBase ilrrule);
		
		public abstract void  NotifyRemoveRule(RuleBase ilrrule);
		
		public abstract void  NotifyActivateRule(RuleBase ilrrule);
		
		public abstract void  NotifyDeactivateRule(RuleBase ilrrule);
		
		public abstract void  NotifySetInitialRule(System.Collections.ArrayList vector);
		
		/// <summary>
		/// ToolEventDispatcher, whose method has the same signature, treats the second RuleInstance
		/// as the previous instance when it builds AgendaEventArgs.
		/// </summary>
		public abstract void  NotifyAddInstance(RuleInstance ilrruleinstance, RuleInstance ilrruleinstance0);
		
		public abstract void  NotifyRemoveInstance(RuleInstance ilrruleinstance);
		
		public abstract void  NotifyRemoveAllInstances();
		
		public abstract void  NotifyBeginInstance(RuleInstance ilrruleinstance);
		
		public abstract void  NotifyEndInstance(RuleInstance ilrruleinstance);
		
		public abstract void  NotifyNextAction(System.String str, IlrActionKey ilractionkey);
		
		/// <summary>
		/// The sequential variants get a rule, an object array and an int instead of a
		/// RuleInstance. ToolEventDispatcher builds a RuleInstance from those same three values.
		/// </summary>
		public abstract void  NotifyBeginSequentialInstance(RuleBase ilrrule, System.Object[] objects, int i);
		
		public abstract void  NotifyEndSequentialInstance(RuleBase ilrrule, System.Object[] objects, int i);
		
		public abstract void  NotifyBeforeFireRule();
		
		public abstract void  NotifyAfterFireRule();
		
		
		// Task methods
		
		public abstract void  NotifyBeginTask(TaskBase ilrtask);
		
		public abstract void  NotifyEndTask(TaskBase ilrtask);
		
		public abstract void  NotifyStartRuleFlow(TaskBase ilrtask);
		
		public abstract void  NotifyEndRuleFlow(TaskBase ilrtask);
		
		
		// Control methods
		
		public abstract void  DelegateControl(bool flag);
		
		
		// IlrExecNotifier
		
		public  void  NotifyTaskInstance(System.Object instance)
		{
			// The cast is what selects the typed abstract overload. Without it, overload
			// resolution would pick this System.Object method again and recurse until the stack
			// overflows. A null argument passes the cast unchanged, while an argument of the wrong
			// type throws InvalidCastException before any subclass code runs.
			NotifyTaskInstance((IlrRtTaskInstance) instance);
		}
		
		public  void  NotifyBeginFunction(System.Object function)
		{
			NotifyBeginFunction((IlrFunction) function);
		}
		
		public  void  NotifyEndFunction(System.Object function, System.Object returnValue)
		{
			// Same cast-and-forward pattern as NotifyTaskInstance above. The return value is
			// passed through untouched and may be null.
			NotifyEndFunction((IlrFunction) function, returnValue);
		}
		
		public  void  NotifyBeginTask(System.Object task)
		{
			// The four task notifications all cast to TaskBase. Passing anything else fails at the
			// cast, not inside the subclass.
			NotifyBeginTask((TaskBase) task);
		}
		
		public  void  NotifyEndTask(System.Object task)
		{
			NotifyEndTask((TaskBase) task);
		}
		
		public  void  NotifyStartRuleFlow(System.Object task)
		{
			NotifyStartRuleFlow((TaskBase) task);
		}
		
		public  void  NotifyEndRuleFlow(System.Object task)
		{
			NotifyEndRuleFlow((TaskBase) task);
		}
		
		// IlrTool
		
		public abstract void  NotifyConnect();
		
		public abstract void  NotifyDisconnect();
		
		public abstract void  NotifyDeclareFunction(IlrFunction ilrfunction);
		
		public abstract void  NotifyDefineFunction(IlrFunction ilrfunction);
	}
}
#endregion

#region DefaultDebugger
namespace ILOG.CoreRuleEngine.Engine
{

	using IlrRtTaskInstance = ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskInstance;
	using RuleBase = ILOG.Rules.RuleBase;
	using RuleInstance = ILOG.Rules.RuleInstance;
	using TaskBase = ILOG.Rules.TaskBase;
	using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
	using IlrRulesetFactory = ILOG.CoreRuleEngine.Factory.IlrRulesetFactory;
	using IlrActionKey = ILOG.CoreRuleEngine.Data.IlrActionKey;
	
	/// <summary>
	/// A null-object debugger. It must live in this assembly because it overrides the internal
	/// abstract members.
	/// </summary>
	internal class Debugger:ILOG.Rules.IlrDebugger
	{
		/// <summary>
		/// The only state in the class and the only thing any notification here acts on. As a
		/// public field rather than an event, any holder can replace it outright.
		/// </summary>
		public  NextActionEventHandler nextAction;
		
		// IlrDebugger:
		
		public override void  DelegateControl(bool flag)
		{
		}
		
		/// <summary>
		/// Empty overrides like this one discard the notification. Installing this debugger
		/// therefore changes nothing except what nextAction does.
		/// </summary>
		public override void  NotifyUpdateReflect()
		{
		}
		
		public override void  NotifyReset()
		{
		}
		
		public override void  NotifyRetractAll()
		{
		}
		
		public override void  NotifyClearRuleset()
		{
		}
		
		public override void  NotifyAssertObject(System.Object obj)
		{
		}
		
		public override void  NotifyAssertLogical(System.Object obj)
		{
		}
		
		public override void  NotifyUpdateObject(System.Object obj)
		{
		}
		
		public override void  NotifyRetractObject(System.Object obj)
		{
		}
		
		public override void  NotifyAssertAction(System.Object obj)
		{
		}
		
		public override void  NotifyApplyAction(System.Object obj)
		{
		}
		
		public override void  NotifyModifyAction(System.Object obj)
		{
		}
		
		public override void  NotifyUpdateAction(System.Object obj)
		{
		}
		
		public override void  NotifyRetractAction(System.Object obj)
		{
		}
		
		public override void  NotifyMethodCall(System.Object obj, MethodInfo method)
		{
		}
		
		public override void  NotifyStaticMethodCall(MethodInfo method)
		{
		}
		
		public override void  NotifyAssignVariable(System.String str, IlrReflectClass ilrreflectclass, System.Object obj, bool flag)
		{
		}
		
		public override void  NotifyAssignRulesetVariable(System.String str, IlrReflectClass ilrreflectclass, System.Object obj, bool flag)
		{
		}
		
		public override void  NotifyAssignArrayElement(System.Object obj, int[] mask)
		{
		}
		
		public override void  NotifyAssignField(System.Object obj, FieldInfo field, System.Object arg)
		{
		}
		
		public override void  NotifyEndAssignField(System.Object obj, FieldInfo field, System.Object arg)
		{
		}
		
		public override void  NotifyAssignStaticField(FieldInfo field, System.Object obj)
		{
		}
		
		public override void  NotifyEndAssignStaticField(FieldInfo field, System.Object obj)
		{
		}
		
		public override void  NotifyBeginFunction(IlrFunction ilrfunction)
		{
		}
		
		public override void  NotifyEndFunction(IlrFunction ilrfunction, System.Object obj)
		{
		}
		
		/// <summary>
		/// An override of an internal abstract member must itself be internal, as in these three
		/// methods.
		/// </summary>
		internal override void  NotifyTaskInstance(IlrRtTaskInstance ilrrttaskinstance)
		{
		}
		
		internal override void  NotifyRulesetVariables(IlrRulesetFactory ilrrulesetfactory)
		{
		}
		
		internal override void  NotifyAddTaskset(IlrTaskset ilrtaskset)
		{
		}
		
		
		public override void  NotifyAddRule(RuleBase ilrrule)
		{
		}
		
		public override void  NotifyRemoveRule(RuleBase ilrrule)
		{
		}
		
		public override void  NotifyActivateRule(RuleBase ilrrule)
		{
		}
		
		public override void  NotifyDeactivateRule(RuleBase ilrrule)
		{
		}
		
		public override void  NotifySetInitialRule(System.Collections.ArrayList vector)
		{
		}
		
		public override void  NotifyAddInstance(RuleInstance ilrruleinstance, RuleInstance ilrruleinstance0)
		{
		}
		
		public override void  NotifyRemoveInstance(RuleInstance ilrruleinstance)
		{
		}
		
		public override void  NotifyRemoveAllInstances()
		{
		}
		
		public override void  NotifyBeginInstance(RuleInstance ilrruleinstance)
		{
		}
		
		public override void  NotifyEndInstance(RuleInstance ilrruleinstance)
		{
		}
		
		public override void  NotifyNextAction(System.String str, IlrActionKey ilractionkey)
		{
			// With no handler attached, next-action notifications are silently dropped. Invoking a
			// null delegate would throw NullReferenceException.
			if (nextAction != null)
				nextAction(str, ilractionkey);
		}
		
		public override void  NotifyBeginSequentialInstance(RuleBase ilrrule, System.Object[] objects, int i)
		{
		}
		
		public override void  NotifyEndSequentialInstance(RuleBase ilrrule, System.Object[] objects, int i)
		{
		}
		
		public override void  NotifyBeforeFireRule()
		{
		}
		
		public override void  NotifyAfterFireRule()
		{
		}
		
		
		public override void  NotifyBeginTask(TaskBase ilrtask)
		{
		}
		
		public override void  NotifyEndTask(TaskBase ilrtask)
		{
		}
		
		public override void  NotifyStartRuleFlow(TaskBase ilrtask)
		{
		}
		
		public override void  NotifyEndRuleFlow(TaskBase ilrtask)
		{
		}
		
		/// <summary>
		/// Connecting and disconnecting this debugger, through the IlrTool callbacks, likewise has
		/// no effect here.
		/// </summary>
		public override void  NotifyConnect()
		{
		}
		
		public override void  NotifyDisconnect()
		{
		}
		
		public override void  NotifyDeclareFunction(IlrFunction ilrfunction)
		{
		}
		
		public override void  NotifyDefineFunction(IlrFunction ilrfunction)
		{
		}
	}
}
#endregion
