/*
 * Walks the statements of one function body and works out, for each statement, whether every path
 * through it ends in a return or throw, recording errors as it goes. Check starts the walk over
 * the function's statements. ExploreStatements runs them in order and asks each statement for its
 * state. Compound statements such as if, for, try and execute recurse back into ExploreStatements
 * for their nested blocks and merge the results with GetMinimum. Expressions, conditions, tests
 * and task nodes never end a path, so their overloads just answer MAY_RETURN. Each problem becomes
 * an Error in a shared list that Check clears first and GetErrors copies out.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{


	/// <summary>
	/// Analyses the body of a function for detecting statements that are never reached
	/// and statements that return incompatible values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public  class IlrFunctionChecker : IlrFactoryExplorer
	{
		/// <summary>
		/// A statement cannot be reached because the function already returns a value on every 
		/// other paths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  const int NEVER_REACHED_ERROR = 0;

		/// <summary>
		/// A return statement returns a value incompatible with the desired return type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  const int RETURN_TYPE_ERROR = 1;

		/// <summary>
		/// A function that should return an object may also returns nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  const int NOT_ALWAYS_RETURN_ERROR = 2;

		/// <summary>
		/// A void function never returns a value, whereas non void functions always does.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  const int CANNOR_RETURN_A_VALUE = 3;

		/// <summary>
		/// Predefined errors and their description.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static readonly string[][] errorDescs;

		/// <summary>
		/// A variable used to mark that a statement always return a value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  static readonly  object ALWAYS_RETURN;

		/// <summary>
		/// A variable used to mark that a statement may not return a value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private  static readonly  object MAY_RETURN;

		/// <summary>
		/// The checked function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFunctionFactory function;

		/// <summary>
		/// Already detected errors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IList errors;

		/// <summary>
		/// Constructs a new function checker given a ast function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionChecker(IlrFunctionFactory function_0)
		{
			// The checker keeps the function for its whole life, because both the return type
			// checks and the error messages read it. The list starts empty and is filled only
			// through NotifyError.
			this.errors = new System.Collections.ArrayList();
			this.function = function_0;
		}

		/// <summary>
		/// Checks the function body.
		/// </summary>
		/// <returns> <code>true</code> if no error were detected in the body, otherwise <code>false</code>.
		/// </returns>
		/// <seealso cref="GetErrors()">
		/// </seealso>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Check()
		{
			// Clearing first lets one checker run Check more than once on the same function
			// without reporting old errors again.
			this.errors.Clear();
			// The body's state tells whether every path through the function ends in a return or
			// throw. An empty body gives MAY_RETURN.
			object state = this.ExploreStatements(function.EnumerateStatements());
			// A non-void function whose body may fall off its end gets one error, located at the
			// function itself rather than at a statement. Void functions may end without a return.
			if (state == MAY_RETURN && !function.IsVoidFunction())
			{
				NotifyError(NOT_ALWAYS_RETURN_ERROR, function);
			}
			// True means no error was recorded at all, including the never-reached and return-type
			// errors added during the walk.
			return (this.errors.Count == 0);
		}

		/// <summary>
		/// Returns the statements errors.
		/// </summary>
		/// <returns> an array containing the errors.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionChecker.Error[] GetErrors()
		{
			// Copies the list into a newly allocated typed array, so a later Check that clears or
			// refills the list does not change an array already handed out.
			return (IlrFunctionChecker.Error[])(object[]) ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection) errors, (object[]) new IlrFunctionChecker.Error[errors.Count]);
		}

		/// <summary>
		/// Conditions and tests never end a path through the function, so these overloads answer
		/// MAY_RETURN without looking inside.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrEvaluateCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrSimpleCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrNotCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrExistsCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrCollectCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreCondition(IlrTimeCondition cond)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrUnaryTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrBinaryTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrOccursinTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrBeforeTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrAfterTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrInstanceOfTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrUnknownTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrNotTest test)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTest(IlrNaryTest test)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// Values, like conditions, cannot return from the function. Each ExploreValue overload
		/// reports MAY_RETURN, so an expression never makes the statements after it count as
		/// unreachable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrConstantValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrClassTypeValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrCastValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrAsValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrVariable value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrContextValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrInstanceValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrScopeValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrObjectValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrEventTimeValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrArrayLength value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrArrayElement value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrStaticFieldValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrFieldValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrTestValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrStaticMethodInvocation value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrMethodInvocation value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrFunctionInvocation value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrNewInstanceValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrNewArrayInstanceValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrCollectInSourceValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrPropertyAccessValue arg)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrUnaryValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrBinaryValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrIntervalValue value_ren)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// Assignment targets are handled the same way: they answer MAY_RETURN and nothing inside
		/// them is explored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrVariable assignable)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrArrayElement assignable)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrStaticFieldValue assignable)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrFieldValue assignable)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// Runs the block's own statements through the iterator overload. The compound statement
		/// overloads below cast their statement to IlrStatementBlock to reach this.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatements(IlrStatementBlock block)
		{
			return this.ExploreStatements(block.EnumerateStatements());
		}

		/// <summary>
		/// Statements are taken in order, and the block's state only moves from MAY_RETURN to
		/// ALWAYS_RETURN, never back, because a MAY_RETURN answer leaves it unchanged. Example:
		/// assignment, return, assignment gives MAY, then ALWAYS after the return. The third
		/// statement is then reported as never reached, and the block returns ALWAYS_RETURN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatements(IIterator stmtIte)
		{
			object state = MAY_RETURN;
			while (stmtIte.HasNext())
			{
				IlrStatement statement = (IlrStatement) stmtIte.Next();
				// Once the block always returns, each later statement gets its own error and is
				// not explored, so problems nested inside it are not reported.
				if (state == ALWAYS_RETURN)
				{
					NotifyError(NEVER_REACHED_ERROR, statement);
				}
				else
				{
					// The statement is given this checker and its answer is taken as its state.
					// States are compared with == on object, which compares references, so only
					// the two boxed objects held in ALWAYS_RETURN and MAY_RETURN are recognized.
					object statementState = statement.ExploreStatement(this);
					if (statementState != MAY_RETURN)
					{
						state = statementState;
					}
				}
			}
			// An empty iterator, or one with no statement that always returns, leaves MAY_RETURN.
			return state;
		}

		/// <summary>
		/// An expression used as a statement does not end a path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrUnaryValue statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrForeachStatement statement)
		{
			// The body may run zero times, so a foreach never counts as always returning, even
			// when its body always returns.
			object state = ExploreStatements((IlrStatementBlock) statement);
			return GetMinimum(state, MAY_RETURN);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrForStatement statement)
		{
			// The body is explored even when its state is later discarded, so unreachable
			// statements and bad returns inside the loop are still reported.
			object state = ExploreStatements((IlrStatementBlock) statement);
			// With a continue test the body may not run, so the loop may fall through. Without
			// one, the body's state is passed on, so a body that always returns makes the whole
			// for statement always return.
			if (statement.HasContinueTest())
			{
				return MAY_RETURN;
			}
			return state;
		}

		/// <summary>
		/// Bindings, assignments and invocations used as statements never end a path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrBindStatement statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrAssignment statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrStaticMethodInvocation statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrFunctionInvocation statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrReturnStatement statement)
		{
			// For a void function only a return carrying a value is an error; a bare return is
			// accepted.
			if (function.IsVoidFunction())
			{
				if (statement.GetValue() != null)
				{
					NotifyError(CANNOR_RETURN_A_VALUE, statement);
				}
			}
			else
			{
				IlrValue value = statement.GetValue();
				IlrReflect reflect = function.reflect;
				// In a non-void function, a bare return is checked as a value of the reflect void
				// type, so whether it is accepted rests on MatchReturnType like any other value.
				IlrReflectClass valueClass = value == null ? reflect.VoidType() : value.GetReflectType();
				if (!function.MatchReturnType(valueClass))
				{
					NotifyError(RETURN_TYPE_ERROR, statement);
				}
			}
			// Whatever errors were found, a return ends the path, so statements after it in the
			// same block are reported as never reached.
			return ALWAYS_RETURN;
		}

		/// <summary>
		/// A throw also ends the path and counts exactly like a return, so statements after it are
		/// reported as never reached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrThrowStatement statement)
		{
			return ALWAYS_RETURN;
		}

		/// <summary>
		/// Break and continue leave a loop but not the function. They give MAY_RETURN, so
		/// statements after them in the same block are not flagged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrBreakStatement statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrContinueStatement statement)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrMethodInvocation statement)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// An execute statement passes on its nested block's state unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrExecuteStatement statement)
		{
			return this.ExploreStatements((IlrStatementBlock) statement);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrIfStatement statement)
		{
			// The then block's state comes from the statement itself, read as a block.
			object state = ExploreStatements((IlrStatementBlock) statement);
			if (statement.GetElseBlock() == null)
			{
				// Without an else the condition may be false, so the if can fall through.
				return GetMinimum(state, MAY_RETURN);
			}
			object elseState = ExploreStatements((IlrStatementBlock) statement.GetElseBlock());
			// Both branches must always return. Example: then ALWAYS with else MAY gives MAY,
			// while then ALWAYS with else ALWAYS gives ALWAYS.
			return GetMinimum(state, elseState);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTryCatchFinallyStatement statement)
		{
			// The try body is explored first, through the statement read as a block.
			object state = ExploreStatements((IlrStatementBlock) statement);
			if (!statement.HasCatchClause())
			{
				// With no catch clause the statement always returns when either the try body or the
				// finally block always returns.
				object finallyState = ExploreStatements((IlrStatementBlock) statement.GetFinallyBlock());
				return finallyState == ALWAYS_RETURN ? ALWAYS_RETURN : state;
			}
			int i;
			object catchState;
			// minState starts at the try body's state and drops to MAY_RETURN as soon as the try
			// body or any catch block may fall through. Example: try ALWAYS with one catch MAY
			// gives MAY.
			object minState = state;
			IlrTryCatchFinallyStatement.CatchBlock block;
			System.Collections.ArrayList catchBlocks;
			catchBlocks = statement.GetCatchBlocks();
			for (i = 0; i < catchBlocks.Count; i++)
			{
				block = statement.GetCatchBlockAt(i);
				// Each catch block is explored in full, so its own unreachable statements and bad
				// returns are reported too.
				catchState = ExploreStatements((IlrStatementBlock) block);
				minState = GetMinimum(minState, catchState);
			}
			if (statement.HasFinallyClause())
			{
				object finallyState = ExploreStatements((IlrStatementBlock) statement.GetFinallyBlock());
				// A finally clause that always returns makes the whole statement always return;
				// otherwise the try body and every catch block decide.
				return finallyState == ALWAYS_RETURN ? ALWAYS_RETURN : minState;
			}
			// With catch clauses and no finally clause, the try body and the catch blocks decide
			// alone.
			return minState;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrWhileStatement statement)
		{
			// A while loop is taken to possibly fall through, and its body is not explored here.
			// Timeout blocks below are handled the same way.
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTimeOutBlock statement)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// Assert, modify and apply actions pass on the state of their nested statements, so a
		/// return inside them can end the path. Retract and update actions give MAY_RETURN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrAssertAction action)
		{
			return this.ExploreStatements(action.EnumerateStatements());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrRetractAction action)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrModifyAction action)
		{
			return this.ExploreStatements(action.EnumerateStatements());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrUpdateAction action)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrApplyAction action)
		{
			return ExploreStatements(action.EnumerateStatements());
		}

		/// <summary>
		/// Merges the states of two alternative paths. The result always returns only when both do,
		/// like a logical and. It returns one of the two shared boxed objects, so callers can still
		/// compare it by reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static object GetMinimum(object state1, object state2)
		{
			if (state1 == ALWAYS_RETURN && state2 == ALWAYS_RETURN)
			{
				return ALWAYS_RETURN;
			}
			return MAY_RETURN;
		}

		/// <summary>
		/// Notifies an error.
		/// </summary>
		/// <param name="errorId_0"> the id of the error
		/// </param>
		/// <param name="location_1"> the location of the error
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void NotifyError(int errorId_0, object location_1)
		{
			// Each error keeps a reference to this checker so that its message can later name the
			// checked function.
			this.errors.Add(new IlrFunctionChecker.Error(this, errorId_0, location_1));
		}

		/// <summary>
		/// Task factories and task node statements never end a path here, and every overload in
		/// this group answers MAY_RETURN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTask(IlrRuleTaskFactory task)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTask(IlrFunctionTaskFactory task)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreTask(IlrFlowTaskFactory task)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskInstanceStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskIfNodeStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskSwitchNodeStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskForkNodeStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskGotoNodeStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskJoinNodeStatement node)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreStatement(IlrTaskWhileNodeStatement node)
		{
			return MAY_RETURN;
		}

		/// <summary>
		/// Component property values and assignables, plain or indexed, likewise answer MAY_RETURN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrComponentPropertyValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrComponentPropertyValue assignable)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreValue(IlrIndexedComponentPropertyValue value_ren)
		{
			return MAY_RETURN;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual  object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
		{
			return MAY_RETURN;
		}
		static IlrFunctionChecker()
		{
			// Row i describes the error whose id is i. Its first entry is the ident returned by
			// GetErrorIdent, and its second is a message key formatted by GetErrorMessage. The row
			// order must therefore follow the constant values 0 to 3.
			errorDescs = new string[][]{new string[]{"NeverReachedStatement", "messages.Function.30"}, new string[]{"IncompatibleReturnType", "messages.Function.31"}, new string[]{"ReturnMayNotMet", "messages.Function.32"}, new string[]{"CannotReturnAValue", "messages.Function.33"}};
			// Each boolean is boxed once here, and the same two objects are returned everywhere. A
			// true boxed anywhere else would not compare equal to ALWAYS_RETURN with ==.
			ALWAYS_RETURN = true;
			MAY_RETURN = false;
		}
		
		/// <summary>
		/// Gives informations about an error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Error
		{
			/// <summary>
			/// Back reference to the checker that found the error, used to reach the checked
			/// function when the message is formatted.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrFunctionChecker outer_IlrFunctionChecker;

			/// <summary>
			/// The id corresponding to this kind of error.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int errorId;

			/// <summary>
			/// The location of this error.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal object location;
			
			/// <param name="errorId_0"> the error id
			/// </param>
			/// <param name="location_1"> the location
			/// </param>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Error(IlrFunctionChecker  ilrFunctionChecker, int errorId_0, object location_1)
			{this.outer_IlrFunctionChecker = ilrFunctionChecker;
				this.errorId = errorId_0;
				this.location = location_1;
			}

			/// <summary>
			/// Returns the message identifier corresponding to this error.
			/// </summary>
			/// <returns> a non-null message identifier.
			/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public string GetErrorIdent()
			{
				// errorId is one of the four error constants, used as a row index into errorDescs.
				return IlrFunctionChecker.errorDescs[errorId][0];
			}

			/// <summary>
			/// Returns the message which describes this error.
			/// </summary>
			/// <returns> a non-null error message.
			/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public string GetErrorMessage()
			{
				string message = IlrFunctionChecker.errorDescs[errorId][1];
				// The message key is formatted with the checked function's identifier as its only
				// argument.
				return IlrMessages.Format(message , new object[] { outer_IlrFunctionChecker.function.GetIdentifier() });
			}

			/// <summary>
			/// Returns the location of this error.
			/// </summary>
			/// <returns> a non-null object describing the location.
			/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object GetLocation()
			{
				// The location is the offending statement, or the function itself when a non-void
				// function may end without returning.
				return location;
			}
		}
	}
}
