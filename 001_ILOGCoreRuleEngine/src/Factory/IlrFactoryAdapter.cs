/*
 * Implements IlrFactoryExplorer with one virtual method per condition, test, value, assignable,
 * statement, task and task-node kind, and each of these methods only returns null. A subclass
 * overrides just the overloads for the node kinds it handles and gets null for every other kind.
 * The overloads share names and differ only by parameter type, so C# chooses one from the
 * compile-time type of the argument, and an override must match that exact parameter type to take
 * effect. Several node types appear in more than one family, and each family's overload is a
 * separate method that must be overridden on its own.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// <para>Default adapter for the ILOG Rule Engine expression exploration interface.
	/// This default adapter should be used to override needed behavior.</para>
	/// <para>More generally, the design of this adapter class is based on the 
	/// <em>Adapter design pattern</em> 
	/// [Gamma&nbsp;et&nbsp;al.,&#160;1995].</para>
	/// </summary>
	/// <seealso cref="ILOG.CoreRuleEngine.Factory.IlrSyntaxTree.explore"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrFactoryAdapter : IlrFactoryExplorer
	{
		/// <summary>
		/// Each condition kind has its own entry point, so a subclass that overrides only some of
		/// them still gets null back for the rest.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrEvaluateCondition cond) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrSimpleCondition cond) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrNotCondition cond) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrExistsCondition cond) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrCollectCondition cond) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreCondition(IlrTimeCondition cond) { return null; }
		/// <summary>
		/// These defaults do not visit anything inside the test they receive, so an override that
		/// needs a test's nested parts must reach them itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrUnaryTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrBinaryTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrOccursinTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrBeforeTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrAfterTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrInstanceOfTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrUnknownTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrNotTest test) { return null; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTest(IlrNaryTest test) { return null; }
		/// <summary>
		/// Value overloads start here, and returning null ends the visit of the node without
		/// touching any of its operands.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrConstantValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrClassTypeValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrCastValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrAsValue value)
		{
			return null;
		}

		/// <summary>
		/// IlrVariable also has an ExploreAssignable overload further down, and overriding this
		/// method leaves that one returning null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrVariable value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrContextValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrScopeValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrObjectValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrEventTimeValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrArrayLength value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrArrayElement value)
		{
			return null;
		}

		/// <summary>
		/// IlrStaticFieldValue has both a value overload and an assignable overload, as
		/// IlrFieldValue and IlrArrayElement do, and each must be overridden separately.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrStaticFieldValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrFieldValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrTestValue value)
		{
			return null;
		}

		/// <summary>
		/// IlrStaticMethodInvocation, IlrMethodInvocation and IlrFunctionInvocation each also have
		/// a matching ExploreStatement overload, which keeps returning null unless it is overridden
		/// too.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrStaticMethodInvocation value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrMethodInvocation value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrFunctionInvocation value)
		{
			return null;
		}

		/// <summary>
		/// IlrNewInstanceValue and IlrNewArrayInstanceValue are separate overloads, so handling
		/// object creation in general needs both overridden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrNewInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrNewArrayInstanceValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrCollectInSourceValue value)
		{
			return null;
		}

		/// <summary>
		/// The parameter here is named arg instead of value, which matters only to callers that
		/// pass it as a named argument.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrPropertyAccessValue arg)
		{
			return null;
		}

		/// <summary>
		/// IlrUnaryValue is also accepted by the first ExploreStatement overload below, which is a
		/// separate method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrUnaryValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrBinaryValue value)
		{
			return null;
		}

		/// <summary>
		/// IlrIntervalValue closes this run of value overloads, and two more value overloads for
		/// component properties follow at the end of the class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrIntervalValue value)
		{
			return null;
		}

		/// <summary>
		/// Assignable overloads cover IlrVariable, IlrArrayElement, IlrStaticFieldValue and
		/// IlrFieldValue here, plus the component property kinds at the end, and every one of these
		/// types also has an ExploreValue overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrVariable assignable)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrArrayElement assignable)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrStaticFieldValue assignable)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrFieldValue assignable)
		{
			return null;
		}

		/// <summary>
		/// Statement overloads begin with IlrUnaryValue, a value type, so overriding
		/// ExploreValue(IlrUnaryValue) alone leaves this method returning null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrUnaryValue statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrForeachStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrForStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrBindStatement statement)
		{
			return null;
		}

		/// <summary>
		/// An assignment is handled as a whole statement here, and its target has its own
		/// ExploreAssignable overloads above, which stay null unless they are overridden.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrAssignment statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrStaticMethodInvocation statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrFunctionInvocation statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrReturnStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrThrowStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrBreakStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrContinueStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrMethodInvocation statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrExecuteStatement statement)
		{
			return null;
		}

		/// <summary>
		/// The default visits neither the branches nor the condition of the statement, so an
		/// override that inspects a branch must reach it itself; the same holds for the try and
		/// while overloads that follow.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrIfStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTryCatchFinallyStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrWhileStatement statement)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTimeOutBlock statement)
		{
			return null;
		}

		/// <summary>
		/// The action kinds share the ExploreStatement name with ordinary statements, so only the
		/// parameter type tells assert, retract, modify, update and apply apart.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrAssertAction action)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrRetractAction action)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrModifyAction action)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrUpdateAction action)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrApplyAction action)
		{
			return null;
		}

		/// <summary>
		/// There is one task overload for each of the three task factory kinds, and none of them
		/// looks inside the task it receives.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTask(IlrRuleTaskFactory task)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTask(IlrFunctionTaskFactory task)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreTask(IlrFlowTaskFactory task)
		{
			return null;
		}

		/// <summary>
		/// The task-node statements, from IlrTaskInstanceStatement to IlrTaskWhileNodeStatement,
		/// are more ExploreStatement overloads that differ only by parameter type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskInstanceStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskIfNodeStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskSwitchNodeStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskForkNodeStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskGotoNodeStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskJoinNodeStatement node)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreStatement(IlrTaskWhileNodeStatement node)
		{
			return null;
		}

		/// <summary>
		/// IlrComponentPropertyValue and IlrIndexedComponentPropertyValue each have a value
		/// overload and an assignable overload, and the four methods are independent, so overriding
		/// one leaves the other three returning null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrComponentPropertyValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrComponentPropertyValue assignable)
		{
			return null;
		}

		/// <summary>
		/// The indexed form is a separate parameter type, so an override written for
		/// IlrComponentPropertyValue is not chosen when an argument of this type is passed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreValue(IlrIndexedComponentPropertyValue value)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
		{
			return null;
		}
	}
}
