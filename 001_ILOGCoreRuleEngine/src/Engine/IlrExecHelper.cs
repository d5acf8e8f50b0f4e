/*
 * Walks a rule's condition tests or action statements and every sub-value reachable from them, to
 * find computed values that occur more than once within a scope. Each entry point
 * (MakeConditionValue, MakeConditionTests, MakeInitialActions, MakeActions) sets the level and the
 * condition or action mode, then the Make methods and the Explore visitor callbacks recurse into
 * each other. The first occurrence of a value is appended to values; a later equivalent occurrence
 * marks that first value with true in table. Callers then ask Contains whether a value was
 * repeated, and Reset empties both collections between walks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  sealed class IlrExecHelper : IlrActionExplorer, IlrTestExplorer, IlrValueExplorer
  {
    /// <summary>
    /// Level passed to IsEquivalentTo when comparing values in condition mode; the entry points set
    /// it, and action walks over initial actions or function bodies use 0.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    int level;
    /// <summary>
    /// Selects the comparison and recording mode: true means values match only by reference and
    /// bindings are recorded like other values; false means IsEquivalentTo decides and bindings are
    /// only looked through.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool inActions;
    /// <summary>
    /// Ordered first occurrences of non-trivial values in the current scope. Scoped constructs cut
    /// it back to its earlier count when they finish, so a value recorded inside a branch is not
    /// matched outside it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    ArrayList values;
    /// <summary>
    /// Maps a recorded value to true once an equivalent value is met again. Cutting values back
    /// never removes these marks, so a repeat found inside a branch stays visible to Contains.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Hashtable table;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExecHelper()
    {
      // The level and mode set here are overwritten by whichever entry point runs first.
      table = new Hashtable();
      values = new ArrayList(10);
      inActions = false;
      level = 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Reset()
    {
      // Only the collections are cleared; level and inActions keep their last values until the
      // next entry point sets them.
      ILOG.J2CsMapping.Collections.Collections.Clear(values);
      table.Clear();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool Contains(IlrRtValue arg)
    {
      // Comparing against true means a value seen once, or never recorded, gives false, and only
      // one marked as repeated gives true.
      return true.Equals(ILOG.J2CsMapping.Collections.Collections.Get(table, arg));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Print()
    {
      // Debug dump: the level, then each recorded value with its table mark, which is empty for a
      // value met only once.
      System.Console.Out.WriteLine("-- Level = " + level + " --------------------");
      for (ILOG.J2CsMapping.Collections.IIterator it = new ILOG.J2CsMapping.Collections.IteratorAdapter(values.GetEnumerator()); it.HasNext();)
      {
        Object key = it.Next();
        Object value_ren = ILOG.J2CsMapping.Collections.Collections.Get(table, key);
        System.Console.Out.WriteLine("Key: " + key);
        System.Console.Out.WriteLine("Value: " + value_ren);
      }
    }

    // API

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void MakeConditionValue(IlrRtValue value_ren, int level)
    {
      // Condition mode: the single value is walked with equivalence judged by IsEquivalentTo at
      // the given level.
      this.level = level;
      this.inActions = false;
      MakeValue(value_ren);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void MakeConditionTests(ArrayList tests, int level)
    {
      // Condition mode over a list of tests; they share one scope, so a value in the second test
      // can match one recorded from the first.
      this.level = level;
      this.inActions = false;
      MakeTests(tests);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void MakeInitialActions(IlrRuleNode rule)
    {
      // Level 0 and action mode, visiting the rule's actions only; unlike
      // MakeActions(IlrRuleNode), the rule's bindings are not recorded first.
      this.level = 0;
      this.inActions = true;
      ArrayList actions = rule.actions;
      int len = actions.Count;
      for (int i = 0; i < len; i++)
        MakeStatement((IlrRtStatement)actions[i]);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void MakeActions(IlrRuleNode rule)
    {
      // Bindings are recorded before the actions, so a binding reused by an action statement
      // matches the recorded binding and gets marked as repeated.
      this.level = rule.level;
      this.inActions = true;
      ArrayList bindings = rule.bindings;
      int len = bindings.Count;
      for (int i = 0; i < len; i++)
        MakeValue((IlrVariableBinding)bindings[i]);
      ArrayList actions = rule.actions;
      len = actions.Count;
      for (int i = 0; i < len; i++)
        MakeStatement((IlrRtStatement)actions[i]);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void MakeActions(IlrFunctionBody.ActionBody body)
    {
      // Function bodies are walked in action mode at level 0, with no bindings to record first.
      this.level = 0;
      this.inActions = true;
      IList actions = body.GetActions();
      int len = actions.Count;
      for (int i = 0; i < len; i++)
        MakeStatement((IlrRtStatement)actions[i]);
    }

    // Array Helpers

    [EditorBrowsable(EditorBrowsableState.Never)]
    bool IsEquivalent(IlrRtValue arg1, IlrRtValue arg2)
    {
      // In actions only the very same instance counts, so two separate but alike expressions are
      // never merged; in conditions the values decide through IsEquivalentTo at the stored level.
      if (inActions)
        return arg1 == arg2;
      else
        return arg1.IsEquivalentTo(arg2, this.level);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    IlrRtValue GetEquivalentValue(IlrRtValue arg)
    {
      // Linear scan in recording order that returns the first match, or null when nothing in the
      // current scope is equivalent.
      int len = values.Count;
      for (int i = 0; i < len; i++)
      {
        IlrRtValue value_ren = (IlrRtValue)values[i];
        if (IsEquivalent(value_ren, arg))
          return value_ren;
      }
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeValue(IlrRtValue arg)
    {
      // in condition, the only thing we need to record are the binding values
      // in action, we record values because we have to pre-compute arrays
      if (!inActions && arg is IlrVariableBinding)
      {
        // A condition binding is not itself recorded; ExploreValue(IlrVariableBinding) records the
        // bound value instead, when there is one.
        arg.ExploreValue(this);
      }
      else
      {
        // Constants, context, instance, scope and object values are leaves that are neither
        // recorded nor explored.
        if (arg is IlrRtConstantValue || arg is IlrRtContextValue || arg is IlrRtInstanceValue || arg is IlrRtScopeValue || arg is IlrRtObjectValue)
          return;
        // Example in action mode: a field value f reached twice. The first call finds no match,
        // appends f and explores its object; the second finds f, sets table[f] to true and does
        // not explore again, so Contains(f) becomes true.
        IlrRtValue value_ren = GetEquivalentValue(arg);
        if (value_ren != null)
          ILOG.J2CsMapping.Collections.Collections.Put(table, value_ren, true);
        else
        {
          ILOG.J2CsMapping.Collections.Collections.Add(values, arg);
          arg.ExploreValue(this);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeValues(IlrRtValue[] values)
    {
      int len = values.Length;
      for (int i = 0; i < len; i++)
        MakeValue(values[i]);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeTest(IlrRtTest arg)
    {
      arg.ExploreTest(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeTests(ArrayList tests)
    {
      int len = tests.Count;
      for (int i = 0; i < len; i++)
        MakeTest((IlrRtTest)tests[i]);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeStatement(IlrRtStatement statement)
    {
      statement.ExploreStatement(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeStatements(IlrRtStatement[] block)
    {
      int len = block.Length;
      for (int i = 0; i < len; i++)
        MakeStatement(block[i]);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeLocalStatements(IlrRtStatement[] block)
    {
      // Statements in the block can match values recorded before it, but the values they add are
      // dropped afterwards, since the saved count is handed to SetSizeOfList with the list.
      int size0 = values.Count;
      MakeStatements(block);
      IlrExecCompiler.SetSizeOfList(size0, values);
    }

    // Tests

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrTrueTest arg)
    {
      // Test visitors record each operand of the test in the current scope and return null, since
      // nothing uses a result.
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtBinaryTest arg)
    {
      MakeValue(arg.first);
      MakeValue(arg.second);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtInstanceOfTest arg)
    {
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtUnknownTest arg)
    {
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtUnaryTemporalTest arg)
    {
      // Event, lower bound and upper bound are recorded in that order, so a bound equal to the
      // event value is marked as repeated.
      MakeValue(arg.evt0);
      MakeValue(arg.lowerBound);
      MakeValue(arg.upperBound);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrRtBinaryTemporalTest arg)
    {
      MakeValue(arg.firstEvent);
      MakeValue(arg.secondEvent);
      MakeValue(arg.lowerBound);
      MakeValue(arg.upperBound);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrNegatedTest arg)
    {
      IlrRtTest test = arg.test;
      // A double negation is looked through: the inner test is explored directly, and that
      // dispatch handles any further nesting.
      if (test is IlrNegatedTest)
        MakeTest(((IlrNegatedTest)test).test);
      else if (test is IlrRtNaryTest)
      {
        // An n-ary test under a negation gets its own scope, so values from inside it cannot match
        // later tests.
        int size0 = values.Count;
        MakeTest(test);
        IlrExecCompiler.SetSizeOfList(size0, values);
      }
      else
        MakeTest(arg.test);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrAndTest arg)
    {
      // Conjuncts share one scope, so a value in a later conjunct can match one recorded from an
      // earlier one.
      IlrRtTest[] tests = arg.tests;
      int len = tests.Length;
      for (int i = 0; i < len; i++)
        MakeTest(tests[i]);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreTest(IlrOrTest arg)
    {
      IlrRtTest[] tests = arg.tests;
      int len = tests.Length;
      for (int i = 0; i < len; i++)
      {
        // Each disjunct gets its own scope. Example: a value v in both alternatives is appended
        // while exploring the first, dropped when the list is cut back, then appended fresh in the
        // second, so v is not marked as repeated.
        int size0 = values.Count;
        MakeTest(tests[i]);
        IlrExecCompiler.SetSizeOfList(size0, values);
      }
      return null;
    }

    // Values

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtConstantValue value_ren)
    {
      // Leaf value with no sub-values; MakeValue already returns before exploring this kind.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtContextValue value_ren)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtInstanceValue value_ren)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtScopeValue value_ren)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtObjectValue obj0)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtEventTimeValue eventTime)
    {
      // The event time itself is recorded by MakeValue; here only the event it reads from is
      // walked.
      MakeValue(eventTime.evt0);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrVariableBinding binding)
    {
      // A binding without a value has nothing below it to walk.
      if (binding.HasValue())
        MakeValue(binding.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtCastValue arg)
    {
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtAsValue arg)
    {
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtUnaryValue arg)
    {
      MakeValue(arg.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtBinaryValue arg)
    {
      MakeValue(arg.first);
      MakeValue(arg.second);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtArrayLength arg)
    {
      MakeValue(arg.array);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtArrayElement arg)
    {
      // The array is recorded before the indexes, so an index using the same array expression
      // marks it as repeated.
      MakeValue(arg.array);
      int len = arg.indexes.Length;
      for (int i = 0; i < len; i++)
        MakeValue(arg.indexes[i]);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtStaticFieldValue arg)
    {
      // A static field read has no object value, so nothing below it is walked.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtFieldValue arg)
    {
      MakeValue(arg.objectValue);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtTestValue arg)
    {
      // A test used as a value is walked like a condition test, in the same scope.
      MakeTest(arg.GetTest());
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrStaticMethodValue arg)
    {
      MakeValues(arg.arguments);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrMethodValue arg)
    {
      MakeValue(arg.objectValue);
      MakeValues(arg.arguments);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrFunctionValue arg)
    {
      MakeValues(arg.arguments);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtNewInstanceValue arg)
    {
      MakeValues(arg.arguments);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtNewArrayInstanceValue arg)
    {
      // Arguments and lengths may be null, so each is checked before it is walked.
      if (arg.arguments != null)
        MakeValues(arg.arguments);
      MakeInitValues(arg.GetInitValuesAsVector());
      if (arg.lengths != null)
        MakeLengths(arg.lengths);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeInitValues(IList list)
    {
      // Elements are either nested lists, walked recursively, or values; any other element makes
      // the cast throw.
      if (list == null)
        return;
      int len = list.Count;
      for (int i = 0; i < len; i++)
      {
        Object element = list[i];
        if (element is IList)
          MakeInitValues((IList)element);
        else
          MakeValue((IlrRtValue)element);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    void MakeLengths(IList lengths)
    {
      if (lengths == null)
        return;
      int len = lengths.Count;
      for (int i = 0; i < len; i++)
      {
        Object length = lengths[i];
        // Nested lists are walked recursively and null entries are skipped, so a partly given set
        // of lengths is accepted.
        if (length is IList)
          MakeLengths((IList)length);
        else if (length != null)
          MakeValue((IlrRtValue)length);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtIntervalValue value_ren)
    {
      MakeValue(value_ren.GetLeftValue());
      MakeValue(value_ren.GetRightValue());
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtComponentPropertyValue arg)
    {
      // A static property has no object to walk; the indexer's arguments are walked either way.
      if (!arg.IsStatic())
        MakeValue(arg.objectValue);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
    {
      if (!arg.IsStatic())
        MakeValue(arg.objectValue);
      MakeValues(arg.arguments);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtCollectInSourceValue value_ren)
    {
      ArrayList objectTests = value_ren.objectTests;
      ArrayList collectionTests = value_ren.collectionTests;
      IlrRtValue container = value_ren.container;
      IlrRtValue source = value_ren.source;
      // Container, source, object tests and collection tests all share the enclosing scope, in
      // that order.
      MakeValue(container);
      MakeValue(source);
      MakeTests(objectTests);
      MakeTests(collectionTests);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreValue(IlrRtPropertyAccessValue value_ren)
    {
      // Only the object the property is read from is walked.
      MakeValue(value_ren.obj0);
      return null;
    }

    // Actions

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsAssert action)
    {
      // Statement visitors record the object the action works on, then walk any nested statements
      // in the same scope; the timestamp is optional and walked first when present.
      if (action.timestamp != null)
        MakeValue(action.timestamp);
      MakeValue(action.objectValue);
      MakeStatements(action.statements);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsRetract action)
    {
      MakeValue(action.objectValue);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsUpdate action)
    {
      MakeValue(action.objectValue);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsApply action)
    {
      MakeValue(action.objectValue);
      MakeStatements(action.statements);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsModify action)
    {
      MakeValue(action.objectValue);
      MakeStatements(action.statements);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsExecute action)
    {
      MakeStatements(action.statements);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsForeach action)
    {
      // The collection and the loop body share one scope that is cut back after the loop, so
      // nothing recorded by the loop is matched after it.
      int size0 = values.Count;
      MakeValue(action.collection);
      MakeStatements(action.statements);
      IlrExecCompiler.SetSizeOfList(size0, values);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsFor action)
    {
      // Init block, test, step block and body are walked in that order within one scope, so a
      // value in the step can match one from the init block.
      int size0 = values.Count;
      MakeStatements(action.initBlock);
      MakeTest(action.test);
      MakeStatements(action.stepBlock);
      MakeStatements(action.statements);
      IlrExecCompiler.SetSizeOfList(size0, values);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsIf action)
    {
      // The test stays in the enclosing scope, while the then branch and the optional else branch
      // each get their own scope, so they never match each other's values.
      MakeTest(action.test);
      MakeLocalStatements(action.statements);
      IlrRtStatement[] elseBlock = action.elseBlock;
      if (elseBlock != null)
        MakeLocalStatements(elseBlock);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsTryCatchFinally action)
    {
      // The try block, each catch block and the finally block are scoped separately.
      MakeLocalStatements(action.statements);
      IList catchBlocks = action.GetCatchBlocks();
      if (catchBlocks != null)
      {
        for (int i = 0; i < catchBlocks.Count; i++)
        {
          IlrRhsTryCatchFinally.RhsCatchBlock rhsCatch = action.GetCatchBlockAt(i);
          MakeLocalStatements(rhsCatch.statements);
        }
      }
      // The field is checked, but the statements are read through GetFinallyBlock.
      if (action.finallyBlock != null)
      {
        MakeLocalStatements(action.GetFinallyBlock().statements);
      }
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsWhile action)
    {
      // As with an if, the test is recorded in the enclosing scope and the body gets its own
      // scope.
      MakeTest(action.test);
      MakeLocalStatements(action.statements);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsBind action)
    {
      // In action mode the binding itself is recorded, then its bound value is walked.
      MakeValue(action.binding);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrStaticMethodValue arg)
    {
      // A call or unary expression used as a statement is recorded like any value, so the same
      // call instance reused elsewhere is marked as repeated.
      MakeValue(arg);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtUnaryValue arg)
    {
      MakeValue(arg);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrMethodValue arg)
    {
      MakeValue(arg);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrFunctionValue arg)
    {
      MakeValue(arg);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtReturn arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtThrow arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsBreak arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRhsContinue arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrSimpleAssign assign)
    {
      // The assignable target is cast to IlrRtValue and recorded before the assigned value, so a
      // target that also appears in the value is marked as repeated.
      MakeValue((IlrRtValue)assign.assignable);
      MakeValue(assign.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrOperatorAssign assign)
    {
      // Same recording order as a simple assignment: the target first, then the operand.
      MakeValue((IlrRtValue)assign.assignable);
      MakeValue(assign.value_ren);
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrVariableBinding variable)
    {
      // Assignable visitors return without walking anything, except the indexed property one,
      // which walks its object and arguments as a value.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrRtArrayElement arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrRtStaticFieldValue arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrRtFieldValue arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrRtComponentPropertyValue arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
    {
      return ExploreValue(arg);
    }

    // Tasks

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskInstance arg)
    {
      // Task nodes walk only the test or value they carry; the other nodes hold nothing to walk.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskIfNode arg)
    {
      MakeTest(arg.GetTest());
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskSwitchNode arg)
    {
      MakeValue(arg.GetValue());
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskForkNode arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskGotoNode arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskJoinNode arg)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Object ExploreStatement(IlrRtTaskWhileNode arg)
    {
      // The task loop's test is recorded in the current scope, with no scope of its own.
      MakeTest(arg.test);
      return null;
    }

  }

}
