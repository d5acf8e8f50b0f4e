/*
 * Declares the visitor contract for rule action code. Each overload handles one concrete node
 * kind: statements such as assignments, if, while, for, foreach, try/catch/finally, assert,
 * retract, update and modify, task flow nodes, and assignable targets such as variables, array
 * elements and fields. IlrRtStatement and IlrRtAssignable take this interface as the parameter of
 * their own Explore methods, so a node can pass itself to the overload for its own type. Through
 * IlrTestExplorer and IlrValueExplorer, one explorer object also covers the tests and values
 * nested in an action. Each method returns object, and the implementation decides what that result
 * means.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;
	
	/// <summary>
	/// Adding a node kind means adding an overload here, and every implementing explorer must then
	/// supply it, because none of these members has a default body.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrActionExplorer:IlrTestExplorer, IlrValueExplorer
	{
		/// <summary>
		/// The ExploreAssignable overloads take assignment targets, which is the kind of node
		/// IlrRtAssignable.ExploreAssignable is dispatched from.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrVariableBinding arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrRtArrayElement arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrRtStaticFieldValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrRtFieldValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsBind arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrSimpleAssign arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrOperatorAssign arg);
		/// <summary>
		/// Method, function and unary value nodes also have statement overloads here, so these node
		/// types can be visited as statements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrStaticMethodValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrMethodValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrFunctionValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsExecute arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsIf arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsTryCatchFinally arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsWhile arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsFor arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtUnaryValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtReturn arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtThrow arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsBreak arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsContinue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsAssert arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsRetract arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsUpdate arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsApply arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsModify arg);
		/// <summary>
		/// The IlrRtTask overloads cover task and flow nodes (instance, if, switch, fork, goto,
		/// join, while), which share this explorer with rule action statements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskInstance arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskIfNode arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskSwitchNode arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskForkNode arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskGotoNode arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskJoinNode arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRtTaskWhileNode arg);
		/// <summary>
		/// Component property targets, plain and indexed, are assignable too. Overload resolution
		/// does not depend on where an overload is declared, so their position apart from the other
		/// ExploreAssignable overloads has no effect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrRtComponentPropertyValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		object ExploreStatement(IlrRhsForeach arg);
	}
}
