/*
 * Answers whether a runtime test refers, anywhere inside it, to an object value, by walking the
 * test tree. ContainsObject clears the shared result flag and passes this explorer to the test.
 * Each ExploreTest overload then sets result from its operands or subtests, and value operands are
 * checked by the base class's ContainsObject.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTestObjectReferenceTester : IlrRtValueObjectReferenceTester, IlrTestExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTestObjectReferenceTester()
		: base()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override bool ContainsObject(IlrRtTest test)
		{
			// Resets result first so a leftover true from an earlier query cannot leak into this
			// one.
			result = false;
			test.ExploreTest(this);
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool ContainsObject(IlrRtTest[] tests)
		{
            // Stops at the first subtest that contains an object; an empty array gives false.
            for (int i = 0, n = tests.Length; i < n; i++)
            {
                IlrRtTest test = tests[i];
                if (ContainsObject(test))
                {
                    return true;
                }
            }
            return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrTrueTest test)
		{
			IlrRtValue value = test.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTest test)
		{
			IlrRtValue first = test.first;
			IlrRtValue second = test.second;
			// Each nested ContainsObject call overwrites result, so the flag is set only after the
			// operand checks return; the || skips the second operand once the first is found.
			result = ContainsObject(first) || ContainsObject(second);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtInstanceOfTest test)
		{
			IlrRtValue value = test.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnknownTest test)
		{
			IlrRtValue value = test.value_ren;
			result = ContainsObject(value);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			IlrRtValue event1 = test.evt0;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			result = ContainsObject(event1) || ContainsObject(lowerBound) || ContainsObject(upperBound);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			IlrRtValue event1 = test.firstEvent;
			IlrRtValue event2 = test.secondEvent;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			result = ContainsObject(event1) || ContainsObject(event2) || ContainsObject(lowerBound) || ContainsObject(upperBound);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrNegatedTest test)
		{
			// Negation does not change the answer: a NOT refers to whatever its subtest refers to.
			IlrRtTest subTest = test.test;
			result = ContainsObject(subTest);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrAndTest test)
		{
			// AND and OR are treated alike: the result is true if any subtest contains an object.
			IlrRtTest[] tests = test.tests;
			result = ContainsObject(tests);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreTest(IlrOrTest test)
		{
			IlrRtTest[] tests = test.tests;
			result = ContainsObject(tests);
			return null;
		}
	}
}
