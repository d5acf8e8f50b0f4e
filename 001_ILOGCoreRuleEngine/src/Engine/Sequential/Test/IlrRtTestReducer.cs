using System;
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{

/// <summary> Utility which reduces tests. This class extends {@link IlrRtValueReducer} to reduce tests.
/// This subclass performs constant folding:
/// binary tests between constant values, negated constant tests and constant
/// members of <code>IlrAndTest</code> and <code>IlrOrTest</code> are folded,
/// and an <code>IlrAndTest</code> or <code>IlrOrTest</code> left with a single test
/// <em>e</em> is replaced by just <em>e</em>.
/// It does not normalize tests.
///
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrRtTestReducer : IlrRtValueReducer, IlrTestExplorer, IlrValueExplorer
{

    /// <summary> Creates a test reducer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrRtTestReducer() : base()
    {
    }

    /// <summary> Creates a test reducer.
    /// </summary>
    /// <param name="reflect">the reflect associated with this reducer.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTestReducer(IlrReflect reflect) : base(reflect)
    {
    }

    /// <summary>Returns a syntactically reduced version of the test. </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> a syntactically reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override IlrRtTest Reduce(IlrRtTest test)
    {
        // Dispatch is double: the test calls back the ExploreTest overload matching its own type,
        // so each test kind must have an overload here.
        return (IlrRtTest)test.ExploreTest(this);
    }

    /// <summary>Returns the wrapper of the constant value or null if the test is not
    /// a constant test, i.e an {@link IlrTrueTest} with an {@link IlrRtConstantValue}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the wrapper of the constant value or null if the test is not
    /// a constant test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed override Object GetConstantWrapper(IlrRtTest test)
    {
        // Only an IlrTrueTest can be constant here; a negated or binary test that folds to a
        // constant is first rewritten into an IlrTrueTest by MakeConstantTest.
        if (test is IlrTrueTest)
        {
            IlrTrueTest trueTest = (IlrTrueTest)test;
            IlrRtValue value_1 = trueTest.value_ren;
            // Delegates to the value overload, which yields a non-null wrapper only for a constant
            // value.
            Object constant = GetConstantWrapper(value_1);
            return constant;
        }
        return null;
    }

    /// <summary>Reduce an array of tests. Element order is preserved. </summary>
    ///
    /// <param name="tests">an array of tests. </param>
    /// <returns> array of reduced tests</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTest[] Reduce(IlrRtTest[] tests)
    {
        int length = tests.Length;
        // A new array is always returned, even when every element reduces to itself, so the
        // caller's array is never written to.
        IlrRtTest[] new_tests = new IlrRtTest[length];
        for (int i = 0; i < length; i++)
        {
            IlrRtTest test = tests[i];
            IlrRtTest test_2 = Reduce(test);
            new_tests[i] = test_2;
        }
        return new_tests;
    }

    /// <summary>Returns the test "true" or "false". </summary>
    ///
    /// <param name="value_ren">the boolean value of the test.
    /// </param>
    ///
    /// <returns> the test "true" or "false".
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTest MakeConstantTest(bool value_ren)
    {
        IlrReflectClass type = reflect.BooleanType();
        Object d = value_ren;
        // The wrapper is the boxed bool, which is why callers can unbox the result of
        // GetConstantWrapper with a plain cast to bool.
        IlrRtValue c = new IlrRtConstantValue(reflect, type, d);
        return new IlrTrueTest(c);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrTrueTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrTrueTest test)
    {
        IlrRtValue value_1 = Reduce(test.value_ren);
        // Reference equality is the "nothing changed" signal: returning the same instance lets
        // enclosing tests skip rebuilding themselves.
        if (value_1 == test.value_ren)
        {
            return test;
        }
        return new IlrTrueTest(value_1);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrBinaryTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtBinaryTest test)
    {
        IlrRtValue first = Reduce(test.first);
        IlrRtValue second = Reduce(test.second);
        Object firstCons = GetConstantWrapper(first);
        Object secondCons = GetConstantWrapper(second);
        // Folding needs both sides constant; with one constant side the test is only rebuilt, for
        // example 3 < x stays a binary test.
        if (firstCons != null && secondCons != null)
        {
            IlrBinaryTester tester = test.tester;
            // The tester is run now on the constant wrappers, so for 2 < 5 the whole test becomes
            // the constant "true".
            bool result = tester.Evaluate(firstCons, secondCons);
            return MakeConstantTest(result);
        }
        // Checked after folding, so a test whose operands were already constant is still replaced
        // by a constant test.
        if (first == test.first && second == test.second)
        {
            return test;
        }
        IlrBinaryTester tester_3 = test.tester;
        return new IlrRtBinaryTest(first, second, tester_3);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrRtInstanceOfTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtInstanceOfTest test)
    {
        IlrRtValue value_1 = Reduce(test.value_ren);
        if (value_1 == test.value_ren)
        {
            return test;
        }
        IlrReflectClass clazz = test.clazz;
        return new IlrRtInstanceOfTest(value_1, clazz);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrRtUnknownTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtUnknownTest test)
    {
        IlrRtValue value_1 = Reduce(test.value_ren);
        if (value_1 == test.value_ren)
        {
            return test;
        }
        bool unknown = test.unknown;
        return new IlrRtUnknownTest(value_1, unknown);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrRtUnaryTemporalTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtUnaryTemporalTest test)
    {
        IlrRtValue evt0 = Reduce(test.evt0);
        IlrRtValue lowerBound = Reduce(test.lowerBound);
        IlrRtValue upperBound = Reduce(test.upperBound);
        // Temporal tests are never folded to constants; only their event and bound values are
        // reduced.
        if (evt0 == test.evt0 && lowerBound == test.lowerBound && upperBound == test.upperBound)
        {
            return test;
        }
        return new IlrRtUnaryTemporalTest(evt0, lowerBound, upperBound);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is {@link IlrRtBinaryTemporalTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtBinaryTemporalTest test)
    {
        IlrRtValue firstEvent = Reduce(test.firstEvent);
        IlrRtValue secondEvent = Reduce(test.secondEvent);
        IlrRtValue lowerBound = Reduce(test.lowerBound);
        IlrRtValue upperBound = Reduce(test.upperBound);
        if (firstEvent == test.firstEvent && secondEvent == test.secondEvent && lowerBound == test.lowerBound && upperBound == test.upperBound)
        {
            return test;
        }
        bool before = test.before;
        return new IlrRtBinaryTemporalTest(firstEvent, secondEvent, lowerBound, upperBound, before);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrNegatedTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrNegatedTest test)
    {
        IlrRtTest subtest = Reduce(test.test);
        Object constant = GetConstantWrapper(subtest);
        if (constant != null)
        {
            // The cast assumes the reduced subtest is a boolean constant, which holds when it was
            // built by MakeConstantTest.
            bool b = (bool)constant;
            return MakeConstantTest(!b);
        }
        // A non-constant subtest keeps its negation; no double-negation removal is done.
        if (subtest == test.test)
        {
            return test;
        }
        return new IlrNegatedTest(subtest);
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrAndTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrAndTest test)
    {
        // Subtests are reduced before the loop, so constants produced by nested folding are seen
        // here.
        IlrRtTest[] tests = Reduce(test.tests);
        int len = tests.Length;
        ArrayList result = new ArrayList();
        int num = 0;
        for (int i = 0; i < len; i++)
        {
            IlrRtTest t = tests[i];
            Object constant = GetConstantWrapper(t);
            if (constant != null)
            {
                bool b = (bool)constant;
                if (b)
                {
                    // True members are dropped and only counted; num tells case 0 whether every
                    // member was true.
                    num++;
                }
                else
                {
                    // A false member before any non-constant member makes the whole conjunction
                    // false, for example (false and x) gives "false".
                    if (result.Count == 0)
                    {
                        return MakeConstantTest(false);
                    }
                    // A false member after non-constant members is kept and ends the scan: later
                    // members are dropped but earlier ones stay, so (x and false and y) becomes (x
                    // and false).
                    Collections.Add(result, t);
                    break;
                }
            }
            else
            {
                Collections.Add(result, t);
            }
        }
        int count = result.Count;
        switch (count)
        {
            case 0:
                // Reached only when every member was true, or the list is empty, so an empty
                // conjunction yields "true".
                return MakeConstantTest(num == len);
            case 1:
                // A conjunction left with a single member is replaced by that member.
                return (IlrRtTest)result[0];
            default:
                tests = new IlrRtTest[count];
                for (int i = 0; i < count; i++)
                {
                    IlrRtTest t = (IlrRtTest)result[i];
                    tests[i] = t;
                }
                return new IlrAndTest(tests);
        }
    }

    /// <summary> Returns the reduced version of the test.
    /// The method used to dispatch the call is
    /// {@link IlrOrTest#ExploreTest}.
    /// </summary>
    ///
    /// <param name="test">the test.
    /// </param>
    ///
    /// <returns> the reduced version of the test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrOrTest test)
    {
        IlrRtTest[] tests = Reduce(test.tests);
        int len = tests.Length;
        ArrayList result = new ArrayList();
        int num = 0;
        for (int i = 0; i < len; i++)
        {
            IlrRtTest t = tests[i];
            Object constant = GetConstantWrapper(t);
            if (constant != null)
            {
                bool b = (bool)constant;
                if (b)
                {
                    // Mirror of the conjunction: a true member before any non-constant member
                    // makes the whole disjunction true.
                    if (result.Count == 0)
                    {
                        return MakeConstantTest(true);
                    }
                    // A later true member is kept and ends the scan, so (x or true or y) becomes
                    // (x or true).
                    Collections.Add(result, t);
                    break;
                }
                // False members are dropped and counted.
                num++;
            }
            else
            {
                Collections.Add(result, t);
            }
        }
        int count = result.Count;
        switch (count)
        {
            case 0:
                // Only false members remained, or none at all; num == 0 holds only for an empty
                // disjunction, which therefore yields "true" while (false or false) yields
                // "false".
                return MakeConstantTest(num == 0);
            case 1:
                return (IlrRtTest)result[0];
            default:
                tests = new IlrRtTest[count];
                for (int i = 0; i < count; i++)
                {
                    IlrRtTest t = (IlrRtTest)result[i];
                    tests[i] = t;
                }
                return new IlrOrTest(tests);
        }
    }
}
}
