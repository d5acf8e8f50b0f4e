/*
 * Estimates how expensive a runtime test is to evaluate, as an integer summed over the whole test
 * tree. GetEvalCost zeroes the inherited evalCost accumulator and passes this object to the test's
 * ExploreTest. The ExploreTest overloads then add their operands' costs through AddEvalCost,
 * followed by a fixed cost for the node itself taken from the constants. GetPriority reuses that
 * sum, so tests can be ranked by cost.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTestEvalCostComputer : IlrRtValueEvalCostComputer, IlrRtTestPrioritizer, IlrTestExplorer
	{
		/// <summary>
		/// Per-node costs added on top of the operands' costs: an instanceof involving a dynamic
		/// class costs three times a native one, comparisons cost 2, and temporal tests cost 10 or
		/// 20.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DYNAMIC_INSTANCEOF_COST = 30;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NATIVE_INSTANCEOF_COST = 10;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EQUAL_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NOT_EQUAL_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GREATER_THAN_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GREATER_OR_EQUAL_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LESS_THAN_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LESS_OR_EQUAL_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IN_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NOT_IN_COST = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int UNARY_TEMPORAL_COST = 10;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int BINARY_TEMPORAL_COST = 20;

		/// <summary>
		/// Each logical combinator adds only 1, so a NOT, AND or OR costs barely more than its
		/// children.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NEGATED_COST = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int AND_COST = 1;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int OR_COST = 1;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTestEvalCostComputer()
		: base()
		{
		}

		/// <summary>
		/// The priority is exactly the evaluation cost, so a NOT around an equality gets 2 + 1 = 3
		/// plus its operands' cost.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetPriority(IlrRtTest test)
		{
			return GetEvalCost(test);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetEvalCost(IlrRtTest test)
		{
			// The running total is saved so this can be called while another sum is in progress,
			// for instance from inside a value's cost; without the save, the outer sum would be
			// wiped by the reset below.
			int s = evalCost;
			try
			{
				evalCost = 0;
				test.ExploreTest(this);
				return evalCost;
			}
			finally
			{
				// Restored in finally so the outer total survives even if exploring throws.
				evalCost = s;
			}
		}

		/// <summary>
		/// Returns 30 when either the value's class or the tested class is dynamic, and 10 only
		/// when neither is.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override int GetInstanceOfEvalCost(IlrReflectClass valueType, IlrReflectClass testType)
		{
			if (valueType.IsDynamic() || testType.IsDynamic())
			{
				return DYNAMIC_INSTANCEOF_COST;
			}
			else
			{
				return NATIVE_INSTANCEOF_COST;
			}
		}

		/// <summary>
		/// Maps the tester's kind code to a cost: kinds 2 through 9 each cost 2, and any other kind
		/// falls to the default of 20.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetEvalCost(IlrBinaryTester tester, IlrReflectClass firstType, IlrReflectClass secondType)
		{
			int k = tester.GetKind();
			switch (k)
			{
				case 2:
					return EQUAL_COST;
				case 3:
					return NOT_EQUAL_COST;
				case 4:
					return GREATER_THAN_COST;
				case 5:
					return GREATER_OR_EQUAL_COST;
				case 6:
					return LESS_THAN_COST;
				case 7:
					return LESS_OR_EQUAL_COST;
				case 8:
					return IN_COST;
				case 9:
					return NOT_IN_COST;
				
default:
					return 20;
			}
		}

		/// <summary>
		/// Adds to the current total instead of resetting it, which nested tests need; use
		/// GetEvalCost for a standalone result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddEvalCost(IlrRtTest test)
		{
			test.ExploreTest(this);
		}

		/// <summary>
		/// Charges every test in the array in order; an empty array adds nothing, and a null array
		/// throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddEvalCost(IlrRtTest[] tests)
		{
            for (int i = 0, n = tests.Length; i < n; i++)
            {
                IlrRtTest test = tests[i];
                AddEvalCost(test);
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest test)
		{
			IlrRtValue value = test.value_ren;
			AddEvalCost(value);
			return null;
		}

		/// <summary>
		/// Operand costs are added first, then the comparison's own cost; for example, an equality
		/// adds 2 plus both operand costs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest test)
		{
			IlrRtValue arg1 = test.first;
			IlrRtValue arg2 = test.second;
			IlrReflectClass arg1Type = arg1.type;
			IlrReflectClass arg2Type = arg2.type;
			IlrBinaryTester tester = test.tester;
			int cost = GetEvalCost(tester, arg1Type, arg2Type);
			AddEvalCost(arg1);
			AddEvalCost(arg2);
			evalCost += cost;
			return null;
		}

		/// <summary>
		/// Charges the tested value, then 10 or 30 depending on whether a dynamic class is
		/// involved.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest test)
		{
			IlrRtValue value = test.value_ren;
			IlrReflectClass valueType = value.type;
			IlrReflectClass testType = test.clazz;
			int cost = GetInstanceOfEvalCost(valueType, testType);
			AddEvalCost(value);
			evalCost += cost;
			return null;
		}

		/// <summary>
		/// An unknown test always adds a flat 20 on top of its value's cost.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest test)
        {
            IlrRtValue value = test.value_ren;
			AddEvalCost(value);
			evalCost += 20;
			return null;
		}

		/// <summary>
		/// Charges the event and both bounds, then a fixed 10.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			IlrRtValue event1 = test.evt0;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			AddEvalCost(event1);
			AddEvalCost(lowerBound);
			AddEvalCost(upperBound);
			evalCost += UNARY_TEMPORAL_COST;
			return null;
		}

		/// <summary>
		/// Charges both events and both bounds, then a fixed 20, twice the unary temporal cost.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			IlrRtValue event1 = test.firstEvent;
			IlrRtValue event2 = test.secondEvent;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			AddEvalCost(event1);
			AddEvalCost(event2);
			AddEvalCost(lowerBound);
			AddEvalCost(upperBound);
			evalCost += BINARY_TEMPORAL_COST;
			return null;
		}

		/// <summary>
		/// A negation costs its subtest plus 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest test)
		{
			IlrRtTest subTest = test.test;
			AddEvalCost(subTest);
			evalCost += NEGATED_COST;
			return null;
		}

		/// <summary>
		/// An AND adds 1 however many subtests it has; for example, two equality tests give 2 + 2 +
		/// 1 = 5 plus their operands.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest test)
        {
            IlrRtTest[] tests = test.tests;
            AddEvalCost(tests);
			evalCost += AND_COST;
			return null;
		}

		/// <summary>
		/// An OR is priced like an AND, with every subtest charged in full.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest test)
		{
			IlrRtTest[] tests = test.tests;
			AddEvalCost(tests);
			evalCost += OR_COST;
			return null;
		}
	}
}
