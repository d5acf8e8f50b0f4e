/*
 * Generates, through the SolbevanJIT factory and reflection objects, a tuple-matcher class for
 * sequential-mode rules whose superclass is IlrAbstractTupleMatcher. Translate runs a fixed
 * sequence of steps. It builds the class shell and shared members, then translates every rule of
 * the definition into its own method and records it in the rules, rulesClasses and jitRules
 * tables. Next it emits CallRules methods that invoke each rule method for every slot combination
 * the call strategy allows, and a MatchObjects entry point that unpacks an object array, calls
 * CallRules and returns the firing count. The rule tables and the cached firingCount,
 * UpdateFiringCount and CallRules members are instance state shared by these steps, so the steps
 * must run in Translate's order, and a deep Clear wipes that state when Translate ends. Temporal
 * and event-time expressions are rejected with an IlrJitterException.
 */
#pragma warning disable 109
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// Adds the ruleset-level steps to IlrTupleMatcherRuleJitter, which handles single rules; one
    /// instance holds the state of one translation at a time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTupleMatcherRulesetJitter : IlrTupleMatcherRuleJitter
    {
        /// <summary>
        /// Handle to the generated class's firingCount field; MatchObjects resets it to 0 and
        /// returns it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITField jitFiringCount;
        /// <summary>
        /// UpdateFiringCount method resolved on the current class; TranslateMatched emits calls to
        /// it, so it must be set before any rule is translated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitUpdateFiringCount;
        /// <summary>
        /// The top-level CallRules method built by AddCallRulesMethods; MatchObjects invokes it, so
        /// it must exist before AddMatchObjectsMethod runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethodFactory jitCallRules;
        /// <summary>
        /// Rules in translation order; CallRules methods are cut into index ranges of this list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.ArrayList rules;
        /// <summary>
        /// Maps each rule to the classes its translation reported; these are matched against the
        /// slot classes to pick the calls made to the rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Hashtable rulesClasses;
        /// <summary>
        /// Maps each rule to its generated method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Hashtable jitRules;
        /// <summary>
        /// Computes, from a rule's classes and the definition's slot classes, which slot arguments
        /// feed each rule parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTupleRuleCallStrategy ruleCallStrategy;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTupleMatcherRulesetJitter()
            : base()
        {
            // Leaves every field null, including the collections, which only the public
            // constructor allocates.
            jitFiringCount = null;
            jitUpdateFiringCount = null;
            jitCallRules = null;
            rules = null;
            rulesClasses = null;
            jitRules = null;
            ruleCallStrategy = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTupleMatcherRulesetJitter(SolbevanJITReflect reflect)
            : base(reflect)
        {
            jitFiringCount = null;
            jitUpdateFiringCount = null;
            jitCallRules = null;
            // The rule tables and the call strategy live as long as the jitter; a deep clear
            // empties the tables in place rather than replacing them.
            rules = new System.Collections.ArrayList();
            rulesClasses = new System.Collections.Hashtable();
            jitRules = new System.Collections.Hashtable();
            ruleCallStrategy = new IlrTupleRuleCallStrategy();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void Clear(bool deep)
        {
            // A shallow clear only reaches the base state; the rule tables and cached members are
            // dropped only when deep is true.
            ClearRulesetJitter(deep);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearRulesetJitter(bool deep)
        {
            // Base state is cleared first, even when deep is false.
            ClearRuleJitter(deep);
            if (deep)
            {
                // Empties the rule tables and drops the three members cached from the last class,
                // so a later Translate cannot reference methods of an earlier generated class.
                ClearRuleMethods();
                jitFiringCount = null;
                jitUpdateFiringCount = null;
                jitCallRules = null;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition)
        {
            // The same rule array feeds the caching setup and rule translation, so both see the
            // rules in one order.
            RuleBase[] rules2 = definition.GetRules();
            ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory translateRet = null;
            try
            {
                // Order matters: SetInitialClass creates the class that later steps add to, and
                // the firing-count members must be resolved before TranslateRules because
                // TranslateMatched emits calls to UpdateFiringCount. TranslateRules fills the rule
                // tables that AddCallRulesMethods reads, and AddCallRulesMethods sets
                // jitCallRules, which AddMatchObjectsMethod invokes.
                SetCodeDensity(definition);
                SetInitialClass(definition);
                AddRuleInstanceField(definition);
                AddFiringCountField(definition);
                AddUpdateFiringCountMethod(definition);
                AddDebuggerField(definition);
                AddClassDriverField(definition);
                AddGlobalDriverField(definition);
                AddGetClassMethod(definition);
                AddContextField(definition);
                AddGlobalVariables(definition);
                TranslateFunctions(definition);
                TranslateInitialActions(definition);
                TranslateFinalActions(definition);
                // Caching is configured from the rules before they are translated, and the cache
                // method bodies are built only after every rule has been translated.
                SetValueCaching(definition, rules2);
                SetTestCaching(definition, rules2);
                TranslateRules(definition, rules2);
                MakeValueAndTestCacheMethodBodies(definition);
                AddCallRulesMethods(definition);
                AddClearValueCacheMethod(definition);
                AddClearTestCacheMethod(definition);
                AddMatchObjectsMethod(definition);
                // Constructors go to the class returned by GetInitialClass, not to the current
                // class used by the other steps.
                AddInitialDefaultConstructor(definition);
                AddInitialContextConstructor(definition);
                AddInitialContextClassDriverConstructor(definition);
                AddDerivedConstructors(definition);
                // The result is read before the finally block runs Clear(true).
                translateRet = GetCurrentClass();
            }
            finally
            {
                // Runs on success and on failure, so the rule tables and cached members never
                // carry over into the next translation.
                Clear(true);
            }
            return translateRet;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition, IlrJitterClassDriver driver)
        {
            SolbevanJITClassFactory rulesetClass;
            // The driver is installed before translation; Commit is reached only if Translate
            // returns normally, so a failed translation is never committed.
            SetClassDriver(driver);
            rulesetClass = Translate(definition);
            driver.Commit();
            return rulesetClass;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetInitialClass(IlrTupleMatcherDefinition definition)
        {
            // The class takes its modifiers and full name from the definition and always extends
            // IlrAbstractTupleMatcher; the generated constructors look up that superclass's
            // constructors.
            SolbevanJITClassFactory initialClass = new SolbevanJITClassFactory(jitReflect);
            int modifiers = definition.GetClassModifiers();
            string className = definition.GetClassName();
            SolbevanJITType superClass = jitReflect.GetType(typeof(IlrAbstractTupleMatcher));
            initialClass.SetModifiers(modifiers);
            initialClass.SetFullName(className);
            initialClass.SetSuperClass(superClass);
            SetInitialClass(initialClass);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddFiringCountField(IlrTupleMatcherDefinition definition)
        {
            SolbevanJITClassFactory jitClass = GetCurrentClass();
            // Nothing is declared here despite the method's name: a field named firingCount is
            // looked up on the current class through reflection and cached.
            SolbevanJITField jitField = jitReflect.GetField(jitClass, "firingCount");
            jitFiringCount = jitField;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddUpdateFiringCountMethod(IlrTupleMatcherDefinition definition)
        {
            SolbevanJITClassFactory jitClass = GetCurrentClass();
            string methodName = "UpdateFiringCount";
            // Likewise looks up a parameterless UpdateFiringCount method by name and caches it for
            // TranslateMatched.
            SolbevanJITMethod jitMethod = jitReflect.GetMethod(jitClass, methodName, new SolbevanJITType[0]);
            jitUpdateFiringCount = jitMethod;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddInitialDefaultConstructor(IlrTupleMatcherDefinition definition)
        {
            SolbevanJITClassFactory jitClass = GetInitialClass();
            // Uses the fixed modifier value 4, not the definition's class modifiers that the other
            // two constructors use.
            jitClass.AddDefaultConstructor(4);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddInitialContextConstructor(IlrTupleMatcherDefinition definition)
        {
            SolbevanJITClassFactory jitClass = GetInitialClass();
            // Emits a constructor taking the context. It first calls the superclass constructor
            // with that context, then assigns the context to jitContextField on this. It depends
            // on jitContextField being set when this runs, and that field's type becomes the
            // parameter type.
            SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
            int modifiers = definition.GetClassModifiers();
            SolbevanJITType contextType = jitContextField.GetType();
            SolbevanJITLocal contextParam = jitFactory.MakeLocal(0, contextType, "context");
            SolbevanJITExpr contextParamAccess = jitFactory.MakeRef(contextParam);
            SolbevanJITType superClass = jitClass.GetSuperClass();
            SolbevanJITType[] superParameterTypes = new SolbevanJITType[1] { contextType };
            // The superclass constructor is chosen by the exact parameter list (context type).
            SolbevanJITConstructor jitSuperConstructor = jitReflect.GetDeclaredConstructor(superClass, superParameterTypes);
            SolbevanJITExpr invokeThisExpr = jitConstructor.GetThisExpr();
            SolbevanJITExpr invokeSuperExpr = jitFactory.MakeConstruct(invokeThisExpr, jitSuperConstructor, new SolbevanJITExpr[1] { contextParamAccess });
            SolbevanJITStat invokeSuperStat = jitFactory.MakeStat(invokeSuperExpr);
            SolbevanJITExpr contextFieldExpr = jitFactory.MakeField(invokeThisExpr, jitContextField);
            SolbevanJITExpr assignExpr = jitFactory.MakeASSIGN(contextFieldExpr, contextParamAccess);
            SolbevanJITStat assignStat = jitFactory.MakeStat(assignExpr);
            SolbevanJITBlockStat blockStat = jitFactory.MakeBlock();
            jitConstructor.SetModifiers(modifiers);
            jitConstructor.AddParameter(contextParam);
            blockStat.AddStatement(invokeSuperStat);
            blockStat.AddStatement(assignStat);
            jitConstructor.SetBody(blockStat);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddInitialContextClassDriverConstructor(IlrTupleMatcherDefinition definition)
        {
            // Same shape as the context constructor with an extra IlrJitterClassDriver parameter:
            // super(context, driver) is invoked, then only the context is stored in
            // jitContextField, and the driver goes to the superclass alone.
            SolbevanJITClassFactory jitClass = GetInitialClass();
            SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
            int modifiers = definition.GetClassModifiers();
            SolbevanJITType contextType = jitContextField.GetType();
            SolbevanJITType driverType = jitReflect.GetType(typeof(IlrJitterClassDriver));
            SolbevanJITLocal contextParam = jitFactory.MakeLocal(0, contextType, "context");
            SolbevanJITLocal driverParam = jitFactory.MakeLocal(0, driverType, "driver");
            SolbevanJITExpr contextParamAccess = jitFactory.MakeRef(contextParam);
            SolbevanJITExpr driverParamAccess = jitFactory.MakeRef(driverParam);
            SolbevanJITType superClass = jitClass.GetSuperClass();
            SolbevanJITType[] superParameterTypes = new SolbevanJITType[2] { contextType, driverType };
            SolbevanJITConstructor jitSuperConstructor = jitReflect.GetDeclaredConstructor(superClass, superParameterTypes);
            SolbevanJITExpr invokeThisExpr = jitConstructor.GetThisExpr();
            SolbevanJITExpr invokeSuperExpr = jitFactory.MakeConstruct(invokeThisExpr, jitSuperConstructor, new SolbevanJITExpr[2] { contextParamAccess, driverParamAccess });
            SolbevanJITStat invokeSuperStat = jitFactory.MakeStat(invokeSuperExpr);
            SolbevanJITExpr contextFieldExpr = jitFactory.MakeField(invokeThisExpr, jitContextField);
            SolbevanJITExpr assignExpr = jitFactory.MakeASSIGN(contextFieldExpr, contextParamAccess);
            SolbevanJITStat assignStat = jitFactory.MakeStat(assignExpr);
            SolbevanJITBlockStat blockStat = jitFactory.MakeBlock();
            jitConstructor.SetModifiers(modifiers);
            jitConstructor.AddParameter(contextParam);
            jitConstructor.AddParameter(driverParam);
            blockStat.AddStatement(invokeSuperStat);
            blockStat.AddStatement(assignStat);
            jitConstructor.SetBody(blockStat);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override SolbevanJITStat TranslateMatched(RuleBase rule, SolbevanJITMethodFactory jitRule)
        {
            // The returned statement calls UpdateFiringCount on the rule method's own this, which
            // feeds the counter that MatchObjects returns; jitUpdateFiringCount must already be
            // resolved.
            SolbevanJITExpr jitThisExpr = jitRule.GetThisExpr();
            SolbevanJITExpr jitInvokeExpr = jitFactory.MakeInvoke(jitThisExpr, jitUpdateFiringCount, new SolbevanJITExpr[0]);
            SolbevanJITStat jitInvokeStat = jitFactory.MakeStat(jitInvokeExpr);
            return jitInvokeStat;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearRuleMethods()
        {
            // All three tables are cleared together so they stay consistent with each other.
            Collections.Clear(rules);
            rulesClasses.Clear();
            jitRules.Clear();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRuleMethod(RuleBase rule, IlrReflectClass[] ruleClasses, SolbevanJITMethodFactory jitRule)
        {
            // Keeps the three tables in step: the list position gives call order, and the maps
            // give a rule's classes and its method.
            Collections.Add(rules, rule);
            Collections.Put(rulesClasses, rule, ruleClasses);
            Collections.Put(jitRules, rule, jitRule);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetRuleCount()
        {
            return rules.Count;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private RuleBase GetRuleAt(int index)
        {
            // Index is a position in translation order, valid from 0 to GetRuleCount() - 1.
            return (RuleBase)rules[index];
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass[] GetRuleClasses(RuleBase rule)
        {
            // Returns what AddRuleMethod stored for this rule.
            return (IlrReflectClass[])Collections.Get(rulesClasses, rule);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethodFactory GetRuleMethod(RuleBase rule)
        {
            return (SolbevanJITMethodFactory)Collections.Get(jitRules, rule);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void TranslateRules(IlrTupleMatcherDefinition definition, RuleBase[] rules2)
        {
            // Every rule method gets the same modifiers, taken from the definition.
            int ruleModifiers = definition.GetRuleModifiers();
            int ruleCount = rules2.Length;
            for (int index = 0; index < ruleCount; index++)
            {
                RuleBase rule = rules2[index];
                System.Collections.ArrayList tmpRuleClasses = new System.Collections.ArrayList();
                // The inherited Translate fills tmpRuleClasses as an output list while it builds
                // the rule's method.
                SolbevanJITMethodFactory jitRule = Translate(rule, ruleModifiers, tmpRuleClasses);
                int lc = tmpRuleClasses.Count;
                // Copies the untyped list into a typed array in the same order; the call strategy
                // later matches this array against the slot classes.
                IlrReflectClass[] ruleClasses = new IlrReflectClass[lc];
                for (int i = 0; i < lc; i++)
                {
                    IlrReflectClass cls = (IlrReflectClass)tmpRuleClasses[i];
                    ruleClasses[i] = cls;
                }
                AddRuleMethod(rule, ruleClasses, jitRule);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITLocalExpr[] MakeParameterRefs(SolbevanJITMethodFactory jitMethod)
        {
            // Returns null rather than an empty array when the method has no parameters, for
            // example when the definition has no object classes.
            int count = jitMethod.GetParameterCount();
            if (count == 0)
            {
                return null;
            }
            SolbevanJITLocalExpr[] localRefs = new SolbevanJITLocalExpr[count];
            for (int i = 0; i < count; i++)
            {
                SolbevanJITLocal local = jitMethod.GetParameterAt(i);
                // Each reference keeps its parameter's position, so entry i of the result refers
                // to parameter i of the CallRules method.
                SolbevanJITLocalExpr localRef = jitFactory.MakeRef(local);
                localRefs[i] = localRef;
            }
            return localRefs;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddCallRulesMethods(IlrTupleMatcherDefinition definition)
        {
            // Splits rule calls into chunks of at most GetMethodCallsPerMethod rules, and
            // methodCount is the ceiling of ruleCount divided by that size. Example: 250 rules
            // with a limit of 100 give (250 + 99) / 100 = 3 methods. Both 0 rules and 100 rules
            // take the single-method path, giving 0 and 1.
            int ruleCountMax = GetMethodCallsPerMethod();
            int ruleCount = GetRuleCount();
            int methodCount = (ruleCount + ruleCountMax - 1) / ruleCountMax;
            if (methodCount <= 1)
            {
                // Restarts generated parameter names, so this method's parameters are named the
                // same way as those of every other CallRules method.
                ClearNameGenerator();
                string methodName = "CallRules";
                SolbevanJITMethodFactory jitMethod = AddCallRulesMethod(definition, methodName);
                SolbevanJITLocalExpr[] jitMethodArgs = MakeParameterRefs(jitMethod);
                SolbevanJITThisExpr jitThisExpr = jitMethod.GetThisExpr();
                // MakeRuleCall reads the top of this stack to get the this on which rule methods
                // are called; the finally block pops it even if call generation throws.
                PushNativeObject(jitThisExpr);
                try
                {
                    System.Collections.ArrayList jitRuleCalls = new System.Collections.ArrayList();
                    // A rule can produce several calls, one per allowed slot combination, or none,
                    // so the call count can differ from ruleCount.
                    AddRuleCallsTo(definition, 0, ruleCount, jitMethodArgs, jitRuleCalls);
                    int jitRuleCallCount = jitRuleCalls.Count;
                    if (jitRuleCallCount == 0)
                    {
                        // With no applicable calls the body is a bare return rather than an empty
                        // block.
                        SolbevanJITReturnStat jitReturn = jitFactory.MakeReturn(jitMethod);
                        jitMethod.SetBody(jitReturn);
                    }
                    else
                    {
                        SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
                        for (int i = 0; i < jitRuleCallCount; i++)
                        {
                            SolbevanJITExpr jitRuleCall = (SolbevanJITExpr)jitRuleCalls[i];
                            SolbevanJITStat jitRuleCallStat = jitFactory.MakeStat(jitRuleCall);
                            jitBlock.AddStatement(jitRuleCallStat);
                        }
                        jitMethod.SetBody(jitBlock);
                    }
                }
                finally
                {
                    PopNativeObject();
                }
                // Cached for AddMatchObjectsMethod, which needs the top-level method to invoke.
                jitCallRules = jitMethod;
                return;
            }
            // With more than one chunk, the class is split before the per-range methods are
            // generated.
            SplitCurrentClass();
            SolbevanJITMethodFactory[] jitMethods = new SolbevanJITMethodFactory[methodCount];
            // Fills jitMethods with one CallRules_begin_end method per chunk, in rule order.
            AddCallRulesAuxMethods(definition, jitMethods);
            ClearNameGenerator();
            string methodName2 = "CallRules";
            // The top-level CallRules keeps the same name and parameters as in the single-method
            // path, so MatchObjects calls it the same way in both cases.
            SolbevanJITMethodFactory jitCallMethod = AddCallRulesMethod(definition, methodName2);
            SolbevanJITLocalExpr[] jitCallMethodArgs = MakeParameterRefs(jitCallMethod);
            SolbevanJITThisExpr jitCallThisExpr = jitCallMethod.GetThisExpr();
            PushNativeObject(jitCallThisExpr);
            try
            {
                SolbevanJITBlockStat jitCallBlock = jitFactory.MakeBlock();
                for (int index = 0; index < methodCount; index++)
                {
                    SolbevanJITMethodFactory jitMethod = jitMethods[index];
                    // Each auxiliary method receives CallRules's own parameters unchanged, one
                    // call per chunk in ascending rule range.
                    SolbevanJITInvokeExpr jitInvokeExpr = jitFactory.MakeInvoke(jitCallThisExpr, jitMethod, jitCallMethodArgs);
                    SolbevanJITStat jitInvokeStat = jitFactory.MakeStat(jitInvokeExpr);
                    jitCallBlock.AddStatement(jitInvokeStat);
                }
                jitCallMethod.SetBody(jitCallBlock);
            }
            finally
            {
                PopNativeObject();
            }
            jitCallRules = jitCallMethod;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethodFactory AddCallRulesMethod(IlrTupleMatcherDefinition definition, string name)
        {
            SolbevanJITMethodFactory jitMethod = AddMethod();
            SolbevanJITType voidType = jitReflect.GetVoidType();
            // The fixed modifier value 20 applies to all CallRules methods, whereas rule method
            // modifiers come from the definition.
            jitMethod.SetModifiers(20);
            jitMethod.SetReturnType(voidType);
            jitMethod.SetName(name);
            // Parameters mirror the definition's object classes, so every CallRules method has the
            // same signature.
            AddCallRulesParameters(definition, jitMethod);
            return jitMethod;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddCallRulesAuxMethods(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory[] jitMethods)
        {
            // Two limits apply: rules per method set each method's range, and calls per class
            // decide when to start a new class. ruleCallCount counts calls generated since the
            // last split and is checked before each method, so a class can exceed the limit by up
            // to one method's calls. Example: a limit of 150 with 100 calls per method keeps
            // methods 0 and 1 in one class (count 200) and splits before method 2.
            int methodClassMax = GetMethodCallsPerClass();
            int ruleCountMax = GetMethodCallsPerMethod();
            int methodCount = jitMethods.Length;
            int ruleCount = GetRuleCount();
            int ruleCallCount = 0;
            for (int methodIndex = 0; methodIndex < methodCount; methodIndex++)
            {
                if (ruleCallCount >= methodClassMax)
                {
                    ruleCallCount = 0;
                    SplitCurrentClass();
                }
                ClearNameGenerator();
                // Ranges are half-open: with 250 rules and 100 per method, method 2 covers 200 up
                // to 250 and is named CallRules_200_250.
                int ruleIndexBegin = methodIndex * ruleCountMax;
                int ruleIndexEnd = System.Math.Min(ruleCount, ruleIndexBegin + ruleCountMax);
                string methodName = "CallRules_" + ruleIndexBegin + "_" + ruleIndexEnd;
                SolbevanJITMethodFactory jitMethod = AddCallRulesMethod(definition, methodName);
                SolbevanJITLocalExpr[] jitMethodArgs = MakeParameterRefs(jitMethod);
                SolbevanJITThisExpr jitThisExpr = jitMethod.GetThisExpr();
                PushNativeObject(jitThisExpr);
                try
                {
                    System.Collections.ArrayList jitRuleCalls = new System.Collections.ArrayList();
                    AddRuleCallsTo(definition, ruleIndexBegin, ruleIndexEnd, jitMethodArgs, jitRuleCalls);
                    int jitRuleCallCount = jitRuleCalls.Count;
                    // Calls, not rules, count toward the per-class limit.
                    ruleCallCount += jitRuleCallCount;
                    if (jitRuleCallCount == 0)
                    {
                        SolbevanJITReturnStat jitReturn = jitFactory.MakeReturn(jitMethod);
                        jitMethod.SetBody(jitReturn);
                    }
                    else
                    {
                        SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
                        for (int i = 0; i < jitRuleCallCount; i++)
                        {
                            SolbevanJITExpr jitRuleCall = (SolbevanJITExpr)jitRuleCalls[i];
                            SolbevanJITStat jitRuleCallStat = jitFactory.MakeStat(jitRuleCall);
                            jitBlock.AddStatement(jitRuleCallStat);
                        }
                        jitMethod.SetBody(jitBlock);
                    }
                }
                finally
                {
                    PopNativeObject();
                }
                // Stored at its chunk index, so the dispatcher calls the chunks in rule order.
                jitMethods[methodIndex] = jitMethod;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddCallRulesParameters(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory jitMethod)
        {
            // One parameter per slot class, in definition order; names come from the name
            // generator, which the caller resets beforehand.
            int objectCount = definition.GetObjectClassCount();
            for (int index = 0; index < objectCount; index++)
            {
                IlrReflectClass objectClass = definition.GetObjectClassAt(index);
                SolbevanJITType objectType = MakeType(objectClass);
                string objectName = GetNextName();
                SolbevanJITLocal objectParam = jitFactory.MakeLocal(0, objectType, objectName);
                jitMethod.AddParameter(objectParam);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRuleCallsTo(IlrTupleMatcherDefinition definition, int beginIndex, int endIndex, SolbevanJITExpr[] jitArgs, System.Collections.ArrayList jitRuleCalls)
        {
            // Slot classes are read once and shared by every rule in the half-open range from
            // beginIndex to endIndex.
            IlrReflectClass[] slotClasses = definition.GetObjectClasses();
            for (int index = beginIndex; index < endIndex; index++)
            {
                RuleBase rule = GetRuleAt(index);
                IlrReflectClass[] ruleClasses = GetRuleClasses(rule);
                SolbevanJITMethodFactory jitRule = GetRuleMethod(rule);
                AddRuleCallsTo(slotClasses, ruleClasses, jitRule, jitArgs, jitRuleCalls);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRuleCallsTo(IlrReflectClass[] slotClasses, IlrReflectClass[] ruleClasses, SolbevanJITMethodFactory jitRule, SolbevanJITExpr[] jitArgs, System.Collections.ArrayList jitRuleCalls)
        {
            // Each entry maps rule parameters to slot positions: entry[i] is the index of the
            // CallRules argument passed as rule parameter i. Example: the entry {1, 0} passes the
            // second argument as the rule's first parameter and the first argument as its second.
            int[][] allCallIndexes = ruleCallStrategy.GetRuleCallIndexes(ruleClasses, slotClasses);
            int callCount = allCallIndexes.Length;
            for (int index = 0; index < callCount; index++)
            {
                int[] callIndexes = allCallIndexes[index];
                // A combination whose argument types are not static subtypes of the parameter
                // types is dropped without emitting a call.
                if (IsRuleCall(jitRule, jitArgs, callIndexes))
                {
                    SolbevanJITExpr jitRuleCall = MakeRuleCall(jitRule, jitArgs, callIndexes);
                    Collections.Add(jitRuleCalls, jitRuleCall);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsRuleCall(SolbevanJITMethodFactory jitRule, SolbevanJITExpr[] jitArgs, int[] callIndexes)
        {
            // Checks one parameter at a time against the slot argument chosen by callIndexes and
            // stops at the first mismatch; a rule method with no parameters always passes.
            int paramCount = jitRule.GetParameterCount();
            for (int index = 0; index < paramCount; index++)
            {
                int callIndex = callIndexes[index];
                SolbevanJITExpr jitArg = jitArgs[callIndex];
                SolbevanJITType jitArgType = jitArg.GetType();
                SolbevanJITType jitParamType = jitRule.GetParameterTypeAt(index);
                // The check uses static types only, meaning the declared slot types of the
                // CallRules parameters.
                if (!jitReflect.IsStaticSubTypeOf(jitArgType, jitParamType))
                {
                    return false;
                }
            }
            return true;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr MakeRuleCall(SolbevanJITMethodFactory jitRule, SolbevanJITExpr[] jitArgs, int[] callIndexes)
        {
            // The this expression comes from the stack pushed by the CallRules method being built,
            // so the call is made on that method's instance.
            SolbevanJITThisExpr jitThisExpr = GetTopNativeObject();
            SolbevanJITInvokeExpr jitInvokeExpr = jitFactory.MakeInvoke(jitThisExpr, jitRule);
            int paramCount = jitRule.GetParameterCount();
            for (
                int index = 0; index < paramCount; index++)
            {
                // Arguments are appended in rule-parameter order, each taken from the slot chosen
                // by callIndexes.
                int callIndex = callIndexes[index];
                SolbevanJITExpr jitArg
                = jitArgs[callIndex];
                jitInvokeExpr.AddArgument(jitArg);
            }
            return jitInvokeExpr;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddMatchObjectsMethod(IlrTupleMatcherDefinition definition)
        {
            SolbevanJITMethodFactory jitMethod
            = AddMethod();
            string methodName = "MatchObjects";
            // The modifier value is fixed, not taken from the definition.
            int modifiers = 32792;
            SolbevanJITClassFactory declaringClass = jitMethod.GetDeclaringClass();
            SolbevanJITType intType
            = jitReflect.GetIntType();
            SolbevanJITType objectType
            = jitReflect.GetObjectType();
            SolbevanJITType objectArrayType = objectType.GetArrayType();
            SolbevanJITLocal objectParam
            = jitFactory.MakeLocal(0, objectArrayType, "objects");
            SolbevanJITLocalExpr objectParamRef
            = jitFactory.MakeRef(objectParam);
            ClearNameGenerator();
            jitMethod.SetModifiers(modifiers);
            jitMethod.SetReturnType(intType);
            jitMethod.SetName(methodName);
            jitMethod.AddParameter(objectParam);
            SolbevanJITThisExpr jitThisExpr = jitMethod.GetThisExpr();
            // Builds the call CallRules((T0) objects[0], (T1) objects[1], ...), casting each array
            // element to its slot type; callers must pass the objects in slot order, with at least
            // one element per slot.
            SolbevanJITInvokeExpr jitInvokeExpr = jitFactory.MakeInvoke(jitThisExpr, jitCallRules);
            int objectCount = definition.GetObjectClassCount();
            for (int index = 0; index < objectCount; index++)
            {
                IlrReflectClass objectClass = definition.GetObjectClassAt(index);
                SolbevanJITType objectType2 = MakeType(objectClass);
                SolbevanJITIntExpr objectIndex = jitFactory.MakeInt(index);
                SolbevanJITIndexExpr objectArg = jitFactory.MakeIndex(objectParamRef, objectIndex);
                SolbevanJITCastExpr objectCast = jitFactory.MakeCast(objectArg, objectType2);
                jitInvokeExpr.AddArgument(objectCast);
            }
            SolbevanJITBlockStat jitBlock
            = jitFactory.MakeBlock();
            // this.firingCount is reset before matching and returned afterwards.
            SolbevanJITFieldExpr firingCountExpr = jitFactory.MakeField(jitThisExpr, jitFiringCount);
            SolbevanJITExprStat initFiringCount = jitFactory.MakeStat(jitFactory.MakeASSIGN(firingCountExpr, 0));
            SolbevanJITExprStat invokeCallRules = jitFactory.MakeStat(jitInvokeExpr);
            SolbevanJITType exceptionType = jitReflect.GetType(typeof(IlrFiringLimitReachedException));
            SolbevanJITLocal exceptionVar = jitFactory.MakeLocal(0, exceptionType, "exception");
            // The generated code wraps the CallRules call in try/catch/finally. An
            // IlrFiringLimitReachedException is caught with an empty handler, which ends matching
            // early while still returning the count reached. The finally clause sets the rule
            // instance to null whether matching ends normally, at the limit, or by another
            // exception.
            SolbevanJITTryStat jitTryStatement = jitFactory.MakeTry();
            SolbevanJITTryStat.Catch jitCatchClause = jitFactory.MakeCatch();
            SolbevanJITExpr resetRuleInstanceAssignmentExpr = jitFactory.MakeASSIGN(MakeRuleInstanceExpr(jitThisExpr), jitFactory.MakeNull());
            SolbevanJITStat resetRuleInstanceAssignmentStat = jitFactory.MakeStat(resetRuleInstanceAssignmentExpr);
            SolbevanJITReturnStat jitReturn = jitFactory.MakeReturn(firingCountExpr, jitMethod);
            jitCatchClause.SetException(exceptionVar);
            jitTryStatement.SetBody(invokeCallRules);
            jitTryStatement.AddCatch(jitCatchClause);
            jitTryStatement.SetFinally(resetRuleInstanceAssignmentStat);
            // Cache clearing is emitted only when the definition has the matching optimization
            // method, and it runs before the firing count is reset; each clearing method is looked
            // up by name on the class that declares MatchObjects.
            if (definition.HasValueOptimizationMethod())
            {
                string methodNameClearValueCache = "ClearValueCache";
                SolbevanJITMethod jitMethodClearValueCache = jitReflect.GetMethod(declaringClass, methodNameClearValueCache, new SolbevanJITType[0]);
                SolbevanJITExpr invokeClearValueCacheExpr = MakeClearValueCacheInvoke(jitThisExpr, jitMethodClearValueCache);
                SolbevanJITStat invokeClearValueCacheStat = jitFactory.MakeStat(invokeClearValueCacheExpr);
                jitBlock.AddStatement(invokeClearValueCacheStat);
            }
            if (definition.HasTestOptimizationMethod())
            {
                string methodNameClearTestCache = "ClearTestCache";
                SolbevanJITMethod jitMethodClearTestCache = jitReflect.GetMethod(declaringClass, methodNameClearTestCache, new SolbevanJITType[0]);
                SolbevanJITExpr invokeClearTestCacheExpr = MakeClearTestCacheInvoke(jitThisExpr, jitMethodClearTestCache);
                SolbevanJITStat invokeClearTestCacheStat = jitFactory.MakeStat(invokeClearTestCacheExpr);
                jitBlock.AddStatement(invokeClearTestCacheStat);
            }
            // Resulting body order: clear caches, set firingCount to 0, the try block, then return
            // firingCount.
            jitBlock.AddStatement(initFiringCount);
            jitBlock.AddStatement(jitTryStatement);
            jitBlock.AddStatement(jitReturn);
            jitMethod.SetBody(jitBlock);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override SolbevanJITExpr MakeExpr(IlrRtEventTimeValue value_ren)
        {
            // Event-time values cannot be translated in sequential mode; translation fails with an
            // IlrJitterException whose message is built from this key.
            string message = MakeError("messages.SequentialMode.10");
            throw new IlrJitterException(message);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override SolbevanJITExpr MakeExpr(IlrRtUnaryTemporalTest test)
        {
            // Unary temporal tests are rejected the same way.
            string message = MakeError("messages.SequentialMode.6");
            throw new IlrJitterException(message);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override SolbevanJITExpr MakeExpr(IlrRtBinaryTemporalTest test)
        {
            string text = test.TestName();
            // Only the test name chooses the message: "before" selects one key and every other
            // binary temporal test selects the other, and either way translation stops.
            string key = (text.Equals("before") ? "messages.SequentialMode.7" : "messages.SequentialMode.8");
            string message = MakeError(key);
            throw new IlrJitterException(message);
        }
    }
}
