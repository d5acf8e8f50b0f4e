/*
 * Converts a rule's runtime conditions and tests into a tree of sequential test nodes by acting as
 * a visitor. Each condition or test is asked to explore itself with this factory, and the matching
 * Explore overload builds the node. The conditions of a rule, and the tests inside a conjunction
 * or disjunction, are folded right to left into binary And or Or nodes. Any part that yields null
 * is left out of the fold rather than given an empty node. Among the condition overloads, only
 * evaluate conditions and plain class conditions produce nodes, and every value overload returns
 * null.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	/// <summary>This class contains the converter that builds the sequential
	/// matching network constituted of IlrTupleMatcherSEQTest instances
	/// from <code>IlrRtTest</code> instances.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrTupleMatcherSEQTestFactory:IlrSEQTestFactory, IlrConditionExplorer, IlrTestExplorer, IlrValueExplorer
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTupleMatcherSEQTestFactory()
		{

		}

		// IlrConditionExplorer implementation 

		/// <param name="rule">rule The rule to build a beta network for.</param>
		/// <returns> A sequential beta network built from the rule constituents.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQTest NewSEQTest(ILOG.Rules.RuleBase rule)
		{
			// Starts the fold at the first condition; a rule with no conditions gives null.
			return NewSEQTest(rule, 0);
		}

		/// <returns> A sequential beta node built from cond.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQTest NewSEQTest(IlrRtCondition cond)
		{
			// Double dispatch: the condition calls back the ExploreCondition overload for its own
			// type, and its object result is cast back here. A null result from an unsupported
			// condition kind passes through the cast unchanged.
			return (ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrSEQTest) cond.ExploreCondition(this);
		}

		/// <returns> A sequential beta node built on test.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQTest NewSEQTest(IlrRtTest test)
		{
			// Same double dispatch for tests through ExploreTest; each overload shown returns an
			// IlrSEQTest or null.
			return (ILOG.CoreRuleEngine.Engine.Sequential.Test.IlrSEQTest) test.ExploreTest(this);
		}

		/// <returns> A sequential beta node built from rule on rte.
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest NewSEQTest(ILOG.Rules.RuleBase rule, int index)
		{
			// Builds the conjunction of the conditions from index to the end, converting the rest
			// recursively before combining. For conditions c0, c1, c2 whose nodes are s0, s1, s2,
			// the result is And(s0, And(s1, s2)). If s1 is null it becomes And(s0, s2), and if all
			// three are null the result is null.
			int conditionCount = rule.GetConditionCount();
			// Past the last condition there is nothing left to combine; this is also reached at
			// once when the rule has no conditions.
			if (index == conditionCount)
				return null;
			// A single remaining condition is returned as is, even when null, without wrapping it
			// in an And node.
			if (index == conditionCount - 1)
			{
				IlrRtCondition cond = rule.GetConditionAt(index);
				IlrSEQTest seq = NewSEQTest(cond);
				return seq;
			}
			IlrRtCondition cond_0 = rule.GetConditionAt(index);
			IlrSEQTest seq_1 = NewSEQTest(cond_0);
			// Recursion depth grows by one per condition, so the call stack deepens in step with
			// the length of the condition list.
			IlrSEQTest next_2 = NewSEQTest(rule, index + 1);
			// Null parts are skipped, so the And nodes built here never hold a null operand.
			if (seq_1 == null)
				return next_2;
			if (next_2 == null)
				return seq_1;
			// With both parts present, the current node becomes the left operand, which keeps the
			// conditions in their original left-to-right order.
			return new IlrSEQAndTest(seq_1, next_2);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrRtTest[] MakeTestArray(ArrayList tests)
		{
			// Copies the untyped list into a typed array; an element that is not an IlrRtTest
			// makes the cast throw InvalidCastException.
			int size = tests.Count;
			IlrRtTest[] ltests = new IlrRtTest[size];
			for (int i = 0; i < size; i++)
			{
				IlrRtTest test = (IlrRtTest) tests[i];
				ltests[i] = test;
			}
			return ltests;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeAnd(ArrayList tests)
		{
			// Converts the list form so that the array-based fold can be shared.
			IlrRtTest[] ltests = MakeTestArray(tests);
			return MakeAnd(ltests);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeAnd(IlrRtTest[] tests)
		{
			return MakeAnd(tests, 0);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeAnd(IlrRtTest[] tests, int index)
		{
			// Same right-nested fold as the rule-level one, but over tests. Tests t0, t1, t2 give
			// And(n0, And(n1, n2)), null nodes are dropped, and an empty array gives null.
			int testCount = tests.Length;
			if (index == testCount)
				return null;
			if (index == testCount - 1)
			{
				IlrRtTest test = tests[index];
				IlrSEQTest seq = NewSEQTest(test);
				return seq;
			}
			IlrRtTest test_0 = tests[index];
			IlrSEQTest seq_1 = NewSEQTest(test_0);
			IlrSEQTest next_2 = MakeAnd(tests, index + 1);
			if (seq_1 == null)
				return next_2;
			if (next_2 == null)
				return seq_1;
			return new IlrSEQAndTest(seq_1, next_2);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeOr(IlrRtTest[] tests)
		{
			return MakeOr(tests, 0);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeOr(IlrRtTest[] tests, int index)
		{
			// Mirror of the And fold that builds right-nested Or nodes: t0, t1, t2 give Or(n0,
			// Or(n1, n2)). A test whose node is null is left out of the disjunction, and an empty
			// array gives null.
			int testCount = tests.Length;
			if (index == testCount)
				return null;
			if (index == testCount - 1)
			{
				IlrRtTest test = tests[index];
				IlrSEQTest seq = NewSEQTest(test);
				return seq;
			}
			IlrRtTest test_0 = tests[index];
			IlrSEQTest seq_1 = NewSEQTest(test_0);
			IlrSEQTest next_2 = MakeOr(tests, index + 1);
			if (seq_1 == null)
				return next_2;
			if (next_2 == null)
				return seq_1;
			return new IlrSEQOrTest(seq_1, next_2);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeNot(IlrRtTest test)
		{
			// When the inner test yields no node the negation yields none either, so a Not node
			// never wraps null.
			IlrSEQTest seq = NewSEQTest(test);
			if (seq == null)
				return null;
			return new IlrSEQNotTest(seq);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQTest MakeAtom(IlrRtTest test)
		{
			// Leaf tests are wrapped whole, and the atom node keeps the runtime test itself.
			return new IlrSEQAtomTest(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreCondition(IlrRtEvaluateCondition cond)
		{
			// An evaluate condition becomes the conjunction of all its tests.
			return MakeAnd(cond.tests);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreCondition(IlrSimpleClassCondition cond)
		{
			// A class condition is converted only when it is not an event condition and has no
			// clause. Otherwise it yields null, and the rule-level fold leaves it out.
			bool withEvent = cond.eventCondition;
			System.String clause = cond.clause;
			if ((!withEvent) && (clause == null))
				return MakeAnd(cond.tests);
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreCondition(IlrNotClassCondition cond)
		{
			// Negated, existence, collection and time conditions produce no node. Through the
			// null-skipping fold in NewSEQTest(rule, index), they add nothing to the rule's
			// network.
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreCondition(IlrExistsClassCondition cond)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreCondition(IlrCollectClassCondition cond)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreCondition(IlrRtTimeCondition cond)
		{
			return null;
		}

		// IlrTestExplorer implementation 

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrTrueTest test)
		{
			// Leaf test kinds, including the always-true test, each become a single atom node, so
			// their contents are not explored any further.
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtBinaryTest test)
		{
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtInstanceOfTest test)
		{
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtUnknownTest test)
		{
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			return MakeAtom(test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrNegatedTest test)
		{
			// Converts the negated inner test and wraps it in a Not node, or yields null if the
			// inner test yields none.
			return MakeNot(test.test);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrAndTest test)
		{
			// A conjunction's tests are folded into nested And nodes.
			return MakeAnd(test.tests);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrOrTest test)
		{
			// A disjunction's tests are folded into nested Or nodes.
			return MakeOr(test.tests);
		}


		// IlrValueExplorer implementation 

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtConstantValue value_ren)
		{
			// Values are never turned into nodes: every ExploreValue overload returns null, and no
			// method in this factory calls them, because leaf tests are kept whole as atoms.
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtContextValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrVariableBinding value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtCastValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtAsValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtUnaryValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtBinaryValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtArrayLength value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtArrayElement value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtObjectValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtEventTimeValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtStaticFieldValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtFieldValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtComponentPropertyValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtTestValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrStaticMethodValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrMethodValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrFunctionValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtNewInstanceValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtIntervalValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtCollectInSourceValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtPropertyAccessValue value_ren)
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreValue(IlrRtScopeValue value_ren)
		{
			return null;
		}
	}
}
