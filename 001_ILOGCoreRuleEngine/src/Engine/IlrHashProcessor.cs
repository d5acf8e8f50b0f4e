/*
 * Decides whether the equality tests of a join node can be matched by hashing, and builds the
 * executable hash-code values for both sides. Optimize first splits the join tests into left/right
 * pairs with ValueSeparator and offers them to each ruleset hasher that applies to the right-hand
 * class, returning the first match. If none matches and the class uses hashers, it hands the pairs
 * to IlrHashOptimizer instead. The separator and optimizer are created on first need and reused.
 * BuildExecValues takes the array Optimize returned, and in its two-element case it uses the
 * optimizer field, so Optimize must have run first.
 */
using System;
using System.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  sealed internal class IlrHashProcessor
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrHashOptimizer optimizer;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrHashProcessor.ValueSeparator separator;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrHashProcessor()
      : base()
    {
    }

    /// <returns>an Object[].</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal object[] Optimize(IlrExecCompiler compiler, IlrJoinNode joinNode)
    {
      RuleSetBase ruleSet = joinNode.network.ruleset;
      IlrReflectClass klass = joinNode.right.discNode.classNode.clazz;
      IList pairs = null;
      // The pairs are separated once, only when the first applicable hasher is met; hashers always
      // get them with equals() tests included.
      int nb = ruleSet.hashers.Count;
      for (int i = 0; i < nb; i++)
      {
        IlrRtHasher hasher = (IlrRtHasher)ruleSet.hashers[i];
        if (hasher.IsApplicable(klass))
        {
          if (pairs == null)
          {
            if (separator == null)
              separator = new ValueSeparator();
            pairs = separator.SeparateValues(joinNode, true);
            // With no usable pair the method returns at once, so the optimizer fallback below is
            // skipped even for a class that uses hashers.
            if (pairs == null || pairs.Count == 0)
              return null;
          }
          object[] array = hasher.Matches(pairs);
          if (array != null)
            return array;
        }
      }
      if (!klass.IsUsingHashers())
        return null;
      if (pairs == null)
      {
        if (separator == null)
          separator = new ValueSeparator();
        // Reached when no hasher applied; here the class decides whether equals() calls count as
        // equality tests.
        pairs = separator.SeparateValues(joinNode, klass.IsUsingEquals());
      }
      if (optimizer == null)
        optimizer = new IlrHashOptimizer();
      return optimizer.Optimize(compiler, joinNode, pairs);
    }

    /// <returns>an array from IlrExecValue</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrExecValue[] BuildExecValues(IlrExecCompiler compiler, IlrJoinNode joinNode, 
                                           object[] args)
    {
      int level = joinNode.level;
      // A two-element array is treated as optimizer output: the left and right value arrays, each
      // folded into one hash code by the optimizer.
      if (args.Length == 2)
      {
        IlrRtValue[] leftValues = (IlrRtValue[])args[0];
        IlrRtValue[] rightValues = (IlrRtValue[])args[1];
        IlrExecValue leftHashCode = optimizer.BuildHashCode(leftValues, level, compiler);
        IlrExecValue rightHashCode = optimizer.BuildHashCode(rightValues, level, compiler);
        IlrExecValue[] result = new IlrExecValue[2];
        result[0] = leftHashCode;
        result[1] = rightHashCode;
        return result;
      }
      else
      {
        // Otherwise element 0 is the matching hasher and elements 1 and 2 are its left and right
        // value arrays; Reset is called only after both hashing values are built.
        IlrRtHasher hasher = (IlrRtHasher) args[0];
        IlrRtValue hashCode = hasher.GetHashingValue((IlrRtValue[])args[1]);
        IlrExecValue left = compiler.MakeConditionValue(hashCode, level);
        IlrRtValue hashCode2 = hasher.GetHashingValue((IlrRtValue[])args[2]);
        IlrExecValue right = compiler.MakeConditionValue(hashCode2, level);
        hasher.Reset();
        IlrExecValue[] result = new IlrExecValue[2];
        result[0] = left;
        result[1] = right;
        return result;
      }
    }
    
    /// <summary>
    /// Separates the tests that concern the current Join Node into pairs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class ValueSeparator
    {
      // These are used to compute the OR of merged sides.
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private const int NEUTRAL = 0;

      /// <summary>
      /// LEFT marks a value that depends only on conditions before the join level, RIGHT one that
      /// depends only on the join level's own condition.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private const int LEFT = 1;

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private const int RIGHT = 2;

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private const int CONFLICT = 3;

      /// <summary>
      /// Is the test the only pointer used.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private bool usingEquals;

      /// <summary>
      /// levels of Rtconditions allowed to be on the right side of the pair. 
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private int level;

      /// <summary>
      /// instance of IlrRtConditionCollector. 
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private IlrRtConditionCollector collector;

      /// <summary>
      /// Resulting hash pairs. 
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      private IList pairs;

      /// <summary>
      /// Constructor.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal ValueSeparator()
      {
        // One collector is shared by every GetSide call, which is why GetSide resets it before
        // returning.
        collector = new IlrRtConditionCollector();
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal IList SeparateValues(IlrJoinNode joinNode, bool usingEquals)
      {
        // The flag and level are overwritten on each call, so one separator serves successive join
        // nodes.
        this.usingEquals = usingEquals;
        level = joinNode.level;
        pairs = new ArrayList();
        ArrayList list = joinNode.joins;
        int nb = list.Count;
        for (int i = 0; i < nb; i++)
        {
          ProcessTest((IlrRtTest) list[i]);
        }
        // The pairs field only holds results during a call; the list is handed to the caller.
        IList result = pairs;
        // To allow garbage collection of unused pairs.
        pairs = null;
        return result;
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public int GetSide(IlrRtValue value_ren)
      {
        // A value with no conditions, such as a constant, is NEUTRAL. With level 3: a single
        // condition of index 3 gives RIGHT, a last condition of index 1 gives LEFT, and two
        // conditions whose last has index 3 give CONFLICT.
        int side;
        collector.CollectValue(value_ren);
        int nb = collector.Size();
        if (nb == 0)
          side = NEUTRAL;
        else
        {
          IlrRtCondition condition = collector.GetLastCondition();
          if (nb == 1 && condition.index == level)
            side = RIGHT;
          else if (condition.index < level)
            side = LEFT;
          else
            side = CONFLICT;
        }
        collector.Reset();
        return side;
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ProcessEqualValues(IlrRtValue first, IlrRtValue second)
      {
        // Each pair is stored as (left-or-neutral value, right value), swapping the operands when
        // needed; neutral/neutral, same-side and conflicting operands add no pair.
        int sf = GetSide(first);
        int ss = GetSide(second);
        if (sf == IlrHashProcessor.ValueSeparator.LEFT
         || sf == IlrHashProcessor.ValueSeparator.NEUTRAL)
        {
          if (ss == IlrHashProcessor.ValueSeparator.RIGHT)
            pairs.Add(new IlrRtHasher.Pair(first, second));
        }
        else if (sf == IlrHashProcessor.ValueSeparator.RIGHT)
        {
          if (ss == IlrHashProcessor.ValueSeparator.LEFT 
           || ss == IlrHashProcessor.ValueSeparator.NEUTRAL)
            pairs.Add(new IlrRtHasher.Pair(second, first));
        }
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrRtTest arg)
      {
        // Test kinds other than these three add no pair.
        if (arg is IlrTrueTest)
          ProcessTest((IlrTrueTest)arg);
        else if (arg is IlrRtBinaryTest)
          ProcessTest((IlrRtBinaryTest)arg);
        else if (arg is IlrAndTest)
            ProcessTest((IlrAndTest)arg);
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrTrueTest arg)
      {
        // Only a call of the form a.equals(b) counts, and only when equals tests are enabled; its
        // target and first argument become the two operands.
        if (!usingEquals || !(arg.value_ren is IlrMethodValue))
          return;
        IlrMethodValue methodValue = (IlrMethodValue)arg.value_ren;
        if (!methodValue.method.IsEqualsMethod())
          return;
        ProcessEqualValues(methodValue.objectValue, methodValue.arguments[0]);
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrRtBinaryTest test)
      {
        // Only equality testers give a pair; other comparisons are ignored.
        if (test.tester.GetKind() == IlrBinaryTester_Constants.EQUAL)
          ProcessEqualValues(test.first, test.second);
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrAndTest test)
      {
        // Nested AND tests are walked recursively, so equalities at any depth are collected.
        IlrRtTest[] array = test.tests;
        int nb = array.Length;
        for (int i = 0; i < nb; i++)
        {
          ProcessTest(array[i]);
        }
      }
    }
  }
} // namespace ILOG.CoreRuleEngine.Engine
