/*
 * Defines executable nodes for rule code and runs them against an IlrMatchContext. Values produce
 * objects through GetValue, tests produce booleans through Evaluate, and both hand themselves to
 * explorers for traversal. A statement block raises the context level and runs its children in
 * order while the context's controlStatus stays 4. It also counts its statements recursively.
 * Apply, assert and array-element nodes build on this: they report steps to the context through
 * NextAction and Notify calls. When the assert node skips steps, it advances actionKey.index by
 * the amount those steps add to GetStatementCount.
 */
using System;
using ILOG.Rules;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>An <c>IlrExecValue</c> is an abstract node that is contained in the tree of 
	/// executable values created by the factory.</summary>
	/// <seealso cref="IlrExecValue.GetValue(IlrMatchContext)"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecValue
	{
		/// <summary>The GetValue function must be redefined in nodes extending IlrExecValue.</summary>
		/// <param name="env">current evaluation context.</param>
		/// <returns>The value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Object GetValue(IlrMatchContext env);

		/// <summary>
		/// Double dispatch: each concrete node calls the explorer overload for its own type and
		/// returns that result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Object Explore(IlrExecValueExplorer explorer);
	}

	/// <summary>
	/// Base for computed values; it adds no members to IlrExecValue.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrComputingValue : IlrExecValue
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool Evaluate(IlrMatchContext env);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract System.Object Explore(IlrExecTestExplorer explorer);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecNaryTest : IlrExecTest
	{
		/// <summary>
		/// Sub-tests, held by reference to the array given to the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecTest[] tests;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecNaryTest(IlrExecTest[] tests)
		{
			this.tests = tests;
		}
	}
		
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecAndTest : IlrExecNaryTest
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecAndTest(IlrExecTest[] tests) : base(tests)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object Explore(IlrExecTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			int n = tests.Length;
			for (int i = 0; i < n; i++)
			{
				// Stops at the first false, so later tests are not evaluated; an empty array
				// yields true.
				if (!tests[i].Evaluate(env)) return false;
			}
			return true;
		}
	}

	/// <summary>An <c>IlrExecStatementBlock</c> executes its block of statements with the
	/// <c>IlrMatchContext</c> instance that is passed as parameter to the
	/// method <c>Execute(IlrMatchContext)</c>.</summary>
	/// <seealso cref="IlrExecStatement.Execute(IlrMatchContext)"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecStatementBlock : IlrExecStatement, IlrExecControlValues
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecStatement[] statements;

		/// <summary>The constructor takes a <c>IlrExecStatement</c> array parameter.</summary>
		/// <param name="statements">An array of <c>IlrExecStatement</c></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecStatementBlock(IlrExecStatement[] statements)
		{
			// The array is stored by reference, and both GetStatementCount and Execute read it on
			// every call.
			this.statements = statements;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetStatementCount()
		{
			int n = 0;
			int m = statements.Length;
			for (int i = 0; i < m; i++)
			{
				// Sums the child counts recursively, so a nested block adds its own total rather
				// than 1; an empty block counts 0.
				n += statements[i].GetStatementCount();
			}
			return n;
		}

		/// <summary>The <c>Execute</c> method is called to execute statements contained
		/// in the <c>IlrExecStatementBlock</c>.</summary>
		/// <param name="env">the current evaluation context.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Execute(IlrMatchContext env)
		{
			// The level is raised only for this block; the loop checks controlStatus before each
			// statement, so a statement that changes it from 4 stops the rest of the block.
			env.IncrementLevel();
			int n = statements.Length;
			for (int i = 0; i < n && env.controlStatus == 4; i++)
			{
				statements[i].Execute(env);
			}
			env.DecrementLevel();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env, int index, int level)
		{
			// This overload sets actionKey from the caller's index and level and does not raise or
			// lower the level itself.
			env.actionKey.index = index;
			env.actionKey.level = level;
			int n = statements.Length;
			for (int i = 0; i < n && env.controlStatus == 4; i++)
			{
				statements[i].Execute(env);
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecApply : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool stopNotify;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecApply(IlrExecValue obj0, IlrExecStatement[] statements) : base(statements)
		{
			this.obj0 = obj0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			// With stopNotify the whole apply counts as one step; otherwise it counts its body
			// plus one for the object value. For example, a body totalling 3 gives 4, or 1 with
			// stopNotify.
			if (stopNotify) return 1;
			return base.GetStatementCount() + 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			IlrExecNotifier saveDebugger = env.debugger;
			if (saveDebugger == null)
			{
				obj0.GetValue(env);
				base.Execute(env);
			}
			else if (stopNotify)
			{
				// The debugger is cleared while the object and body run, so nested statements see
				// none, and it is restored afterwards.
				env.debugger = null;
				obj0.GetValue(env);
				base.Execute(env);
				env.debugger = saveDebugger;
			}
			else
			{
				// The apply is reported, and a step for the object value is marked, before the
				// value is evaluated.
				env.NotifyApplyAction(obj0);
				env.NextAction("ApplyObjectValue");
				obj0.GetValue(env);
				base.Execute(env);
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecArrayElement : IlrComputingValue, IlrExecAssignable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue array;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue[] indexes;
		/// <summary>
		/// Selects IlrDynamicArray access instead of plain System.Array access.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool isDynamic;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecArrayElement(IlrExecValue array, IlrExecValue[] indexes, bool isDynamic)
		{
			this.array = array;
			this.indexes = indexes;
			this.isDynamic = isDynamic;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object GetValue(IlrMatchContext env)
		{
			int n = indexes.Length;
			int[] idx = new int[n];
			for (int i = 0; i < n; i++)
			{
				// Every index expression is evaluated and converted with Convert.ToInt32 before
				// the array expression; a conversion failure here is outside the try and
				// propagates.
				idx[i] = System.Convert.ToInt32(indexes[i].GetValue(env));
			}
			try
			{
				if (!isDynamic)
				{
					System.Object a = array.GetValue(env);
					return  ((System.Array) a).GetValue(idx);
				}
				else
				{
                    ILOG.CoreRuleEngine.Factory.IlrDynamicArray a    = (ILOG.CoreRuleEngine.Factory.IlrDynamicArray) 
						array.GetValue(env);
				    // For a dynamic array, the element is read from the System.Array returned by
				    // GetData.
				    return  ((System.Array) a.GetData()).GetValue(idx);
				}
			}
			catch (System.IndexOutOfRangeException e)
			{
				// Array.GetValue(int[]) throws this for an out-of-bounds index; the context
				// handler gets false, and null stands in for the element.
				env.context.HandleException(e, null, false);
				return null;
			}
			catch (System.ArgumentException e)
			{
				// Array.GetValue throws ArgumentException when the index count differs from the
				// rank, such as two indexes on a one-dimensional array; the handler gets true and
				// null is returned.
				env.context.HandleException(e, null, true);
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(System.Object value, IlrMatchContext env)
		{
			int n = indexes.Length;
			int[] idx = new int[n];
			for (int i = 0; i < n; i++)
			{
				idx[i] = System.Convert.ToInt32(indexes[i].GetValue(env));
			}
			try
			{
				if (!isDynamic)
				{
					System.Object a = array.GetValue(env);
					// The notification comes before the store, so it is issued even when the store
					// then fails.
					env.NotifyAssignArrayElement(a, idx);
					((System.Array) a).SetValue(value, idx);
				}
				else
				{
                    ILOG.CoreRuleEngine.Factory.IlrDynamicArray a = (ILOG.CoreRuleEngine.Factory.IlrDynamicArray) 
						array.GetValue(env);
					env.NotifyAssignArrayElement(a, idx);
					// Dynamic arrays are written through Set rather than through their underlying
					// data.
					a.Set(idx, value);
				}
			}
			catch (System.IndexOutOfRangeException e)
			{
				// Failures are handled with the same flags as in GetValue.
				env.context.HandleException(e, null, false); 
			}
			catch (System.ArgumentException e)
			{
				env.context.HandleException(e, null, true);
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecArrayLength : IlrComputingValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue array;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool isDynamic;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecArrayLength(IlrExecValue array, bool isDynamic)
		{
			this.array = array;
			this.isDynamic = isDynamic;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object GetValue(IlrMatchContext env)
		{
			System.Object tmp = array.GetValue(env);
            // The branch follows the value's runtime type, not isDynamic, which this method never
            // reads; the length is returned boxed as an int.
            int n = tmp is ILOG.CoreRuleEngine.Factory.IlrDynamicArray ?
                    ((ILOG.CoreRuleEngine.Factory.IlrDynamicArray)tmp).length : ((System.Array)tmp).Length;
			return n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecAssert : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool logical;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool assertEvent;
		/// <summary>
		/// Optional; when null, no timestamp step is evaluated or counted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue timestamp;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecAssert(IlrExecValue obj0, bool logical, bool assertEvent,
					   IlrExecValue timestamp, IlrExecStatement[] statements) : base(statements)
		{
			this.obj0 = obj0;
			this.logical = logical;
			this.assertEvent = assertEvent;
			this.timestamp = timestamp;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			int n = base.GetStatementCount();
			n += 2;
			// Body plus two steps (object value and final assert), plus one for a timestamp; a
			// body totalling 3 with a timestamp gives 6.
			if (timestamp != null) n++;
			return n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			IlrAssertContext cxt = new IlrAssertContext();
			cxt.asLogical = logical;
			cxt.asEvent = assertEvent;
			// The logical justification is captured from the context before any value is
			// evaluated.
			cxt.SetLogicalJustification(env.GetLogicalPart());
			if (timestamp != null)
			{
				// The timestamp is evaluated before the asserted object.
				env.NextAction("AssertEventTimestamp");
				cxt.timestamp = timestamp.GetValue(env);
			}
			env.NextAction("AssertObjectValue");
			cxt.obj0 = obj0.GetValue(env);
			env.ComputeAssertedObject(cxt);
			if (cxt.error != null)
			{
				// Skipping the body and the final assert advances actionKey.index by the body
				// count plus one, the amount GetStatementCount reserves for them, before the error
				// is thrown.
				env.actionKey.index += base.GetStatementCount() + 1;
				throw cxt.error;
			}
			if (cxt.assertedObject == null)
			{
				// A null asserted object ends the action without an error, with the same index
				// advance as the error case.
				env.actionKey.index += base.GetStatementCount() + 1;
				return;
			}
			// The body runs after the assert is notified and before PerformAssert, at a raised
			// level of its own.
			env.NotifyAssertAction(cxt.assertedObject);
			base.Execute(env);
			env.NextAction("Assert");
			env.PerformAssert(cxt);
		}
	}
}
