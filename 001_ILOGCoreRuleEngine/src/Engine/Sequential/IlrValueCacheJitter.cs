/*
 * Generates cached accessors for rule values: for each value worth caching it adds a private
 * method named Value_<n> and a private field to the class being built by the enclosing jitter.
 * MakeValueCacheGet returns an invocation of that method, reusing an existing register when an
 * equivalent value with an equivalent parameter set was already seen, and otherwise creating a new
 * register. A register either holds one result in a plain field guarded by a bit in an int mask
 * field, or holds many results in a map field keyed by the method's parameters. Method heads are
 * created first, and MakeValueCacheMethodBodies fills in their bodies later, starting from a
 * register index. MakeClearValueCacheFields emits the resets that invalidate every cached result,
 * and UpdateValueEquivalenceSet chooses which values are cached at all.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Rewriting;
using ILOG.CoreRuleEngine.Engine.Sequential.Syntactic;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.Rules;
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	//--------------------------------------------------------------------------

	[EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrValueCacheJitter
  {
		// --------------------------------------------------------------------------
    // Data members
    // --------------------------------------------------------------------------
		
    [EditorBrowsable(EditorBrowsableState.Never)]
		internal class ValueRegister
		{
      /// <summary>
      /// Position of this register in the outer list. It also supplies the numeric suffix of the
      /// generated field and method names and, for single registers, the mask word and bit.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private int index;
      /// <summary>
      /// Representative value whose expression the generated method body computes and stores.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private IlrRtValue value_ren;
      /// <summary>
      /// Variables the value depends on, in the order they become the generated method's
      /// parameters. A later request reuses this register only if its own parameter set is
      /// equivalent to this one.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private IlrRtValueSet parameters;
      /// <summary>
      /// True when all of the value's variables passed the cardinality test. It selects a plain
      /// field guarded by a mask bit instead of a map keyed by the parameters.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private bool isSingle;
      /// <summary>
      /// Generated field holding the cached result: the value's own type for a single register, or
      /// a map type sized by parameter count otherwise.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private SolbevanJITFieldFactory field;
      /// <summary>
      /// Generated method head. Its body is attached later by MakeValueCacheMethodBody.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private SolbevanJITMethodFactory method;
      /// <summary>
      /// Values served by this register, used as a set. It stays null until the first
      /// AddEquivalentValue call.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			private Hashtable equivalentValues;
			
			// --------------------------------------------------------------------------
			// creation
			// --------------------------------------------------------------------------

      [EditorBrowsable(EditorBrowsableState.Never)]
			public ValueRegister(): this(0,null,null,false,null,null) {}
      /// <summary>
      /// The equivalent-value table is not created here; it is allocated lazily by the first
      /// AddEquivalentValue call.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			internal ValueRegister(int index,
															 IlrRtValue value_ren,
															 IlrRtValueSet parameters,
															 bool    isSingle,
															 SolbevanJITFieldFactory field,
															 SolbevanJITMethodFactory    method)
			{
				this.index     = index;
				this.value_ren = value_ren;
				this.parameters = parameters;
				this.isSingle  = isSingle;
				this.field     = field;
				this.method    = method;
				equivalentValues = null;
			}
			
			// --------------------------------------------------------------------------
			// accessing
			// --------------------------------------------------------------------------

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal int GetIndex()
			{
				return index;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRtValue GetValue()
			{
				return value_ren;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRtValueSet GetParameters()
			{
				return parameters;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal bool IsSingle()
			{
				return isSingle;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal SolbevanJITFieldFactory GetField()
			{
				return field;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal SolbevanJITMethodFactory GetMethod()
			{
				return method;
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal bool IsCachingEquivalentValue(IlrRtValue value_ren)
			{
				// Returns false while no value has been added, because the table does not exist
				// yet.
				return equivalentValues != null
					&& equivalentValues.Contains(value_ren);
			}

      [EditorBrowsable(EditorBrowsableState.Never)]
			internal void AddEquivalentValue(IlrRtValue value_ren)
			{
				// Allocation happens on first use, so registers that never record a value carry no
				// table.
				if (equivalentValues == null)
				{
					equivalentValues = new Hashtable();
				}
				// The value is stored as both key and value, so the table acts as a set. Adding
				// the same value again overwrites its entry and leaves one copy.
				equivalentValues[value_ren] = value_ren;
			}
		}

		// --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		internal class ValueMaskSet
		{
      /// <summary>
      /// Splits a register index into a 32-bit mask word and a bit within it. For example, index 37
      /// gives word 1, bit 5 and mask 32.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
			internal static int GetWordIndex(int index_0) 
			{
				// For a non-negative index, shifting right by 5 divides by 32: 37 >> 5 = 1.
				return index_0 >> 5;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
			internal static int GetBitIndex(int index_0)
			{
				// Subtracts the start of the word to leave the remainder: 37 - (1 << 5) = 5, the
				// same as 37 % 32 for non-negative indexes.
				return (index_0 - ((index_0 >> 5) << 5));
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
			internal static int GetBitMask(int index_0)
			{
				// Bit 0 gives mask 1 and bit 5 gives 32. Bit 31 gives the sign bit, so that mask
				// is negative as an int.
				int bitIndex_1 = GetBitIndex(index_0);
				return (1 << bitIndex_1);
			}
		}
		
    /// <summary>
    /// Generated cache methods are named by appending the register index, e.g. Value_0, Value_1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const String VALUE_METHOD_NAME_PREFIX    = "Value_";
    /// <summary>
    /// Mask fields are named by appending their position in the mask list, e.g. __value_a0.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const String VALUE_AVAIL_FIELD_NAME_PREFIX = "__value_a";
    /// <summary>
    /// Cache fields are named by appending the register index, so field __value_3 pairs with method
    /// Value_3.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const String VALUE_FIELD_NAME_PREFIX     = "__value_";
    /// <summary>
    /// Parameters that stand for object values are named by appending the condition index of that
    /// object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const String VALUE_PARAMETER_NAME_PREFIX = "__OBJ";

    /// <summary>
    /// Jitter that owns the class being generated. Fields, methods, scopes, types and the
    /// translation of value expressions all go through it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrActionRunnerJitter mainJitter;
    /// <summary>
    /// Reflection helper taken from the main jitter. It is used to look up int, object and map
    /// types, constructors and the map Get/Put methods.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITReflect              jitReflect;
    /// <summary>
    /// Node factory taken from the main jitter. It is used to build invocations, field accesses,
    /// tests, assignments and blocks.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITNodeFactory          jitFactory;
    /// <summary>
    /// Registers in creation order. A register's index always equals its position here, because new
    /// registers are only appended.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList                  valueRegisters;
    /// <summary>
    /// Maps each value served to its register. It is written whenever a value is bound to a
    /// register, and emptied by Clear.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable                  valueRegisterMap;
    /// <summary>
    /// Int mask fields, one per group of 32 register indexes, kept in word order so that word k of
    /// an index is entry k.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList                  valueCacheAvailFields;
    /// <summary>
    /// Estimates the cost of evaluating a value uncached, for the benefit computation in
    /// SelectCachedValues.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueEvalCostComputer     valueEvalCostComputer;
    /// <summary>
    /// Collector configured not to stop on ruleset variables. It yields a value's parameters and,
    /// for object values, their bindings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueVariableCollector    valueParameterCollector;
    /// <summary>
    /// Collector configured not to stop on variables. Its results feed the cardinality test and
    /// both equivalence-set factories.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueVariableCollector    valueVariableCollector;
    /// <summary>
    /// Decides whether all of a value's variables are single, which picks between a mask-guarded
    /// field and a map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValueCacheCardinalityTester valueCacheCardinalityTester;

    // --------------------------------------------------------------------------
    // Initialization
    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValueCacheJitter()
		{
			// Leaves every member null. The collections and collectors are only set up by the
			// public constructor.
			mainJitter             = null;
			jitReflect                  = null;
			jitFactory             = null;
			valueRegisters         = null;
			valueRegisterMap       = null;
			valueCacheAvailFields  = null;
			valueEvalCostComputer  = null;
			valueParameterCollector = null;
			valueVariableCollector = null;
      valueCacheCardinalityTester = null;
    }

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValueCacheJitter(IlrActionRunnerJitter mainJitter_0)
		{
			// The cost computer and both collectors are built before any field is assigned. Each
			// collector is a separate instance with its own stop setting.
			IlrRtValueEvalCostComputer evalCostComputer_1 = GetValueEvalCostComputer();
			IlrRtValueVariableCollector    parameterCollector_2  = GetValueParameterCollector();
			IlrRtValueVariableCollector    variableCollector_3   = GetValueVariableCollector();
			mainJitter              = mainJitter_0;
			// The reflection helper and node factory are fetched once here, so they stay tied to
			// this main jitter for the life of the object.
			jitReflect                   = mainJitter_0.GetJITReflect();
			jitFactory              = mainJitter_0.GetJITFactory();
			valueRegisters          = new ArrayList();
			valueRegisterMap        = new Hashtable();
			valueCacheAvailFields   = new ArrayList();
			valueEvalCostComputer   = evalCostComputer_1;
			valueParameterCollector = parameterCollector_2;
			valueVariableCollector  = variableCollector_3;
      // The tester shares the same collector instance as valueVariableCollector rather than
      // getting its own.
      valueCacheCardinalityTester = new IlrValueCacheCardinalityTester(variableCollector_3);
    }

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrRtValueEvalCostComputer GetValueEvalCostComputer()
		{
			// Test-based cost computer; its GetEvalCost result is compared against the flat cache
			// cost of 20.
			IlrRtValueEvalCostComputer evalCostComputer_0 = new IlrRtTestEvalCostComputer();
			return evalCostComputer_0;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrRtValueVariableCollector GetValueParameterCollector()
		{
			IlrRtTestVariableCollector collector_0 = new IlrRtTestVariableCollector();
			// Only the ruleset-variable stop flag is turned off here, in contrast to the variable
			// collector below.
			collector_0.SetStopOnRulesetVariable(false);
			return collector_0;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrRtValueVariableCollector GetValueVariableCollector()
		{
			IlrRtTestVariableCollector collector_0 = new IlrRtTestVariableCollector();
			// Only the variable stop flag is turned off here. This is the collector shared with
			// the cardinality tester.
			collector_0.SetStopOnVariable(false);
			return collector_0;
		}

    // --------------------------------------------------------------------------
    // Source manipulation
    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public void Clear()
		{
			// Empties the registers and the mask list, so the next register created gets index 0
			// again. Fields and methods already added to the main jitter are not removed by this
			// method.
			ClearValueRegisters();
			ClearValueCacheAvailFields();
		}		

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateValueEquivalenceSet(IlrRtValueEquivalenceSet valueEquivalenceSet,
																					IlrActionRunnerDefinition definition,
																					RuleBase[] rules)
		{
			// Cases 2 and 3 run the same selection and differ only in which factory updates the
			// set; case 3's factory also takes the definition's reflect. Any other value leaves
			// the set untouched.
			int valueOptimizationMethod_0 = definition.GetValueOptimizationMethod();
			switch (valueOptimizationMethod_0)
			{
				case 2 :
					{
						// Values are ranked across all rules, filtered by SelectCachedValues, and
						// only the selected values are handed to the factory.
						IlrValueCacheCollector valueCacheCollector_1 = new IlrValueCacheCollector();
						IlrValueCacheCollector.RankedValues selectedValues_2 =
							valueCacheCollector_1.CollectValues(rules);
						IlrRtValue[] cachedValues_3 = SelectCachedValues(selectedValues_2,
																												   definition);
						IlrSYNRtValueEquivalenceSetFactory factory_4 =
							new IlrSYNRtValueEquivalenceSetFactory(valueVariableCollector);
						factory_4.UpdateValueEquivalenceSet(valueEquivalenceSet, cachedValues_3);
					}
					break;
				case 3 :
					{
						IlrValueCacheCollector valueCacheCollector_1 = new IlrValueCacheCollector();
						IlrValueCacheCollector.RankedValues selectedValues_2 =
							valueCacheCollector_1.CollectValues(rules);
						IlrRtValue[] cachedValues_3 = SelectCachedValues(selectedValues_2,
																												     definition);
						// Only this branch needs the definition's reflect, which the rewriting
						// factory takes along with the variable collector.
						IlrReflect jReflect_4 = definition.GetReflect();
						IlrRWRtValueEquivalenceSetFactory factory_5 =
							new IlrRWRtValueEquivalenceSetFactory(jReflect_4, valueVariableCollector);
						factory_5.UpdateValueEquivalenceSet(valueEquivalenceSet, cachedValues_3);
					}
					break;
				default :
					break;
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValue[] SelectCachedValues(IlrValueCacheCollector.RankedValues rankedValues_0,
																						  IlrActionRunnerDefinition    definition_1)
		{
			// The optimization ratio controls how close to the best benefit a value must be to be
			// kept. Zero or a negative ratio selects nothing.
			double valueOptimizationRatio_2 = definition_1.GetValueOptimizationRatio();
			if (valueOptimizationRatio_2 <= 0)
			{
				IlrRtValue[] emptyValues_3 = new IlrRtValue[0];
				return emptyValues_3;
			}
			IlrRtValue[] values_4 = rankedValues_0.GetValues();
			// Ratios above 1 are clamped, so the threshold computed below never goes below zero.
			if (valueOptimizationRatio_2 > 1)
			{
				valueOptimizationRatio_2 = 1;
			}
			int count_5 = values_4.Length;
			double[] benefits_6 = new double[count_5];
			// The maximum rank is used to scale each value's gain, so a lower rank gives a larger
			// multiplier.
			double maxRank_7 = rankedValues_0.GetMaxRank();
			double maxBenefit_8 = 0;
			for (int i_9 = 0; i_9 < count_5; i_9++)
			{
				IlrRtValue value_ren = values_4[i_9];
				double rank_10 = rankedValues_0.GetRank(value_ren);
				// Gain is the uncached cost minus the flat cache cost. A value cheaper than 20 has
				// a negative gain and can never be selected.
				double evalCost_11 = valueEvalCostComputer.GetEvalCost(value_ren);
				double cacheEvalCost_12 = GetValueCacheEvalCost(value_ren);
				double gain_13 = evalCost_11 - cacheEvalCost_12;
				// Example: cost 50 gives gain 30. With max rank 4, rank 1 gives 30 × 5 / 2 = 75,
				// while rank 4 gives 30 × 5 / 5 = 30. The +1 terms keep rank 0 from dividing by
				// zero.
				double benefit_14 = gain_13 *((maxRank_7 + 1) / (rank_10 + 1));
				// The maximum starts at 0, so it stays 0 when every benefit is zero or negative.
				if (benefit_14 > maxBenefit_8)
				{
					maxBenefit_8 = benefit_14;
				}
				benefits_6[i_9] = benefit_14;
			}
			// Threshold is max × (1 − ratio). Ratio 1 gives 0, so every positive benefit is kept.
			// With ratio 0.5 and max 75, the threshold is 37.5, so 75 is kept and 30 is dropped.
			double bestBenefit_15 = maxBenefit_8 * (1 - valueOptimizationRatio_2);
			ArrayList selectedValues_16 = new ArrayList();
			for (int i_17 = 0; i_17 < count_5; i_17++)
			{
				double benefit_18 = benefits_6[i_17];
				// The comparison is strict, so a benefit equal to the threshold is excluded. With
				// a maximum of 0, nothing is selected.
				if (benefit_18 > bestBenefit_15)
				{
					IlrRtValue selectedValue_19 = values_4[i_17];
					selectedValues_16.Add(selectedValue_19);
				}
			}
			// Selected values keep the order returned by GetValues.
			int selectedCount_20 = selectedValues_16.Count;
			IlrRtValue[] selectedArray_21 = new IlrRtValue[selectedCount_20];
			selectedValues_16.CopyTo(selectedArray_21);
			IlrRtValue[] selectedCachedValues_22 = selectedArray_21;
			return selectedCachedValues_22;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private int GetValueCacheEvalCost(IlrRtValue value_ren_0)
		{
			// Every value is given the same flat cache cost of 20, whatever value is passed.
			return 20;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr MakeValueCacheGet(IlrRtValue value_ren_0,
																 IlrRtValueEquivalenceSet valueEquivalenceSet_1)
		{
			// Values outside the equivalence set get no cache, and the caller receives null
			// instead of an expression.
			if (!valueEquivalenceSet_1.Contains(value_ren_0))
			{
				return null;
			}
			// Parameters are computed up front, because both the reuse check and a new method head
			// need them.
			IlrRtValueSet valueParameters_2 = GetValueParameters(value_ren_0);
			// Finds the first register, in creation order, whose representative value is
			// equivalent to this one.
			ValueRegister valueRegister_3 = GetValueRegister(value_ren_0,
																									     valueEquivalenceSet_1);
			if (valueRegister_3 != null)
			{
				IlrRtValueSet registerParameters_4 = valueRegister_3.GetParameters();
				// Reuse requires equivalent parameter sets. Otherwise control falls through and a
				// new register is created, even though an equivalent value already has one.
				if (valueParameters_2.IsEquivalentTo(registerParameters_4)) 
				{
					SolbevanJITExpr topJITObject_5 = mainJitter.GetTopNativeObject();
					SolbevanJITMethodFactory jitMethod_6 = valueRegister_3.GetMethod();
					// Passing both parameter sets lets the invocation reorder this value's
					// arguments into the register method's parameter order.
					SolbevanJITExpr jitInvoke_7 = MakeValueCacheMethodInvoke(topJITObject_5,
																						                      jitMethod_6,
																						                      registerParameters_4,
																						                      valueParameters_2);
					// The value is recorded on the reused register and mapped to it, but no new
					// field, method or register is created.
					valueRegister_3.AddEquivalentValue(value_ren_0);
					SetValueRegister(value_ren_0, valueRegister_3);
					return jitInvoke_7;
				}
			}
			// The cardinality test uses the variable collector, not the parameter collector used
			// for the method's parameters.
			IlrRtValueSet valueVariables_8 = GetValueVariables(value_ren_0);
			bool isSingle_9 = valueCacheCardinalityTester.AreAllSingle(valueVariables_8);
			if (isSingle_9)
			{
				// The new register's index is the current count, because it is appended at the end
				// below.
				int registerIndex_10 = GetValueRegisterCount();
				// wordIndex is the number of mask words needed to cover this index. For count 31
				// it is 1; for count 32 it is 2, so with one mask field present a second one is
				// added.
				int wordIndex_11 = ValueMaskSet.GetWordIndex(registerIndex_10) + 1;
				int availFieldCount_12 = GetValueCacheAvailFieldCount();
				bool needAvailField_13 = (wordIndex_11 > availFieldCount_12);
				String valueFieldName_14 = MakeValueCacheFieldName(registerIndex_10);
				SolbevanJITFieldFactory jitField_15 =
					MakeSingleValueCacheField(value_ren_0.type, valueFieldName_14);
				String valueMethodName_16 = MakeValueCacheMethodName(registerIndex_10);
				SolbevanJITMethodFactory jitMethod_17 =
					MakeValueCacheMethodHead(value_ren_0.type,
															     valueMethodName_16,
															     valueParameters_2);
				// The call is built on the jitter's current top native object, the same receiver
				// used by the reuse path.
				SolbevanJITExpr topJITObject_18 = mainJitter.GetTopNativeObject();
				SolbevanJITExpr jitInvoke_19 = MakeValueCacheMethodInvoke(topJITObject_18,
																						               jitMethod_17,
																						               valueParameters_2,
																						               valueParameters_2);
				// A new mask field takes the next list position and is named after it. It must
				// exist before the body generator reads it by word index.
				if (needAvailField_13)
				{
					String availFieldName_20 =
						MakeValueCacheAvailFieldName(availFieldCount_12);
					SolbevanJITFieldFactory availField_21 =
						MakeValueCacheAvailField(availFieldName_20);
					AddValueCacheAvailField(availField_21);
				}
				// The register is marked single, which BuildValueCacheMethodBody uses to choose
				// the mask-guarded form.
				valueRegister_3 = new ValueRegister(registerIndex_10,
																						value_ren_0,
																						valueParameters_2,
																						true,
																						jitField_15,
																						jitMethod_17);
				// The register is recorded and mapped before being appended. Appending last keeps
				// its index equal to its list position.
				valueRegister_3.AddEquivalentValue(value_ren_0);
				SetValueRegister(value_ren_0, valueRegister_3);
				AddValueRegister(valueRegister_3);
				return jitInvoke_19;
			}
			// Multi-valued path: no mask bit is used, and the parameter count picks the map type
			// of the cache field.
			int registerIndex_0 = GetValueRegisterCount();
			int arity_1 = valueParameters_2.Size();
			String valueFieldName_2 = MakeValueCacheFieldName(registerIndex_0);
			SolbevanJITFieldFactory jitField_3 =
				MakeMultipleValueCacheField(arity_1, valueFieldName_2);
			String valueMethodName_4 = MakeValueCacheMethodName(registerIndex_0);
			SolbevanJITMethodFactory jitMethod_5 =
				MakeValueCacheMethodHead(value_ren_0.type,
														     valueMethodName_4,
														     valueParameters_2);
			SolbevanJITExpr topJITObject_6 = mainJitter.GetTopNativeObject();
			SolbevanJITExpr jitInvoke_22 = MakeValueCacheMethodInvoke(topJITObject_6,
																					               jitMethod_5,
																					               valueParameters_2,
																					               valueParameters_2);
			// The register is marked not single, so its body uses the map Get/Put form.
			valueRegister_3 = new ValueRegister(registerIndex_0,
																					value_ren_0,
																					valueParameters_2,
																					false,
																					jitField_3,
																					jitMethod_5);
			valueRegister_3.AddEquivalentValue(value_ren_0);
			SetValueRegister(value_ren_0, valueRegister_3);
			AddValueRegister(valueRegister_3);
			return jitInvoke_22;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public int MakeValueCacheMethodBodies(int registerIndex_0,
																		 IlrRtValueEquivalenceSet valueEquivalenceSet_1,
																		 bool testCaching_2)
		{
			// The count is read before the loop. Registers added while bodies are built lie at or
			// beyond the returned count, so passing the result back into the next call builds only
			// those. Example: start 0 with 3 registers builds 0 to 2 and returns 3.
			int registerCount_3 = GetValueRegisterCount();
			for (int i_4 = registerIndex_0; i_4 < registerCount_3; i_4++)
			{
				ValueRegister register_5 = GetValueRegister(i_4);
				MakeValueCacheMethodBody(register_5, testCaching_2);
			}
			return registerCount_3;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public void MakeClearValueCacheFields(SolbevanJITExpr thisExpr,
																	SolbevanJITBlockStat block)
		{
			// Zeroing each mask word invalidates all single caches at once, because every single
			// body recomputes when its bit is 0.
			int avaiFieldCount_0 = GetValueCacheAvailFieldCount();
			for (int i_1 = 0; i_1 < avaiFieldCount_0; i_1++)
			{
				SolbevanJITFieldFactory availField_2 = GetValueCacheAvailField(i_1);
				MakeClearValueCacheAvailField(thisExpr, availField_2, block);
			}
			// Only reference-typed cache fields get a statement here. Value-typed single fields
			// keep stale contents, but they are reassigned before use once their mask bit is
			// cleared.
			int registerCount_3 = GetValueRegisterCount();
			for (int i_1 = 0; i_1 < registerCount_3; i_1++)
			{
				ValueRegister register_2 = GetValueRegister(i_1);
				SolbevanJITFieldFactory jitField_3 = 
					register_2.GetField();
				MakeClearValueCacheField(thisExpr, jitField_3, block);
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr MakeClearValueCacheInvoke(SolbevanJITExpr thisExpr,
																			        SolbevanJITMethod clearValueCacheMethod)
		{
			// Simply wraps a call of the given clear method on thisExpr; the statements for that
			// method come from MakeClearValueCacheFields.
			SolbevanJITExpr jitBlock_0 = jitFactory.MakeInvoke(thisExpr,
																								    clearValueCacheMethod);
			return jitBlock_0;
		}

		// --------------------------------------------------------------------------
    // private utilities
    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueSet GetValueParameters(IlrRtValue value_ren_0)
		{
			// Parameters come from the collector that does not stop on ruleset variables, so they
			// may differ from GetValueVariables for the same value.
			return valueParameterCollector.GetVariables(value_ren_0);
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueSet GetValueVariables(IlrRtValue value_ren_0)
		{
			// Variables come from the collector shared with the cardinality tester.
			return valueVariableCollector.GetVariables(value_ren_0);
		}

		// --------------------------------------------------------------------------
		// names
		// --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private String MakeValueCacheAvailFieldName(int fieldIndex_0)
		{
			// Example: position 0 gives "__value_a0".
			return VALUE_AVAIL_FIELD_NAME_PREFIX + fieldIndex_0;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITFieldFactory MakeValueCacheAvailField(String jitName_0)
		{
			// Each call adds a new private int field to the main jitter's class.
			SolbevanJITFieldFactory jitField_1 = mainJitter.AddField();
			SolbevanJITType intType_2 = jitReflect.GetIntType();
			jitField_1.SetModifiers(SolbevanJITModifier.PRIVATE);
			jitField_1.SetType(intType_2);
			jitField_1.SetName(jitName_0);
			return jitField_1;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private String MakeValueCacheFieldName(int fieldIndex_0)
		{
			// Example: register 3 gives "__value_3", matching method "Value_3".
			return VALUE_FIELD_NAME_PREFIX + fieldIndex_0;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITFieldFactory MakeSingleValueCacheField(IlrReflectClass type_0,
																								 String jitName_1)
		{
			// The field's type is translated from the value's reflected type by the main jitter.
			SolbevanJITFieldFactory jitField_2 = mainJitter.AddField();
			SolbevanJITType jitType_3 = mainJitter.MakeType(type_0);
			jitField_2.SetModifiers(SolbevanJITModifier.PRIVATE);
			jitField_2.SetType(jitType_3);
			jitField_2.SetName(jitName_1);
			return jitField_2;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITFieldFactory MakeMultipleValueCacheField(int arity_0,
																							 String jitName_1)
		{
			SolbevanJITFieldFactory jitField_2 = mainJitter.AddField();
			// The map type depends only on the parameter count, not on the parameter types.
			SolbevanJITType jitType_3 = MakeMultipleValueCacheFieldType(arity_0);
			jitField_2.SetModifiers(SolbevanJITModifier.PRIVATE);
			jitField_2.SetType(jitType_3);
			jitField_2.SetName(jitName_1);
			return jitField_2;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeMultipleValueCacheFieldType(int arity_0)
		{
			// Count 1 maps to IlrValueCacheMap1, 2 to IlrValueCacheMap2, and any other count,
			// including 0, to IlrValueCacheMapN. The key-building methods below branch on the same
			// counts.
			switch (arity_0)
			{
				case 1 :
					return jitReflect.GetType(typeof(IlrValueCacheMap1));
				case 2 :
					return jitReflect.GetType(typeof(IlrValueCacheMap2));
				default :
					return jitReflect.GetType(typeof(IlrValueCacheMapN));
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private String MakeValueCacheMethodName(int methodIndex_0)
		{
			// Example: register 0 gives "Value_0".
			return VALUE_METHOD_NAME_PREFIX + methodIndex_0;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private String MakeValueCacheObjectParameterName(int index_0)
		{
			// Example: condition index 2 gives "__OBJ2".
			return VALUE_PARAMETER_NAME_PREFIX + index_0;
		}

		// --------------------------------------------------------------------------
    // method
    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory MakeValueCacheMethodHead(IlrReflectClass returnType_0,
																								 String jitName_1,
																								 IlrRtValueSet parameters_2)
		{
			// Each call adds a new method to the main jitter's class. Its return type is
			// translated from the value's reflected type.
			SolbevanJITMethodFactory jitMethod_3 = mainJitter.AddMethod();
			SolbevanJITType jitReturnType_4 = mainJitter.MakeType(returnType_0);
			int parameterCount_5 = parameters_2.Size();
			// The method is an instance method: it is invoked on this, and the body reads the
			// cache fields through GetThisExpr.
			jitMethod_3.SetModifiers(SolbevanJITModifier.PRIVATE);
			jitMethod_3.SetReturnType(jitReturnType_4);
			jitMethod_3.SetName(jitName_1);
			// Parameters are added in parameter-set order. DeclareValueCacheMethodParameters and
			// the invocation mapping both rely on position i here matching position i of the set.
			for (int i_6 = 0; i_6 < parameterCount_5; i_6++)
			{
				IlrRtValue value_ren_7 = parameters_2.Get(i_6);
				SolbevanJITLocal jitParameter_8 = null;
				// Object values become parameters typed by their class and named from their
				// condition index.
				if (value_ren_7 is IlrRtObjectValue)
				{
					IlrRtObjectValue objectValue_9 = (IlrRtObjectValue) value_ren_7;
					IlrReflectClass refType_10 = objectValue_9.type;
					IlrRtCondition condition_11 = objectValue_9.condition;
					int index_12 = condition_11.index;
					String parameterName_13 =
						MakeValueCacheObjectParameterName(index_12);
					jitParameter_8 = mainJitter.MakeLocal(0,
																								refType_10,
																								parameterName_13);
				}
				else
				{
					// Any non-object value is cast to a variable binding, so a value of another
					// kind fails this cast.
					IlrVariableBinding refVar_14 = (IlrVariableBinding) value_ren_7;
					jitParameter_8 = mainJitter.MakeLocal(refVar_14);
				}
				jitMethod_3.AddParameter(jitParameter_8);
			}
			return jitMethod_3;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITInvokeExpr MakeValueCacheMethodInvoke(SolbevanJITExpr jitThis_0,
																						 SolbevanJITMethodFactory jitMethod_1,
																						 IlrRtValueSet registerParameters_2,
																						 IlrRtValueSet valueParameters_3)
		{
			// Arguments come from the requesting value's parameters, but each one is placed at the
			// slot of the matching register parameter. Example: register parameters (a, b) and
			// value parameters (b, a) give mapping [1, 0], so the arguments end up as (a, b).
			SolbevanJITInvokeExpr jitInvocation_4
				= jitFactory.MakeInvoke(jitThis_0, (SolbevanJITMethod) jitMethod_1);
			// The array is sized by the register's parameter count, while the loop reads the
			// value's parameters. Both sets are expected to be the same size, which holds when
			// they are equivalent.
			int parameterCount_5 = registerParameters_2.Size();
			SolbevanJITExpr[] jitParameters_6 = new SolbevanJITExpr[parameterCount_5];
			int[] mapIndexes_7 =
				MakeValueCacheMethodInvokeMapping(valueParameters_3,
																	registerParameters_2);
			for (int i_8 = 0; i_8 < parameterCount_5; i_8++)
			{
				IlrRtValue value_ren_9 = valueParameters_3.Get(i_8);
				int mapIndex_10 = mapIndexes_7[i_8];
				if (value_ren_9 is IlrRtObjectValue)
				{
					IlrRtObjectValue objectValue_11 = (IlrRtObjectValue) value_ren_9;
					SolbevanJITExpr jitObject_12 = 
						mainJitter.GetObjectExpr(objectValue_11);
					jitParameters_6[mapIndex_10] = jitObject_12;
				}
				else
				{
					IlrVariableBinding refVar_13 = (IlrVariableBinding) value_ren_9;
					SolbevanJITExpr jitVariable_14 = 
						mainJitter.MakeExpr(refVar_13);
					jitParameters_6[mapIndex_10] = jitVariable_14;
				}
			}
			// Arguments are added in slot order, which is the register method's parameter order.
			for (int i_8 = 0; i_8 < parameterCount_5; i_8++)
			{
				SolbevanJITExpr jitParameter_9 = jitParameters_6[i_8];
				jitInvocation_4.AddArgument(jitParameter_9);
			}
			return jitInvocation_4;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private int[] MakeValueCacheMethodInvokeMapping(IlrRtValueSet arguments_0,
																									  IlrRtValueSet parameters_1)
		{
			// For each argument, this finds the first parameter index not already claimed by an
			// earlier argument. Example: arguments (x, x) against parameters (x, x) give [0, 1],
			// because the second search skips the claimed 0.
			int argumentCount_2 = arguments_0.Size();
			int[] indexes_3 = new int[argumentCount_2];
			for (int i_4 = 0; i_4 < argumentCount_2; i_4++)
			{
				IlrRtValue argument_ren_5 = arguments_0.Get(i_4);
				int parameterIndex_6 = -1;
				for (;;)
				{
					// The search restarts just after the last found index, so it moves past a slot
					// that is already claimed. No exit is shown here for an argument that has no
					// matching parameter.
					parameterIndex_6 =
						parameters_1.IndexOf(argument_ren_5,
																 parameterIndex_6 + 1);
					bool cached_7 = false;
					// Only earlier arguments are checked, so each argument claims a distinct
					// parameter slot.
					for (int j_8 = 0; j_8 < i_4; j_8++) 
					{
						int index_9 = indexes_3[j_8];
						if (parameterIndex_6 == index_9) 
						{
							cached_7 = true;
							break;
						}
					}
					if (!cached_7)
					{
						break;
					}
				}
				indexes_3[i_4] = parameterIndex_6;
			}
			return indexes_3;
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeValueCacheMethodBody(ValueRegister register_0,
																		  bool testCaching_1)
		{
			// Sets up the jitter context for one method: its class, a fresh name generator, the
			// error location, the return type, this as the native object, and a new scope. The
			// finally block undoes them in reverse, even if body building throws.
			SolbevanJITMethodFactory jitMethod_2 = register_0.GetMethod();
			SolbevanJITClassFactory declaringClass_3 = jitMethod_2.GetDeclaringClass();
			IlrRtValueSet parameters_4 = register_0.GetParameters();
			SolbevanJITThisExpr thisExpr_5 = jitMethod_2.GetThisExpr();
			String methodName_6 = jitMethod_2.GetName();
			SolbevanJITType returnType_7 = jitMethod_2.GetReturnType();
			// The flag returned here is handed back to PopCurrentClass, so the class is only
			// popped if it was actually changed.
			bool changedClass_8 = mainJitter.PushCurrentClass(declaringClass_3);
			// Reset per method, so local names generated inside each cache method restart from the
			// beginning.
			mainJitter.ClearNameGenerator();
			mainJitter.SetErrorLocation(methodName_6);
			mainJitter.SetReturnType(returnType_7);
			mainJitter.PushNativeObject(thisExpr_5);
			mainJitter.PushScope();
			try 
			{
				// Parameters must be registered before the body is built, so that references in
				// the value's expression resolve to this method's parameters.
				DeclareValueCacheMethodParameters(parameters_4,
																				  jitMethod_2);
				SolbevanJITStat body_9 =
					BuildValueCacheMethodBody(register_0,
																	  testCaching_1);
				jitMethod_2.SetBody(body_9);
			}
			finally 
			{
				mainJitter.PopScope();
				mainJitter.PopNativeObject();
				mainJitter.SetReturnType(null);
				mainJitter.SetErrorLocation(null);
				mainJitter.PopCurrentClass(changedClass_8);
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void DeclareValueCacheMethodParameters(IlrRtValueSet parameters_0,
																									 SolbevanJITMethodFactory jitMethod_1)
		{
			// Set position i is paired with GetParameterAt(i), relying on MakeValueCacheMethodHead
			// adding parameters in set order.
			int parameterCount_2 = parameters_0.Size();
			for (int i_3 = 0; i_3 < parameterCount_2; i_3++)
			{
				IlrRtValue value_ren_4 = parameters_0.Get(i_3);
				SolbevanJITLocal jitParameter_5 = jitMethod_1.GetParameterAt(i_3);
				SolbevanJITLocalExpr jitRefParameter_6 = jitFactory.MakeRef(jitParameter_5);
				if (value_ren_4 is IlrRtObjectValue)
				{
					IlrRtObjectValue objectValue_7 = (IlrRtObjectValue) value_ren_4;
					IlrVariableBinding[] variables_8 =
						valueParameterCollector.GetBindings(objectValue_7);
					int variablesCount_9 = variables_8.Length;
					// An object parameter is bound both as the object's expression and as the
					// target of every variable bound to that object.
					mainJitter.AddObjectExpr(objectValue_7, jitRefParameter_6);
					for (int j_10 = 0; j_10 < variablesCount_9; j_10++)
					{
						IlrVariableBinding refVariable_11 = variables_8[j_10];
						mainJitter.AddVariable(refVariable_11, jitRefParameter_6);
					}
				}
				else
				{
					// Other parameters map one binding to the parameter reference.
					IlrVariableBinding refVariable_7 = (IlrVariableBinding) value_ren_4;
					mainJitter.AddVariable(refVariable_7, jitRefParameter_6);
				}
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat BuildValueCacheMethodBody(ValueRegister register_0,
																			       bool testCaching_1)
		{
			SolbevanJITFieldFactory jitField_2 = register_0.GetField();
			SolbevanJITMethodFactory jitMethod_3 = register_0.GetMethod();
			IlrRtValue value_ren_4 = register_0.GetValue();
			SolbevanJITThisExpr thisExpr_5 = jitMethod_3.GetThisExpr();
			SolbevanJITBlockStat jitBlock_6 = jitFactory.MakeBlock();
			// Single form: if ((mask & bit) == 0) { field = value; mask |= bit; } return field.
			// Example: register 37 tests and sets bit 32 of mask word __value_a1.
			if (register_0.IsSingle())
			{
				int index_7 = register_0.GetIndex();
				// Uses the same word and bit split that MakeValueCacheGet used to decide whether a
				// mask field was needed.
				int wordIndex_8 = ValueMaskSet.GetWordIndex(index_7);
				int bitMask_9 = ValueMaskSet.GetBitMask(index_7);
				SolbevanJITFieldFactory jitMask_10 = GetValueCacheAvailField(wordIndex_8);
				SolbevanJITExpr mask_11 = jitFactory.MakeField(thisExpr_5,
																									      jitMask_10);
				SolbevanJITExpr and_12 = jitFactory.MakeAND(mask_11, bitMask_9);
				SolbevanJITExpr test_13 = jitFactory.MakeEQ(and_12, 0);
				SolbevanJITExpr jitValue_14 = jitFactory.MakeField(thisExpr_5,
																									    jitField_2);
				SolbevanJITBlockStat jitBlock2_15 = jitFactory.MakeBlock();
				SolbevanJITIfStat if_16 = jitFactory.MakeIf(test_13, jitBlock2_15, (SolbevanJITStat) null);
				SolbevanJITExpr cachedValueExpr_17 =
					MakeCachedValueExpr(value_ren_4,
														testCaching_1);
				SolbevanJITExpr assign_18 = jitFactory.MakeASSIGN(jitValue_14,
																										 cachedValueExpr_17);
				SolbevanJITStat assignStat_19 = jitFactory.MakeStat(assign_18);
				SolbevanJITExpr or_20 = jitFactory.MakeOR_ASSIGN(mask_11,
																										bitMask_9);
				SolbevanJITStat orStat_21 = jitFactory.MakeStat(or_20);
				SolbevanJITStat return_22 = jitFactory.MakeReturn(jitValue_14, jitMethod_3);
				jitBlock_6.AddStatement(if_16);
				jitBlock2_15.AddStatement(assignStat_19);
				jitBlock2_15.AddStatement(orStat_21);
				jitBlock_6.AddStatement(return_22);
				return jitBlock_6;
			}
			else
			{
				// Map form: create the map if its field is null, build the keys, and call Get. If
				// Get returns null, the value is computed, boxed and stored with Put; otherwise
				// the stored object is unboxed and returned.
				SolbevanJITFieldExpr jitFieldGet_7 
					= jitFactory.MakeField(thisExpr_5, jitField_2);
				SolbevanJITExpr test_8 = jitFactory.MakeEQNull(jitFieldGet_7);
				SolbevanJITType jitType_9 = jitField_2.GetType();
				// The map is constructed from the field's own map type, so it matches the type
				// chosen by MakeMultipleValueCacheFieldType.
				SolbevanJITConstructor constructor_10
					= jitReflect.GetDeclaredConstructor(jitType_9, null);
				SolbevanJITExpr new_11 = jitFactory.MakeNew(constructor_10);
				SolbevanJITExpr assign_12 = jitFactory.MakeASSIGN(jitFieldGet_7, new_11);
				SolbevanJITStat assignStat_13 = jitFactory.MakeStat(assign_12);
				SolbevanJITStat if_14 = jitFactory.MakeIf(test_8, assignStat_13);
        SolbevanJITLocalStat[] locals_15 =
          BuildValueCacheKeyLocals(jitMethod_3);
        SolbevanJITExpr[] refLocals_16 =
          BuildValueCacheKeyLocalRefs(jitMethod_3,
                                      locals_15);
				SolbevanJITExpr get_17 =
					BuildValueCacheMapGet(jitMethod_3,
																jitFieldGet_7,
																refLocals_16);
				SolbevanJITType type_18 = jitReflect.GetObjectType();
				// The name comes from the generator reset for this method, so the name is unique
				// within the method body.
				String name_19 = mainJitter.GetNextName();
				SolbevanJITLocalStat jitLocal_20 =
					jitFactory.MakeLocal(0, type_18, name_19, get_17);
				SolbevanJITExpr refValue_21 = jitFactory.MakeRef(jitLocal_20);
				SolbevanJITExpr test2_22 = jitFactory.MakeEQNull(refValue_21);
				// Built under the jitter context set by MakeValueCacheMethodBody, so the value's
				// variables resolve to this method's parameters.
				SolbevanJITExpr cachedValueExpr_23 =
					MakeCachedValueExpr(value_ren_4,
														testCaching_1);
				SolbevanJITType jitType_24 = cachedValueExpr_23.GetType();
				String valueName_25 = mainJitter.GetNextName();
				SolbevanJITLocal jitValue_26 =
					jitFactory.MakeLocal(0, jitType_24, valueName_25);
				SolbevanJITExpr jitRefValue_27 = jitFactory.MakeRef(jitValue_26);
				SolbevanJITExpr jitValueBox_28 = mainJitter.MakeBox(jitRefValue_27);
				SolbevanJITExpr put_29 = BuildValueCacheMapPut(jitMethod_3,
																					jitFieldGet_7,
																					refLocals_16,
																					jitValueBox_28);
				// The let binds the freshly computed value to a local that the boxed Put argument
				// refers to. The whole let expression is what the miss branch returns.
				SolbevanJITExpr letReturn_30 = jitFactory.MakeLet(jitValue_26,
																										 cachedValueExpr_23,
																										 put_29);
				SolbevanJITStat bodyReturn_31 = jitFactory.MakeReturn(letReturn_30, jitMethod_3);
				// On a hit, the stored object is unboxed back to the value's reflected type.
				SolbevanJITExpr unboxValue_32 =
					mainJitter.MakeUnbox(refValue_21, value_ren_4.type);
				SolbevanJITStat bodyReturn_33 = jitFactory.MakeReturn(unboxValue_32, jitMethod_3);
				SolbevanJITStat if2_34 = jitFactory.MakeIf(test2_22, bodyReturn_31, bodyReturn_33);
				// Statement order matters: create the map first, then the key locals, then the Get
				// local, then the branch, since Get and Put both read the keys.
				jitBlock_6.AddStatement(if_14);
				for (int i_35 = 0; i_35 < locals_15.Length; i_35++)
				{
					SolbevanJITLocalStat jitLocal_36 = locals_15[i_35];
					jitBlock_6.AddStatement(jitLocal_36);
				}
				jitBlock_6.AddStatement(jitLocal_20);
				jitBlock_6.AddStatement(if2_34);
				return jitBlock_6;
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITLocalStat[] BuildValueCacheKeyLocals(SolbevanJITMethodFactory jitMethod_0)
		{
      // With 1 or 2 parameters, only value-typed parameters get a boxed object local, so the
      // result can be shorter than the parameter count or even empty. Example: (int, string) gives
      // one local.
      int methodParameterCount_1 = jitMethod_0.GetParameterCount();
			switch (methodParameterCount_1)
			{
				case 1 :
				case 2 :
				{
          ArrayList locals_2 = new ArrayList();
          for (int i_3 = 0; i_3 < methodParameterCount_1; i_3++)
          {
            SolbevanJITLocal methodParameter_4 =
              jitMethod_0.GetParameterAt(i_3);
            SolbevanJITType methodParameterType_5 =
              methodParameter_4.GetType();
            if (!jitReflect.IsReferenceType(methodParameterType_5))
            {
              SolbevanJITExpr methodParameterRef_6 =
                jitFactory.MakeRef(methodParameter_4);
              SolbevanJITExpr methodParameterValueBox_7 =
                mainJitter.MakeBox(methodParameterRef_6);
              SolbevanJITType methodParameterValueBoxType_8 =
                jitReflect.GetObjectType();
              String methodParameterValueName_9 =
                mainJitter.GetNextName();
              SolbevanJITLocalStat methodParameterValue_10 =
                jitFactory.MakeLocal(0,
                                     methodParameterValueBoxType_8,
                                     methodParameterValueName_9,
                                     methodParameterValueBox_7);
              locals_2.Add(methodParameterValue_10);
            }
          }
          int jitLocalsCount_11 = locals_2.Count;
          SolbevanJITLocalStat[] jitLocalsArray_12 =
            new SolbevanJITLocalStat[jitLocalsCount_11];
          locals_2.CopyTo(jitLocalsArray_12);
          SolbevanJITLocalStat[] jitLocals_13 =
            jitLocalsArray_12;
          return jitLocals_13;
        }
				// Any other count, including 0, produces exactly one local holding all parameters
				// boxed as an argument array.
				default :
        {
          SolbevanJITLocalStat[] locals_2 = new SolbevanJITLocalStat[1];
          SolbevanJITExpr[] refParameters_3 =
            new SolbevanJITExpr[methodParameterCount_1];
          for (int i_4 = 0; i_4 < methodParameterCount_1; i_4++)
          {
            SolbevanJITLocal methodParameter_5 =
              jitMethod_0.GetParameterAt(i_4);
            SolbevanJITExpr methodParameterRef_6 =
              jitFactory.MakeRef(methodParameter_5);
            refParameters_3[i_4] = methodParameterRef_6;
          }
          SolbevanJITExpr arguments_7 =
            mainJitter.MakeBoxedArguments(refParameters_3);
          SolbevanJITType argumentsType_8 =
            arguments_7.GetType();
          String argumentsName_9 =
            mainJitter.GetNextName();
          SolbevanJITLocalStat argumentsLocal_10 =
            jitFactory.MakeLocal(0,
                                 argumentsType_8,
                                 argumentsName_9,
                                 arguments_7);
          locals_2[0] = argumentsLocal_10;
          return locals_2;
        }
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr[] BuildValueCacheKeyLocalRefs(SolbevanJITMethodFactory jitMethod_0,
																									 SolbevanJITLocalStat[] jitLocals_1)
		{	
      // Walks parameters in the same order as BuildValueCacheKeyLocals and consumes its locals in
      // turn for value types, so both must be given the same method. Example: (int, string) gives
      // [local 0, string parameter].
      int methodParameterCount_2 = jitMethod_0.GetParameterCount();
			switch (methodParameterCount_2)
			{
				case 1 :
				case 2 :
				{
          SolbevanJITExpr[] refLocals_3 =
            new SolbevanJITExpr[methodParameterCount_2];
          int localIndex_4 = 0;
          for (int i_5 = 0; i_5 < methodParameterCount_2; i_5++)
          {
            SolbevanJITLocal methodParameter_6 =
              jitMethod_0.GetParameterAt(i_5);
            SolbevanJITType methodParameterType_7 =
              methodParameter_6.GetType();
            if (jitReflect.IsReferenceType(methodParameterType_7))
            {
              SolbevanJITExpr refKey_8 = jitFactory.MakeRef(methodParameter_6);
              refLocals_3[i_5] = refKey_8;
            }
            else
            {
              SolbevanJITLocalStat localKey_9 = jitLocals_1[localIndex_4];
              SolbevanJITExpr refKey_10 = jitFactory.MakeRef(localKey_9);
              refLocals_3[i_5] = refKey_10;
              localIndex_4++;
            }
          }
          return refLocals_3;
        }
				default :
        {
          // One key, referring to the single argument-array local.
          SolbevanJITExpr[] refLocals_3 = new SolbevanJITExpr[1];
          SolbevanJITLocalStat localKey_4 = jitLocals_1[0];
          SolbevanJITExpr refKey_5 = jitFactory.MakeRef(localKey_4);
          refLocals_3[0] = refKey_5;
          return refLocals_3;
        }
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr BuildValueCacheMapGet(SolbevanJITMethodFactory jitMethod_0,
																       SolbevanJITFieldExpr jitFieldGet_1,
																       SolbevanJITExpr[] jitKeys_2)
		{
			// Looks up a Get method on the map type whose parameter types match the key
			// expressions, one per parameter for counts 1 and 2.
			int methodParameterCount_3 = jitMethod_0.GetParameterCount();
      SolbevanJITType jitFieldGetType_4 = jitFieldGet_1.GetType();
			switch (methodParameterCount_3)
			{
				case 1 :
				case 2 :
				{
          SolbevanJITType[] keyTypes_4 =
            new SolbevanJITType[methodParameterCount_3];
          for (int i_5 = 0; i_5 < methodParameterCount_3; i_5++)
          {
            SolbevanJITExpr jitKey_6 = jitKeys_2[i_5];
            SolbevanJITType keyType_7 = jitKey_6.GetType();
            keyTypes_4[i_5] = keyType_7;
          }
          String methodName_5 = "Get";
          SolbevanJITMethod jitGetMethod_6 = 
            jitReflect.GetMethod(jitFieldGetType_4, methodName_5, keyTypes_4);
          SolbevanJITExpr jitGet_7 =
            jitFactory.MakeInvoke(jitFieldGet_1, jitGetMethod_6, jitKeys_2);
          return jitGet_7;
        }
				default :
        {
          // For other counts, Get is looked up with a single argument-array key.
          SolbevanJITExpr jitKey_4 = jitKeys_2[0];
          SolbevanJITType jitKeyType_5 = jitKey_4.GetType();
          SolbevanJITType[] keyTypes_6 = { jitKeyType_5 };
          String methodName_7 = "Get";
          SolbevanJITMethod jitGetMethod_8 = 
            jitReflect.GetMethod(jitFieldGetType_4, methodName_7, keyTypes_6);
          SolbevanJITExpr[] keys_9 = { jitKey_4 };
          SolbevanJITExpr jitGet_10 =
            jitFactory.MakeInvoke(jitFieldGet_1, jitGetMethod_8, keys_9);
          return jitGet_10;
        }
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr BuildValueCacheMapPut(SolbevanJITMethodFactory jitMethod_0,
																		   SolbevanJITFieldExpr jitFieldGet_1,
																		   SolbevanJITExpr[] jitKeys_2,
																		   SolbevanJITExpr jitValue_3)
		{
			// Put takes the keys followed by the boxed value, so its signature has one more
			// parameter than Get for the same map.
			int methodParameterCount_4 = jitMethod_0.GetParameterCount();
			SolbevanJITType jitFieldGetType_5 = jitFieldGet_1.GetType();
			SolbevanJITType jitValueType_6 = jitValue_3.GetType();
			switch (methodParameterCount_4)
			{
				case 1 :
				case 2 :
				{
          SolbevanJITType[] putTypes_5 =
            new SolbevanJITType[methodParameterCount_4 + 1];
          SolbevanJITExpr[] args_6 =
            new SolbevanJITExpr[methodParameterCount_4 + 1];
          for (int i_7 = 0; i_7 < methodParameterCount_4; i_7++)
          {
            SolbevanJITExpr jitKey_8 = jitKeys_2[i_7];
            SolbevanJITType keyType_9 = jitKey_8.GetType();
            putTypes_5[i_7] = keyType_9;
            args_6[i_7] = jitKey_8;
          }
          putTypes_5[methodParameterCount_4] = jitValueType_6;
          args_6[methodParameterCount_4] = jitValue_3;
          String methodName_7 = "Put";
          SolbevanJITMethod jitPutMethod_8 = 
            jitReflect.GetMethod(jitFieldGetType_5,
                                 methodName_7,
                                 putTypes_5);
          SolbevanJITExpr jitPut_9 =
            jitFactory.MakeInvoke(jitFieldGet_1,
                                  jitPutMethod_8,
                                  args_6);
          return jitPut_9;
        }
				default :
        {
          // For other counts, Put takes the argument-array key and the value.
          SolbevanJITExpr jitKey_5 = jitKeys_2[0];
          SolbevanJITType jitKeyType_6 = jitKey_5.GetType();
          SolbevanJITType[] putTypes_7 = { jitKeyType_6, jitValueType_6 };
          String methodName_8 = "Put";
          SolbevanJITMethod jitPutMethod_9 = 
            jitReflect.GetMethod(jitFieldGetType_5,
                                 methodName_8,
                                 putTypes_7);
          SolbevanJITExpr[] args_10 = { jitKey_5, jitValue_3 };
          SolbevanJITExpr jitPut_11 =
            jitFactory.MakeInvoke(jitFieldGet_1,
                                  jitPutMethod_9,
                                  args_10);
          return jitPut_11;
        }
			}
		}

    // --------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeCachedValueExpr(IlrRtValue value_ren_0,
																	 bool testCaching_1)
		{
			// Value caching is switched on and test caching is set to the caller's flag while the
			// uncached expression is built. Both flags are restored in reverse order, even on
			// exception.
			bool oldTestCaching_2 = mainJitter.ActivateTestCaching(testCaching_1);
			bool oldValueCaching_3 = mainJitter.ActivateValueCaching(true);
			try 
			{
				// Builds the plain expression for the register's value; the caching itself is
				// supplied by the surrounding method body.
				SolbevanJITExpr uncachedExpr_4 = mainJitter.MakeUncachedExpr(value_ren_0);
				return uncachedExpr_4;
			}
			finally 
			{
				mainJitter.ActivateValueCaching(oldValueCaching_3);
				mainJitter.ActivateTestCaching(oldTestCaching_2);
			}
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeClearValueCacheAvailField(SolbevanJITExpr thisExpr,
																			 SolbevanJITFieldFactory field,
																			 SolbevanJITBlockStat block)
		{
			SolbevanJITExpr jitField_3 = 
				jitFactory.MakeField(thisExpr, field);
			// Assigning 0 clears all 32 availability bits in this word at once.
			SolbevanJITExpr jitClear_4 = jitFactory.MakeASSIGN(jitField_3, 0);
			SolbevanJITStat jitClear_5 = jitFactory.MakeStat(jitClear_4);
			block.AddStatement(jitClear_5);
		}

    // --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeClearValueCacheField(SolbevanJITExpr thisExpr,
																	SolbevanJITFieldFactory field,
																	SolbevanJITBlockStat block)
		{
			SolbevanJITType jitType = field.GetType();
			// Only reference-typed fields are nulled. A nulled map field is recreated by the
			// body's null check on its next call.
			if (jitReflect.IsReferenceType(jitType))
			{
				SolbevanJITExpr jitField_4 =
					jitFactory.MakeField(thisExpr, field);
				SolbevanJITExpr jitClear_5 = jitFactory.MakeASSIGNNull(jitField_4);
				SolbevanJITStat jitClear_6 = jitFactory.MakeStat(jitClear_5);
				block.AddStatement(jitClear_6);
			}
		}

		// --------------------------------------------------------------------------
		// value registers
		// --------------------------------------------------------------------------

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearValueRegisters()
		{
			// The list and the map are emptied together, so no value stays mapped to a register
			// that is no longer listed.
			valueRegisters.Clear();
			valueRegisterMap.Clear();
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private int GetValueRegisterCount()
		{
			// This is also the index of the next register, because registers are only appended.
			return valueRegisters.Count;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private ValueRegister GetValueRegister(int index_0)
		{
			// The cast matches what AddValueRegister stores; the index must be below the current
			// count.
			ValueRegister register_1 = (ValueRegister) valueRegisters[index_0];
			return register_1;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void AddValueRegister(ValueRegister register_0)
		{
			valueRegisters.Add(register_0);
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void SetValueRegister(IlrRtValue value_ren_0,
																  ValueRegister register_1)
		{
			valueRegisterMap[value_ren_0] = register_1;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private ValueRegister GetValueRegister(IlrRtValue value_ren_0,
																		   IlrRtValueEquivalenceSet valueEquivalenceSet_1)
		{
			// Linear scan returning the first equivalent register in creation order, or null when
			// none matches.
			int count_2 = GetValueRegisterCount();
			for (int i_3 = 0; i_3 < count_2; i_3++)
			{
				ValueRegister register_4 = GetValueRegister(i_3);
				IlrRtValue value_2_5 = register_4.GetValue();
				if (valueEquivalenceSet_1.IsEquivalentTo(value_2_5,
																								 value_ren_0))
				{
					return register_4;
				}
			}
			return null;
		}

		// --------------------------------------------------------------------------
    // availability masks
    // --------------------------------------------------------------------------
		
    [EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearValueCacheAvailFields()
		{
			// After this the mask count is 0, so the next single register adds __value_a0 again.
			valueCacheAvailFields.Clear();
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private int GetValueCacheAvailFieldCount()
		{
			// MakeValueCacheGet compares this count against the word count needed before adding a
			// mask field.
			return valueCacheAvailFields.Count;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITFieldFactory GetValueCacheAvailField(int index_0)
		{
			// The word index from ValueMaskSet is used directly as the list position.
			SolbevanJITFieldFactory availField_1 = (SolbevanJITFieldFactory) valueCacheAvailFields[index_0];
			return availField_1;
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
		private void AddValueCacheAvailField(SolbevanJITFieldFactory availField_0)
		{
			// Appending keeps the list in word order, and the new field's position is the count
			// that was used to name it.
			valueCacheAvailFields.Add(availField_0);
		}
  }
}
