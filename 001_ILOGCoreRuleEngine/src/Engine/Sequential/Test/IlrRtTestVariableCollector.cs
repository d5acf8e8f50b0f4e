namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
  using ILOG.CoreRuleEngine.Engine.Base;
  using System.ComponentModel;

  /// <summary>
  /// Walks a rule test tree as a visitor and adds the value variables found in its operands to a
  /// value set. Each test calls back the matching ExploreTest overload. Leaf tests hand their
  /// operand values to the base collector, and negated, And and Or tests recurse into their
  /// subtests.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrRtTestVariableCollector : IlrRtValueVariableCollector, IlrTestExplorer, IlrValueExplorer
  {
    /// <summary>
    /// Holds the same tester instance that the constructor passes to the base class, kept under its
    /// test-specific type so the ContainsObject overloads can use it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrRtTestObjectReferenceTester testObjectReferenceTester;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTestVariableCollector() : 
      this(new IlrRtTestObjectReferenceTester())
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTestVariableCollector(IlrRtTestObjectReferenceTester tester) : 
      base(tester)
    {
      this.testObjectReferenceTester = tester;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Collect(IlrRtTest test, IlrRtValueSet variables)
    {
      // The shared variables field is switched to the caller's set only for this walk. The finally
      // block restores the previous set even if exploration throws, so a nested Collect call does
      // not write into the outer caller's set.
      IlrRtValueSet variables2 = this.variables;
      try
      {
        this.variables = variables;
        this.CollectQuick(test);
      }
      finally
      {
        this.variables = variables2;
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtValueSet GetVariables(IlrRtTest test)
    {
      // Starts a fresh set that uses this collector's valueVariableIdentifier, so each call
      // returns only the variables of the given test.
      IlrRtValueSet ilrRtValueSet = new IlrRtValueSet(this.valueVariableIdentifier);
      this.Collect(test, ilrRtValueSet);
      return ilrRtValueSet;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override void CollectQuick(IlrRtTest test)
    {
      // Double dispatch: the test calls back whichever ExploreTest overload matches its concrete
      // type, passing itself.
      test.ExploreTest(this);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void CollectQuick(IlrRtTest[] tests)
    {
      // Visits subtests in array order and adds each one's variables to the same current set. An
      // empty array adds nothing.
      int num = tests.Length;
      for (int i = 0; i < num; i++)
      {
        IlrRtTest test = tests[i];
        this.CollectQuick(test);
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ContainsObject(IlrRtTest test)
    {
      // The cast makes the call bind to the ContainsObject overload declared on
      // IlrRtValueObjectReferenceTester rather than one on the test-specific tester.
      return ((IlrRtValueObjectReferenceTester)this.testObjectReferenceTester).ContainsObject(test);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ContainsObject(IlrRtTest[] tests)
    {
      return this.testObjectReferenceTester.ContainsObject(tests);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrTrueTest test)
    {
      // Leaf case: the single operand value goes to the base CollectQuick, which gathers its
      // variables. The null return is the same for every overload, since results go into the set.
      IlrRtValue value_ren = test.value_ren;
      base.CollectQuick(value_ren);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrRtBinaryTest test)
    {
      IlrRtValue first = test.first;
      IlrRtValue second = test.second;
      base.CollectQuick(first);
      base.CollectQuick(second);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrRtInstanceOfTest test)
    {
      IlrRtValue value_ren = test.value_ren;
      base.CollectQuick(value_ren);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrRtUnknownTest test)
    {
      IlrRtValue value_ren = test.value_ren;
      base.CollectQuick(value_ren);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrRtUnaryTemporalTest test)
    {
      // Temporal tests contribute the event value and both bounds, collected in that order.
      IlrRtValue evt = test.evt0;
      IlrRtValue lowerBound = test.lowerBound;
      IlrRtValue upperBound = test.upperBound;
      base.CollectQuick(evt);
      base.CollectQuick(lowerBound);
      base.CollectQuick(upperBound);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrRtBinaryTemporalTest test)
    {
      IlrRtValue firstEvent = test.firstEvent;
      IlrRtValue secondEvent = test.secondEvent;
      IlrRtValue lowerBound = test.lowerBound;
      IlrRtValue upperBound = test.upperBound;
      base.CollectQuick(firstEvent);
      base.CollectQuick(secondEvent);
      base.CollectQuick(lowerBound);
      base.CollectQuick(upperBound);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrNegatedTest test)
    {
      // Negation does not change which variables are collected, so the inner test is explored
      // unchanged.
      IlrRtTest test2 = test.test;
      this.CollectQuick(test2);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrAndTest test)
    {
      // And and Or are handled the same way: every subtest is visited, whatever the connective.
      IlrRtTest[] tests = test.tests;
      this.CollectQuick(tests);
      return null;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object ExploreTest(IlrOrTest test)
    {
      IlrRtTest[] tests = test.tests;
      this.CollectQuick(tests);
      return null;
    }
  }
}
