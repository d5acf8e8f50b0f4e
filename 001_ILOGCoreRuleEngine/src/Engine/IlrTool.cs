/*
 * Listener for engine events, with one Notify call per event kind. The events run from connecting
 * and disconnecting through rule changes, working memory changes and agenda instances to
 * sequential firing and task and rule flow boundaries. Every method returns void, so a tool cannot
 * affect the caller through a return value.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.Collections;
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTool
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyConnect();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyDisconnect();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyAddRule(RuleBase rule);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRemoveRule(RuleBase rule);
		/// <summary>
		/// The initial rule arrives as an ArrayList of statements rather than as a RuleBase.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifySetInitialRule(ArrayList initialStatements);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyDefineFunction(IlrFunction function);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyActivateRule(RuleBase rule);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyDeactivateRule(RuleBase rule);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyAssertObject(object obj0);
		/// <summary>
		/// Logical asserts are reported through their own call, separate from NotifyAssertObject.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyAssertLogical(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRetractObject(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyUpdateObject(object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRetractAll();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyReset();
		/// <summary>
		/// Besides the added instance, this call receives a second RuleInstance named previous.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyAddInstance(RuleInstance instance, RuleInstance previous);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRemoveInstance(RuleInstance instance);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRemoveAllInstances();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyBeginInstance(RuleInstance instance);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyEndInstance(RuleInstance instance);
		/// <summary>
		/// Sequential firing is described by a rule, an object tuple and an int priority instead of
		/// a RuleInstance, and the begin and end calls take the same three parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyBeginSequentialInstance(RuleBase rule, object[] tuple, int priority);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyEndSequentialInstance(RuleBase rule, object[] tuple, int priority);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyBeginTask(TaskBase task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyEndTask(TaskBase task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyStartRuleFlow(TaskBase task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyEndRuleFlow(TaskBase task);
	}
}
