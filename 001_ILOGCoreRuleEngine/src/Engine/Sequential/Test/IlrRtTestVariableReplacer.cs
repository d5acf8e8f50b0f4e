/*
 * Rebuilds runtime test trees with their variables replaced, acting as the visitor that each test
 * calls back through ExploreTest. Each overload passes the test's values through the inherited
 * value replacement, or recurses into sub-tests for negation, conjunction and disjunction. It
 * returns the original test object when every replaced child is reference-identical to the old
 * one. Otherwise it builds a fresh test of the same kind and carries over the fields that are not
 * values, so unchanged subtrees are shared between the old and new trees.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    class IlrRtTestVariableReplacer : IlrRtValueVariableReplacer, IlrTestExplorer, IlrValueExplorer
    {
        public IlrRtTestVariableReplacer()
        {
        }
        internal override IlrRtTest ReplaceVariables(IlrRtTest test)
        {
            // Double dispatch: the test calls back the ExploreTest overload for its own kind, and
            // the cast relies on that overload handing back a test.
            return (IlrRtTest)test.ExploreTest(this);
        }
        public IlrRtTest[] ReplaceVariables(IlrRtTest[] tests)
        {
            // A new array is always allocated, even when no element changes, so callers detect "no
            // change" by comparing elements rather than array references. An empty input gives an
            // empty new array.
            int tag_ren = tests.Length;
            IlrRtTest[] results = new IlrRtTest[tag_ren];
            for (int i = 0; i < tag_ren; i++)
            {
                IlrRtTest test = tests[i];
                IlrRtTest result = ReplaceVariables(test);
                results[i] = result;
            }
            return results;
        }
        public object ExploreTest(IlrTrueTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.value_ren);
            // The object casts force a reference comparison and skip any == operator the value
            // type may define; identity means the replacement found nothing to change.
            if ((object)value0 == (object)test.value_ren)
            {
                return test;
            }
            return new IlrTrueTest(value0);
        }
        public object ExploreTest(IlrRtBinaryTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.first);
            IlrRtValue value1 = ReplaceVariables(test.second);
            if ((object)value0 == (object)test.first && (object)value1 == (object)test.second)
            {
                return test;
            }
            // Only the two operands are rewritten; the comparison object is reused as is in the
            // new test, as are the class, flag and before fields in the overloads below.
            IlrBinaryTester tester_ren = test.tester;
            return new IlrRtBinaryTest(value0, value1, tester_ren);
        }
        public object ExploreTest(IlrRtInstanceOfTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.value_ren);
            if ((object)value0 == (object)test.value_ren)
            {
                return test;
            }
            IlrReflectClass clazz_0 = test.clazz;
            return new IlrRtInstanceOfTest(value0, clazz_0);
        }
        public object ExploreTest(IlrRtUnknownTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.value_ren);
            if ((object)value0 == (object)test.value_ren)
            {
                return test;
            }
            bool unknown_0 = test.unknown;
            return new IlrRtUnknownTest(value0, unknown_0);
        }
        public object ExploreTest(IlrRtUnaryTemporalTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.evt0);
            IlrRtValue value1 = ReplaceVariables(test.lowerBound);
            IlrRtValue value2 = ReplaceVariables(test.upperBound);
            // All three values must come back unchanged for the original to be kept; if any one
            // differs, a whole new temporal test is built from the three results.
            if ((object)value0 == (object)test.evt0 && (object)value1 == (object)test.lowerBound
                 && (object)value2 == (object)test.upperBound)
            {
                return test;
            }
            return new IlrRtUnaryTemporalTest(value0, value1, value2);
        }
        public object ExploreTest(IlrRtBinaryTemporalTest test)
        {
            IlrRtValue value0 = ReplaceVariables(test.firstEvent);
            IlrRtValue value1 = ReplaceVariables(test.secondEvent);
            IlrRtValue value2 = ReplaceVariables(test.lowerBound);
            IlrRtValue value3 = ReplaceVariables(test.upperBound);
            if ((object)value0 == (object)test.firstEvent && (object)value1 == (object)test.secondEvent
                 && (object)value2 == (object)test.lowerBound && (object)value3 == (object)test.upperBound)
            {
                return test;
            }
            bool before_0 = test.before;
            return new IlrRtBinaryTemporalTest(value0, value1, value2, value3, before_0);
        }
        public object ExploreTest(IlrNegatedTest test)
        {
            // Recursing through ReplaceVariables(IlrRtTest) rebuilds nested trees bottom-up, so a
            // negation is reallocated only when something beneath it changed.
            IlrRtTest test0 = ReplaceVariables(test.test);
            if ((object)test0 == (object)test.test)
            {
                return test;
            }
            return new IlrNegatedTest(test0);
        }
        public object ExploreTest(IlrAndTest test)
        {
            IlrRtTest[] tests_0 = ReplaceVariables(test.tests);
            // An element-wise check is needed because the array overload always returns a new
            // array; when AreIdentical reports a match, the original conjunction and its array are
            // kept.
            if (AreIdentical(tests_0, test.tests))
            {
                return test;
            }
            return new IlrAndTest(tests_0);
        }
        public object ExploreTest(IlrOrTest test)
        {
            IlrRtTest[] tests_0 = ReplaceVariables(test.tests);
            if (AreIdentical(tests_0, test.tests))
            {
                return test;
            }
            return new IlrOrTest(tests_0);
        }
    }
}
