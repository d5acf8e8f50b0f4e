/*
 * Declares the callbacks a rule engine reports to while it runs: when it executes actions, calls
 * methods, assigns variables, fields and array elements, changes objects in working memory, and
 * enters or leaves functions, tasks and rule flows. Every member carries EditorBrowsable(Never),
 * which hides it from editor completion lists but leaves it public and callable. Each callback
 * returns void, so an implementation can observe execution but cannot hand a value back through
 * this interface.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;


namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrExecNotifier
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyNextAction(String actionName, ILOG.CoreRuleEngine.Data.IlrActionKey key);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyMethodCall(Object obj0, System.Reflection.MethodInfo method);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyStaticMethodCall(System.Reflection.MethodInfo method);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssignVariable(String name, IlrReflectClass type, Object value_ren, bool inRhs);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssignRulesetVariable(String name, IlrReflectClass type, Object value_ren, bool inRhs);
		/// <summary>
		/// Only the array and the index vector arrive here, not the new value, unlike the field
		/// callbacks below, which also receive it; the position comes as an Int32 array rather than
		/// a single int, so it can carry more than one index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssignArrayElement(Object array, System.Int32[] indexes);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssignField(Object obj0, System.Reflection.FieldInfo field, Object newvalue);
		/// <summary>
		/// Takes the same three arguments as NotifyAssignField, so an implementation can match the
		/// two calls by object and field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyEndAssignField(Object obj0, System.Reflection.FieldInfo field, Object newvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssignStaticField(System.Reflection.FieldInfo field, Object newvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyEndAssignStaticField(System.Reflection.FieldInfo field, Object newvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyAssertAction(Object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyApplyAction(Object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyModifyAction(Object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyUpdateAction(Object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyRetractAction(Object obj0);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyBeginFunction(Object function);
		/// <summary>
		/// Unlike NotifyBeginFunction, the closing callback also receives a return value, typed
		/// Object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyEndFunction(Object function, Object returnValue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyBeginTask(Object task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyEndTask(Object task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyStartRuleFlow(Object task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyEndRuleFlow(Object task);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void NotifyTaskInstance(Object instance);
	}
}
