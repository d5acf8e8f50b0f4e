/*
 * Generates, through a code-building API, a class derived from IlrAbstractDynamicTupleMatcher that
 * holds one generated method per rule of an IlrTupleMatcherDefinition and dispatches to those
 * methods by rule position. Translate runs a fixed sequence of steps. It creates the class and its
 * fields and looks up the AddRule, ActivateAllRules and UpdateFiringCount methods. It then
 * translates each rule and records it in three parallel tables, and emits the CallRules and
 * AddRules dispatchers and the constructors. Last, it appends AddRules and ActivateAllRules calls
 * to every constructor. When the rule count exceeds the per-method call limit, both dispatchers
 * are spread over auxiliary methods, and the class is split once a running per-class call count
 * reaches its limit. All per-translation state is dropped by a deep clear when Translate ends,
 * whether or not it succeeded.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
  
  /**
 * Translates rules to ruleset matchers.
 */
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class IlrDynamicTupleMatcherRulesetJitter : IlrTupleMatcherRuleJitter {
    /**
   * Jitter methods
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethod jitUpdateFiringCount;
    /// <summary>
    /// Handle for the AddRule method taking one string, found on the class being built;
    /// AddAddRulesTo emits one call to it per rule name.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethod jitAddRule;
    /// <summary>
    /// Handle for the parameterless ActivateAllRules method; every generated constructor calls it
    /// after AddRules.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethod jitActivateAllRules;
    /// <summary>
    /// Set by AddAddRulesMethods to the top-level AddRules method;
    /// AddAddAndActivateRulesToConstructors reads it, so AddRules must be built before the
    /// constructors are completed.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethod jitAddRules;
    /// <summary>
    /// Translated rules in definition order; a rule's position in this list is its case value in
    /// the CallRules switch and the range used in auxiliary method names.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private ArrayList rules;
    /// <summary>
    /// Maps each rule object to the classes gathered while translating it; AddCallRulesCases hands
    /// them to the call strategy.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private Hashtable rulesClasses;
    /// <summary>
    /// Maps each rule object to the method generated for it, which the switch cases invoke.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private Hashtable jitRules;
    /// <summary>
    /// Supplies, per rule, the rows of tuple positions that feed each call of the rule method.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrTupleRuleCallStrategy ruleCallStrategy;
    /**
   * Create a new instance
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrDynamicTupleMatcherRulesetJitter()
    {
      jitUpdateFiringCount = null;
      jitAddRule = null;
      jitActivateAllRules = null;
      jitAddRules = null;
      rules = null;
      rulesClasses = null;
      jitRules = null;
      ruleCallStrategy = null;
    }
    
    /**
   * Creates a new instance
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrDynamicTupleMatcherRulesetJitter(SolbevanJITReflect reflect)
        : base(reflect)
    {
      // Method handles stay null until Translate looks them up; the tables are allocated once here
      // and later emptied in place by a deep clear, so one instance can translate several
      // definitions in turn.
      jitUpdateFiringCount = null;
      jitAddRule = null;
      jitActivateAllRules = null;
      jitAddRules = null;
      rules = new ArrayList();
      rulesClasses = new Hashtable();
      jitRules = new Hashtable();
      ruleCallStrategy = new IlrTupleRuleCallStrategy();
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override void Clear(bool deep)
    {
      // Routes the base clear through ClearRulesetJitter so that a deep clear also resets this
      // class's rule tables and method handles.
      ClearRulesetJitter(deep);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void ClearRulesetJitter(bool deep)
    {
      // A shallow clear resets only the base jitter state; the rule tables and handles survive
      // until a deep clear, which Translate performs on exit.
      ClearRuleJitter(deep);
      if (deep)
      {
        ClearRuleMethods();
        jitAddRule = null;
        jitActivateAllRules = null;
        jitAddRules = null;
        jitUpdateFiringCount = null;
      }
    }
    /**
   * Adds a matcher factory to current tree.
   * @param definition the structure of the generated IlrDynamicTupleMatcher
   * @return a class factory usable to create a new instance
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition)
    {
      // The rules are read once and the same array is passed to the caching steps and to
      // TranslateRules, so all of them see identical rule order.
      RuleBase[] rules_0 = definition.GetRules();
      SolbevanJITClassFactory jitResult = null;
        try
        {
          // Order matters: the three method handles are looked up before TranslateRules, whose
          // rule bodies can receive UpdateFiringCount calls from TranslateMatched. Caching is
          // configured before the rules are translated, and cache method bodies are built after.
          // CallRules and AddRules read the tables that TranslateRules fills.
          SetCodeDensity(definition);
          SetInitialClass(definition);
          AddRuleInstanceField(definition);
          AddDebuggerField(definition);
          AddClassDriverField(definition);
          AddGlobalDriverField(definition);
          AddGetClassMethod(definition);
          AddContextField(definition);
          AddAddRuleMethod(definition);
          AddActivateAllRulesMethod(definition);
          AddUpdateFiringCountMethod(definition);
          AddGlobalVariables(definition);
          TranslateFunctions(definition);
          TranslateInitialActions(definition);
          TranslateFinalActions(definition);
          AddRuleSelectionMethod(definition);
          SetValueCaching(definition, rules_0);
          SetTestCaching(definition, rules_0);
          TranslateRules(definition, rules_0);
          MakeValueAndTestCacheMethodBodies(definition);
          AddCallRulesMethods(definition);
          AddClearValueCacheMethod(definition);
          AddClearTestCacheMethod(definition);
          AddAddRulesMethods(definition);
          // Constructors are created before the last step so it can append AddRules and
          // ActivateAllRules to each of them; by then AddAddRulesMethods has set jitAddRules.
          AddInitialDefaultConstructor(definition);
          AddInitialContextConstructor(definition);
          AddInitialContextClassDriverConstructor(definition);
          AddDerivedConstructors(definition);
          AddAddAndActivateRulesToConstructors(definition);
          // The class is taken before the finally block runs, because the deep clear resets the
          // jitter state it is read from.
          jitResult = GetCurrentClass();
        }
        finally
        {
          // Runs even when a step throws, so tables and handles from a failed translation never
          // reach the next one; the exception still propagates and nothing is returned.
          Clear(true);
        }
      return jitResult;
    }
    
    /**
   * Creates an class factory from a desc.
   * @param definition the structure of the generated IlrDynamicTupleMatcher
   * @param driver the driver which will receive the different classes and methods
   * @return a class factory usable to create a new instance
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition, IlrJitterClassDriver driver)
    {
      SolbevanJITClassFactory jitResult = null;
      // The driver is installed before translation and committed only after Translate returns
      // normally; if translation throws, Commit is skipped.
      SetClassDriver(driver);
      jitResult = Translate(definition);
      driver.Commit();
      return jitResult;
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void SetInitialClass(IlrTupleMatcherDefinition definition)
    {
      // Starts a fresh class factory with the definition's name and modifiers and
      // IlrAbstractDynamicTupleMatcher as base type, then registers it as the initial class that
      // the constructor steps later fetch through GetInitialClass.
      SolbevanJITClassFactory jitClass = new SolbevanJITClassFactory(jitReflect);
      int ruleMatcherModifiers = definition.GetClassModifiers();
      string className = definition.GetClassName();
      SolbevanJITType ruleMatcherClass = jitReflect.GetType(typeof(IlrAbstractDynamicTupleMatcher));
      jitClass.SetModifiers(ruleMatcherModifiers);
      jitClass.SetFullName(className);
      jitClass.SetSuperClass(ruleMatcherClass);
      SetInitialClass(jitClass);
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddAddRuleMethod(IlrTupleMatcherDefinition definition)
    {
      // Generates nothing: it looks up a method named AddRule with a single string parameter on
      // the class being built and keeps the handle for AddAddRulesTo.
      SolbevanJITClassFactory jitClass = GetCurrentClass();
      SolbevanJITType stringType = jitReflect.GetStringType();
      SolbevanJITMethod jitAddRule_0 = jitReflect.GetMethod(jitClass, "AddRule", new SolbevanJITType [] {stringType});
      jitAddRule = jitAddRule_0;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddActivateAllRulesMethod(IlrTupleMatcherDefinition definition)
    {
      // Looks up the parameterless ActivateAllRules method; the null parameter array selects the
      // no-argument form.
      SolbevanJITClassFactory jitClass = GetCurrentClass();
      SolbevanJITMethod jitActivateAllRules_0 = jitReflect.GetMethod(jitClass, "ActivateAllRules", (SolbevanJITType[]) null);
      jitActivateAllRules = jitActivateAllRules_0;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddUpdateFiringCountMethod(IlrTupleMatcherDefinition definition)
    {
      // Looks up the parameterless UpdateFiringCount method; TranslateMatched emits calls to it,
      // so this runs before rules are translated.
      SolbevanJITClassFactory jitClass = GetCurrentClass();
      SolbevanJITMethod jitUpdateFiringCount_0 = jitReflect.GetMethod(jitClass, "UpdateFiringCount", (SolbevanJITType[]) null);
      jitUpdateFiringCount = jitUpdateFiringCount_0;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialDefaultConstructor(IlrTupleMatcherDefinition definition)
    {
      // Adds a default constructor to the initial class, as the other constructor steps do,
      // passing the modifier value through unchanged.
      SolbevanJITClassFactory jitClass = GetInitialClass();
      jitClass.AddDefaultConstructor(4);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialContextConstructor(IlrTupleMatcherDefinition definition)
    {
      // Emits a constructor taking the context. Its body calls the base constructor with that same
      // argument and then stores the argument in the context field. The base constructor is looked
      // up by the parameter list holding only the context field's type.
      SolbevanJITClassFactory jitClass = GetInitialClass();
      SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
      int modifiers = definition.GetClassModifiers();
      SolbevanJITType contextType = jitContextField.GetType();
      SolbevanJITLocal local = jitFactory.MakeLocal(0, contextType, "context");
      SolbevanJITExpr jitContext = jitFactory.MakeRef(local);
      SolbevanJITType superClass = jitClass.GetSuperClass();
      SolbevanJITType[] parameters = new SolbevanJITType [] {contextType};
      SolbevanJITConstructor superConstructor = jitReflect.GetDeclaredConstructor(superClass, parameters);
      SolbevanJITExpr jitThis = jitConstructor.GetThisExpr();
      SolbevanJITExpr jitInvokeSuper = jitFactory.MakeConstruct(jitThis, superConstructor, new SolbevanJITExpr [] {jitContext});
      SolbevanJITStat jitInvokeSuperStat = jitFactory.MakeStat(jitInvokeSuper);
      SolbevanJITExpr jitField = jitFactory.MakeField(jitThis, jitContextField);
      SolbevanJITExpr jitAssign = jitFactory.MakeASSIGN(jitField, jitContext);
      SolbevanJITStat jitAssignStat = jitFactory.MakeStat(jitAssign);
      // The base call is added before the assignment, so the field is written only after base
      // construction has run.
      SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
      jitConstructor.SetModifiers(modifiers);
      jitConstructor.AddParameter(local);
      jitBlock.AddStatement(jitInvokeSuperStat);
      jitBlock.AddStatement(jitAssignStat);
      jitConstructor.SetBody(jitBlock);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialContextClassDriverConstructor(IlrTupleMatcherDefinition definition)
    {
      // Same shape as the context constructor, plus a driver parameter forwarded to a base
      // constructor taking context and driver; only the context is stored in the field.
      SolbevanJITClassFactory jitClass = GetInitialClass();
      SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
      int modifiers = definition.GetClassModifiers();
      SolbevanJITType contextType = jitContextField.GetType();
      SolbevanJITType driverType = jitReflect.GetType(typeof(IlrJitterClassDriver));
      SolbevanJITLocal local = jitFactory.MakeLocal(0, contextType, "context");
      SolbevanJITLocal local2 = jitFactory.MakeLocal(0, driverType, "driver");
      SolbevanJITExpr jitContext = jitFactory.MakeRef(local);
      SolbevanJITExpr jitDriver = jitFactory.MakeRef(local2);
      SolbevanJITType superClass = jitClass.GetSuperClass();
      SolbevanJITType[] parameters = new SolbevanJITType [] {contextType, driverType};
      SolbevanJITConstructor superConstructor = jitReflect.GetDeclaredConstructor(superClass, parameters);
      SolbevanJITExpr jitThis = jitConstructor.GetThisExpr();
      SolbevanJITExpr jitInvokeSuper = jitFactory.MakeConstruct(jitThis, superConstructor, new SolbevanJITExpr [] {jitContext, jitDriver});
      SolbevanJITStat jitInvokeSuperStat = jitFactory.MakeStat(jitInvokeSuper);
      SolbevanJITExpr jitField = jitFactory.MakeField(jitThis, jitContextField);
      SolbevanJITExpr jitAssign = jitFactory.MakeASSIGN(jitField, jitContext);
      SolbevanJITStat jitAssignStat = jitFactory.MakeStat(jitAssign);
      SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
      jitConstructor.SetModifiers(modifiers);
      jitConstructor.AddParameter(local);
      jitConstructor.AddParameter(local2);
      jitBlock.AddStatement(jitInvokeSuperStat);
      jitBlock.AddStatement(jitAssignStat);
      jitConstructor.SetBody(jitBlock);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddAddAndActivateRulesToConstructors(IlrTupleMatcherDefinition definition)
    {
      // Appends this.AddRules() and then this.ActivateAllRules() to the end of every constructor
      // of the current class. Rules are therefore registered before activation and after whatever
      // the body already does, such as the context assignment.
      SolbevanJITClassFactory jitClass = GetCurrentClass();
      int constructorCount = jitClass.GetConstructorCount();
      for (int i = 0; i < constructorCount; ++i)
      {
        SolbevanJITConstructorFactory jitConstructor = jitClass.GetConstructorAt(i);
        SolbevanJITExpr jitThis = jitConstructor.GetThisExpr();
        SolbevanJITExpr jitInvokeAddRules = jitFactory.MakeInvoke(jitThis, jitAddRules, new SolbevanJITExpr[0]);
        SolbevanJITStat jitInvokeAddRuleStat = jitFactory.MakeStat(jitInvokeAddRules);
        SolbevanJITExpr jitInvokeActivateRules = jitFactory.MakeInvoke(jitThis, jitActivateAllRules, new SolbevanJITExpr[0]);
        SolbevanJITStat jitInvokeActivateRuleStat = jitFactory.MakeStat(jitInvokeActivateRules);
        SolbevanJITStat body = jitConstructor.GetBody();
        // A block body is extended in place; any other statement is wrapped into a new block
        // together with the two calls, keeping the original statement first.
        if (body is SolbevanJITBlockStat)
        {
          SolbevanJITBlockStat jitBlockBody = (SolbevanJITBlockStat) body;
          jitBlockBody.AddStatement(jitInvokeAddRuleStat);
          jitBlockBody.AddStatement(jitInvokeActivateRuleStat);
        }
        else
        {
          SolbevanJITBlockStat jitBlockBody_0 = jitFactory.MakeBlock(new SolbevanJITStat[0]);
          jitBlockBody_0.AddStatement(body);
          jitBlockBody_0.AddStatement(jitInvokeAddRuleStat);
          jitBlockBody_0.AddStatement(jitInvokeActivateRuleStat);
          jitConstructor.SetBody(jitBlockBody_0);
        }
      }
    }
    /**
   * Adds an update firing count for the rule passed as a parameter
   * @param rule the rule to translate
   * @param jitRule the destination method
   * @return the resulting statement 
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITStat TranslateMatched(RuleBase rule, SolbevanJITMethodFactory jitRule)
    {
      // Builds the statement this.UpdateFiringCount() against the receiver of the rule method
      // jitRule; the handle must already be set, which Translate ensures before TranslateRules.
      SolbevanJITExpr jitThis = jitRule.GetThisExpr();
      SolbevanJITExpr jitInvokeUpdateFiringCount = jitFactory.MakeInvoke(jitThis, jitUpdateFiringCount, new SolbevanJITExpr[0]);
      SolbevanJITStat jitInvokeUpdateFiringCountStat = jitFactory.MakeStat(jitInvokeUpdateFiringCount);
      return jitInvokeUpdateFiringCountStat;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void ClearRuleMethods()
    {
      // Empties the three rule tables in place rather than reallocating them, so the instance
      // stays usable for the next translation.
      Collections.Clear(rules);
      rulesClasses.Clear();
      jitRules.Clear();
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddRuleMethod(RuleBase rule, IlrReflectClass[] ruleClasses, SolbevanJITMethodFactory jitRule)
    {
      // Appends to the ordered list and keys both maps by the rule object; if the same rule object
      // appears twice, the list holds it twice while each map keeps only the last entry.
      Collections.Add(rules, rule);
      Collections.Put(rulesClasses, rule, ruleClasses);
      Collections.Put(jitRules, rule, jitRule);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int GetRuleCount()
    {
      int ruleCount = rules.Count;
      return ruleCount;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private RuleBase GetRuleAt(int index)
    {
      // The cast holds because only AddRuleMethod fills this list, and it adds RuleBase objects.
      RuleBase rule = (RuleBase) rules[index];
      return rule;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrReflectClass[] GetRuleClasses(RuleBase rule)
    {
      // Returns null for a rule that was never recorded.
      IlrReflectClass[] ruleClasses = (IlrReflectClass[]) Collections.Get(rulesClasses, rule);
      return ruleClasses;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethodFactory GetRuleMethod(RuleBase rule)
    {
      SolbevanJITMethodFactory jitRule = (SolbevanJITMethodFactory) Collections.Get(jitRules, rule);
      return jitRule;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void TranslateRules(IlrTupleMatcherDefinition definition, RuleBase[] rules_0)
    {
      // Every rule method gets the same modifiers, taken from the definition.
      int ruleModifiers = definition.GetRuleModifiers();
      int ruleCount = rules_0.Length;
      for (int i = 0; i < ruleCount; ++i)
      {
        RuleBase rule = rules_0[i];
        // The base Translate fills this list with the classes gathered for the rule; it is copied
        // into a typed array because the call strategy takes an array.
        ArrayList classes = new ArrayList();
        SolbevanJITMethodFactory jitRule = Translate(rule, ruleModifiers, classes);
        int classCount = classes.Count;
        IlrReflectClass[] ruleClasses = new IlrReflectClass[classCount];
        for (int j = 0; j < classCount; ++j)
        {
          IlrReflectClass ruleClass = (IlrReflectClass) classes[j];
          ruleClasses[j] = ruleClass;
        }
        AddRuleMethod(rule, ruleClasses, jitRule);
      }
    }
    
    /**
   * Adds the selection method into the built class. Does nothing if the definition has no selector.
   * @param definition the definition of the built class
   */
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddRuleSelectionMethod(IlrTupleMatcherDefinition definition)
    {
      // With no selector, nothing is generated. Otherwise the selector's return type decides the
      // shape. An array return gives SelectRules with one parameter, named domain, of that same
      // array type. Any other return gives SelectRule with a RuleBase parameter. Both return the
      // selector's type and take their body from TranslateBody.
      IlrFunction selector = definition.GetRuleSelector();
      if (selector != null)
      {
        SolbevanJITMethodFactory jitMethod = AddMethod();
        IlrReflectClass ruleReturnClass = selector.GetReflectReturnType();
        SolbevanJITType jitReturnType = MakeType(ruleReturnClass);
        if (ruleReturnClass.IsArray())
        {
          SolbevanJITLocal jitDomainVar = jitFactory.MakeLocal(0, jitReturnType, "domain");
          jitMethod.SetModifiers(32792);
          jitMethod.SetReturnType(jitReturnType);
          jitMethod.SetName("SelectRules");
          jitMethod.AddParameter(jitDomainVar);
        }
        else
        {
          SolbevanJITType jitRuleReturnType = jitReflect.GetType(typeof(RuleBase));
          SolbevanJITLocal jitRuleReturnVar = jitFactory.MakeLocal(0, jitRuleReturnType, "ruleBase");
          jitMethod.SetModifiers(32792);
          jitMethod.SetReturnType(jitReturnType);
          jitMethod.SetName("SelectRule");
          jitMethod.AddParameter(jitRuleReturnVar);
        }
        TranslateBody(selector, jitMethod);
      }
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddCallRulesMethods(IlrTupleMatcherDefinition definition)
    {
      // CallRules(index, objects) runs the rule whose position equals index on the tuple held in
      // objects. When the rule count fits the per-method limit, one method holds the whole switch.
      // Otherwise auxiliary methods hold slices of it, chosen by a tree of index comparisons.
      int maxMethodRuleCalls = GetMethodCallsPerMethod();
      int ruleCount = GetRuleCount();
      SolbevanJITType jitVoidType = jitReflect.GetVoidType();
      SolbevanJITType jitIntType = jitReflect.GetIntType();
      SolbevanJITType jitObjectType = jitReflect.GetObjectType();
      SolbevanJITType jitObjectArrayType = jitObjectType.GetArrayType();
      SolbevanJITLocal jitIndexParam = jitFactory.MakeLocal(0, jitIntType, "index");
      SolbevanJITLocal jitObjectsParam = jitFactory.MakeLocal(0, jitObjectArrayType, "objects");
      SolbevanJITLocalExpr jitIndex = jitFactory.MakeRef(jitIndexParam);
      SolbevanJITLocalExpr jitObjectsRef = jitFactory.MakeRef(jitObjectsParam);
      // One-element array used as a mutable counter shared by the recursive helpers; it counts
      // emitted rule calls so the class can be split once the per-class limit is reached.
      int[] totalCount = new int[1];
      if (ruleCount <= maxMethodRuleCalls)
      {
        SolbevanJITMethodFactory jitMethod = AddMethod();
        jitMethod.SetModifiers(32788);
        jitMethod.SetReturnType(jitVoidType);
        jitMethod.SetName("CallRules");
        jitMethod.AddParameter(jitIndexParam);
        jitMethod.AddParameter(jitObjectsParam);
        // Restarts the local-name generator so this method's locals are named from the start of
        // the sequence.
        ClearNameGenerator();
        SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
        
        // Emits one typed local per input class, cast from the objects array; the switch cases
        // pass these locals to the rule methods.
        SolbevanJITExpr[] jitTuple = AddCallRulesLocals(definition, jitObjectsRef, jitBlock);
        SolbevanJITStat jitSwitchStat = MakeCallRulesMethodBody(definition, jitMethod, jitIndex, jitTuple, 0, ruleCount, totalCount);
        jitBlock.AddStatement(jitSwitchStat);
        jitMethod.SetBody(jitBlock);
      }
      else
      {
        // Collects every auxiliary invocation built by the recursion. These are created without
        // receiver or arguments, because the CallRules locals they need do not exist yet.
        ArrayList jitAuxInvokes = new ArrayList();
        // The class is split before the first auxiliary method is added, and
        // AddCallRulesAuxMethods splits it again each time the shared counter reaches the
        // per-class limit.
        SplitCurrentClass();
        SolbevanJITStat jitInvokeAuxStat = AddCallRulesAuxMethods(definition, jitIndex, 0, ruleCount, jitAuxInvokes, totalCount);
        SolbevanJITMethodFactory jitMethod_0 = AddMethod();
        jitMethod_0.SetModifiers(32788);
        jitMethod_0.SetReturnType(jitVoidType);
        jitMethod_0.SetName("CallRules");
        jitMethod_0.AddParameter(jitIndexParam);
        jitMethod_0.AddParameter(jitObjectsParam);
        ClearNameGenerator();
        SolbevanJITBlockStat jitBlock_0 = jitFactory.MakeBlock(new SolbevanJITStat[0]);
        // Locals are built only after all auxiliary methods exist; the comparison tree is then the
        // only other statement of CallRules.
        SolbevanJITExpr[] jitTuple_0 = AddCallRulesLocals(definition, jitObjectsRef, jitBlock_0);
        jitBlock_0.AddStatement(jitInvokeAuxStat);
        jitMethod_0.SetBody(jitBlock_0);
        // Patches each collected invocation with the receiver this, then the index parameter, then
        // the typed locals in input order, matching the parameter list that
        // AddCallRulesAuxParameters gave each auxiliary method.
        SolbevanJITExpr jitThis = jitMethod_0.GetThisExpr();
        int invokeCount = jitAuxInvokes.Count;
        int tupleCount = jitTuple_0.Length;
        for (int i = 0; i < invokeCount; ++i)
        {
          SolbevanJITInvokeExpr jitInvokeAux = (SolbevanJITInvokeExpr) jitAuxInvokes[i];
          jitInvokeAux.SetObject(jitThis);
          jitInvokeAux.AddArgument(jitIndex);
          for (int j = 0; j < tupleCount; ++j)
          {
            SolbevanJITExpr jitTupleElement = jitTuple_0[j];
            jitInvokeAux.AddArgument(jitTupleElement);
          }
        }
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITExpr[] AddCallRulesLocals(IlrTupleMatcherDefinition definition, SolbevanJITExpr jitTuple, SolbevanJITBlockStat jitBlock)
    {
      // For input i, emits a local of the i-th object class initialised with the cast of element i
      // of the tuple array; the returned references are in input order, and rule calls pick
      // arguments from them by position.
      int inputCount = definition.GetObjectClassCount();
      SolbevanJITExpr[] jitResult = new SolbevanJITExpr[inputCount];
      for (int i = 0; i < inputCount; ++i)
      {
        IlrReflectClass inputClass = definition.GetObjectClassAt(i);
        SolbevanJITType jitInputType = MakeType(inputClass);
        string name = GetNextName();
        SolbevanJITIntExpr jitIndex = jitFactory.MakeInt(i);
        SolbevanJITIndexExpr jitTupleElement = jitFactory.MakeIndex(jitTuple, jitIndex);
        SolbevanJITCastExpr jitCastTupleElement = jitFactory.MakeCast(jitTupleElement, jitInputType);
        SolbevanJITLocalStat jitLocalStat = jitFactory.MakeLocal(0, jitInputType, name, jitCastTupleElement);
        SolbevanJITLocalExpr jitInputVar = jitFactory.MakeRef(jitLocalStat);
        jitResult[i] = jitInputVar;
        jitBlock.AddStatement(jitLocalStat);
      }
      return jitResult;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITStat AddCallRulesAuxMethods(IlrTupleMatcherDefinition definition, SolbevanJITExpr jitIndex, int beginRuleIndex, int endRuleIndex, ArrayList jitAuxInvokes, int[] totalRuleCalls)
    {
      // Recursively halves the half-open range until a slice fits the per-method limit, then emits
      // one auxiliary method per slice. Each call returns either that method's invocation or an if
      // choosing between halves. With a limit of 100 and 250 rules, the tree yields
      // CallRules_0_62, CallRules_62_125, CallRules_125_187 and CallRules_187_250. These are
      // chosen by index < 125 and then index < 62 or index < 187.
      int ruleCount = endRuleIndex - beginRuleIndex;
      int maxMethodRuleCalls = GetMethodCallsPerMethod();
      if (ruleCount <= maxMethodRuleCalls)
      {
        int maxTotalRuleCalls = GetMethodCallsPerClass();
        // The check precedes adding the method, so the calls of the method that reaches the limit
        // stay in the current class and the next method starts the new one.
        if (totalRuleCalls[0] >= maxTotalRuleCalls)
        {
          totalRuleCalls[0] = 0;
          SplitCurrentClass();
        }
        SolbevanJITMethodFactory auxMethod = AddMethod();
        SolbevanJITType jitVoidType = jitReflect.GetVoidType();
        // The name encodes the half-open rule range: CallRules_0_62 covers positions 0 through 61.
        string methodName = "CallRules_" + beginRuleIndex + '_' + endRuleIndex;
        
        auxMethod.SetModifiers(20);
        auxMethod.SetReturnType(jitVoidType);
        auxMethod.SetName(methodName);
        ClearNameGenerator();
        
        // Parameter 0 is the index; parameters from 1 on carry the already unpacked tuple
        // elements, which MakeParameterRefs turns into the references the switch passes to rule
        // methods.
        AddCallRulesAuxParameters(definition, auxMethod);
        SolbevanJITLocal jitIndexParam = auxMethod.GetParameterAt(0);
        SolbevanJITLocalExpr jitIndex_0 = jitFactory.MakeRef(jitIndexParam);
        SolbevanJITLocalExpr[] jitTuple = MakeParameterRefs(auxMethod, 1);
        
        SolbevanJITStat jitSwitchStat = MakeCallRulesMethodBody(definition, auxMethod, jitIndex_0, jitTuple, beginRuleIndex, endRuleIndex, totalRuleCalls);
        auxMethod.SetBody(jitSwitchStat);
        // Created without receiver or arguments; AddCallRulesMethods fills both in once CallRules
        // and its locals exist.
        SolbevanJITInvokeExpr jitInvokeAux = jitFactory.MakeInvoke(auxMethod, new SolbevanJITExpr[0]);
        SolbevanJITExprStat jitInvokeAuxStat = jitFactory.MakeStat(jitInvokeAux);
        Collections.Add(jitAuxInvokes, jitInvokeAux);
        return jitInvokeAuxStat;
      }
      else
      {
        // The lower half gets half the rules rounded down: with begin 125 and count 125, the
        // middle is 125 + 62 = 187.
        int middleRuleIndex = beginRuleIndex + (ruleCount >> 1);
        SolbevanJITIntExpr jitMiddle = jitFactory.MakeInt(middleRuleIndex);
        // Indexes below the middle take the left branch. The left side is built first, so
        // auxiliary methods and the shared call counter follow rule order.
        SolbevanJITExpr jitCond = jitFactory.MakeLT(jitIndex, jitMiddle);
        SolbevanJITStat jitInvokeLeftAuxStat = AddCallRulesAuxMethods(definition, jitIndex, beginRuleIndex, middleRuleIndex, jitAuxInvokes, totalRuleCalls);
        SolbevanJITStat jitInvokeRightAuxStat = AddCallRulesAuxMethods(definition, jitIndex, middleRuleIndex, endRuleIndex, jitAuxInvokes, totalRuleCalls);
        SolbevanJITStat jitIfStat = jitFactory.MakeIf(jitCond, jitInvokeLeftAuxStat, jitInvokeRightAuxStat);
        return jitIfStat;
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddCallRulesAuxParameters(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory jitMethod)
    {
      SolbevanJITType jitInt = jitReflect.GetIntType();
      // Shapes each auxiliary method like an unpacked CallRules: an int index, then one parameter
      // per object class, named by the generator that the caller has just cleared.
      SolbevanJITLocal jitIndex = jitFactory.MakeLocal(0, jitInt, "index");
      int classCount = definition.GetObjectClassCount();
      jitMethod.AddParameter(jitIndex);
      for (int i = 0; i < classCount; ++i)
      {
        IlrReflectClass inputClass = definition.GetObjectClassAt(i);
        SolbevanJITType jitInputType = MakeType(inputClass);
        string name = GetNextName();
        SolbevanJITLocal jitInputVar = jitFactory.MakeLocal(0, jitInputType, name);
        jitMethod.AddParameter(jitInputVar);
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITLocalExpr[] MakeParameterRefs(SolbevanJITMethodFactory jitMethod, int fromIndex)
    {
      // Returns references to the parameters from fromIndex on: with fromIndex 1 and parameters
      // (index, a, b), it yields references to a and b.
      int paramCount = jitMethod.GetParameterCount();
      int refCount = paramCount - fromIndex;
      SolbevanJITLocalExpr[] jitRefs = new SolbevanJITLocalExpr[refCount];
      for (int i = 0; i < refCount; ++i)
      {
        SolbevanJITLocal jitParam = jitMethod.GetParameterAt(fromIndex + i);
        SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitParam);
        jitRefs[i] = jitRef;
      }
      return jitRefs;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITStat MakeCallRulesMethodBody(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory jitMethod, SolbevanJITExpr jitIndex, SolbevanJITExpr[] jitTuple, int beginRuleIndex, int endRuleIndex, int[] totalRuleCalls)
    {
      // Pushes this method's this so that MakeRuleCall, through GetTopNativeObject, calls rule
      // methods on it; the pop in finally keeps the stack balanced if building the cases throws.
      SolbevanJITThisExpr jitSelf = jitMethod.GetThisExpr();
      PushNativeObject(jitSelf);
      try
      {
        // Switch on the index value; an index that matches no case runs no rule.
        SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
        jitSwitch.SetValue(jitIndex);
        AddCallRulesCases(definition, jitTuple, beginRuleIndex, endRuleIndex, jitSwitch, totalRuleCalls);
        return jitSwitch;
      }
      finally
      {
        PopNativeObject();
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddCallRulesCases(IlrTupleMatcherDefinition definition, SolbevanJITExpr[] jitTuple, int beginRuleIndex, int endRuleIndex, SolbevanJITSwitchStat jitSwitch, int[] totalRuleCalls)
    {
      // For each position i in the range, adds case i holding one call per usable row from the
      // call strategy, followed by a break.
      IlrReflectClass[] inputClasses = definition.GetObjectClasses();
      for (int i = beginRuleIndex; i < endRuleIndex; ++i)
      {
        RuleBase rule = GetRuleAt(i);
        IlrReflectClass[] ruleClasses = GetRuleClasses(rule);
        SolbevanJITMethodFactory jitRule = GetRuleMethod(rule);
        SolbevanJITExpr jitRuleIndex = jitFactory.MakeInt(i);
        SolbevanJITBlockStat jitCaseBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
        SolbevanJITBreakStat jitBreak = jitFactory.MakeBreak(jitSwitch);
        SolbevanJITSwitchStat.Case jitCase = jitFactory.MakeCase(jitRuleIndex, jitCaseBlock);
        // Each row maps the rule method's parameters to tuple positions, so a case may call its
        // rule several times or not at all if no row passes IsRuleCall.
        int[][] ruleCallsList = ruleCallStrategy.GetRuleCallIndexes(ruleClasses, inputClasses);
        int ruleClassCount = ruleCallsList.Length;
        for (int j = 0; j < ruleClassCount; ++j)
        {
          int[] ruleCallIndexes = ruleCallsList[j];
          if (IsRuleCall(jitRule, jitTuple, ruleCallIndexes))
          {
            SolbevanJITExpr jitRuleCall = MakeRuleCall(jitRule, jitTuple, ruleCallIndexes);
            SolbevanJITStat jitRuleCallStat = jitFactory.MakeStat(jitRuleCall);
            jitCaseBlock.AddStatement(jitRuleCallStat);
            // Only emitted calls are counted; this count drives the per-class split in
            // AddCallRulesAuxMethods.
            totalRuleCalls[0]++;
          }
        }
        jitCaseBlock.AddStatement(jitBreak);
        jitSwitch.AddCase(jitCase);
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private bool IsRuleCall(SolbevanJITMethodFactory jitRule, SolbevanJITExpr[] jitTuple, int[] callIndexes)
    {
      // A row is usable only if every rule parameter receives a tuple element whose static type is
      // a subtype of the parameter type; the first mismatch rejects the row. The row needs at
      // least as many entries as the rule has parameters.
      int inputCount = jitRule.GetParameterCount();
      for (int i = 0; i < inputCount; ++i)
      {
        int inputIndex = callIndexes[i];
        SolbevanJITExpr jitInput = jitTuple[inputIndex];
        SolbevanJITType jitInputType = jitInput.GetType();
        SolbevanJITType jitParamType = jitRule.GetParameterTypeAt(i);
        if (!jitReflect.IsStaticSubTypeOf(jitInputType, jitParamType))
        {
          return false;
        }
      }
      return true;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITExpr MakeRuleCall(SolbevanJITMethodFactory jitRule, SolbevanJITExpr[] jitTuple, int[] callIndexes)
    {
      // The receiver is the this-expression that the enclosing builder pushed. For example, row
      // {2, 0} on a two-parameter rule gives a call of the rule method with tuple element 2 and
      // then tuple element 0.
      SolbevanJITThisExpr jitThis = GetTopNativeObject();
      SolbevanJITInvokeExpr jitInvoke = jitFactory.MakeInvoke(jitThis, jitRule, new SolbevanJITExpr[0]);
      int paramCount = jitRule.GetParameterCount();
      for (int i = 0; i < paramCount; ++i)
      {
        int index = callIndexes[i];
        SolbevanJITExpr jitResult = jitTuple[index];
        jitInvoke.AddArgument(jitResult);
      }
      return jitInvoke;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddAddRulesMethods(IlrTupleMatcherDefinition definition)
    {
      // removes is the number of chunks of at most the per-method limit, rounded up. 250 rules
      // with a limit of 100 give (250 + 99) / 100 = 3, and 0 rules give 0. Zero or one chunk
      // produces a single AddRules method; more produce an AddRules that calls one auxiliary
      // method per chunk.
      int maxMethodRuleCalls = GetMethodCallsPerMethod();
      int ruleCount = GetRuleCount();
      int removes = (ruleCount + maxMethodRuleCalls - 1) / maxMethodRuleCalls;
      if (removes <= 1)
      {
        ClearNameGenerator();
        string name = "AddRules";
        SolbevanJITMethodFactory jitMethod = AddAddRulesMethod(definition, name);
        SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
        PushNativeObject(jitThis);
        try
        {
          ArrayList jitInvokes = new ArrayList();
          AddAddRulesTo(0, ruleCount, jitInvokes);
          int invokeCount = jitInvokes.Count;
          // With no rules, the body is just a return statement.
          if (invokeCount == 0)
          {
            SolbevanJITReturnStat jitReturn = jitFactory.MakeReturn(jitMethod);
            jitMethod.SetBody(jitReturn);
          }
          else
          {
            SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
            for (int j = 0; j < invokeCount; ++j)
            {
              SolbevanJITExpr jitInvoke = (SolbevanJITExpr) jitInvokes[j];
              SolbevanJITStat jitInvokeStat = jitFactory.MakeStat(jitInvoke);
              jitBlock.AddStatement(jitInvokeStat);
            }
            jitMethod.SetBody(jitBlock);
          }
        }
        finally
        {
          PopNativeObject();
        }
        // Kept for AddAddAndActivateRulesToConstructors, which appends a call to it in every
        // constructor.
        jitAddRules = jitMethod;
      }
      else
      {
        // The auxiliary methods are built first so that AddRules can call them in chunk order.
        SplitCurrentClass();
        SolbevanJITMethodFactory[] jitAuxMethods = new SolbevanJITMethodFactory[removes];
        AddAddRulesAuxMethods(definition, jitAuxMethods);
        ClearNameGenerator();
        string name_0 = "AddRules";
        SolbevanJITMethodFactory jitMethod_0 = AddAddRulesMethod(definition, name_0);
        SolbevanJITThisExpr jitThis_0 = jitMethod_0.GetThisExpr();
        PushNativeObject(jitThis_0);
        try
        {
          SolbevanJITBlockStat jitBlock_0 = jitFactory.MakeBlock(new SolbevanJITStat[0]);
          for (int i = 0; i < removes; ++i)
          {
            SolbevanJITMethodFactory jitAuxMethod = jitAuxMethods[i];
            SolbevanJITInvokeExpr jitInvokeAux = jitFactory.MakeInvoke(jitThis_0, jitAuxMethod, new SolbevanJITExpr[0]);
            SolbevanJITExprStat jitInvokeAuxStat = jitFactory.MakeStat(jitInvokeAux);
            jitBlock_0.AddStatement(jitInvokeAuxStat);
          }
          jitMethod_0.SetBody(jitBlock_0);
        }
        finally
        {
          PopNativeObject();
        }
        
        jitAddRules = jitMethod_0;
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethodFactory AddAddRulesMethod(IlrTupleMatcherDefinition definition, string name)
    {
    	// Shared shape of AddRules and its auxiliary methods: void return, no parameters and the
    	// same modifier value.
    	SolbevanJITMethodFactory jitMethod = AddMethod();
      SolbevanJITType jitVoidType = jitReflect.GetVoidType();
      jitMethod.SetModifiers(20);
      jitMethod.SetReturnType(jitVoidType);
      jitMethod.SetName(name);
      return jitMethod;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddAddRulesAuxMethods(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory[] jitMethods)
    {
      // Chunk i covers the rules from i times the per-method limit up to the next multiple or the
      // rule count. With a limit of 100 and 250 rules this gives AddRules_0_100, AddRules_100_200
      // and AddRules_200_250. Before each method, the running call count is compared with the
      // per-class limit; reaching it splits the class and restarts the count.
      int maxMethodRuleCalls = GetMethodCallsPerClass();
      int maxTotalRuleCalls = GetMethodCallsPerMethod();
      int methodCount = jitMethods.Length;
      int ruleCount = GetRuleCount();
      int totalRuleCalls = 0;
      for (int i = 0; i < methodCount; ++i)
      {
        if (totalRuleCalls >= maxMethodRuleCalls)
        {
          totalRuleCalls = 0;
          SplitCurrentClass();
        }
        ClearNameGenerator();
        int beginIndex = i * maxTotalRuleCalls;
        int endIndex = Math.Min(ruleCount, beginIndex + maxTotalRuleCalls);
        string jitMethodName = "AddRules_" + beginIndex + '_' + endIndex;
        SolbevanJITMethodFactory jitMethod = AddAddRulesMethod(definition, jitMethodName);
        SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
        PushNativeObject(jitThis);
        try
        {
          ArrayList jitInvokes = new ArrayList();
          AddAddRulesTo(beginIndex, endIndex, jitInvokes);
          int invokeCount = jitInvokes.Count;
          // Each emitted AddRule call counts once toward the per-class total.
          totalRuleCalls += invokeCount;
          if (invokeCount == 0)
          {
            SolbevanJITReturnStat jitReturn = jitFactory.MakeReturn(jitMethod);
            jitMethod.SetBody(jitReturn);
          }
          else
          {
            SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
            for (int j = 0; j < invokeCount; ++j)
            {
              SolbevanJITExpr jitInvoke = (SolbevanJITExpr) jitInvokes[j];
              SolbevanJITStat jitInvokeStat = jitFactory.MakeStat(jitInvoke);
              jitBlock.AddStatement(jitInvokeStat);
            }
            jitMethod.SetBody(jitBlock);
          }
        }
        finally
        {
          PopNativeObject();
        }
        jitMethods[i] = jitMethod;
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddAddRulesTo(int beginIndex, int endIndex, ArrayList jitRuleAdds)
    {
      // Emits this.AddRule(name) for each rule in the half-open range, in rule order, on the
      // receiver the caller pushed; the invocations are collected as expressions, and the caller
      // wraps them as statements.
      SolbevanJITExpr jitThis = GetTopNativeObject();
      for (int r = beginIndex; r < endIndex; ++r)
      {
        RuleBase rule = GetRuleAt(r);
        string ruleName = rule.GetName();
        SolbevanJITExpr jitRuleName = jitFactory.MakeString(ruleName);
        SolbevanJITExpr jitAdd = jitFactory.MakeInvoke(jitThis, jitAddRule, new SolbevanJITExpr[] {jitRuleName});
        Collections.Add(jitRuleAdds, jitAdd);
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(IlrRtEventTimeValue value_ren)
    {
      // Event time values are not supported here; translation stops with an IlrJitterException
      // carrying the resolved message, which also aborts Translate and triggers its deep clear.
      string message = MakeError("messages.SequentialMode.10");
      throw new IlrJitterException(message);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(IlrRtUnaryTemporalTest test)
    {
      // Unary temporal tests are rejected the same way, with their own message key.
      string message = MakeError("messages.SequentialMode.6");
      throw new IlrJitterException(message);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(IlrRtBinaryTemporalTest test)
    {
      // Binary temporal tests are rejected too; the message key depends only on whether the test
      // is named before, and any other name uses the second key.
      string testName = test.TestName();
      string message = MakeError(testName.Equals("before") ? "messages.SequentialMode.7" : "messages.SequentialMode.8");
      throw new IlrJitterException(message);
    }
  }
}
