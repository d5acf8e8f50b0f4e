using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Rewriting 
{
	/// <summary>
	/// A test comparator.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRWRtTestComparator : IlrRWRtValueComparator, IlrTestExplorer 
	{
		/// <summary>
		/// The tests indexer.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrRWRtTestIndexer testIndexer;

		/// <summary>
		/// The test that the visited test is compared against. It is set only for the duration of
		/// one Compare call and read by the ExploreTest overloads.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrRtTest secondTest;

		/// <summary>
		/// Used only by subclasses. With no indexer set, GetIndex fails until testIndexer is
		/// assigned.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrRWRtTestComparator() {
			testIndexer = null;
			secondTest = null;
		}

		/// <summary>
		/// Defines the tests indexer.
		/// </summary>
		/// <param name="reflect"> The reflection service.</param>
		/// <param name="indexer"> The test indexer.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRWRtTestComparator(IlrReflect reflect, IlrRWRtTestIndexer indexer) : base(reflect, indexer) {
			// The same indexer is passed to the base class, so tests and values are ranked by one
			// shared set of ranks.
			testIndexer = indexer;
			secondTest = null;
		}

		/// <summary>
		/// Creates a test comparator.
		/// </summary>
		/// <param name="reflect"> The reflection service.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRWRtTestComparator(IlrReflect reflect) 
			: this(reflect, new IlrRWRtTestIndexer())
		{}

		/// <summary>
		/// Returns the index of a test.
		/// </summary>
		/// <param name="test"> A test.</param>
		/// <returns> The index of <code>test</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetIndex(IlrRtTest test) {
			return testIndexer.GetIndex(test);
		}

		/// <summary>
		/// Compares a test to a second test.
		/// </summary>
		/// <param name="first"> The first test.</param>
		/// <param name="second"> The second test.</param>
		/// <returns> A strictly negative integer, zero or a strictly positive
		/// integer depending on whether <code>first</code> is less than,
		/// equal to or greater than <code>second</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public sealed override int Compare(IlrRtTest first, IlrRtTest second) {
			// Two references to the same test are equal without visiting either one. This also
			// stops recursion when a composite test shares a subtest.
			if(first == second)
				return 0;
			int indexFirst = GetIndex(first);
			int indexSecond = GetIndex(second);
			// The difference is taken as second minus first, so a higher-ranked kind of test
			// orders before a lower one. For example, a binary test (29) against a true test (28)
			// gives 28 - 29 = -1. The ranks are small non-negative constants, so the subtraction
			// cannot overflow.
			int diff = indexSecond - indexFirst;
			if(diff != 0)
				return diff;
			// The state is saved and restored because a composite test (negated, And, Or) calls
			// Compare again from inside ExploreTest. A nested call would otherwise overwrite the
			// outer result and second test.
			int oldResult = result;
			IlrRtTest oldSecondTest = secondTest;
			// Both ranks are equal here, so second is the same kind as first. That is what lets
			// every ExploreTest overload cast secondTest to its own type.
			try {
				result = 0;
				secondTest = second;
				// The overload matching the runtime kind of first writes its verdict into result.
				first.ExploreTest(this);
				return result;
			}
			finally {
				result = oldResult;
				secondTest = oldSecondTest;
			}
		}

		/// <summary>
		/// Compares a test binary tester to a second test binary tester.
		/// </summary>
		/// <param name="first"> The first binary tester.</param>
		/// <param name="second"> The second test binary tester.</param>
		/// <returns> A strictly negative integer, zero or a
		/// strictly positive integer depending on whether
		/// <code>first</code> is less than, equal to or greater than
		/// <code>second</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Compare(IlrBinaryTester first, IlrBinaryTester second) {
			// Testers are ordered only by their kind, in ascending order. Two testers of the same
			// kind compare equal, whatever else they hold.
			int k1 = first.GetKind();
			int k2 = second.GetKind();
			return k1 - k2;
		}

		/// <summary>
		/// Compares an array of test to a second array of test.
		/// </summary>
		/// <param name="first"> The first test array.</param>
		/// <param name="second"> The second test array.</param>
		/// <returns> A strictly negative integer, zero or a strictly positive
		/// integer depending on whether <code>first</code> is less than,
		/// equal to or greater than <code>second</code>.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Compare(IlrRtTest[] first, IlrRtTest[] second) {
			// Shorter arrays order first. For example, lengths 2 and 3 give -1 before any element
			// is looked at.
			int lengthFirst = first.Length;
			int lengthSecond = second.Length;
			int diff = lengthFirst - lengthSecond;
			if(diff == 0) {
				// Equal lengths are compared element by element, and the first non-zero difference
				// decides. Two empty arrays compare equal.
				for(int i = 0; i < lengthFirst; i++) {
					IlrRtTest ti = first[i];
					IlrRtTest tj = second[i];
					diff = Compare(ti, tj);
					if(diff != 0)
						break;
				}
			}
			return diff;
		}

		/// <summary>
		/// Executed when a true test is explored.
		/// </summary>
		/// <param name="first"> The true test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest first) {
			// This cast holds because Compare visits only tests of equal rank.
			IlrTrueTest second = (IlrTrueTest) secondTest;
			IlrRtValue firstValue = first.value_ren;
			IlrRtValue secondValue = second.value_ren;
			result = Compare(firstValue, secondValue);
			return null;
			}

		/// <summary>
		/// Executed when a binary test is explored.
		/// </summary>
		/// <param name="first"> The binary test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest first) {
			// Parts are compared in a fixed order: tester kind, then first operand, then second
			// operand. Each later part is looked at only when the earlier ones are equal.
			IlrRtBinaryTest second = (IlrRtBinaryTest) secondTest;
			IlrBinaryTester testerFirst = first.tester;
			IlrBinaryTester testerSecond = second.tester;
			result = Compare(testerFirst, testerSecond);
			if(result == 0) {
				IlrRtValue firstFirst = first.first;
				IlrRtValue firstSecond = second.first;
				result = Compare(firstFirst, firstSecond);
				if(result == 0) {
					IlrRtValue secondFirst = first.second;
					IlrRtValue secondSecond = second.second;
					result = Compare(secondFirst, secondSecond);
				}
			}
			return null;
		}

		/// <summary>
		/// Executed when an instance test is explored.
		/// </summary>
		/// <param name="first"> The instance test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest first) {
			// The class is compared first and the tested value second.
			IlrRtInstanceOfTest second = (IlrRtInstanceOfTest) secondTest;
			IlrReflectClass clazzFirst = first.clazz;
			IlrReflectClass clazzSecond = second.clazz;
			result = Compare(clazzFirst, clazzSecond);
			if(result == 0) {
				IlrRtValue firstValue = first.value_ren;
				IlrRtValue secondValue = second.value_ren;
				result = Compare(firstValue, secondValue);
			}
			return null;
		}

		/// <summary>
		/// Executed when an unkown test is explored.
		/// </summary>
		/// <param name="first"> The unkown test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest first) {
			// A test with the unknown flag set orders after one without it. Two tests with the
			// same flag are ordered by their values.
			IlrRtUnknownTest second = (IlrRtUnknownTest) secondTest;
			bool unknownFirst = first.unknown;
			bool unknownSecond = second.unknown;
			if(unknownFirst) {
				if(unknownSecond) {
					IlrRtValue firstValue = first.value_ren;
					IlrRtValue secondValue = second.value_ren;
					result = Compare(firstValue, secondValue);
				}
				else 
					result = 1;
			}
			else if(unknownSecond)
				result = -1;
			else {
				IlrRtValue firstValue = first.value_ren;
				IlrRtValue secondValue = second.value_ren;
				result = Compare(firstValue, secondValue);
			}
			return null;
		}

		/// <summary>
		/// Executed when a unary temporal test is explored.
		/// </summary>
		/// <param name="first"> The unary temporal test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest first) {
			// Parts are compared in this order: event, lower bound, upper bound.
			IlrRtUnaryTemporalTest second = (IlrRtUnaryTemporalTest) secondTest;
			IlrRtValue firstEvt0 = first.evt0;
			IlrRtValue secondEvt0 = second.evt0;
			result = Compare(firstEvt0, secondEvt0);
			if(result == 0) {
				IlrRtValue lowerBoundFirst = first.lowerBound;
				IlrRtValue lowerBoundSecond = second.lowerBound;
				result = Compare(lowerBoundFirst, lowerBoundSecond);
				if(result == 0) {
					IlrRtValue upperBoundFirst = first.upperBound;
					IlrRtValue upperBoundSecond = second.upperBound;
					result = Compare(upperBoundFirst, upperBoundSecond);	
				}
			}
			return null;
		}

		/// <summary>
		/// Executed when a binary temporal test is explored.
		/// </summary>
		/// <param name="first"> The binary temporal test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest first) {
			// Parts are compared in this order: first event, second event, lower bound, upper
			// bound.
			IlrRtBinaryTemporalTest second = (IlrRtBinaryTemporalTest) secondTest;
			IlrRtValue firstFirst = first.firstEvent;
			IlrRtValue firstSecond = second.firstEvent;
			result = Compare(firstFirst, firstSecond);
			if(result == 0) {
				IlrRtValue secondFirst = first.secondEvent;
				IlrRtValue secondSecond = second.secondEvent;
				result = Compare(secondFirst, secondSecond);
				if(result == 0) {
					IlrRtValue lowerBoundFirst = first.lowerBound;
					IlrRtValue lowerBoundSecond = second.lowerBound;
					result = Compare(lowerBoundFirst, lowerBoundSecond);
					if(result == 0) {
						IlrRtValue upperBoundFirst = first.upperBound;
						IlrRtValue upperBoundSecond = second.upperBound;
						result = Compare(upperBoundFirst, upperBoundSecond);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Executed when a negated test is explored.
		/// </summary>
		/// <param name="first"> The negated test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest first) {
			IlrNegatedTest second = (IlrNegatedTest) secondTest;
			IlrRtTest firstTest = first.test;
			IlrRtTest secondInnerTest = second.test;
			// This nested Compare reenters the comparator, which is safe only because Compare
			// saves and restores result and secondTest.
			result = Compare(firstTest, secondInnerTest);
			return null;
		}

		/// <summary>
		/// Executed when an And test is explored.
		/// </summary>
		/// <param name="first"> The And test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest first) {
			IlrAndTest second = (IlrAndTest) secondTest;
			IlrRtTest[] firstTests = first.tests;
			IlrRtTest[] secondTests = second.tests;
			// Subtests are compared by position, so the same subtests listed in a different order
			// compare unequal.
			result = Compare(firstTests, secondTests);
			return null;
		}

		/// <summary>
		/// Executed when an Or test is explored.
		/// </summary>
		/// <param name="first"> The Or test explored.</param>
		/// <returns> The evaluation result of the exploration.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest first) {
			IlrOrTest second = (IlrOrTest) secondTest;
			IlrRtTest[] firstTests = first.tests;
			IlrRtTest[] secondTests = second.tests;
			// As for And tests, the subtests are compared by position and their order matters.
			result = Compare(firstTests, secondTests);
			return null;
		}
	} //IlrRWRtTestComparator
} //ILOG.CoreRuleEngine.Engine.Sequential.Rewriting
