/*
 * Decides whether one class condition of a rule can take its objects from a finder or a hasher
 * lookup keyed on values the condition tests. GetOptimElements gathers the candidates: finders
 * parsed from the class when it uses them, then the hashers the rule set supplies. ValueSeparator
 * turns the condition's tests into Pairs, each an outside value set against a field or property of
 * the current object. Equality pairs are tried first, and inequality pairs only when no candidate
 * covers them. The best-ranked match becomes a Result. One shared instance serves every call, and
 * Optimize is synchronized because the separator keeps per-call state in fields.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ComponentModel = System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
  using ILOG.Rules;
  using ILOG.CoreRuleEngine;
  using ILOG.CoreRuleEngine.Engine.Base;
  using ILOG.CoreRuleEngine.Factory;
  using ILOG.J2CsMapping.Collections;

  /// <summary>
  /// Reached only through the static OptimizeCondition, which forwards to the single shared
  /// instance.
  /// </summary>
  [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
  sealed class IlrNetworkOptimizer
  {
    /// <summary>
    /// Reused by every call; each Separate call resets its flags and pair list, so only one
    /// Optimize may use it at a time.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    internal ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.ValueSeparator valueSeparator;

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private IlrNetworkOptimizer()
    {
      valueSeparator = new IlrNetworkOptimizer.ValueSeparator();
    }

    /// <summary>
    /// Returns null when the condition cannot be optimized.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    internal static IlrNetworkOptimizer.Result OptimizeCondition(TextWriter writer, IlrRtClassCondition cond, RuleSetBase ruleset) => optimizer.Optimize(writer, cond, ruleset);

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.Synchronized)]
    private ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result Optimize(TextWriter writer, IlrRtClassCondition cond, RuleSetBase ruleset)
    {
      IlrReflectClass clazz = cond.clazz;
      // A condition that already has an enumerator is left alone, including one set by
      // OptimizeEquality on an earlier call for the same condition.
      if (cond.enumerator != null)
        return null;
      ArrayList optimElements = this.GetOptimElements(writer, clazz, ruleset);
      if (optimElements.Count == 0)
        return (ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result) null;
      // Equality pairs are tried first; any equality match wins even if an inequality match would
      // rank higher.
      IList separateEqualityValues = this.valueSeparator.SeparateEqualityValues(cond);
      ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch bestOptimMatch1 = this.GetBestOptimMatch(writer, cond, separateEqualityValues, optimElements);
      if (bestOptimMatch1 != null)
        return this.OptimizeEquality(cond, bestOptimMatch1, separateEqualityValues);
      // Inequality pairs are reached only when no element covers the equality pairs;
      // OptimizeInequality neither sets an enumerator nor removes tests.
      IList separateInequalityValues = this.valueSeparator.SeparateInequalityValues(cond);
      ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch bestOptimMatch2 = this.GetBestOptimMatch(writer, cond, separateInequalityValues, optimElements);
      return bestOptimMatch2 != null ? OptimizeInequality(cond, bestOptimMatch2, separateInequalityValues) : null;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private ArrayList GetOptimElements(TextWriter writer, IlrReflectClass clazz, RuleSetBase ruleset)
    {
      // Finders are added before hashers. IsBetterOptim is strict, so on equal rank the earlier
      // element is kept and a finder beats a hasher.
      ArrayList elements = new ArrayList();
      if (clazz.IsUsingFinders())
      {
        IlrReflectFinder[] finders = clazz.ParseFinders(writer);
        for (int index = 0; index < finders.Length; ++index)
          ILOG.J2CsMapping.Collections.Collections.Add((ICollection) elements, (object) finders[index]);
      }
      ruleset.GetHashers(clazz, elements);
      return elements;
    }

    /// <summary>
    /// Scans every candidate and keeps the best-ranked one whose field mapping is fully covered by
    /// the pairs; returns null when none qualifies.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch GetBestOptimMatch(TextWriter writer, IlrRtClassCondition cond, IList pairs, ArrayList optimElements)
    {
      IlrReflectClass clazz = cond.clazz;
      ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch optimMatch = (ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch) null;
      int count = optimElements.Count;
      for (int index = 0; index < count; ++index)
      {
        IlrOptimElement optimElement = (IlrOptimElement) optimElements[index];
        if (this.IsMatchingArguments(optimElement, pairs, cond))
        {
          // Hashers and static finders need no target object, so invokedObject stays null; an
          // instance finder is usable only if some object of its declaring class can be found.
          if (optimElement.IsHasher() || optimElement.IsFinder() && optimElement.GetMethod().IsStatic())
          {
            if (optimMatch == null)
              optimMatch = new ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch(optimElement, (IlrRtValue) null);
            else if (this.IsBetterOptim(optimElement, optimMatch.optimElement))
            {
              optimMatch.optimElement = optimElement;
              optimMatch.invokedObject = (IlrRtValue) null;
            }
          }
          else
          {
            IlrRtValue finderInvokedObject = this.GetFinderInvokedObject(cond, optimElement);
            if (finderInvokedObject != null)
            {
              if (optimMatch == null)
                optimMatch = new ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch(optimElement, finderInvokedObject);
              else if (this.IsBetterOptim(optimElement, optimMatch.optimElement))
              {
                optimMatch.optimElement = optimElement;
                optimMatch.invokedObject = finderInvokedObject;
              }
            }
          }
        }
      }
      return optimMatch;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private bool IsBetterOptim(IlrOptimElement optimElement1, IlrOptimElement optimElement2)
    {
      // Rank packs flags above the argument count: unary 32, accurate 16, constant 8. For example,
      // a unary finder with one argument scores 33 and beats an accurate constant one with three
      // arguments, which scores 27. The flags outweigh the count only while it stays below 8.
      int rank1 = (optimElement1.IsUnary() ? 1 : 0) * 32 + (optimElement1.IsAccurate() ? 1 : 0) * 16 + (optimElement1.IsConstant() ? 1 : 0) * 8 + optimElement1.GetArgumentNumber();
      int rank2 = (optimElement2.IsUnary() ? 1 : 0) * 32 + (optimElement2.IsAccurate() ? 1 : 0) * 16 + (optimElement2.IsConstant() ? 1 : 0) * 8 + optimElement2.GetArgumentNumber();
      return rank1 > rank2;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private bool IsMatchingArguments(IlrOptimElement optimElement_0, IList pairs, IlrRtClassCondition cond)
    {
      // Every mapped member must be covered by at least one pair; an empty mapping passes
      // vacuously.
      IlrReflectMember[] fieldMapping = optimElement_0.GetFieldMapping();
      int count = fieldMapping.Length;
      IlrReflectClass clazz = cond.clazz;
      // Hashers are never used for event conditions.
      if (cond.eventCondition && optimElement_0.IsHasher())
        return false;
      for (int index1 = 0; index1 < count; ++index1)
      {
        bool found = false;
        for (int index2 = 0; index2 < pairs.Count; ++index2)
        {
          IlrNetworkOptimizer.Pair pair = (IlrNetworkOptimizer.Pair) pairs[index2];
          // For a hasher the pair must also be a join, meaning its left value comes from an
          // earlier condition; pairs against constants only serve finders.
          if (pair.MatchRightMember(optimElement_0, fieldMapping[index1], clazz) && (optimElement_0.IsFinder() || pair.joinTest))
          {
            found = true;
            break;
          }
        }
        if (!found)
          return false;
      }
      return true;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private IlrRtValue GetFinderInvokedObject(IlrRtClassCondition cond, IlrOptimElement finder)
    {
      // Looks for an object to call an instance finder on: first the rule's context class, then
      // earlier conditions from nearest to first. The first one assignable to the finder's
      // declaring class wins, and null means none fits.
      IlrReflectClass declaringReflectClass = finder.GetMethod().GetDeclaringReflectClass();
      RuleBase rule = cond.rule;
      IlrReflectClass bomClass = rule.contextClass;
      if (((IlrType) declaringReflectClass).IsAssignableFrom(bomClass))
        return (IlrRtValue) new IlrRtContextValue(bomClass);
      ArrayList conditions = rule.conditions;
      // Starting at cond.index - 1 limits the search to conditions before this one, assuming the
      // conditions list is ordered by index.
      for (int index = cond.index - 1; index >= 0; --index)
      {
        IlrRtCondition rtCondition = (IlrRtCondition) conditions[index];
        if (((IlrType) declaringReflectClass).IsAssignableFrom(rtCondition.clazz))
          return rtCondition.currentObject;
      }
      return (IlrRtValue) null;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result OptimizeEquality(IlrRtClassCondition cond, ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch match, IList pairs)
    {
      // Slot i of each Result array is filled from the first pair, in test order, whose right
      // member matches mapped member i.
      ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result result = new ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result(match.optimElement);
      IlrReflectMember[] fieldMapping = match.optimElement.GetFieldMapping();
      int length = fieldMapping.Length;
      IlrRtTest[] tests = new IlrRtTest[length];
      result.matchingTests = tests;
      for (int index1 = 0; index1 < fieldMapping.Length; ++index1)
      {
        for (int index2 = 0; index2 < pairs.Count; ++index2)
        {
          IlrNetworkOptimizer.Pair pair = (IlrNetworkOptimizer.Pair) pairs[index2];
          if (pair.MatchRightMember(match.optimElement, fieldMapping[index1], cond.clazz))
          {
            tests[index1] = pair.test;
            result.matchingLeftValues[index1] = pair.left;
            result.matchingRightValues[index1] = pair.right;
            break;
          }
        }
      }
      if (match.optimElement.IsFinder())
      {
        IlrReflectMethod method = match.optimElement.GetMethod();
        // An instance finder is called on the object found by GetFinderInvokedObject; a static
        // finder needs none. Either way the left values are the call arguments.
        result.finderValue = !method.IsStatic() ? (IlrRtValue) new IlrMethodValue(match.invokedObject, method, result.matchingLeftValues) : (IlrRtValue) new IlrStaticMethodValue(method, result.matchingLeftValues, null);
        // A unary finder becomes a "from" enumerator, any other an "in" enumerator.
        string name = match.optimElement.IsUnary() ? "from" : "in";
        cond.SetEnumerator(name, result.finderValue);
      }
      // For an accurate finder each covered test is removed from discs, or from joins when it was
      // not in discs, so it no longer sits in either list.
      if (match.optimElement.IsAccurate() && match.optimElement.IsFinder())
      {
        for (int index = 0; index < tests.Length; ++index)
        {
          if (!(bool) ILOG.J2CsMapping.Collections.Collections.Remove((IList) cond.discs, (object) tests[index]))
            ILOG.J2CsMapping.Collections.Collections.Remove((IList) cond.joins, (object) tests[index]);
        }
      }
      return result;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result OptimizeInequality(IlrRtClassCondition cond, ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.OptimMatch match, IList pairs)
    {
      // Builds slots the same way as OptimizeEquality, but also records a test kind.
      ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result result = new ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer.Result(match.optimElement);
      IlrReflectMember[] fieldMapping = match.optimElement.GetFieldMapping();
      int length = fieldMapping.Length;
      IlrRtTest[] tests = new IlrRtTest[length];
      result.matchingTests = tests;
      for (int index1 = 0; index1 < fieldMapping.Length; ++index1)
      {
        for (int index2 = 0; index2 < pairs.Count; ++index2)
        {
          IlrNetworkOptimizer.Pair pair = (IlrNetworkOptimizer.Pair) pairs[index2];
          if (pair.MatchRightMember(match.optimElement, fieldMapping[index1], cond.clazz))
          {
            tests[index1] = pair.test;
            result.matchingLeftValues[index1] = pair.left;
            result.matchingRightValues[index1] = pair.right;
            // Overwritten for every slot, so the Result keeps the kind of the pair matched for the
            // last mapped member.
            result.leftRightTestKind = pair.leftRightTestKind;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Created when the type initializes and shared by every OptimizeCondition call.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private static ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer optimizer = new ILOG.CoreRuleEngine.Engine.IlrNetworkOptimizer();

    /// <summary>
    /// One test split into an outside value (left) and a field or property read from the current
    /// object (right).
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    private class Pair
    {
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtTest test;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue left;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue right;
      /// <summary>
      /// The member behind right, compared by reference with the element's field mapping.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrReflectMember rightMember;
      /// <summary>
      /// Test kind read as "left kind right": 2 for equality, or 4 to 7 for inequalities, swapped
      /// by the separator when needed so that the current object's member is always on the right.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal int leftRightTestKind;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal bool equalsMethodTest;
      /// <summary>
      /// True when left depends on an earlier condition, false when it depends on no condition at
      /// all.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal bool joinTest;

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal Pair(IlrRtTest test_0, IlrRtValue left_1, IlrRtFieldValue right_2, bool joinTest_3, int leftRightTestKind_4, bool equalsMethodTest_5)
      {
        this.test = test_0;
        this.left = left_1;
        this.right = (IlrRtValue) right_2;
        this.rightMember = right_2.field;
        this.joinTest = joinTest_3;
        this.leftRightTestKind = leftRightTestKind_4;
        this.equalsMethodTest = equalsMethodTest_5;
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal Pair(IlrRtTest test_0, IlrRtValue left_1, IlrRtComponentPropertyValue right_2, bool joinTest_3, int leftRightTestKind_4, bool equalsMethodTest_5)
      {
        this.test = test_0;
        this.left = left_1;
        this.right = (IlrRtValue) right_2;
        this.rightMember = right_2.property;
        this.joinTest = joinTest_3;
        this.leftRightTestKind = leftRightTestKind_4;
        this.equalsMethodTest = equalsMethodTest_5;
      }

      /// <summary>
      /// Pairs from an Equals call serve a finder only if the target class uses Equals. Equality
      /// pairs match on member identity alone, and inequality pairs also need an element that
      /// supports inequality.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal bool MatchRightMember(IlrOptimElement optimElement_0, IlrReflectMember member, IlrReflectClass targetClass) => (!equalsMethodTest || !optimElement_0.IsFinder() || targetClass.IsUsingEquals()) && (leftRightTestKind == 2 ? (object) rightMember == (object) member : optimElement_0.IsInequalitySupported() && (object) rightMember == (object) member);
    }

    /// <summary>
    /// Holds the chosen element and, per mapped member, the test, left value and right value that
    /// feed it, plus the finder call value when the element is a finder.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    internal sealed class Result
    {
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrOptimElement optimElement;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue[] matchingLeftValues;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue[] matchingRightValues;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtTest[] matchingTests;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal int leftRightTestKind;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue finderValue;

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal Result(IlrOptimElement optimElement_0)
      {
        this.optimElement = optimElement_0;
        int length = optimElement_0.GetFieldMapping().Length;
        this.matchingLeftValues = new IlrRtValue[length];
        this.matchingRightValues = new IlrRtValue[length];
        // Stays 2 for equality results; OptimizeInequality overwrites it.
        this.leftRightTestKind = 2;
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal bool IsFinder() => this.optimElement.IsFinder();

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrReflectFinder GetFinder() => (IlrReflectFinder) this.optimElement;

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtHasher GetHasher() => (IlrRtHasher) this.optimElement;
    }

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    public class ValueSeparator
    {
      /// <summary>
      /// Names for the side codes GetSide returns; the methods use the literal values 0 to 3.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private const int NEUTRAL = 0;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private const int LEFT = 1;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private const int RIGHT = 2;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private const int CONFLICT = 3;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private bool usingEquals;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private bool usingEquality;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private bool usingInequality;
      /// <summary>
      /// Index of the condition being separated; GetSide compares the indices of collected
      /// conditions with it.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private int level;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private IlrRtConditionCollector collector;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      private IList pairs;

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public ValueSeparator()
      {
        this.collector = new IlrRtConditionCollector();
        // Defaults only; both Separate methods overwrite every flag and the level before use.
        this.level = 1;
        this.usingInequality = true;
        this.usingEquality = true;
        this.usingEquals = false;
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IList SeparateEqualityValues(IlrRtClassCondition cond)
      {
        this.usingEquals = true;
        this.usingEquality = true;
        this.usingInequality = false;
        // Processes every test of the condition with the pair list held in a field. The field is
        // cleared afterwards, and only the returned list keeps the pairs.
        this.level = cond.index;
        this.pairs = (IList) new ArrayList();
        int count = cond.tests.Count;
        for (int index = 0; index < count; ++index)
          this.ProcessTest((IlrRtTest) cond.tests[index]);
        IList pairs = this.pairs;
        this.pairs = (IList) null;
        return pairs;
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IList SeparateInequalityValues(IlrRtClassCondition cond)
      {
        this.usingEquals = false;
        this.usingEquality = false;
        this.usingInequality = true;
        this.level = cond.index;
        this.pairs = (IList) new ArrayList();
        int count = cond.tests.Count;
        for (int index = 0; index < count; ++index)
          this.ProcessTest((IlrRtTest) cond.tests[index]);
        IList pairs = this.pairs;
        this.pairs = (IList) null;
        return pairs;
      }

      /// <summary>
      /// Classifies a value by the conditions it depends on. 0 means none, as with a constant. 2
      /// means exactly one, the current condition. 1 means the last collected condition comes
      /// earlier, and 3 covers everything else. For example, at level 2 a value read only from
      /// condition 0 gives 1.
      /// </summary>
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public int GetSide(IlrRtValue value_ren)
      {
        this.collector.CollectValue(value_ren);
        int side;
        if (this.collector.Size() == 0)
        {
          side = 0;
        }
        else
        {
          IlrRtCondition lastCondition = this.collector.GetLastCondition();
          int size = this.collector.Size();
          if (size == 1 && lastCondition.index == this.level)
            side = 2;
          else if (lastCondition.index < this.level)
            side = 1;
          else
            side = 3;
        }
        // Reset so the next value starts with an empty collector.
        this.collector.Reset();
        return side;
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessEqualValues(IlrRtTest arg, IlrRtValue first, IlrRtValue second, bool equalsMethodTest_0)
      {
        // A pair is recorded only when one side is 2 (the current object) and the other is 0 or 1,
        // and the side-2 value is itself a field or property value. For example, with the current
        // object's age field tested against a constant 30, the sides are 2 and 0, giving a pair
        // with left 30, right age and joinTest false.
        int side1 = this.GetSide(first);
        int side2 = this.GetSide(second);
        if ((side1 == 1 || side1 == 0) && side2 == 2)
        {
          if (second is IlrRtFieldValue)
          {
            ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, first, (IlrRtFieldValue) second, side1 == 1, 2, equalsMethodTest_0));
            return;
          }
          if (second is IlrRtComponentPropertyValue)
          {
            ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, first, (IlrRtComponentPropertyValue) second, side1 == 1, 2, equalsMethodTest_0));
            return;
          }
        }
        // Mirror case, with the current object's member written first; the operands are swapped so
        // left is still the outside value.
        if (side1 != 2 || side2 != 1 && side2 != 0)
          return;
        if (first is IlrRtFieldValue)
        {
          ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, second, (IlrRtFieldValue) first, side2 == 1, 2, equalsMethodTest_0));
        }
        else
        {
          if (!(first is IlrRtComponentPropertyValue))
            return;
          ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, second, (IlrRtComponentPropertyValue) first, side2 == 1, 2, equalsMethodTest_0));
        }
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public int GetComplementaryTestKind(int testKind)
      {
        int kind = testKind;
        switch (kind)
        {
          case 2:
            return 2;
          case 4:
            return 7;
          case 5:
            return 6;
          case 6:
            return 5;
          case 7:
            return 4;
          default:
            return -1;
        }
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessInequalValues(IlrRtTest arg, IlrRtValue first, IlrRtValue second, int testKind)
      {
        // Same side rules as ProcessEqualValues, but the pair keeps the test's kind and is never
        // an Equals test.
        int side1 = this.GetSide(first);
        int side2 = this.GetSide(second);
        if ((side1 == 1 || side1 == 0) && side2 == 2)
        {
          if (second is IlrRtFieldValue)
          {
            ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, first, (IlrRtFieldValue) second, side1 == 1, testKind, false));
            return;
          }
          if (second is IlrRtComponentPropertyValue)
          {
            ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, first, (IlrRtComponentPropertyValue) second, side1 == 1, testKind, false));
            return;
          }
        }
        if (side1 != 2 || side2 != 1 && side2 != 0)
          return;
        if (first is IlrRtFieldValue)
        {
          // Operands are swapped here, so the kind is complemented. For example, "member kind 4
          // value" is stored as "value kind 7 member".
          ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, second, (IlrRtFieldValue) first, side2 == 1, this.GetComplementaryTestKind(testKind), false));
        }
        else
        {
          if (!(first is IlrRtComponentPropertyValue))
            return;
          ILOG.J2CsMapping.Collections.Collections.Add((ICollection) this.pairs, (object) new IlrNetworkOptimizer.Pair(arg, second, (IlrRtComponentPropertyValue) first, side2 == 1, this.GetComplementaryTestKind(testKind), false));
        }
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrRtTest arg)
      {
        // Any other test type contributes no pair.
        if (arg is IlrTrueTest)
          this.ProcessTest((IlrTrueTest) arg);
        else if (arg is IlrRtBinaryTest)
          this.ProcessTest((IlrRtBinaryTest) arg);
        else if (arg is IlrAndTest)
          this.ProcessTest((IlrAndTest) arg);
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrTrueTest arg)
      {
        // Only calls to an Equals method count, and only during the equality pass. The target and
        // the first argument are the two compared values.
        if (!this.usingEquals || !(arg.value_ren is IlrMethodValue))
          return;
        IlrMethodValue ilrMethodValue = (IlrMethodValue) arg.value_ren;
        if (!ilrMethodValue.method.IsEqualsMethod())
          return;
        this.ProcessEqualValues((IlrRtTest) arg, ilrMethodValue.objectValue, ilrMethodValue.arguments[0], true);
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrRtBinaryTest arg)
      {
        // Kind 2 feeds the equality pass and kinds 4 to 7 the inequality pass; any other kind is
        // ignored.
        switch (arg.tester.GetKind())
        {
          case 2:
            if (this.usingEquality)
              this.ProcessEqualValues((IlrRtTest) arg, arg.first, arg.second, false);
            break;
          case 4:
          case 5:
          case 6:
          case 7:
            if (this.usingInequality)
              this.ProcessInequalValues((IlrRtTest) arg, arg.first, arg.second, arg.tester.GetKind());
            break;
        }
      }

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      public void ProcessTest(IlrAndTest test_0)
      {
        // Conjunctions are flattened recursively, so pairs nested at any depth of and-tests are
        // found.
        IlrRtTest[] tests = test_0.tests;
        for (int index = 0; index < tests.Length; ++index)
          this.ProcessTest(tests[index]);
      }
    }

    /// <summary>
    /// The element chosen so far and the object to invoke it on (null for hashers and static
    /// finders). GetBestOptimMatch updates it in place when a better element appears.
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    internal class OptimMatch
    {
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrOptimElement optimElement;
      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal IlrRtValue invokedObject;

      [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
      internal OptimMatch(IlrOptimElement optimElement_0, IlrRtValue invokedObject_1)
      {
        this.optimElement = optimElement_0;
        this.invokedObject = invokedObject_1;
      }
    }
  }
}
