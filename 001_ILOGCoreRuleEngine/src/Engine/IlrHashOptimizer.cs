using System.Collections;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
  /// <summary>
  /// Hashing optimization helper.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  sealed internal class IlrHashOptimizer
  {
    /// <summary>
    /// Evaluator used to score the pairs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrHashOptimizer.ValueEvaluator valueEvaluator;

    /// <summary>
    /// Constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrHashOptimizer() 
      : base()
    {
      valueEvaluator = new ValueEvaluator();
    }

    /// <summary>
    /// Optimize with hashing.
    /// </summary>
    /// <param name="compiler">an IlrExecCompiler.</param>
    /// <param name="joinNode">an IlrJoinNode</param>
    /// <param name="pairs">an IList.</param>
    /// <returns>an IlrExecValue[].</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal object[] Optimize(IlrExecCompiler compiler, IlrJoinNode joinNode, IList pairs)
    {
      IlrReflectClass klass = joinNode.right.discNode.classNode.clazz;
      TextWriter writer = joinNode.network.ruleset.GetMessageWriter();
      // Sorting first means the truncation below keeps the two highest-scoring pairs, with pairs
      // that reach the key field placed ahead of the rest.
      pairs = OrderTests(writer, klass, pairs);
      // At most two pairs are hashed. Any pairs dropped here are not placed in the returned
      // arrays.
      if (pairs.Count > 2)
      {
        IList addr0 = pairs;
        pairs = new ArrayList(2);
        // to avoid digging too deep into the tests,
        // we do not go deeper than a maximum number
        // of pairs to hash on.
        pairs.Add(addr0[0]);
        pairs.Add(addr0[1]);
      }
      // Both arrays are filled from the same pair index, so leftValues[i] and rightValues[i]
      // always come from one equality test.
      int nb = pairs.Count;
      IlrRtValue[] leftValues = new IlrRtValue[nb];
      IlrRtValue[] rightValues = new IlrRtValue[nb];
      for (int i = 0; i < nb; i++)
      {
        IlrRtHasher.Pair pair = (IlrRtHasher.Pair) pairs[i];
        leftValues[i] = pair.left;
        rightValues[i] = pair.right;
      }
      // The join level is passed to the compiler so each side's condition values are built for
      // this join's position in the network.
      int level = joinNode.level;
      // Both hash codes are built here only to check that each side has at least one usable
      // operand. The values are discarded, and only the raw value arrays are returned.
      IlrExecValue left = BuildHashCode(leftValues, level, compiler);
      // If no operand on one side can be hashed, the whole optimization is abandoned and the
      // caller gets null.
      if (left == null)
        // could not find a number to compute the hashing code.
        return null;
      IlrExecValue right = BuildHashCode(rightValues, level, compiler);
      if (right == null)
        // could not find a number to compute the hashing code.
        return null;
      // Returning exactly two elements is what makes IlrHashProcessor.BuildExecValues take its
      // two-array branch and rebuild the hash codes from these arrays.
      object[] args = new object[2];
      args[0] = leftValues;
      args[1] = rightValues;
      return args;
    }

    /// <summary>
    /// Keep only a couple of left and right values that might be involved in hashing.
    /// The others will be kept as classical tests.
    /// <br />
    /// The values that concern the join.key are choosed at first.
    /// <br />
    /// The others are ordered to give priority to the sides with the least number of nodes.
    /// </summary>
    /// <param name="pairs">List of {@link IlrRtHasher.Pair} before the cleanup.</param>
    /// <returns>List of {@link IlrRtHasher.Pair} cleanedUp.</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IList OrderTests(TextWriter writer, IlrReflectClass clazz, IList pairs)
    {
      // The primary key field is resolved once per call and shared by every pair that gets scored.
      IlrReflectField keySlot = clazz.ParsePrimaryKey(writer);
      int nb = pairs.Count;
      IList list = new ArrayList(nb);
      for (int i = 0; i < nb; i++)
      {
        IlrRtHasher.Pair pair = (IlrRtHasher.Pair) pairs[i];
        IlrRtValue value_ren = pair.left;
        // EvaluateValue resets the counters on each call, so both sides are read out right after
        // evaluation and summed by hand.
        valueEvaluator.EvaluateValue(value_ren, keySlot);
        int nbKeys = valueEvaluator.nbKey;
        int nbValueNodes = valueEvaluator.nbValueNode;
        value_ren = pair.right;
        valueEvaluator.EvaluateValue(value_ren, keySlot);
        nbKeys += valueEvaluator.nbKey;
        nbValueNodes += valueEvaluator.nbValueNode;
        // The hashing code can take keys as arguments 3 time cheapier than for other nodes.
        int score = nbKeys * 3 - nbValueNodes;
        pair.score = score;
        // Insertion keeps the list sorted by descending score as it is built.
        DoInsert(list, pair);
      }
      return list;
    }

    /// <summary>
    /// Insert a pair in the list taking care of the scores order.
    /// </summary>
    /// <param name="pairs">List of {@link IlrRtHasher.Pair}.</param>
    /// <param name="pair">{@link IlrRtHasher.Pair} to add.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void  DoInsert(IList pairs, IlrRtHasher.Pair pair)
    {
      int nb = pairs.Count;
      for (int i = 0; i < nb; i++)
      {
        // Using >= places a new pair before existing pairs with an equal score. Among ties, the
        // later test therefore comes first.
        if (pair.score >= ((IlrRtHasher.Pair)pairs[i]).score)
        {
          pairs.Insert(i,pair);
          return;
        }
      }
      // Reached when the list is empty or when every existing score is higher than the new one.
      pairs.Add(pair);
    }

    // Build an exec value to compute the hashcode of an array of value nodes
    /// <param name="values">an IlrRtValue[].</param>
    /// <param name="level">an int.</param>
    /// <param name="compiler">IlrExecCompiler.</param>
    /// <returns>An IlrExecValue.</returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrExecValue BuildHashCode(IlrRtValue[] values, int level, IlrExecCompiler compiler)
    {
      // This stays null when no operand qualifies, and callers read null as "cannot hash".
      IlrExecValue result = null;
      IlrReflectClass clazz = null;
      int nb = values.Length;
      for (int i = 0; i < nb; i++)
      {
        IlrRtValue value_ren = values[i];
        IlrExecValue execValue = null;
        // Only accept numbers with primitive types as their hashcode is themselves
        IlrReflectClass vclazz = value_ren.type;
        // Primitive operands that are not numbers, such as bool, are skipped and do not add to the
        // hash.
        if (vclazz.IsPrimitive())
        {
          if (value_ren.type.IsNumber())
          {
            execValue = compiler.MakeConditionValue(value_ren, level);
          }
        }
        else if (!((IlrType)vclazz).IsArray())
        {
          execValue = compiler.MakeConditionValue(value_ren, level);
          execValue = new IlrExecHashCodeValue(execValue);
          vclazz = value_ren.reflect.IntType();
        }
        if (execValue != null)
        {
          // Found a number to combine with the previous ones
          if (result == null)
          {
            result = execValue;
            // clazz keeps the type of the first accepted operand and is never updated. Each later
            // operand is combined as clazz with vclazz.
            clazz = vclazz;
          }
          else
          {
            // If no evaluator exists for this pair of types, the operand is silently left out and
            // the hash is built from the rest.
            IlrBinaryOperator xor = IlrBinaryEvaluator.GetEvaluator(clazz, vclazz, 100);
            if (xor != null)
              result = new IlrExecBinaryValue(result, execValue, xor);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Counts how many tests of the rete do concern the main key of Class 
    /// the RuntimeObject is plugged into as well as how many value nodes these tests have.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private class ValueEvaluator : IlrValueExplorer
    {
      /// <summary>
      /// Number of key accesses found so far.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal int
        nbKey;
      /// <summary>
      /// Number of IlrRtValue visited so far.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal int
        nbValueNode;
      /// <summary>
      /// Main key in the owning object's class.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal IlrReflectField
        keySlot;

      /// <summary>
      /// Constructor for ValueEvaluator.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public ValueEvaluator()
        : base()
      {
        keySlot = null;
        nbValueNode = 0;
        nbKey = 0;
      }

      // Evaluate the value before calling this function.
      /// <summary>
      /// Evaluate the value before calling this function.
      /// </summary>
      /// <param name="value_ren">an IlrRtValue.</param>
      /// <param name="keySlot">an IlrReflectField.</param>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void EvaluateValue(IlrRtValue value_ren, IlrReflectField keySlot)
      {
        // The counters and keySlot are per call. The same instance is reused across pairs and must
        // not be used re-entrantly.
        this.nbKey = 0;
        this.nbValueNode = 0;
        this.keySlot = keySlot;
        value_ren.ExploreValue(this);
        // Clearing keySlot keeps a stale key from matching if the explorer is used outside
        // EvaluateValue.
        this.keySlot = null;
      }

      /// <summary>
      /// Explore the given IlrRtConstantValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtConstantValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtConstantValue value_ren)
      {
        // Leaf nodes count one node and do not recurse.
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtContextValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtContextValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtContextValue value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtInstanceValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtInstanceValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtInstanceValue value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtScopeValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtScopeValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtScopeValue value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrVariableBinding.
      /// </summary>
      /// <param name="value_ren">an IlrVariableBinding.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrVariableBinding value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtCastValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtCastValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtCastValue value_ren)
      {
        nbValueNode++;
        value_ren.value_ren.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtAsValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtAsValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtAsValue value_ren)
      {
        nbValueNode++;
        value_ren.value_ren.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtUnaryValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtUnaryValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtUnaryValue value_ren)
      {
        nbValueNode++;
        value_ren.value_ren.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtBinaryValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtBinaryValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtBinaryValue value_ren)
      {
        nbValueNode++;
        value_ren.first.ExploreValue(this);
        value_ren.second.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtObjectValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtObjectValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtObjectValue value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtEventTimeValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtEventTimeValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtEventTimeValue value_ren)
      {
        nbValueNode++;
        value_ren.evt0.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtStaticFieldValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtStaticFieldValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtStaticFieldValue value_ren)
      {
        nbValueNode++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtFieldValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtFieldValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtFieldValue value_ren)
      {
        // The object is explored before the key check, so a key field reached through another key
        // field counts both times.
        nbValueNode++;
        value_ren.objectValue.ExploreValue(this);
        // This is a reference comparison. When keySlot is null, no field counts as a key.
        if (((object)keySlot) == ((object) value_ren.field))
          nbKey++;
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtTestValue.
      /// </summary>
      /// <param name="arg">an IlrRtTestValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtTestValue arg)
      {
        // Test values count no nodes and their subtrees are not explored.
        return null;
      }

      /// <summary>
      /// Explore the given IlrStaticMethodValue.
      /// </summary>
      /// <param name="value_ren">an IlrStaticMethodValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrStaticMethodValue value_ren)
      {
        nbValueNode++;
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrMethodValue.
      /// </summary>
      /// <param name="value_ren">an IlrMethodValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrMethodValue value_ren)
      {
        nbValueNode++;
        value_ren.objectValue.ExploreValue(this);
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrFunctionValue.
      /// </summary>
      /// <param name="value_ren">an IlrFunctionValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrFunctionValue value_ren)
      {
        // A function call counts only its arguments, not a node for itself.
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtNewInstanceValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtNewInstanceValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtNewInstanceValue value_ren)
      {
        nbValueNode++;
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtNewArrayInstanceValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtNewArrayInstanceValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
      {
        nbValueNode++;
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        ExploreInitValues(value_ren.GetInitValuesAsVector());
        return null;
      }

      /// <param name="initValues">an IList. </param>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ExploreInitValues(IList initValues)
      {
        // A null initializer list adds nothing.
        if (initValues == null)
          return;
        int nb = initValues.Count;
        for (int i = 0; i < nb; i++)
        {
          object init = initValues[i];
          // Nested lists are the initializers of inner dimensions and are walked recursively.
          if (init is IList)
            ExploreInitValues((IList) init);
          else
          {
            IlrRtValue value_ren = (IlrRtValue) init;
            value_ren.ExploreValue(this);
          }
        }
      }

      /// <summary>
      /// Explore the given IlrRtIntervalValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtIntervalValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtIntervalValue value_ren)
      {
        nbValueNode++;
        (value_ren.GetLeftValue()).ExploreValue(this);
        (value_ren.GetRightValue()).ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtArrayElement.
      /// </summary>
      /// <param name="value_ren">an IlrRtArrayElement.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtArrayElement value_ren)
      {
        nbValueNode++;
        value_ren.array.ExploreValue(this);
        for (int i = value_ren.indexes.Length, j = 0; j < i; j++)
          value_ren.indexes[j].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtArrayLength.
      /// </summary>
      /// <param name="value_ren">an IlrRtArrayLength.</param>
      /// <returns>null.</returns>
	  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtArrayLength value_ren)
      {
        nbValueNode++;
        value_ren.array.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtComponentPropertyValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtComponentPropertyValue.</param>
      /// <returns>null.</returns>
	  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtComponentPropertyValue value_ren)
      {
        nbValueNode++;
        // Static properties have no target object to explore.
        if (!value_ren.IsStatic())
          value_ren.objectValue.ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtIndexedComponentPropertyValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtIndexedComponentPropertyValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
      {
        nbValueNode++;
        if (!(value_ren.IsStatic()))
          value_ren.objectValue.ExploreValue(this);
        for (int i = 0; i < value_ren.arguments.Length; i++)
          value_ren.arguments[i].ExploreValue(this);
        return null;
      }

      /// <summary>
      /// Explore the given IlrRtCollectInSourceValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtCollectInSourceValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtCollectInSourceValue value_ren)
      {
        nbValueNode++;
        value_ren.container.ExploreValue(this);
        value_ren.collectedObject.ExploreValue(this);
        value_ren.containerObject.ExploreValue(this);
        value_ren.source.ExploreValue(this);
        ArrayList bindings = value_ren.objectBindings;
        ExploreBindingsAndTests(bindings);
        bindings = value_ren.collectionBindings;
        ExploreBindingsAndTests(bindings);
        return null;
      }

      /// <param name="bindings">an ArrayList. </param>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ExploreBindingsAndTests(ArrayList bindings)
      {
        IIterator iter = new IteratorAdapter(bindings.GetEnumerator());
        while (iter.HasNext())
        {
          IlrVariableBinding binding = (IlrVariableBinding) iter.Next();
          // Each binding counts as one node and is not explored further.
          ExploreValue(binding);
        }
      }
      
	  /// <summary>
      /// Explore the given IlrRtPropertyAccessValue.
      /// </summary>
      /// <param name="value_ren">an IlrRtPropertyAccessValue.</param>
      /// <returns>null.</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      virtual public object ExploreValue(IlrRtPropertyAccessValue value_ren)
      {
        nbValueNode++;
        value_ren.obj0.ExploreValue(this);
        return null;
      }
    }
  }
} // namespace ILOG.CoreRuleEngine.Engine
