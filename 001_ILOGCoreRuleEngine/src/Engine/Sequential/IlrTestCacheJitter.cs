using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using System.Collections;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Engine.Sequential.Syntactic;
using ILOG.CoreRuleEngine.Engine.Sequential.Rewriting;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{


    /// <summary>
    /// Manages the Just-In-Time compilation of test cache statements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTestCacheJitter
    {
        /// <summary>
        /// Character sequence used as a prefix for the names of test cache availability fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string TEST_AVAIL_FIELD_NAME_PREFIX = "__test_a";
        /// <summary>
        /// Character sequence used as a prefix for the names of test cache value fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string TEST_VALUE_FIELD_NAME_PREFIX = "__test_v";
        /// <summary>
        /// Character sequence used as a prefix for the names of test cache method parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const string TEST_PARAMETER_NAME_PREFIX = "__OBJ";
        /// <summary>
        /// Character sequence used as a prefix for the names of test cache methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly string TEST_METHOD_NAME_PREFIX = "Test_";
        /// <summary>
        /// Use to look at time 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const bool DEBUG_TIME = false;

        /// <summary>
        /// The Just-In-Time compiler state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrActionRunnerJitter mainJitter;
        /// <summary>
        /// Used to access runtime classes and methods through introspection in Just-In-Time compiled code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITReflect jitReflect;
        /// <summary>
        /// Used to create individual nodes of Just-In-Time compiled code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITNodeFactory jitFactory;
        /// <summary>
        /// Maps test registers to test cache method invocations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList testRegisters;
        /// <summary>
        /// Maps tests to test registers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable testRegisterMap;
        /// <summary>
        /// The fields indicating which tests are cached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList testCacheAvailFields;
        /// <summary>
        /// The fields indicating the cached test values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList testCacheValueFields;
        /// <summary>
        /// Used to compute the evaluation cost of test instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestEvalCostComputer testEvalCostComputer;
        /// <summary>
        /// Used to collect parameters of test instances during Just-In-Time compilation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestVariableCollector testParameterCollector;
        /// <summary>
        /// Used to collect the nature variables of test instances during Just-In-Time compilation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestVariableCollector testVariableCollector;
        /// <summary>
        /// Used to collect the nature variables of test instances during Just-In-Time compilation.
        /// Will stop at elements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestVariableCollector structuralTestVariableCollector;
        /// <summary>
        /// Used to test the cardinality (single or multiple instance test) of test instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValueCacheCardinalityTester testCacheCardinalityTester;

        /// <summary>
        /// Creates an empty compiler of test cache statements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTestCacheJitter()
        {
            mainJitter = null;
            jitReflect = null;
            jitFactory = null;
            testRegisters = null;
            testRegisterMap = null;
            testCacheAvailFields = null;
            testCacheValueFields = null;
            testEvalCostComputer = null;
            testParameterCollector = null;
            testVariableCollector = null;
            structuralTestVariableCollector = null;
            testCacheCardinalityTester = null;
        }

        /// <summary>
        /// Creates a new compiler of test cache statements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTestCacheJitter(IlrActionRunnerJitter jitter)
        {
            IlrRtTestEvalCostComputer evalCostComputer = GetTestEvalCostComputer();
            IlrRtTestVariableCollector parameterCollector = GetTestParameterCollector();
            IlrRtTestVariableCollector variableCollector = GetTestVariableCollector();
            IlrRtTestVariableCollector structuralCollector = GetStructuralTestVariableCollector();
            mainJitter = jitter;
            jitReflect = jitter.GetJITReflect();
            jitFactory = jitter.GetJITFactory();
            testRegisters = new ArrayList();
            testRegisterMap = new Hashtable();
            testCacheAvailFields = new ArrayList();
            testCacheValueFields = new ArrayList();
            testEvalCostComputer = evalCostComputer;
            testParameterCollector = parameterCollector;
            testVariableCollector = variableCollector;
            structuralTestVariableCollector = structuralCollector;
            // The cardinality tester shares the variable collector used to compute a test's
            // variables.
            testCacheCardinalityTester = new IlrValueCacheCardinalityTester(variableCollector);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static IlrRtTestEvalCostComputer GetTestEvalCostComputer() 
        {
            return new IlrRtTestEvalCostComputer();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static IlrRtTestVariableCollector GetTestParameterCollector() 
        {
            IlrRtTestVariableCollector collector = new IlrRtTestVariableCollector();
            // The parameter collector does not stop on ruleset variables, so they become method
            // parameters.
            collector.SetStopOnRulesetVariable(false);
            return collector;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static IlrRtTestVariableCollector GetTestVariableCollector() {
            IlrRtTestVariableCollector collector = new IlrRtTestVariableCollector();
            collector.SetStopOnVariable(false);
            return collector;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        private static IlrRtTestVariableCollector GetStructuralTestVariableCollector()
        {
            IlrRtTestVariableCollector collector = new IlrRtTestVariableCollector();
            collector.SetStopOnVariable(false);
            collector.SetStopOnElement(true);
            return collector;
        }
        /// <summary>
        /// Clears cache data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear() {
            // Registers and single cache fields are cleared together so register indexes and field
            // word indexes stay consistent.
            ClearTestRegisters();
            ClearSingleTestCacheFields();
        }

        /// <summary>
        /// Creates a test relation set that can be used by subsequent calls to
        /// <code>MakeTestCacheGet</code>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateTestRelationSet(IlrRtTestRelationSet testRelationSet, IlrActionRunnerDefinition definition, ILOG.Rules.RuleBase[] rules) {
            IlrTestCacheCollector collector = new IlrTestCacheCollector();
            IlrTestCacheCollector.RankedTests rankedTests = collector.CollectTests(rules);
            IlrRtTestRelationSetFactory factory = GetTestRelationSetFactory(definition);
            // Structural definitions keep every collected test, grouped by rank and fed to the
            // factory one rank at a time; otherwise tests are filtered by profit and fed once.
            if (definition.IsStructural()) {
                IlrRtTest[][] testsByRank = SelectSharedTests(rankedTests, definition);
                int rankCount = testsByRank.Length;
                for (int rank = 0; rank < rankCount; rank++) {
                    IlrRtTest[] tests = testsByRank[rank];
                    factory.UpdateTestRelationSet(testRelationSet, tests);
                }
            } else {
                IlrRtTest[] tests = SelectCachedTests(rankedTests, definition);
                factory.UpdateTestRelationSet(testRelationSet, tests);
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        private static double GetDuration(long start, long end) {
            long spent = end - start;
            double micros = (double)spent;
            // Converts a difference in ticks to a value divided by 1000.
            return micros/(double)1000;
        }

        /// <summary>
        /// Returns a test relation set factory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTestRelationSetFactory GetTestRelationSetFactory(IlrActionRunnerDefinition definition) {
            // Structural definitions use the collector that stops at elements.
            IlrRtTestVariableCollector collector = definition.IsStructural() ? structuralTestVariableCollector : testVariableCollector;
            int optimizationMethod = definition.GetTestOptimizationMethod();
            // Method 2 uses the syntactic factory, method 3 the rewriting factory; any other value
            // returns null, which UpdateTestRelationSet then dereferences.
            switch (optimizationMethod) {
                case 2: {
                    IlrSYNRtTestRelationSetFactory syntacticFactory = new IlrSYNRtTestRelationSetFactory(collector);
                    return syntacticFactory;
                }
                case 3: {
                    IlrReflect reflect = definition.GetReflect();
                    // The optimization ratio is passed to the rewriting factory only for
                    // structural definitions; otherwise 1 is used.
                    double ratio = definition.IsStructural() ? definition.GetTestOptimizationRatio() : 1d;
                    IlrTestingExpressionComparator comparator = definition.GetCustomTestComparator();
                    IlrRWRtTestRelationSetFactory rewritingFactory = new IlrRWRtTestRelationSetFactory(reflect, collector, ratio, comparator);
                    return rewritingFactory;
                }
                default: {
                    return null;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTest[][] SelectSharedTests(IlrTestCacheCollector.RankedTests rankedTests, IlrActionRunnerDefinition definition) {
            int maxRank = rankedTests.GetMaxRank();
            // One list per rank from 0 to maxRank; the rank of every test must fall in this range.
            ArrayList[] testsByRank = new ArrayList[maxRank + 1];
            IlrRtTest[] tests = rankedTests.GetTests();
            int testCount = tests.Length;
            for (int rank = 0; rank <= maxRank; rank++) {
                testsByRank[rank] = new ArrayList();
            }
            for (int i = 0; i < testCount; i++) {
                IlrRtTest test = tests[i];
                int testRank = rankedTests.GetRank(test);
                testsByRank[testRank].Add(test);
            }
            IlrRtTest[][] selectedTestsByRank = new IlrRtTest[maxRank + 1][];
            for (int rank = 0; rank <= maxRank; rank++) {
                ArrayList rankTests = testsByRank[rank];
                int testsSize = rankTests.Count;
                IlrRtTest[] selectedTests = new IlrRtTest[testsSize];
                IlrRtTest[] clonedTests = (IlrRtTest[]) Collections.ToArray(rankTests, selectedTests);
                selectedTestsByRank[rank] = clonedTests;
            }
            return selectedTestsByRank;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTest[] SelectCachedTests(IlrTestCacheCollector.RankedTests rankedTests, IlrActionRunnerDefinition definition) {
            // A ratio of 0 or less caches nothing; a ratio above 1 is capped at 1.
            double ratio = definition.GetTestOptimizationRatio();
            if (ratio <= 0d) {
                // No test to be cached
                return new IlrRtTest[0];
            }
            IlrRtTest[] tests = rankedTests.GetTests();
            if (ratio > 1) {
                // Cache all tests
                ratio = 1d;
            }
            int testCount = tests.Length;
            double[] testProfit = new double[testCount];
            double maxRank = rankedTests.GetMaxRank();
            double maxProfit = 0d;
            for (int i1 = 0; i1 < testCount; i1++) {
                IlrRtTest test = tests[i1];
                double testRank = rankedTests.GetRank(test);
                double testEvalCost = testEvalCostComputer.GetEvalCost(test);
                double testCacheEvalCost = GetTestCacheEvalCost(test);
                // Profit is the evaluation cost minus a fixed cache lookup cost of 40; cheap tests
                // get a negative profit.
                double profit = testEvalCost - testCacheEvalCost;
                // Profit is weighted by (maxRank+1)/(rank+1), favouring low ranks: with maxRank 3,
                // a rank 0 test's profit is multiplied by 4 and a rank 3 test's by 1.
                double rankedProfit = profit * ((maxRank + 1d) / (testRank + 1d));
                if (rankedProfit > maxProfit) {
                    maxProfit = rankedProfit;
                }
                testProfit[i1] = rankedProfit;
            }
            // Tests with a weighted profit strictly above maxProfit*(1-ratio) are kept. With ratio
            // 1 the threshold is 0, so tests with no positive profit are still dropped.
            double minProfit = maxProfit * (1d - ratio);
            ArrayList selectedTests = new ArrayList();
            for (int i2 = 0; i2 < testCount; i2++) {
                double profit = testProfit[i2];
                if (profit > minProfit) {
                    IlrRtTest test = tests[i2];
                    selectedTests.Add(test);
                }
            }
            int selectedSize = selectedTests.Count;
            IlrRtTest[] cachedTests = new IlrRtTest[selectedSize];
            cachedTests = (IlrRtTest[]) Collections.ToArray(selectedTests, cachedTests);
            return cachedTests;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetTestCacheEvalCost(IlrRtTest test) {
            return 40;
        }

        /// <summary>
        /// Returns the result of the lookup within the test cache for a given test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITExpr MakeTestCacheGet(IlrRtTest test, IlrRtTestRelationSet testRelationSet) {
            // Only tests kept in the relation set get a cache method; callers receive null and
            // must evaluate the test directly.
            if (!testRelationSet.Contains(test)) {
                return null; // Test must not be cached
            }
            IlrRtValueSet testParameters = GetTestParameters(test);
            IlrTestCacheJitter.TestRegister register = null;
            IlrTestCacheJitter.TestRegister equivalentRegister = GetTestRegister(test, testRelationSet); // May be null
            if (equivalentRegister != null) {
                IlrRtValueSet registerParameters = equivalentRegister.GetParameters();
                // An existing register is reused only if its parameters are equivalent to this
                // test's, because the cached method is called with the register's own parameter
                // order.
                if (testParameters.IsEquivalentTo(registerParameters)) {
                    IlrRtTest registerTest = equivalentRegister.GetTest();
                    int relationKind = testRelationSet.GetRelationKind(registerTest, test);
                    SolbevanJITExpr topThis = mainJitter.GetTopNativeObject();
                    SolbevanJITMethodFactory registerMethod = equivalentRegister.GetMethod();
                    // The invocation maps this test's arguments into the register's parameter
                    // order, so equivalent tests with differently ordered variables share one
                    // method.
                    SolbevanJITExpr jitMethodInvoke = MakeTestCacheMethodInvoke(topThis, registerMethod, registerParameters, testParameters);
                    // Relation kind 4 reuses the cached method as is; any other kind accepted by
                    // the register lookup (kind 2) is treated as the complement and gets its
                    // result negated.
                    if (relationKind == 4) {
                        equivalentRegister.AddEquivalentTest(test);
                        SetTestRegister(test, equivalentRegister);
                        return jitMethodInvoke;
                    }
                    SolbevanJITExpr jitMethodInvokeNOT = jitFactory.MakeNOT(jitMethodInvoke);
                    equivalentRegister.AddComplementTest(test);
                    SetTestRegister(test, equivalentRegister);
                    return jitMethodInvokeNOT;
                }
            }
            IlrRtValueSet testVariables = GetTestVariables(test);
            // Tests whose variables are all single-instance use one bit in the shared int words;
            // otherwise a per-register map keyed by the argument values is needed.
            bool testCacheCardinality = testCacheCardinalityTester.AreAllSingle(testVariables);

            if (testCacheCardinality) {
                // The register index is the current register count, so single and multiple
                // registers share one index sequence and single bits may have gaps where multiple
                // registers took an index.
                int registerIndex = GetTestRegisterCount();
                // The word holding this register's bit, plus one, is the number of avail/value
                // field pairs needed; register 32 needs word 1, so two pairs.
                int testWordIndex = TestMaskSet.GetWordIndex(registerIndex) + 1;
                int cacheFieldCount = GetSingleTestCacheFieldCount();
                // Field pairs are added only when the register falls in a word not yet backed by
                // fields, so every 32 single registers share one pair.
                bool enlargeTestCache = (testWordIndex > cacheFieldCount);
                string jitMethodName = MakeTestCacheMethodName(registerIndex);
                SolbevanJITMethodFactory jitMethod = MakeTestCacheMethodHead(jitMethodName, testParameters);
                SolbevanJITExpr topThis = mainJitter.GetTopNativeObject();
                SolbevanJITExpr jitMethodInvoke = MakeTestCacheMethodInvoke(topThis, jitMethod, testParameters, testParameters);
                while (enlargeTestCache) {
                    string jitAvailFieldName = MakeTestCacheAvailFieldName(cacheFieldCount);
                    string jitValueFieldName = MakeTestCacheValueFieldName(cacheFieldCount);
                    SolbevanJITFieldFactory availField = MakeSingleTestCacheAvailField(jitAvailFieldName);
                    SolbevanJITFieldFactory valueField = MakeSingleTestCacheValueField(jitValueFieldName);
                    AddSingleTestCacheFields(availField, valueField);
                    cacheFieldCount = GetSingleTestCacheFieldCount();
                    enlargeTestCache = (testWordIndex > cacheFieldCount);
                }
                // A null field marks the register as single; IsSingle relies on this.
                register = new IlrTestCacheJitter.TestRegister(registerIndex, test, testParameters, null, jitMethod);
                // The register's own test is listed as an equivalent test so that dependency
                // lookups can start from equivalentTests[0].
                register.AddEquivalentTest(test);
                SetTestRegister(test, register);
                AddTestRegister(register);
                return jitMethodInvoke;
            }
            // Multiple registers also consume an index from the shared sequence, so their method
            // names never collide with single ones; their value fields use a distinct name form.
            int multipleIndex = GetTestRegisterCount();
            int testArity = testParameters.Size();
            string jitFieldName = TEST_VALUE_FIELD_NAME_PREFIX + "m" + multipleIndex;
            SolbevanJITFieldFactory jitField = MakeMultipleTestCacheValueField(testArity, jitFieldName);
            string multipleMethodName = MakeTestCacheMethodName(multipleIndex);
            SolbevanJITMethodFactory multipleMethod = MakeTestCacheMethodHead(multipleMethodName, testParameters);
            SolbevanJITExpr multipleThis = mainJitter.GetTopNativeObject();
            SolbevanJITExpr multipleInvoke = MakeTestCacheMethodInvoke(multipleThis, multipleMethod, testParameters, testParameters);
            register = new IlrTestCacheJitter.TestRegister(multipleIndex, test, testParameters, jitField, multipleMethod);
            register.AddEquivalentTest(test);
            SetTestRegister(test, register);
            AddTestRegister(register);
            return multipleInvoke;
        }

        /// <summary>
        /// Generates the bodies of the test cache methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MakeTestCacheMethodBodies(int registerIndex, IlrRtTestRelationSet testRelationSet, bool valueCaching) {
            int registerCount = GetTestRegisterCount();
            // Registers added while bodies are built are not included in this pass, because the
            // count is read once before the loop.
            for (int i = registerIndex; i < registerCount; i++) {
                IlrTestCacheJitter.TestRegister register = GetTestRegister(i);
                MakeTestCacheMethodBody(register, testRelationSet, valueCaching);
            }
            return registerCount;
        }

        /// <summary>
        /// Generates the initializations of the test cache fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void MakeClearTestCacheFields(SolbevanJITExpr thisExpr, SolbevanJITBlockStat block) {
            // Single-cache availability words are reset to 0, which marks every single test as not
            // cached; the value words are left as they are since they are read only when the avail
            // bit is set.
            int availFieldCount = GetSingleTestCacheFieldCount();
            for (int i = 0; i < availFieldCount; i++) {
                SolbevanJITFieldFactory field = GetSingleTestCacheAvailField(i);
                MakeClearSingleTestCacheAvailField(thisExpr, field, block);
            }
            int registerCount = GetTestRegisterCount();
            for (int i = 0; i < registerCount; i++) {
                IlrTestCacheJitter.TestRegister register = GetTestRegister(i);
                SolbevanJITFieldFactory field = register.GetField();
                // Only multiple registers own a field; setting it to null forces the map to be
                // recreated on next access.
                if (field != null) {
                    MakeClearMultipleTestCacheField(thisExpr, field, block);
                }
            }
        }

        /// <summary>
        /// Returns the invocation of the private method used to clear the test cache.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITExpr MakeClearTestCacheInvoke(SolbevanJITExpr thisExpr, SolbevanJITMethod clearTestCacheMethod) {
            SolbevanJITExpr testCacheClear = jitFactory.MakeInvoke(thisExpr, clearTestCacheMethod, new SolbevanJITExpr[0]);
            return testCacheClear;
        }

        /// <summary>
        /// Get the parameters of a given test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueSet GetTestParameters(IlrRtTest test) {
            return testParameterCollector.GetVariables(test);
        }

        /// <summary>
        /// Returns the variables of a given test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueSet GetTestVariables(IlrRtTest test) {
            return testVariableCollector.GetVariables(test);
        }

        /// <summary>
        /// Returns the name of the test cache availability field at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string MakeTestCacheAvailFieldName(int fieldIndex) {
            return TEST_AVAIL_FIELD_NAME_PREFIX + fieldIndex;
        }

        /// <summary>
        /// Returns a newly created availability field for storing a single test cache word.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITFieldFactory MakeSingleTestCacheAvailField(string jitName) {
            SolbevanJITFieldFactory availField = mainJitter.AddField();
            SolbevanJITType intType = jitReflect.GetIntType();
            availField.SetModifiers(4);
            availField.SetType(intType);
            availField.SetName(jitName);
            return availField;
        }

        /// <summary>
        /// Returns the name of the test cache value field at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string MakeTestCacheValueFieldName(int fieldIndex) {
            return TEST_VALUE_FIELD_NAME_PREFIX + fieldIndex;
        }

        /// <summary>
        /// Returns a newly created value field for storing a single test cache word.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITFieldFactory MakeSingleTestCacheValueField(string jitName) {
            SolbevanJITFieldFactory valueField = mainJitter.AddField();
            SolbevanJITType intType = jitReflect.GetIntType();
            valueField.SetModifiers(4);
            valueField.SetType(intType);
            valueField.SetName(jitName);
            return valueField;
        }

        /// <summary>
        /// Returns a newly created value field for storing a multiple test cache word.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITFieldFactory MakeMultipleTestCacheValueField(int arity, string jitName) {
            SolbevanJITFieldFactory valueField = mainJitter.AddField();
            SolbevanJITType fieldType = MakeMultipleTestCacheFieldType(arity);
            valueField.SetModifiers(4);
            valueField.SetType(fieldType);
            valueField.SetName(jitName);
            return valueField;
        }

        /// <summary>
        /// Returns the type of a multiple test cache field with a given
        /// test arity.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType MakeMultipleTestCacheFieldType(int arity) {
            // Maps with one or two keys have dedicated types; all other arities use the general
            // map keyed by an argument array.
            switch (arity) {
                case 1: {
                    return jitReflect.GetType(typeof(IlrValueCacheMap1));
                }
                case 2: {
                    return jitReflect.GetType(typeof(IlrValueCacheMap2));
                }
                default: {
                    return jitReflect.GetType(typeof(IlrValueCacheMapN));
                }
            }
        }

        /// <summary>
        /// Returns the name of the test cache method at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string MakeTestCacheMethodName(int methodIndex) {
            return TEST_METHOD_NAME_PREFIX + methodIndex;
        }

        /// <summary>
        /// Returns the name of the test cache method parameter at a given
        /// index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string MakeTestCacheObjectParameterName(int index) {
            return TEST_PARAMETER_NAME_PREFIX + index;
        }

        /// <summary>
        /// Creates a new test cache method, including type, visibility, name, and
        /// parameter declarations (but no actual code).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethodFactory MakeTestCacheMethodHead(string jitName, IlrRtValueSet parameters) {
            SolbevanJITMethodFactory jitMethod = mainJitter.AddMethod();
            // The cache method returns a boolean; the local name intType does not reflect the
            // type.
            SolbevanJITType intType = jitReflect.GetBooleanType();
            int testArity = parameters.Size();
            // Method and field modifiers are passed as raw flag values to the JIT factories.
            jitMethod.SetModifiers(20);
            jitMethod.SetReturnType(intType);
            jitMethod.SetName(jitName);
            for (int i = 0; i < testArity; i++) {
                IlrRtValue parameter = parameters.Get(i);
                SolbevanJITLocal jitParameter = null;
                if (parameter is IlrRtObjectValue) {
                    IlrRtObjectValue objectValue = (IlrRtObjectValue) parameter;
                    IlrReflectClass type = objectValue.type;
                    IlrRtCondition condition = objectValue.condition;
                    int cond = condition.index;
                    // Object parameters are named after their condition index, so two object
                    // parameters from the same condition would get the same name.
                    string jitParameterName = MakeTestCacheObjectParameterName(cond);
                    jitParameter = mainJitter.MakeLocal(0, type, jitParameterName);
                } else {
                    IlrVariableBinding vb = (IlrVariableBinding) parameter;
                    jitParameter = mainJitter.MakeLocal(vb);
                }
                jitMethod.AddParameter(jitParameter);
            }
            return jitMethod;
        }

        /// <summary>
        /// Returns an invocation of a test cache method with specific parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITInvokeExpr MakeTestCacheMethodInvoke(SolbevanJITExpr jitThis, SolbevanJITMethodFactory jitMethod, IlrRtValueSet registerParameters, IlrRtValueSet testParameters) {
            // Arguments are placed in the register's parameter order, then appended in that order,
            // since the called method declares its parameters in register order.
            SolbevanJITInvokeExpr jitMethodInvoke = jitFactory.MakeInvoke(jitThis, jitMethod, new SolbevanJITExpr[0]);
            int testArity = registerParameters.Size();
            SolbevanJITExpr[] jitArguments = new SolbevanJITExpr[testArity];
            int[] mapping = MakeTestCacheMethodInvokeMapping(testParameters, registerParameters);
            for (int i = 0; i < testArity; i++) {
                IlrRtValue testParameter = testParameters.Get(i);
                int mapped = mapping[i];
                if (testParameter is IlrRtObjectValue) {
                    IlrRtObjectValue objectBinding = (IlrRtObjectValue) testParameter;
                    SolbevanJITExpr jitObject = mainJitter.GetObjectExpr(objectBinding);
                    jitArguments[mapped] = jitObject;
                } else {
                    IlrVariableBinding variableBinding = (IlrVariableBinding) testParameter;
                    SolbevanJITExpr jitVariable = mainJitter.MakeExpr(variableBinding);
                    jitArguments[mapped] = jitVariable;
                }
            }
            for (int i = 0; i < testArity; i++) {
                SolbevanJITExpr jitArgument = jitArguments[i];
                jitMethodInvoke.AddArgument(jitArgument);
            }
            return jitMethodInvoke;
        }

        /// <summary>
        /// Returns a new array of integers whose size is the same as the 
        /// <code>arguments</code> object value set, and which 
        /// indicates how to permute <code>parameters</code> 
        /// in order to match <code>arguments</code>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int[] MakeTestCacheMethodInvokeMapping(IlrRtValueSet arguments, IlrRtValueSet parameters) {
            // For each argument, finds the index in parameters of an equal value not already
            // claimed by an earlier argument, so duplicates map to distinct slots.
            int testArity = arguments.Size();
            int[] mapping = new int[testArity];
            for (int i = 0; i < testArity; i++) {
                IlrRtValue argument = arguments.Get(i);
                int mapped = 0;
                // Ensure we don't map to the same index as any previous mapping
                while (true) {
                    // Searching resumes just after the last rejected index, so each retry looks
                    // for a further match.
                    mapped = parameters.IndexOf(argument, mapped);
                    bool alreadyMapped = false;
                    for (int j = 0; j < i; j++) {
                        int mappedIndex = mapping[j];
                        if (mapped == mappedIndex) {
                            alreadyMapped = true;
                            break;
                        }
                    }
                    if (!alreadyMapped) {
                        break;
                    }
                    mapped++;
                }
                mapping[i] = mapped;
            }
            return mapping;
        }

        /// <summary>
        /// Creates the body of a test cache method for a given test register.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeTestCacheMethodBody(IlrTestCacheJitter.TestRegister register, IlrRtTestRelationSet testRelationSet, bool valueCaching) {
            SolbevanJITMethodFactory jitMethod = register.GetMethod();
            SolbevanJITClassFactory jitClass = jitMethod.GetDeclaringClass();
            IlrRtValueSet testParameters = register.GetParameters();
            SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
            string jitMethodName = jitMethod.GetName();
            SolbevanJITType returnType = jitMethod.GetReturnType();
            // Class, native object, scope, return type and error location are pushed for the body
            // and restored in the finally block, so a failing body build leaves the main jitter
            // state as it was.
            bool pushed = mainJitter.PushCurrentClass(jitClass);
            // Each cache method must be made independently of siblings
            mainJitter.ClearNameGenerator();
            mainJitter.SetErrorLocation(jitMethodName);
            mainJitter.SetReturnType(returnType);
            mainJitter.PushNativeObject(jitThis);
            mainJitter.PushScope();
            try {
                // Parameters must be declared before the body is built so that test expressions
                // resolve their objects and variables to the method parameters.
                DeclareTestCacheMethodParameters(testParameters, jitMethod);
                SolbevanJITStat methodBody = BuildTestCacheMethodBody(register, testRelationSet, valueCaching);
                jitMethod.SetBody(methodBody);
            } finally {
                mainJitter.PopScope();
                mainJitter.PopNativeObject();
                mainJitter.SetReturnType(null);
                mainJitter.SetErrorLocation(null);
                mainJitter.PopCurrentClass(pushed);
            }
        }

        /// <summary>
        /// Declares the method parameters for a test cache method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DeclareTestCacheMethodParameters(IlrRtValueSet parameters, SolbevanJITMethodFactory jitMethod) {
            int testArity = parameters.Size();
            for (int i = 0; i < testArity; i++) {
                IlrRtValue parameter = parameters.Get(i);
                SolbevanJITLocal jitParameter = jitMethod.GetParameterAt(i);
                SolbevanJITLocalExpr jitParameterRef = jitFactory.MakeRef(jitParameter);
                if (parameter is IlrRtObjectValue) {
                    IlrRtObjectValue objectValue = (IlrRtObjectValue) parameter;
                    IlrVariableBinding[] variableBindings = testParameterCollector.GetBindings(objectValue);
                    int variableCount = variableBindings.Length;
                    // Each object value and every variable bound to it resolve to the same
                    // parameter reference inside the cache method.
                    mainJitter.AddObjectExpr(objectValue, jitParameterRef);
                    for (int j = 0; j < variableCount; j++) {
                        IlrVariableBinding jitVariable = variableBindings[j];
                        mainJitter.AddVariable(jitVariable, jitParameterRef);
                    }
                } else {
                    IlrVariableBinding vb = (IlrVariableBinding) parameter;
                    mainJitter.AddVariable(vb, jitParameterRef);
                }
            }
        }

        /// <summary>
        /// Returns the statements of a test cache method for a given test register.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITStat BuildTestCacheMethodBody(IlrTestCacheJitter.TestRegister register, IlrRtTestRelationSet testRelationSet, bool valueCaching) {
            // Single cache body: if the avail bit is set, return the value bit; otherwise evaluate
            // the test, then record this result and implied results before returning it.
            if (register.IsSingle()) {
                SolbevanJITMethodFactory jitMethod = register.GetMethod();
                int registerCount = GetTestRegisterCount();
                // Mask sets are sized by register count even though only count/32 words are used,
                // so every word index computed from a register index is in range.
                IlrTestCacheJitter.TestMaskSet thenTestMaskSet = new IlrTestCacheJitter.TestMaskSet(registerCount);
                IlrTestCacheJitter.TestMaskSet elseTestMaskSet = new IlrTestCacheJitter.TestMaskSet(registerCount);
                int registerIndex = register.GetIndex();
                int registerWordIndex = TestMaskSet.GetWordIndex(registerIndex);
                int registerBitMask = TestMaskSet.GetBitMask(registerIndex);
                IlrRtTest registerTest = register.GetTest();
                SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
                SolbevanJITFieldFactory cacheAvailField = GetSingleTestCacheAvailField(registerWordIndex);
                SolbevanJITExpr cacheAvailFieldGet = jitFactory.MakeField(jitThis, cacheAvailField);
                SolbevanJITExpr cacheAvailFieldBitGet = jitFactory.MakeAND(cacheAvailFieldGet, registerBitMask);
                SolbevanJITExpr cacheAvailFieldAssert = jitFactory.MakeNE(cacheAvailFieldBitGet, 0);
                SolbevanJITFieldFactory cacheValueField = GetSingleTestCacheValueField(registerWordIndex);
                SolbevanJITExpr cacheValueFieldGet = jitFactory.MakeField(jitThis, cacheValueField);
                SolbevanJITExpr cacheValueFieldBitGet = jitFactory.MakeAND(cacheValueFieldGet, registerBitMask);
                SolbevanJITExpr cachedTestValue = jitFactory.MakeNE(cacheValueFieldBitGet, 0);
                SolbevanJITStat cachedReturn = jitFactory.MakeReturn(cachedTestValue, jitMethod);
                SolbevanJITExpr uncachedTestValueGet = MakeCachedTestExpr(registerTest, valueCaching);
                SolbevanJITBlockStat thenBlock = jitFactory.MakeBlock();
                SolbevanJITBlockStat elseBlock = jitFactory.MakeBlock();
                SolbevanJITIfStat uncachedIf = jitFactory.MakeIf(uncachedTestValueGet, thenBlock, elseBlock);
                SolbevanJITIfStat cacheIf = jitFactory.MakeIf(cacheAvailFieldAssert, cachedReturn, uncachedIf);
                SolbevanJITStat thenReturn = jitFactory.MakeReturn(true, jitMethod);
                SolbevanJITStat elseReturn = jitFactory.MakeReturn(false, jitMethod);
                // Dependencies are computed before the blocks are filled, and the returns are
                // added last so that the cache updates run before the method leaves.
                AddSingleTestCacheDependencies(register, testRelationSet, thenTestMaskSet, elseTestMaskSet);
                AddSingleTestMaskSetDependencies(thenTestMaskSet, jitThis, thenBlock);
                AddSingleTestMaskSetDependencies(elseTestMaskSet, jitThis, elseBlock);
                thenBlock.AddStatement(thenReturn);
                elseBlock.AddStatement(elseReturn);
                return cacheIf;
            }
            SolbevanJITFieldFactory jitField = register.GetField();
            SolbevanJITMethodFactory cacheMethod = register.GetMethod();
            IlrRtTest test = register.GetTest();
            SolbevanJITThisExpr cacheThis = cacheMethod.GetThisExpr();
            // Multiple cache body: create the map if null, build key locals, look up the value,
            // and on a miss evaluate the test, store the result, and prime dependent caches.
            SolbevanJITBlockStat block = jitFactory.MakeBlock();
            SolbevanJITFieldExpr fieldExpr = jitFactory.MakeField(cacheThis, jitField);
            SolbevanJITExpr fieldCond = jitFactory.MakeEQNull(fieldExpr);
            SolbevanJITType fieldType = jitField.GetType();
            SolbevanJITConstructor fieldConstructor = jitReflect.GetDeclaredConstructor(fieldType);
            SolbevanJITExpr fieldInit = jitFactory.MakeNew(fieldConstructor);
            SolbevanJITExpr fieldAssignment = jitFactory.MakeASSIGN(fieldExpr, fieldInit);
            SolbevanJITStat fieldInitStat = jitFactory.MakeStat(fieldAssignment);
            SolbevanJITStat fieldIf = jitFactory.MakeIf(fieldCond, fieldInitStat);
            // Declare the method body
            SolbevanJITLocalStat[] localBindings = BuildMultipleTestCacheKeyLocals(cacheMethod);
            SolbevanJITExpr[] localRefs = BuildMultipleTestCacheKeyLocalRefs(cacheMethod, localBindings);
            SolbevanJITExpr valueGetExpr = BuildMultipleTestCacheMapGet(cacheMethod, fieldExpr, localRefs);
            SolbevanJITType valueGetType = jitReflect.GetType(typeof(System.Boolean));
            string valueGetReName = mainJitter.GetNextName();
            SolbevanJITLocalStat valueGetLocalStat = jitFactory.MakeLocal(0, valueGetType, valueGetReName, valueGetExpr);
            SolbevanJITExpr valueGetLocalRef = jitFactory.MakeRef(valueGetLocalStat);
            // A null lookup result means the key was never stored, so the test must be evaluated.
            SolbevanJITExpr valueGetCond = jitFactory.MakeEQNull(valueGetLocalRef);
            SolbevanJITExpr testValueExpr = MakeCachedTestExpr(test, valueCaching);
            SolbevanJITType testValueType = testValueExpr.GetType();
            string testValueReName = mainJitter.GetNextName();
            SolbevanJITLocal testValueLocal = jitFactory.MakeLocal(0, testValueType, testValueReName);
            SolbevanJITExpr testValueLocalRef = jitFactory.MakeRef(testValueLocal);
            SolbevanJITExpr valueReExpr = BuildMultipleTestCacheMapPut(cacheMethod, fieldExpr, localRefs, testValueLocalRef);
            SolbevanJITStat valuePutStat = jitFactory.MakeStat(valueReExpr);
            SolbevanJITBlockStat letBlock = jitFactory.MakeBlock();
            SolbevanJITBlockStat dependenciesThen = jitFactory.MakeBlock();
            SolbevanJITBlockStat dependenciesIf = jitFactory.MakeBlock();
            // The evaluated test result is bound to a local so it can be both stored and tested
            // for dependencies before being returned.
            SolbevanJITExpr testValueReturnExpr = jitFactory.MakeLetStat(testValueLocal, testValueExpr, letBlock);
            SolbevanJITStat testValueReturnStat = jitFactory.MakeReturn(testValueReturnExpr, cacheMethod);
            SolbevanJITMethod methodToBoolean = jitReflect.GetMethod(valueGetType, "ToBoolean", new SolbevanJITType[0]);
            SolbevanJITExpr valueGetReturnExpr = jitFactory.MakeInvoke(valueGetLocalRef, methodToBoolean, new SolbevanJITExpr[0]);
            SolbevanJITStat valueGetReturnStat = jitFactory.MakeReturn(valueGetReturnExpr, cacheMethod);
            SolbevanJITStat valueGetIf = jitFactory.MakeIf(valueGetCond, testValueReturnStat, valueGetReturnStat);
            letBlock.AddStatement(valuePutStat);
            AddMultipleTestCacheDependencies(register, testRelationSet, dependenciesThen, dependenciesIf);
            int testValueDependencyCount = dependenciesThen.GetStatementCount();
            int valueDependencyCount = dependenciesIf.GetStatementCount();
            // A branch on the result is emitted only when there are dependent caches to prime;
            // with dependencies on only one side, a single-armed if is emitted, negated for the
            // false side.
            if (testValueDependencyCount != 0) {
                if (valueDependencyCount != 0) {
                    SolbevanJITStat valueSetIf = jitFactory.MakeIf(testValueLocalRef, dependenciesThen, dependenciesIf);
                    letBlock.AddStatement(valueSetIf);
                } else {
                    SolbevanJITStat valueSetIf = jitFactory.MakeIf(testValueLocalRef, dependenciesThen);
                    letBlock.AddStatement(valueSetIf);
                }
            } else if (valueDependencyCount != 0) {
                SolbevanJITExpr testValueDependencyCond = jitFactory.MakeNOT(testValueLocalRef);
                SolbevanJITStat testValueDependencyIf = jitFactory.MakeIf(testValueDependencyCond, dependenciesIf);
                letBlock.AddStatement(testValueDependencyIf);
            }
            // Statements must be ordered this way: the map is created before the key locals and
            // lookup use it.
            block.AddStatement(fieldIf);
            for (int i = 0; i < localBindings.Length; i++) {
                SolbevanJITLocalStat localBinding = localBindings[i];
                block.AddStatement(localBinding);
            }
            block.AddStatement(valueGetLocalStat);
            block.AddStatement(valueGetIf);
            return block;
        }

        /// <summary>
        /// Returns local variable declarations for each scalar argument
        /// and one aggregate local variable declaration for all reference arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITLocalStat[] BuildMultipleTestCacheKeyLocals(SolbevanJITMethodFactory jitMethod) {
            int argCount = jitMethod.GetParameterCount();
            // For one or two parameters, each scalar parameter gets a boxed object local and
            // reference parameters are used directly; for other counts, all parameters are boxed
            // into one argument array local.
            switch (argCount) {
                case 1:
                case 2: {
                    ArrayList locals = new ArrayList();
                    for (int i = 0; i < argCount; i++) {
                        SolbevanJITLocal jitParameter = jitMethod.GetParameterAt(i);
                        SolbevanJITType jitType = jitParameter.GetType();
                        // Only scalar parameters produce locals, so the number of locals can be
                        // less than the parameter count.
                        if (! jitReflect.IsReferenceType(jitType)) {
                            // Scalar argument needs to be boxed to fit in the test value cache
                            SolbevanJITLocalExpr parameterRef = jitFactory.MakeRef(jitParameter);
                            SolbevanJITExpr boxExpr = mainJitter.MakeBox(parameterRef);
                            SolbevanJITType argumentType = jitReflect.GetObjectType();
                            string reName = mainJitter.GetNextName();
                            SolbevanJITLocalStat argumentLocal = jitFactory.MakeLocal(0, argumentType, reName, boxExpr);
                            locals.Add(argumentLocal);
                        }
                    }
                    int localCount = locals.Count;
                    SolbevanJITLocalStat[] jitLocals = new SolbevanJITLocalStat[localCount];
                    SolbevanJITLocalStat[] localArray = (SolbevanJITLocalStat[]) Collections.ToArray(locals, jitLocals);
                    return localArray;
                }
                default: {
                    SolbevanJITLocalStat[] jitLocals = new SolbevanJITLocalStat[1];
                    SolbevanJITExpr[] jitParameters = new SolbevanJITExpr[argCount];
                    for (int i = 0; i < argCount; i++) {
                        SolbevanJITLocal jitParameter = jitMethod.GetParameterAt(i);
                        SolbevanJITLocalExpr jitParameterRef = jitFactory.MakeRef(jitParameter);
                        jitParameters[i] = jitParameterRef;
                    }
                    SolbevanJITExpr jitArgumentsArray = mainJitter.MakeBoxedArguments(jitParameters);
                    SolbevanJITType jitArgumentsType = jitArgumentsArray.GetType();
                    string jitArgumentsReName = mainJitter.GetNextName();
                    SolbevanJITLocalStat jitLocal = jitFactory.MakeLocal(0, jitArgumentsType, jitArgumentsReName, jitArgumentsArray);
                    jitLocals[0] = jitLocal;
                    return jitLocals;
                }
            }
        }

        /// <summary>
        /// Returns arguments designating the local argument variables declared by
        /// <code>BuildMultipleTestCacheKeyLocals()</code>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr[] BuildMultipleTestCacheKeyLocalRefs(SolbevanJITMethodFactory jitMethod, SolbevanJITLocalStat[] jitLocals) {
            int argCount = jitMethod.GetParameterCount();
            switch (argCount) {
                case 1:
                case 2: {
                    SolbevanJITExpr[] jitLocalRefs = new SolbevanJITExpr[argCount];
                    int k = 0;
                    // Scalar parameters consume the boxed locals in order via k, matching the
                    // order in which BuildMultipleTestCacheKeyLocals created them.
                    for (int i = 0; i < argCount; i++) {
                        SolbevanJITLocal jitParameter = jitMethod.GetParameterAt(i);
                        SolbevanJITType jitType = jitParameter.GetType();
                        if (jitReflect.IsReferenceType(jitType)) {
                            SolbevanJITExpr jitLocalRef = jitFactory.MakeRef(jitParameter);
                            jitLocalRefs[i] = jitLocalRef;
                        } else {
                            SolbevanJITLocalStat jitLocal = jitLocals[k];
                            SolbevanJITExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
                            jitLocalRefs[i] = jitLocalRef;
                            ++k;
                        }
                    }
                    return jitLocalRefs;
                }
                // With zero or three or more parameters, the single boxed array local is the only
                // key.
                default: {
                    SolbevanJITExpr[] jitProlog = new SolbevanJITExpr[1];
                    SolbevanJITLocalStat jitLocal = jitLocals[0];
                    SolbevanJITExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
                    jitProlog[0] = jitLocalRef;
                    return jitProlog;
                }
            }
        }

        /// <summary>
        /// Returns an expression which collects the value cache containing
        /// the results of a given call to a test method body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr BuildMultipleTestCacheMapGet(SolbevanJITMethodFactory jitMethod, SolbevanJITFieldExpr jitFieldGet, SolbevanJITExpr[] jitKeys) {
            int argCount = jitMethod.GetParameterCount();
            SolbevanJITType fieldType = jitFieldGet.GetType();
            switch (argCount) {
                case 1:
                case 2: {
                    SolbevanJITType[] argTypes = new SolbevanJITType[argCount];
                    for (int i = 0; i < argCount; i++) {
                        SolbevanJITExpr jitArg = jitKeys[i];
                        SolbevanJITType jitArgType = jitArg.GetType();
                        argTypes[i] = jitArgType;
                    }
                    // The Get overload is chosen by the key types, so keys must already be boxed
                    // or reference typed to match the map's signatures.
                    SolbevanJITMethod testValueGetMethod = jitReflect.GetMethod(fieldType, "Get", argTypes);
                    SolbevanJITExpr testValueGetExpr = jitFactory.MakeInvoke(jitFieldGet, testValueGetMethod, jitKeys);
                    return testValueGetExpr;
                }
                default: {
                    SolbevanJITExpr jitArgument = jitKeys[0];
                    SolbevanJITType jitArgumentsType = jitArgument.GetType();
                    SolbevanJITType[] argTypes = new SolbevanJITType[1];
                    argTypes[0] = jitArgumentsType;
                    SolbevanJITMethod testValueGetMethod = jitReflect.GetMethod(fieldType, "Get", argTypes);
                    SolbevanJITExpr[] jitArgs = new SolbevanJITExpr[1];
                    jitArgs[0] = jitArgument;
                    SolbevanJITExpr testValueGetExpr = jitFactory.MakeInvoke(jitFieldGet, testValueGetMethod, jitArgs);
                    return testValueGetExpr;
                }
            }
        }

        /// <summary>
        /// Returns an expression which inserts a test value into a value cache map, that is
        /// a method invocation of a correctly overloaded method according to the key
        /// expressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr BuildMultipleTestCacheMapPut(SolbevanJITMethodFactory jitMethod, SolbevanJITFieldExpr jitFieldGet, SolbevanJITExpr[] jitKeys, SolbevanJITExpr jitValue) {
            int argCount = jitMethod.GetParameterCount();
            SolbevanJITType fieldType = jitFieldGet.GetType();
            SolbevanJITType valueType = jitValue.GetType();
            switch (argCount) {
                case 1:
                case 2: {
                    // Put takes the keys followed by the value, so its signature has one more
                    // argument than the key count.
                    SolbevanJITType[] argTypes = new SolbevanJITType[argCount + 1];
                    SolbevanJITExpr[] jitArgs = new SolbevanJITExpr[argCount + 1];
                    for (int i = 0; i < argCount; i++) {
                        SolbevanJITExpr jitArg = jitKeys[i];
                        SolbevanJITType jitArgType = jitArg.GetType();
                        argTypes[i] = jitArgType;
                        jitArgs[i] = jitArg;
                    }
                    argTypes[argCount] = valueType;
                    jitArgs[argCount] = jitValue;
                    SolbevanJITMethod testValuePutMethod = jitReflect.GetMethod(fieldType, "Put", argTypes);
                    SolbevanJITExpr testValuePutExpr = jitFactory.MakeInvoke(jitFieldGet, testValuePutMethod, jitArgs);
                    return testValuePutExpr;
                }
                default: {
                    SolbevanJITExpr jitArgument = jitKeys[0];
                    SolbevanJITType jitArgumentsType = jitArgument.GetType();
                    SolbevanJITType[] argTypes = new SolbevanJITType[2];
                    argTypes[0] = jitArgumentsType;
                    argTypes[1] = valueType;
                    SolbevanJITMethod testValuePutMethod = jitReflect.GetMethod(fieldType, "Put", argTypes);
                    SolbevanJITExpr[] jitArgs = new SolbevanJITExpr[2];
                    jitArgs[0] = jitArgument;
                    jitArgs[1] = jitValue;
                    SolbevanJITExpr testValuePutExpr = jitFactory.MakeInvoke(jitFieldGet, testValuePutMethod, jitArgs);
                    return testValuePutExpr;
                }
            }
        }

        /// <summary>
        /// Returns the Just-In-Time compilation of a test's uncached evaluation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr MakeCachedTestExpr(IlrRtTest test, bool valueCaching) {
            // Test and value caching flags are enabled only while the uncached test expression is
            // built, and the previous flags are restored even if building fails.
            bool pushed = mainJitter.ActivateTestCaching(true);
            bool vcPushed = mainJitter.ActivateValueCaching(valueCaching);
            try {
                SolbevanJITExpr jitExpr = mainJitter.MakeUncachedExpr(test);
                return jitExpr;
            } finally {
                mainJitter.ActivateValueCaching(vcPushed);
                mainJitter.ActivateTestCaching(pushed);
            }
        }

        /// <summary>
        /// Adds single test cache dependencies for a given test register.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddSingleTestCacheDependencies(IlrTestCacheJitter.TestRegister register, IlrRtTestRelationSet testRelationSet, IlrTestCacheJitter.TestMaskSet thenTestMaskSet, IlrTestCacheJitter.TestMaskSet elseTestMaskSet) {
            IlrRtTest[] equivalentTests = register.GetEquivalentTests();
            IlrRtTest[] relationTests = register.GetComplementTests();
            int equivalentTestCount = equivalentTests.Length;
            int complementTestCount = relationTests.Length;
            int registerIndex = register.GetIndex();
            // The register's own bit is always marked available, set to true in the then branch
            // and false in the else branch.
            thenTestMaskSet.Set(registerIndex, true, true);
            elseTestMaskSet.Set(registerIndex, true, false);
            if (equivalentTestCount != 0) {
                IlrRtTest equivalentTest = equivalentTests[0];
                // Relations are taken from the first equivalent test only; the other equivalent
                // tests are assumed to share its representative relations.
                IlrRtTestRelation[] equivalentRelations = testRelationSet.GetRepresentativeRelations(equivalentTest);
                int relationCount = equivalentRelations.Length;
                for (int i = 0; i < relationCount; i++) {
                    IlrRtTestRelation equivalentRelation = equivalentRelations[i];
                    int kind = equivalentRelation.GetKind();
                    // When the test holds, kind 1 implies the related test is false, kind 5 that
                    // it is true; kind 3 gives a false result when the test fails. Other kinds add
                    // nothing.
                    switch (kind) {
                        case 1: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, false, thenTestMaskSet);
                            continue;
                        }
                        case 5: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, true, thenTestMaskSet);
                            continue;
                        }
                        case 3: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, false, elseTestMaskSet);
                            continue;
                        }
                    }
                    // Ignore, should not happen anyway
                }
            }
            // For complement tests the then and else roles are swapped, because this register's
            // value is the negation of the complement test.
            if (complementTestCount != 0) {
                IlrRtTest comparisonTest = relationTests[0];
                IlrRtTestRelation[] equivalentRelations = testRelationSet.GetRepresentativeRelations(comparisonTest);
                int relationCount = equivalentRelations.Length;
                for (int i = 0; i < relationCount; i++) {
                    IlrRtTestRelation equivalentRelation = equivalentRelations[i];
                    int kind = equivalentRelation.GetKind();
                    switch (kind) {
                        case 1: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, false, elseTestMaskSet);
                            continue;
                        }
                        case 5: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, true, elseTestMaskSet);
                            continue;
                        }
                        case 3: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddSingleTestCacheDependency(relationToTest, false, thenTestMaskSet);
                            continue;
                        }
                    }
                    // Ignore, should not happen anyway
                }
            }
        }

        /// <summary>
        /// Adds and represents a dependency relating a test to a given cache test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddSingleTestCacheDependency(IlrRtTest test, bool value, IlrTestCacheJitter.TestMaskSet testMaskSet) {
            IlrTestCacheJitter.TestRegister register = GetTestRegister(test);
            // Related tests without a register are not cached and are skipped.
            if (register != null) {
                int registerIndex = register.GetIndex();
                // A bit already set, including the register's own bit, is not overwritten by a
                // later relation.
                if (! testMaskSet.IsAvail(registerIndex)) {
                    bool cachingEquivalentTest = register.IsCachingEquivalentTest(test);
                    // If the related test is registered as a complement of its register, the
                    // stored bit is the negation of the implied value.
                    bool cachingValueTest = ((value)?(cachingEquivalentTest):(! cachingEquivalentTest));
                    testMaskSet.Set(registerIndex, true, cachingValueTest);
                }
            }
        }

        /// <summary>
        /// Builds the method call block for of a given mask set,
        /// gets and sets the fields corresponding to each mask word.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddSingleTestMaskSetDependencies(IlrTestCacheJitter.TestMaskSet testMaskSet, SolbevanJITExpr jitThis, SolbevanJITBlockStat block) {
            int size = testMaskSet.GetSize();
            for (int i = 0; i < size; i++) {
                int availMask = testMaskSet.GetAvailMask(i);
                // Words with no available bits produce no statements.
                if (availMask != 0) {
                    SolbevanJITFieldFactory availField = GetSingleTestCacheAvailField(i);
                    SolbevanJITExpr availFieldGet = jitFactory.MakeField(jitThis, availField);
                    SolbevanJITExpr availFieldOrAssign = jitFactory.MakeOR_ASSIGN(availFieldGet, availMask);
                    SolbevanJITStat availFieldStat = jitFactory.MakeStat(availFieldOrAssign);
                    SolbevanJITFieldFactory valueField = GetSingleTestCacheValueField(i);
                    SolbevanJITExpr valueFieldGet = jitFactory.MakeField(jitThis, valueField);
                    int valueMask = testMaskSet.GetValueMask(i);
                    // Bits to force to 1 in the value word are the available bits whose value is
                    // true; bits to force to 0 are the available bits whose value is false. With
                    // avail 0b0110 and value 0b0100, setPart is 0b0100 and resetPart is 0b0010.
                    int setPart = availMask & valueMask;
                    int resetPart = availMask & (SolbevanJITMeta.BitwiseNot(valueMask));
                    // The avail word is updated first, then value bits are ORed in and cleared
                    // with an AND of the inverted mask, leaving bits of other registers in the
                    // same word untouched.
                    block.AddStatement(availFieldStat);
                    if (setPart != 0) {
                        SolbevanJITExpr valueFieldSetBits = jitFactory.MakeOR_ASSIGN(valueFieldGet, setPart);
                        SolbevanJITStat valueFieldSetStat = jitFactory.MakeStat(valueFieldSetBits);
                        block.AddStatement(valueFieldSetStat);
                    }
                    if (resetPart != 0) {
                        int notResetPart = SolbevanJITMeta.BitwiseNot(resetPart);
                        SolbevanJITExpr valueFieldResetBits = jitFactory.MakeAND_ASSIGN(valueFieldGet, notResetPart);
                        SolbevanJITStat valueFieldResetStat = jitFactory.MakeStat(valueFieldResetBits);
                        block.AddStatement(valueFieldResetStat);
                    }
                }
            }
        }

        /// <summary>
        /// Adds multiple test cache dependencies for a given test register
        /// by validating the cardinality of dependent tests which have a defined
        /// value cache, and if so, computing and storing the value of the test
        /// in the target cache. At runtime, this "pump-priming" means that we
        /// don't have to recompute each cached value one at a time while the
        /// test walk tree is navigating, but rather even a first distribution
        /// of test cache variables will pump-prime the depth of test caches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddMultipleTestCacheDependencies(IlrTestCacheJitter.TestRegister register, IlrRtTestRelationSet testRelationSet, SolbevanJITBlockStat jitThenBlock, SolbevanJITBlockStat jitElseBlock) {
            // Compute the cacheable dependencies
            IlrRtTest[] equivalentTests = register.GetEquivalentTests();
            IlrRtTest[] relationTests = register.GetComplementTests();
            int equivalentTestCount = equivalentTests.Length;
            int complementTestCount = relationTests.Length;
            // The register itself is pre-marked so it never primes its own map, and each dependent
            // register is primed at most once per branch set.
            HashedSet addedRegisters = new HashedSet();
            addedRegisters.Add(register);
            if (equivalentTestCount != 0) {
                IlrRtTest equivalentTest = equivalentTests[0];
                IlrRtTestRelation[] equivalentRelations = testRelationSet.GetRepresentativeRelations(equivalentTest);
                int relationCount = equivalentRelations.Length;
                for (int i = 0; i < relationCount; i++) {
                    IlrRtTestRelation equivalentRelation = equivalentRelations[i];
                    int kind = equivalentRelation.GetKind();
                    switch (kind) {
                        case 1: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, false, jitThenBlock);
                            continue;
                        }
                        case 5: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, true, jitThenBlock);
                            continue;
                        }
                        case 3: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, false, jitElseBlock);
                            continue;
                        }
                    }
                    // Ignore, should not happen anyway
                }
            }
            if (complementTestCount != 0) {
                IlrRtTest comparisonTest = relationTests[0];
                IlrRtTestRelation[] equivalentRelations = testRelationSet.GetRepresentativeRelations(comparisonTest);
                int relationCount = equivalentRelations.Length;
                for (int i = 0; i < relationCount; i++) {
                    IlrRtTestRelation equivalentRelation = equivalentRelations[i];
                    int kind = equivalentRelation.GetKind();
                    switch (kind) {
                        case 1: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, false, jitElseBlock);
                            continue;
                        }
                        case 5: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, true, jitElseBlock);
                            continue;
                        }
                        case 3: {
                            IlrRtTest relationToTest = equivalentRelation.GetSecondTest();
                            AddMultipleTestCacheDependency(addedRegisters, register, relationToTest, false, jitThenBlock);
                            continue;
                        }
                    }
                    // Ignore, should not happen anyway
                }
            }
        }

        /// <summary>
        /// Adds a test cache dependency for a given multiple cache register
        /// with a given kind of relation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddMultipleTestCacheDependency(ISet addedRegisters, IlrTestCacheJitter.TestRegister parentRegister, IlrRtTest test, bool testValue, SolbevanJITBlockStat jitBlock) {
            // Get the equivalent cache
            IlrTestCacheJitter.TestRegister register = GetTestRegister(test);
            // Only multiple registers are primed here; single registers and tests without a
            // register are skipped.
            if (register != null && !(register.IsSingle()) && ! Collections.Contains(register, addedRegisters)) {
                bool cachingEquivalentTest = register.IsCachingEquivalentTest(test);
                bool cachingValueTest = ((testValue)?(cachingEquivalentTest):(! cachingEquivalentTest));
                SolbevanJITFieldFactory jitField = register.GetField();
                SolbevanJITMethodFactory jitMethod = register.GetMethod();
                SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
                SolbevanJITFieldExpr jitFieldGet = jitFactory.MakeField(jitThis, jitField);
                // The dependent map may not exist yet, so it is created on demand before the put.
                SolbevanJITExpr cond = jitFactory.MakeEQNull(jitFieldGet);
                SolbevanJITType jitFieldType = jitField.GetType();
                SolbevanJITConstructor fieldConstructor = jitReflect.GetDeclaredConstructor(jitFieldType);
                SolbevanJITExpr regularInit = jitFactory.MakeNew(fieldConstructor);
                SolbevanJITExpr regularAssignment = jitFactory.MakeASSIGN(jitFieldGet, regularInit);
                SolbevanJITStat regularInitStat = jitFactory.MakeStat(regularAssignment);
                SolbevanJITStat init = jitFactory.MakeIf(cond, regularInitStat);
                // Build an argument array similar to the one in the parent cache
                SolbevanJITExpr[] args = BuildMultipleDependentTestCacheMapKeyRefs(parentRegister, register);
                SolbevanJITExpr value = jitFactory.MakeBoolean(cachingValueTest);
                SolbevanJITExpr putExpr = BuildMultipleTestCacheMapPut(jitMethod, jitFieldGet, args, value);
                SolbevanJITStat putStat = jitFactory.MakeStat(putExpr);
                jitBlock.AddStatement(init);
                jitBlock.AddStatement(putStat);
                Collections.Add(addedRegisters, register);
            }
        }

        /// <summary>
        /// Returns a list of expressions which designates the allocation and assignment
        /// of key mappings (i.e. which parameter maps to which) between a depending
        /// cache (<code>parentRegister</code>) and its dependent cache (<code>register</code>).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr[] BuildMultipleDependentTestCacheMapKeyRefs(IlrTestCacheJitter.TestRegister parentRegister, IlrTestCacheJitter.TestRegister register) {
            SolbevanJITMethodFactory parentMethod = parentRegister.GetMethod();
            IlrRtValueSet parentParameters = parentRegister.GetParameters();
            IlrRtValueSet testParameters = register.GetParameters();
            // Assumes each dependent parameter also appears among the parent parameters; the
            // mapping gives, for each dependent slot, the parent parameter index.
            int[] mapping = MakeTestCacheMethodInvokeMapping(testParameters, parentParameters);
            int testArity = testParameters.Size();
            SolbevanJITExpr[] jitArguments = new SolbevanJITExpr[testArity];
            for (int i = 0; i < testArity; i++) {
                int parentArgumentIndex = mapping[i];
                SolbevanJITLocal jitArgument = parentMethod.GetParameterAt(parentArgumentIndex);
                SolbevanJITType jitArgumentType = jitArgument.GetType();
                SolbevanJITExpr jitArgumentRef = jitFactory.MakeRef(jitArgument);
                if (! jitReflect.IsReferenceType(jitArgumentType)) {
                    jitArgumentRef = mainJitter.MakeBox(jitArgumentRef);
                }
                jitArguments[i] = jitArgumentRef;
            }
            return jitArguments;
        }

        /// <summary>
        /// Generates the initialization of a given array of single test cache availability fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeClearSingleTestCacheAvailField(SolbevanJITExpr thisExpr, SolbevanJITFieldFactory field, SolbevanJITBlockStat block) {
            SolbevanJITExpr varExpr = jitFactory.MakeField(thisExpr, field);
            SolbevanJITExpr assignment = jitFactory.MakeASSIGN(varExpr, 0);
            SolbevanJITStat assignmentStat = jitFactory.MakeStat(assignment);
            block.AddStatement(assignmentStat);
        }

        /// <summary>
        /// Generates the initialization of a given multiple test cache value field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeClearMultipleTestCacheField(SolbevanJITExpr thisExpr, SolbevanJITFieldFactory field, SolbevanJITBlockStat block) {
            SolbevanJITExpr varExpr = jitFactory.MakeField(thisExpr, field);
            SolbevanJITExpr assignment = jitFactory.MakeASSIGNNull(varExpr);
            SolbevanJITStat assignmentStat = jitFactory.MakeStat(assignment);
            block.AddStatement(assignmentStat);
        }

        /// <summary>
        /// Removes all test registers from this context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearTestRegisters() {
            Collections.Clear(testRegisters);
            testRegisterMap.Clear();
        }

        /// <summary>
        /// Returns the test register at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTestCacheJitter.TestRegister GetTestRegister(int index) {
            return (IlrTestCacheJitter.TestRegister) testRegisters[index];
        }

        /// <summary>
        /// Returns the number of test registers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetTestRegisterCount() {
            return testRegisters.Count;
        }

        /// <summary>
        /// Adds a test register.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddTestRegister(IlrTestCacheJitter.TestRegister register) {
            Collections.Add(testRegisters, register);
        }

        /// <summary>
        /// Returns the test register of a given rule test condition, if any.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTestCacheJitter.TestRegister GetTestRegister(IlrRtTest test) {
            return (IlrTestCacheJitter.TestRegister) Collections.Get(testRegisterMap, test);
        }

        /// <summary>
        /// Sets the test register of a given rule test condition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetTestRegister(IlrRtTest test, IlrTestCacheJitter.TestRegister register) {
            Collections.Put(testRegisterMap, test, register);
        }

        /// <summary>
        /// Returns the test register equivalent to a given rule test condition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTestCacheJitter.TestRegister GetTestRegister(IlrRtTest test, IlrRtTestRelationSet testRelationSet) {
            int registerCount = GetTestRegisterCount();
            for (int i = 0; i < registerCount; i++) {
                IlrTestCacheJitter.TestRegister register = GetTestRegister(i);
                IlrRtTest registerTest = register.GetTest();
                int relationKind = testRelationSet.GetRelationKind(registerTest, test);
                // The first register whose test is related by kind 4 or kind 2 to the given test
                // is returned, so registration order decides which register wins when several
                // match.
                if (relationKind == 4 || relationKind == 2) {
                    return register;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes all single test cache fields from this context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearSingleTestCacheFields() {
            Collections.Clear(testCacheAvailFields);
            Collections.Clear(testCacheValueFields);
        }

        /// <summary>
        /// Returns the number of single test cache fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetSingleTestCacheFieldCount() {
            return testCacheAvailFields.Count;
        }

        /// <summary>
        /// Returns the single test cache availablity field at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITFieldFactory GetSingleTestCacheAvailField(int index) {
            return (SolbevanJITFieldFactory) testCacheAvailFields[index];
        }

        /// <summary>
        /// Returns the single test cache value field at a given index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITFieldFactory GetSingleTestCacheValueField(int index) {
            return (SolbevanJITFieldFactory) testCacheValueFields[index];
        }

        /// <summary>
        /// Adds single test cache fields in this context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddSingleTestCacheFields(SolbevanJITFieldFactory availField, SolbevanJITFieldFactory valueField) {
            Collections.Add(testCacheAvailFields, availField);
            Collections.Add(testCacheValueFields, valueField);
        }

        /// <summary>
        /// Represents a test cache entry with the test itself, the index in a layered
        /// array of cache maps, the test arguments as a value set, the cache storage
        /// mechanism, and the method used to test cache access.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class TestRegister {
            /// <summary>
            /// A test set terminator.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private static readonly IlrRtTest[] NO_TESTS = new IlrRtTest[0];

            /// <summary>
            /// The test register index (in all register arrays).
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int index;
            /// <summary>
            /// The test itself.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrRtTest test;
            /// <summary>
            /// The arguments used for the test (e.g. variables or objects), a value
            /// set consisting of all the parameters of the test.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrRtValueSet parameters;
            /// <summary>
            /// The cache storage mechanism.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private SolbevanJITFieldFactory field;
            /// <summary>
            /// The method used to test cache access.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private SolbevanJITMethodFactory method;

            /// <summary>
            /// A test set of equivalent tests, same evaluation result but not same evaluation order.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private HashedSet equivalentTests;
            /// <summary>
            /// A test set of complement tests, negated evaluation result, but not same evaluation order.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private HashedSet complementTests;

            /// <summary>
            /// Creates a new test register in an empty state.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public TestRegister()
                : this(0, null, null, null, null)
            {
            }

            /// <summary>
            /// Creates a new test register.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal TestRegister(int registerIndex, IlrRtTest registerTest, IlrRtValueSet registerParameters, SolbevanJITFieldFactory registerField, SolbevanJITMethodFactory registerMethod) {
                index = registerIndex;
                test = registerTest;
                parameters = registerParameters;
                field = registerField;
                method = registerMethod;
                // The following test sets must be built lazily
                equivalentTests = null;
                complementTests = null;
            }

            /// <summary>
            /// Returns the index of this test register.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetIndex() {
                return index;
            }

            /// <summary>
            /// Returns the rule test condition held by this test register.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest GetTest() {
                return test;
            }

            /// <summary>
            /// Returns the parameters used for the test.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtValueSet GetParameters() {
                return parameters;
            }

            /// <summary>
            /// Tests whether this is a single or multiple test cache.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool IsSingle() {
                // Single registers have no field; multiple registers always get one at creation.
                return field == null;
            }

            /// <summary>
            /// Returns the cache data storage mechanism.
            /// Only valid for multiple test caches.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal SolbevanJITFieldFactory GetField() {
                return field;
            }

            /// <summary>
            /// Returns the test cache accessing method.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal SolbevanJITMethodFactory GetMethod() {
                return method;
            }

            /// <summary>
            /// Returns whether a given equivalent test is cached.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool IsCachingEquivalentTest(IlrRtTest otherTest) {
                return equivalentTests != null && Collections.Contains(otherTest, equivalentTests);
            }

            /// <summary>
            /// Returns the number of equivalent tests handled by this test cache entry.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetEquivalentTestCount() {
                if (equivalentTests != null) {
                    return equivalentTests.Count;
                }
                return 0;
            }

            /// <summary>
            /// Returns the equivalent tests handled by this test cache entry.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest[] GetEquivalentTests() {
                int testCount = GetEquivalentTestCount();
                if (testCount == 0) {
                    return NO_TESTS;
                }
                IlrRtTest[] tests = new IlrRtTest[testCount];
                IlrRtTest[] testArray = (IlrRtTest[]) Collections.ToArray((IExtendedCollection) equivalentTests, tests);
                return testArray;
            }

            /// <summary>
            /// Registers a given equivalent test as being cached, testing succeeds.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddEquivalentTest(IlrRtTest otherTest) {
                if (equivalentTests == null) {
                    equivalentTests = new HashedSet();
                }
                Collections.Add(equivalentTests, otherTest);
            }

            /// <summary>
            /// Returns whether a given complementary test is cached.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool IsCachingComplementTest(IlrRtTest otherTest) {
                return complementTests != null && Collections.Contains(otherTest, complementTests);
            }

            /// <summary>
            /// Returns the number of complementary tests handled by this test cache entry.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetComplementTestCount() {
                if (complementTests != null) {
                    return complementTests.Count;
                }
                return 0;
            }

            /// <summary>
            /// Returns the complement tests handled by this test cache entry.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest[] GetComplementTests() {
                int testCount = GetComplementTestCount();
                if (testCount == 0) {
                    return NO_TESTS;
                }
                IlrRtTest[] tests = new IlrRtTest[testCount];
                IlrRtTest[] testArray = (IlrRtTest[]) Collections.ToArray((IExtendedCollection) complementTests, tests);
                return testArray;
            }

            /// <summary>
            /// Registers a given complement test as being cached, testing results in the negation of the cached value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddComplementTest(IlrRtTest otherTest) {
                if (complementTests == null) {
                    complementTests = new HashedSet();
                }
                Collections.Add(complementTests, otherTest);
            }
        }

        /// <summary>
        /// Represents the values of one or more test cache entries.
        /// Each key in the set is mapped to either a value for an avail mask,
        /// which indicates whether the test is cached, or a value for a mask
        /// which indicates the value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class TestMaskSet {
            /// <summary>
            /// The avail masks.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int[] avails;
            /// <summary>
            /// The value masks.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int[] values;

            /// <summary>
            /// Cretes a new mask set containing no element.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public TestMaskSet()
            {
                avails = null;
                values = null;
            }

            /// <summary>
            /// Cretes a new mask set containing mappings for a given size.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal TestMaskSet(int size) {
                avails = new int[size];
                values = new int[size];
            }

            /// <summary>
            /// Sets a value mapping for a given index in this mask set.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void Set(int index, bool avail, bool value) {
                // Availability and value bits are set or cleared independently for the given
                // register.
                int wordIndex = GetWordIndex(index);
                int masks = GetBitMask(index);
                if (avail) {
                    avails[wordIndex] |= masks;
                } else {
                    avails[wordIndex] &= SolbevanJITMeta.BitwiseNot(masks);
                }
                if (value) {
                    values[wordIndex] |= masks;
                } else {
                    values[wordIndex] &= SolbevanJITMeta.BitwiseNot(masks);
                }
            }

            /// <summary>
            /// Tests whether a given index has been set to indicate availability.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool IsAvail(int index) {
                int wordIndex = GetWordIndex(index);
                int availMask = GetAvailMask(wordIndex);
                int bitMask = GetBitMask(index);
                return ((availMask & bitMask) != 0);
            }

            /// <summary>
            /// Returns the size of this mask set.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetSize() {
                return avails.Length;
            }

            /// <summary>
            /// Returns the avail mask with a given index.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetAvailMask(int wordIndex) {
                return avails[wordIndex];
            }

            /// <summary>
            /// Returns the value mask with a given index.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetValueMask(int wordIndex) {
                return values[wordIndex];
            }

            /// <summary>
            /// Returns the index of the word which contains the bits for a given index.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static int GetWordIndex(int index) {
                // Register index to 32-bit word index: the unsigned shift by 5 divides by 32, so
                // register 0..31 map to word 0 and register 37 maps to word 1.
                return ((int)((uint)index >> 5));
            }

            /// <summary>
            /// Returns the index of the bit within its (possibly negative) word which is associated to a given index.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static int GetBitIndex(int index) {
                // Bit position within the word, i.e. index modulo 32; for register 37 this is 37 -
                // 1*32 = 5.
                return index - ((int) (((uint) index) >> 5)) * 32;
            }

            /// <summary>
            /// Returns a mask for the specific index in its (possibly negative) word where it is found.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static int GetBitMask(int index) {
                int bitIndex = GetBitIndex(index);
                // One bit per register; bit 31 gives a negative int, which is why the word is
                // described as possibly negative.
                return 1 << bitIndex;
            }
        }
    }

}
