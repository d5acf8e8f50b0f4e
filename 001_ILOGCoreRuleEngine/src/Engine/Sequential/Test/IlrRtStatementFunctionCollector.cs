/*
 * Walks the action statements of a function, a single statement, or an assignment target, and
 * gathers into a caller-supplied set whatever the inherited value walk records on the way. Each
 * public Collect method puts the given set into the inherited functions field, walks, and restores
 * the previous set in a finally block. Because of this, calls can nest, and an exception never
 * leaves the wrong set in place. Each node is handed this collector as its explorer. The
 * ExploreStatement overloads then descend into values, tests and nested blocks: tests go to the
 * base test collector, and values go to the inherited ExploreValue.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	using ISet = ILOG.J2CsMapping.Collections.ISet;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRtStatementFunctionCollector : IlrRtTestFunctionCollector, IlrActionExplorer, IlrTestExplorer, IlrValueExplorer
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtStatementFunctionCollector() : base()
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Collect(IlrFunction function, ISet functions)
		{
			// Keeping the old set lets a Collect call made while another walk is in progress hand
			// the outer walk's set back afterwards.
			ISet saveFunctions = this.functions;
			try
			{
				// The count is read before the set is swapped, so a failure here leaves the field
				// untouched. Actions are then walked in index order; for example, a count of 3
				// visits indices 0, 1 and 2, and a count of 0 walks nothing.
				int numActions = function.GetActionCount();
				this.functions = functions;
				for (int i = 0; i < numActions; i++)
				{
					IlrRtStatement action = function.GetActionAt(i);
					
					CollectQuick(action);
				}
			}
			finally
			{
				// This runs even if a walk throws, so the collector returns to its prior set and
				// can be reused.
				this.functions = saveFunctions;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Collect(IlrRtStatement statement, ISet functions)
		{
			// Uses the same save, install and restore pattern as the function overload, but for
			// one statement.
			ISet saveFunctions = this.functions;
			try
			{
				this.functions = functions;
				CollectQuick(statement);
			}
			finally
			{
				this.functions = saveFunctions;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  CollectAssignable(IlrRtAssignable assignable, ISet functions)
		{
			// Assignment targets start at CollectAssignableQuick rather than CollectQuick, so they
			// are explored through the ExploreAssignable overloads.
			ISet saveFunctions = this.functions;
			try
			{
				this.functions = functions;
				CollectAssignableQuick(assignable);
			}
			finally
			{
				this.functions = saveFunctions;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  CollectQuick(IlrRtStatement statement)
		{
            statement.ExploreStatement(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  CollectQuick(IlrRtStatement[] statements)
		{
			int numStatements = statements.Length;
			for (int i = 0; i < numStatements; i++)
			{
				IlrRtStatement statement = statements[i];
				CollectQuick(statement);
			}
		}
		
		/// <summary>
		/// Like the statement overload, this relies on the set already being in place.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  CollectAssignableQuick(IlrRtAssignable assignable)
		{
			assignable.ExploreAssignable(this);
		}
		
		/// <summary>
		/// Each assignable form below is explored exactly like the same node read as a value. A
		/// write target such as a field or an array element therefore contributes whatever its
		/// value walk would.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrVariableBinding arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrRtArrayElement arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrRtStaticFieldValue arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrRtFieldValue arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrRtComponentPropertyValue arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
		{
			return ExploreValue(arg);
		}
		
		/// <summary>
		/// Only the binding is walked; the bind statement itself adds nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsBind arg)
		{
			IlrVariableBinding binding = arg.binding;
			CollectQuick(binding);
			return null;
		}
		
		/// <summary>
		/// Walks the target first, then the assigned value. Neither is null-checked, so both must
		/// be present.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrSimpleAssign arg)
		{
			IlrRtAssignable assignable = arg.assignable;
			IlrRtValue value_ren = arg.value_ren;
			
			CollectAssignableQuick(assignable);
			CollectQuick(value_ren);
			return null;
		}
		
		/// <summary>
		/// Handled the same as a simple assignment: the target is walked once, then the value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrOperatorAssign arg)
		{
			IlrRtAssignable assignable = arg.assignable;
			IlrRtValue value_ren = arg.value_ren;
			
			CollectAssignableQuick(assignable);
			CollectQuick(value_ren);
			return null;
		}
		
		/// <summary>
		/// Method and function calls, and unary values, used as statements are forwarded to
		/// ExploreValue. They are treated the same as those nodes inside an expression.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrStaticMethodValue arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrMethodValue arg)
		{
			return ExploreValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrFunctionValue arg)
		{
			return ExploreValue(arg);
		}
		
		/// <summary>
		/// A null statement array is skipped rather than walked.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsExecute arg)
		{
			IlrRtStatement[] statements = arg.statements;
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		/// <summary>
		/// The test is always walked, while the then block and the else block may each be null and
		/// are then skipped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsIf arg)
		{
			IlrRtTest test = arg.test;
			IlrRtStatement[] statements = arg.statements;
			IlrRtStatement[] elseBlock = arg.elseBlock;
			
			CollectQuick(test);
			if (statements != null)
				CollectQuick(statements);
			if (elseBlock != null)
				CollectQuick(elseBlock);
			return null;
		}
		
		/// <summary>
		/// Walks the try body, then each catch block in list order, then the finally block; every
		/// part is optional.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsTryCatchFinally arg)
		{
			IlrRtStatement[] statements = arg.statements;
			System.Collections.IList catchBlocks = arg.catchBlocks;
			// A null catch list counts as zero, so the loop is skipped instead of failing.
			int catchBlocksCount = catchBlocks == null ? 0 : catchBlocks.Count;
			IlrRhsTryCatchFinally.RhsFinallyBlock finallyBlock = arg.finallyBlock;
			
			if (statements != null)
				CollectQuick(statements);
			for (int i = 0; i < catchBlocksCount; i++)
			{
				// The list is untyped, so each entry is cast; an entry of any other type would
				// throw InvalidCastException.
				IlrRhsTryCatchFinally.RhsCatchBlock catchBlock = (IlrRhsTryCatchFinally.RhsCatchBlock)catchBlocks[i];
				IlrRtStatement[] catchStatements = catchBlock.statements;
				if (catchStatements != null)
					CollectQuick(catchStatements);
			}
			if (finallyBlock != null)
			{
				IlrRtStatement[] finallyStatements = finallyBlock.statements;
				if (finallyStatements != null)
					CollectQuick(finallyStatements);
			}
			return null;
		}
		
		/// <summary>
		/// The loop test is always walked, and the body only when present.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsWhile arg)
		{
			IlrRtTest test = arg.test;
			IlrRtStatement[] statements = arg.statements;
			
			CollectQuick(test);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		/// <summary>
		/// Visits init, test, step, then body. Only the test is walked without a null check; the
		/// three blocks may be null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsFor arg)
		{
			IlrRtStatement[] initBlock = arg.initBlock;
			IlrRtTest test = arg.test;
			IlrRtStatement[] stepBlock = arg.stepBlock;
			IlrRtStatement[] statements = arg.statements;
			
			if (initBlock != null)
				CollectQuick(initBlock);
			CollectQuick(test);
			if (stepBlock != null)
				CollectQuick(stepBlock);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		/// <summary>
		/// The binding and the collection are walked unconditionally, and the body only if present.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsForeach arg)
		{
			IlrVariableBinding binding = arg.binding;
			IlrRtValue collection = arg.collection;
			IlrRtStatement[] statements = arg.statements;
			
			CollectQuick(binding);
			CollectQuick(collection);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtUnaryValue arg)
		{
			return ExploreValue(arg);
		}
		
		/// <summary>
		/// The value is optional, so a return without a value contributes nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtReturn arg)
		{
			IlrRtValue value_ren = arg.value_ren;
			
			if (value_ren != null)
				CollectQuick(value_ren);
			return null;
		}
		
		/// <summary>
		/// As with return, a throw without a value is skipped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtThrow arg)
		{
			IlrRtValue value_ren = arg.value_ren;
			
			if (value_ren != null)
				CollectQuick(value_ren);
			return null;
		}
		
		/// <summary>
		/// Break and continue hold no sub-nodes, so they contribute nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsBreak arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsContinue arg)
		{
			return null;
		}
		
		/// <summary>
		/// The object value is required; the timestamp and nested statements are each optional.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsAssert arg)
		{
			IlrRtValue objectValue = arg.objectValue;
			IlrRtValue timestamp = arg.timestamp;
			IlrRtStatement[] statements = arg.statements;
			
			CollectQuick(objectValue);
			if (timestamp != null)
				CollectQuick(timestamp);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		/// <summary>
		/// Retract and update walk only their object value, which must be present.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsRetract arg)
		{
			IlrRtValue objectValue = arg.objectValue;
			
			CollectQuick(objectValue);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsUpdate arg)
		{
			IlrRtValue objectValue = arg.objectValue;
			
			CollectQuick(objectValue);
			return null;
		}
		
		/// <summary>
		/// Apply and modify walk the object value, then their optional statement block.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsApply arg)
		{
			IlrRtValue objectValue = arg.objectValue;
			IlrRtStatement[] statements = arg.statements;
			
			CollectQuick(objectValue);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRhsModify arg)
		{
			IlrRtValue objectValue = arg.objectValue;
			IlrRtStatement[] statements = arg.statements;
			
			CollectQuick(objectValue);
			if (statements != null)
				CollectQuick(statements);
			return null;
		}
		
		/// <summary>
		/// Task-flow nodes are not descended into, so nothing they reference is collected by this
		/// walk.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskInstance arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskIfNode arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskSwitchNode arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskForkNode arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskGotoNode arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskJoinNode arg)
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreStatement(IlrRtTaskWhileNode arg)
		{
			return null;
		}
	}
}
