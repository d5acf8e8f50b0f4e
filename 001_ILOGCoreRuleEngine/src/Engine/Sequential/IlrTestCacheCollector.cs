/*
 * Walks each rule's conditions as a visitor and records every leaf test it reaches, with a rank
 * that is the test's position among the tests collected for that rule. CollectTests installs the
 * target RankedTests in a field and restores the previous target and rank afterwards. Condition
 * callbacks pass their tests on, and the And, Or, negated and value-wrapping true tests are
 * descended into rather than recorded. Leaf tests go through AddTest, which stores the current
 * rank and then advances it. Event conditions, time conditions and all values add nothing.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.Rules;
using TestExplorer = ILOG.CoreRuleEngine.Engine.Base.IlrTestExplorer;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>Explores conditions to collect the tests sorted by their ranks.</summary>
	/// <remarks>Explores conditions to collect the tests sorted by their ranks.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrTestCacheCollector : IlrConditionExplorer, TestExplorer, IlrValueExplorer
	{
		/// <summary>
		/// Holds the collected tests in insertion order, a map from each test to its rank, and the
		/// highest rank seen.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class RankedTests
		{
			/// <summary>
			/// Ranks from 0 to 31 are stored in intWrappers on first request and read back
			/// afterwards.
			/// </summary>
			private const int INT_WRAPPER_COUNT = 32;

			/// <summary>
			/// Returned by GetRank for a test that was never added.
			/// </summary>
			public const int NOT_RANKED = -1;

			private System.Nullable<int>[] intWrappers;

			/// <summary>
			/// Every AddTest call appends here, so a test added twice appears twice in GetTests
			/// while the map keeps one rank for it.
			/// </summary>
			private System.Collections.ArrayList tests;

			private System.Collections.Hashtable testRankMap;

			/// <summary>
			/// Starts at 0, so an empty collection and one holding a single rank-0 test both report
			/// 0.
			/// </summary>
			private int maxRank;

			public RankedTests()
			{
				intWrappers = new System.Nullable<int>[INT_WRAPPER_COUNT];
				tests = new System.Collections.ArrayList();
				testRankMap = new System.Collections.Hashtable();
				maxRank = 0;
			}

			public virtual int GetMaxRank()
			{
				return maxRank;
			}

			public virtual int GetRank(IlrRtTest test)
			{
				System.Nullable<int> rankWrapper = (System.Nullable<int>)ILOG.J2CsMapping.Collections.Collections.Get(testRankMap, test);
				// A null lookup result means the test was never added.
				if (rankWrapper != null)
				{
					return rankWrapper.Value;
				}
				return NOT_RANKED;
			}

			public virtual IlrRtTest[] GetTests()
			{
				// The array is sized to the list, so the result holds exactly the added tests in
				// the order they were added.
				int count = tests.Count;
				IlrRtTest[] result = new IlrRtTest[count];
				return (IlrRtTest[])ILOG.J2CsMapping.Collections.Collections.ToArray(tests, result);
			}

			public virtual void AddTest(IlrRtTest test, int rank)
			{
				System.Nullable<int> wrapper = GetIntWrapper(rank);
				if (rank > maxRank)
				{
					maxRank = rank;
				}
				ILOG.J2CsMapping.Collections.Collections.Put(testRankMap, test, wrapper);
				tests.Add(test);
			}

			/// <summary>
			/// Values from 0 to 31 are kept in intWrappers once first asked for; any other value,
			/// such as 32 or -1, is converted directly on each call.
			/// </summary>
			public virtual System.Nullable<int> GetIntWrapper(int value_ren)
			{
				int len = intWrappers.Length;
				if (value_ren >= 0 && value_ren < len)
				{
					System.Nullable<int> wrapper = intWrappers[value_ren];
					if (wrapper == null)
					{
						wrapper = value_ren;
						intWrappers[value_ren] = (System.Nullable<int>)wrapper;
					}
					return wrapper;
				}
				return value_ren;
			}
		}

		/// <summary>
		/// Null outside CollectTests, so AddTest only works during a collection.
		/// </summary>
		private RankedTests tests;

		/// <summary>
		/// The rank the next recorded test receives within the current rule.
		/// </summary>
		private int rank;

		public IlrTestCacheCollector()
		{
			tests = null;
			rank = 0;
		}

		public virtual RankedTests CollectTests(RuleBase[] rules)
		{
			RankedTests result = new RankedTests();
			CollectTests(rules, result);
			return result;
		}

		public virtual void CollectTests(RuleBase[] rules, RankedTests tests_0)
		{
			// Saving and restoring in finally lets a nested CollectTests run and hand back the
			// outer target and rank, even if exploring throws.
			RankedTests previousTests = tests;
			int previousRank = rank;
			try
			{
				tests = tests_0;
				AddTests(rules);
			}
			finally
			{
				tests = previousTests;
				rank = previousRank;
			}
		}

		/// <summary>Explores conditions to collect the tests from the given rules.</summary>
		/// <remarks>Explores conditions to collect the tests from the given rules.</remarks>
		private void AddTests(RuleBase[] rules)
		{
			for (int n = rules.Length, i = 0; i < n; ++i)
			{
				RuleBase rule = rules[i];
				AddTests(rule);
			}
		}

		private void AddTests(RuleBase rule)
		{
			int cn = rule.GetConditionCount();
			// Resetting here makes ranks per-rule positions: conditions holding A and And(B, C)
			// give A 0, B 1, C 2, and the next rule starts again at 0.
			rank = 0;
			for (int j = 0; j < cn; ++j)
			{
				IlrRtCondition cond = rule.GetConditionAt(j);
				AddTests(cond);
			}
		}

		private void AddTests(IlrRtCondition condition)
		{
			condition.ExploreCondition(this);
		}

		private void AddTests(System.Collections.ArrayList tests_0)
		{
			for (int n = tests_0.Count, i = 0; i < n; ++i)
			{
				IlrRtTest test = (IlrRtTest)tests_0[i];
				AddTests(test);
			}
		}

		private void AddTests(IlrRtTest[] tests_0)
		{
			for (int n = tests_0.Length, i = 0; i < n; ++i)
			{
				IlrRtTest test = tests_0[i];
				AddTests(test);
			}
		}

		private void AddTests(IlrRtTest test)
		{
			test.ExploreTest(this);
		}

		/// <summary>Adds a test into the table.</summary>
		/// <remarks>Adds a test into the table.</remarks>
		private void AddTest(IlrRtTest test)
		{
			// Records the test at the current rank before advancing it, so ranks within a rule are
			// 0, 1, 2 and so on in exploration order.
			tests.AddTest(test, rank);
			++rank;
		}

		public virtual object ExploreCondition(IlrRtEvaluateCondition cond)
		{
			AddTests(cond.tests);
			return null;
		}

		public virtual object ExploreCondition(IlrSimpleClassCondition cond)
		{
			// Event conditions contribute no tests and do not advance the rank.
			if (!cond.eventCondition)
			{
				AddTests(cond.tests);
			}
			return null;
		}

		public virtual object ExploreCondition(IlrNotClassCondition cond)
		{
			if (!cond.eventCondition)
			{
				AddTests(cond.tests);
			}
			return null;
		}

		public virtual object ExploreCondition(IlrExistsClassCondition cond)
		{
			if (!cond.eventCondition)
			{
				AddTests(cond.tests);
			}
			return null;
		}

		public virtual object ExploreCondition(IlrCollectClassCondition cond)
		{
			if (!cond.eventCondition)
			{
				AddTests(cond.tests);
			}
			return null;
		}

		public virtual object ExploreCondition(IlrRtTimeCondition cond)
		{
			// Time conditions contribute no tests.
			return null;
		}

		public virtual object ExploreTest(IlrTrueTest test)
		{
			{
				IlrRtValue val = test.value_ren;
				// A true test wrapping a test value is replaced by the wrapped test, which is
				// explored in its place; otherwise the true test itself is recorded.
				if (val is IlrRtTestValue)
				{
					IlrRtTestValue val1 = (IlrRtTestValue)val;
					IlrRtTest test1 = val1.GetTest();
					AddTests(test1);
				}
				else
				{
					AddTest(test);
				}
			}
			return null;
		}

		public virtual object ExploreTest(IlrRtBinaryTest test)
		{
			AddTest(test);
			return null;
		}

		public virtual object ExploreTest(IlrRtInstanceOfTest test)
		{
			AddTest(test);
			return null;
		}

		public virtual object ExploreTest(IlrRtUnknownTest test)
		{
			AddTest(test);
			return null;
		}

		public virtual object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			AddTest(test);
			return null;
		}

		public virtual object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			AddTest(test);
			return null;
		}

		public virtual object ExploreTest(IlrNegatedTest test)
		{
			// Only the inner test is recorded, so a negation and its operand share one rank.
			AddTests(test.test);
			return null;
		}

		public virtual object ExploreTest(IlrAndTest test)
		{
			// The children are explored in order and the And test itself gets no rank.
			AddTests(test.tests);
			return null;
		}

		public virtual object ExploreTest(IlrOrTest test)
		{
			// Same as And: only the children are ranked.
			AddTests(test.tests);
			return null;
		}

		/// <summary>
		/// Values are not descended into here, so tests inside values are reached only through the
		/// true-test case above.
		/// </summary>
		public virtual object ExploreValue(IlrRtConstantValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtContextValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrVariableBinding value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtCastValue value_ren)
		{
			return null;
		}


		public virtual object ExploreValue(IlrRtAsValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtUnaryValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtBinaryValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtArrayLength value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtArrayElement value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtObjectValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtEventTimeValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtStaticFieldValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtFieldValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtComponentPropertyValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtTestValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrStaticMethodValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrMethodValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrFunctionValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtNewInstanceValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtIntervalValue value_ren)
		{
			return null;
		}
		public virtual object ExploreValue(IlrRtCollectInSourceValue value_ren)
		{
			return null;
		}
		public virtual object ExploreValue(IlrRtPropertyAccessValue value_ren)
		{
			return null;
		}

		public virtual object ExploreValue(IlrRtScopeValue value_ren)
		{
			return null;
		}
	}
}
