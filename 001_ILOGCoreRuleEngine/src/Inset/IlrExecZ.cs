/*
 * Declares the execution contracts for compiled rule code: a statement that reports a statement
 * count and runs against an IlrMatchContext, and two visitors with one ExploreTest or ExploreValue
 * overload per concrete test or value node type. Each overload returns Object, so an explorer can
 * produce a result of any kind per node, and the caller must cast it. C# picks an overload from
 * the argument's compile-time type, and no overload here takes a base node type. A caller holding
 * a node through a base-typed reference therefore cannot call these methods without first having
 * the concrete type.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>
	/// Execute takes the match context as its only input and returns nothing, so any outcome of
	/// running a statement has to be left in state it can reach, such as that context.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrExecStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		int GetStatementCount();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Execute(IlrMatchContext env);
	}

	/// <summary>
	/// Covers leaf tests and the negated, and, or combinators; each overload receives only the node
	/// itself, so an explorer that needs the operands of a combinator must walk into them on its
	/// own.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrExecTestExplorer
	{
		/// <summary>
		/// Results are Object, as with ExploreValue, and the method names differ, so one class can
		/// implement both explorer interfaces without overload clashes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecTrueTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecBinaryTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecInstanceOfTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecUnaryTemporalTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecBinaryTemporalTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecXOMUnknownTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecNegatedTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecAndTest arg);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreTest(IlrExecOrTest arg);
	}

	/// <summary>
	/// Adding a value node type means adding an overload here, and every class implementing this
	/// interface must then implement that overload before it compiles again.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrExecValueExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecConstantValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecContextValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecInstanceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecScopeValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecStoreValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecTimestampValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecArrayElement value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecArrayLength value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecBinaryValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecFieldValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecTestValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecHashCodeValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecIncrDecrUnaryValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecObjectFieldValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecObjectGetterValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecStaticFieldValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecStaticXOMFieldValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecUnaryValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecXOMFieldValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecFunctionValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecLookupTableValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecMethodValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecNewArrayInstanceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecNewInstanceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecStaticMethodValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecXOMMethodValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecXOMNewArrayInstanceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecXOMNewInstanceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecXOMStaticMethodValue value_ren);
		/// <summary>
		/// The only overload whose parameter is a nested type,
		/// IlrExpiryDelayComputer.ExpiryMaxValue, rather than a top-level IlrExec type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExpiryDelayComputer.ExpiryMaxValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecDefaultEventValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecObjectValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecSpecialLocation value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecIntervalValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecCollectInSourceValue value_ren);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecPropertyAccessValue value_ren);
		/// <summary>
		/// This overload and the three after it name their parameter ilrexecmethodvalue whatever
		/// the node type; a caller using named arguments must use that name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecMethodRefValue ilrexecmethodvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecStaticMethodRefValue ilrexecmethodvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecObjectGetterMethod ilrexecmethodvalue);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Object ExploreValue(IlrExecObjectPropertyGetterValue ilrexecmethodvalue);
	}
}
