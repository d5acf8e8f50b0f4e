/*
 * Rebuilds a runtime test tree by passing every value operand through the inherited
 * RemoveVariables(IlrRtValue), using double dispatch. RemoveVariables(IlrRtTest) calls
 * test.ExploreTest(this), and the test calls back the ExploreTest overload that matches its
 * concrete type. Each overload rebuilds its operands and compares them with the originals. If
 * nothing changed, it returns the original test object; otherwise it builds a new test of the same
 * kind that carries over the tester, class or flags unchanged. Negated, and and or tests recurse
 * through the same entry point, so trees are rebuilt bottom up and unchanged subtrees are shared
 * rather than copied.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    
    using ILOG.CoreRuleEngine.Engine.Base;
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public  class IlrRtTestVariableRemover : IlrRtValueVariableRemover, IlrTestExplorer, IlrValueExplorer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtTestVariableRemover()
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override sealed IlrRtTest RemoveVariables(IlrRtTest test)
        {
            // The cast holds because each ExploreTest overload here returns either its argument or
            // a newly built test of the same kind.
            return (IlrRtTest) test.ExploreTest(this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrRtTest[] RemoveVariables(IlrRtTest[] tests)
        {
            // A new array is always allocated, even when no element changes, so callers use
            // AreIdentical to find out whether anything differs. An empty input gives an empty
            // array, and a null input throws on Length.
            int size=(int) tests.Length;
            IlrRtTest[] tests_ren=new IlrRtTest[size];
            {
                for (int i=0; i < size; i++)
                {
                    IlrRtTest test=tests[i];
                    // Elements keep their positions, so index i of the result is always the
                    // rebuilt form of index i of the input.
                    IlrRtTest test_ren=RemoveVariables(test);
                    tests_ren[i] = test_ren;
                }
            }
            return tests_ren;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrTrueTest test)
        {
            IlrRtValue value_ren=RemoveVariables(test.value_ren);
            // Returning the same instance when the operand comes back unchanged lets parent tests
            // see, through their own checks, that nothing below them changed.
            if (value_ren == test.value_ren)
            {
                return test;
            }
            return  new IlrTrueTest(value_ren);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrRtBinaryTest test)
        {
            IlrRtValue first_ren=RemoveVariables(test.first);
            IlrRtValue second_ren=RemoveVariables(test.second);
            // A new test is built if either operand differs; the tester object itself is reused,
            // not rebuilt.
            if (first_ren == test.first && second_ren == test.second)
            {
                return test;
            }
            ILOG.CoreRuleEngine.Factory.IlrBinaryTester tester=test.tester;
            return  new IlrRtBinaryTest(first_ren, second_ren, tester);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrRtInstanceOfTest test)
        {
            IlrRtValue value_ren=RemoveVariables(test.value_ren);
            if (value_ren == test.value_ren)
            {
                return test;
            }
            ILOG.CoreRuleEngine.Factory.IlrReflectClass clazz=test.clazz;
            return  new IlrRtInstanceOfTest(value_ren, clazz);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrRtUnknownTest test)
        {
            IlrRtValue value_ren=RemoveVariables(test.value_ren);
            if (value_ren == test.value_ren)
            {
                return test;
            }
            bool unknown=test.unknown;
            return  new IlrRtUnknownTest(value_ren, unknown);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrRtUnaryTemporalTest test)
        {
            IlrRtValue event0_ren=RemoveVariables(test.evt0);
            IlrRtValue lowerBound_ren=RemoveVariables(test.lowerBound);
            IlrRtValue upperBound_ren=RemoveVariables(test.upperBound);
            // All three operands must come back unchanged for the original test to be reused.
            if (event0_ren == test.evt0 && lowerBound_ren == test.lowerBound && upperBound_ren == test.upperBound)
            {
                return test;
            }
            return  new IlrRtUnaryTemporalTest(event0_ren, lowerBound_ren, upperBound_ren);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrRtBinaryTemporalTest test)
        {
            IlrRtValue firstEvent_ren=RemoveVariables(test.firstEvent);
            IlrRtValue secondEvent_ren=RemoveVariables(test.secondEvent);
            IlrRtValue lowerBound_ren=RemoveVariables(test.lowerBound);
            IlrRtValue upperBound_ren=RemoveVariables(test.upperBound);
            // All four operands are checked; the before flag is copied unchanged into any rebuilt
            // test.
            if (firstEvent_ren == test.firstEvent && secondEvent_ren == test.secondEvent && lowerBound_ren == test.lowerBound && upperBound_ren == test.upperBound)
            {
                return test;
            }
            bool before=test.before;
            return  new IlrRtBinaryTemporalTest(firstEvent_ren, secondEvent_ren, lowerBound_ren, upperBound_ren, before);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrNegatedTest test)
        {
            // The subtest goes through the test dispatch rather than the value overload, so
            // negations nest to any depth.
            IlrRtTest subtest_ren=RemoveVariables(test.test);
            if (subtest_ren == test.test)
            {
                return test;
            }
            return  new IlrNegatedTest(subtest_ren);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrAndTest test)
        {
            IlrRtTest[] tests_ren=RemoveVariables(test.tests);
            // AreIdentical decides whether the rebuilt array matches the original, so a
            // conjunction with no changed member keeps its instance.
            if (AreIdentical(tests_ren, test.tests))
            {
                return test;
            }
            return  new IlrAndTest(tests_ren);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public  object ExploreTest(IlrOrTest test)
        {
            // Handled the same way as a conjunction, through the shared array overload.
            IlrRtTest[] tests_ren=RemoveVariables(test.tests);
            if (AreIdentical(tests_ren, test.tests))
            {
                return test;
            }
            return  new IlrOrTest(tests_ren);
        }
    }
}
