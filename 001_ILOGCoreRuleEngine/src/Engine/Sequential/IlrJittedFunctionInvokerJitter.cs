/*
 * Builds, through the Solbevan JIT factories, a class derived from
 * IlrAbstractJittedFunctionInvoker whose generated methods call a definition's translated
 * functions by index. Translate runs a fixed sequence of build steps on jitter state inherited
 * from IlrActionRunnerJitter, returns the finished class and then clears that state. For each
 * arity group (0, 1, 2, and an N form covering every function) it emits an entry method that
 * switches on the function index and unboxes object arguments into each function's typed
 * parameters. When a group is larger than the per-method call limit, it splits into a tree of
 * helper methods. It also overrides expression translation: instance values become GetRuleInstance
 * calls, property access on RuleBase becomes GetPropertyValue, and temporal, event-time and scope
 * expressions throw IlrJitterException.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

using System;
using System.Collections;

using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
using SolbevanJITType = ILOG.CoreRuleEngine.Jit.SolbevanJITType;
using SolbevanJITLocal = ILOG.CoreRuleEngine.Jit.SolbevanJITLocal;
using SolbevanJITMethod = ILOG.CoreRuleEngine.Jit.SolbevanJITMethod;
using SolbevanJITConstructor = ILOG.CoreRuleEngine.Jit.SolbevanJITConstructor;
using SolbevanJITClassFactory = ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory;
using SolbevanJITMethodFactory = ILOG.CoreRuleEngine.Jit.SolbevanJITMethodFactory;
using SolbevanJITConstructorFactory = ILOG.CoreRuleEngine.Jit.SolbevanJITConstructorFactory;
using SolbevanJITExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr;
using SolbevanJITStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITStat;
using SolbevanJITSwitchStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITSwitchStat;
using SolbevanJITBlockStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBlockStat;
using SolbevanJITThisExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITThisExpr;
using SolbevanJITInvokeExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr;
using SolbevanJITReflect = ILOG.CoreRuleEngine.Jit.SolbevanJITReflect;

/// <summary>
/// Build state used below (current class, context field, native-object and scope stacks, name
/// generator) is not declared here and comes from the base jitter. Translate wipes it with
/// Clear(true) when it finishes, while jitGetInstanceMethod is set once per jitter in the public
/// constructor.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrJittedFunctionInvokerJitter : IlrActionRunnerJitter
{
    /// <summary>
    /// Handle to GetRuleInstance on IlrAbstractJittedFunctionInvoker, looked up with null argument
    /// types. MakeExpr for instance values emits calls to it, and Clear does not reset it, so it
    /// stays usable across successive Translate calls.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal SolbevanJITMethod jitGetInstanceMethod;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrJittedFunctionInvokerJitter()
    {
        jitGetInstanceMethod = null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrJittedFunctionInvokerJitter(SolbevanJITReflect reflect) : base(reflect)
    {
        string getInstanceName = "GetRuleInstance";
        // The method is resolved on the same type that SetInitialClass makes the superclass of the
        // generated class, so emitted calls on this bind to the inherited method.
        SolbevanJITType type = jitReflect.GetType(typeof(IlrAbstractJittedFunctionInvoker));
        jitGetInstanceMethod = jitReflect.GetMethod(type, getInstanceName, (SolbevanJITType[])null);
    }

    /// <summary>
    /// Adds no clearing of its own: the deep flag goes straight to the action-runner clear, and
    /// jitGetInstanceMethod is kept.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override void Clear(bool deep)
    {
        ClearJittedFunctionInvokerJitter(deep);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal void ClearJittedFunctionInvokerJitter(bool deep)
    {
        ClearActionRunnerJitter(deep);
    }

    /// <summary>
    /// Steps run in dependency order. SetInitialClass must come first because the constructor
    /// builders fetch the class with GetInitialClass. AddContextField must precede both context
    /// constructors, since they read the type of jitContextField. TranslateFunctions must precede
    /// AddInvokeFunctionMethods, because each switch case calls GetFunctionMethod for a function
    /// that is already translated.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SolbevanJITClassFactory Translate(IlrFunctionJitterDefinition definition)
    {
        SolbevanJITClassFactory result = null;
        try
        {
            SetCodeDensity(definition);
            SetInitialClass(definition);
            AddDebuggerField(definition);
            AddClassDriverField(definition);
            AddGlobalDriverField(definition);
            AddGetClassMethod(definition);
            AddContextField(definition);
            AddGlobalVariables(definition);
            TranslateFunctions(definition);
            AddInvokeFunctionMethods(definition);
            AddInitialDefaultConstructor(definition);
            AddInitialContextConstructor(definition);
            AddInitialContextClassDriverConstructor(definition);
            AddDerivedConstructors(definition);
            // The class is read before the finally block clears state. If any step throws, result
            // is never assigned and the exception propagates after the clear, so no partly built
            // class is returned.
            result = GetCurrentClass();
        }
        finally
        {
            // Deep clear runs on success and on failure alike, so state from this definition is
            // reset before the jitter handles another one.
            Clear(true);
        }
        return result;
    }

    /// <summary>
    /// Installs the driver before building and commits it only if Translate returns normally; when
    /// a build step throws, Commit is skipped. By the time Commit runs, Translate's own Clear(true)
    /// has already executed.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SolbevanJITClassFactory Translate(IlrFunctionJitterDefinition definition, IlrJitterClassDriver driver)
    {
        SolbevanJITClassFactory result = null;
        SetClassDriver(driver);
        result = Translate(definition);
        driver.Commit();
        return result;
    }

    /// <summary>
    /// Creates the class factory with the definition's modifiers and full name and makes
    /// IlrAbstractJittedFunctionInvoker its superclass. The later steps add fields, methods and
    /// constructors to this class.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void SetInitialClass(IlrFunctionJitterDefinition definition)
    {
        SolbevanJITClassFactory jitClass = new SolbevanJITClassFactory(jitReflect);
        int classModifiers = definition.GetClassModifiers();
        string className = definition.GetClassName();
        SolbevanJITType jitSuperClass = jitReflect.GetType(typeof(IlrAbstractJittedFunctionInvoker));
        jitClass.SetModifiers(classModifiers);
        jitClass.SetFullName(className);
        jitClass.SetSuperClass(jitSuperClass);
        SetInitialClass(jitClass);
    }

    /// <summary>
    /// Adds the parameterless constructor through the class factory, passing the modifier value 4
    /// unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialDefaultConstructor(IlrFunctionJitterDefinition definition)
    {
        SolbevanJITClassFactory jitClass = GetInitialClass();
        jitClass.AddDefaultConstructor(4);
    }

    /// <summary>
    /// Emits the equivalent of ctor(context) : base(context) { this.contextField = context; }. The
    /// base constructor is found on the superclass by its exact parameter list, the context field's
    /// type, and the new constructor reuses the class modifiers from the definition.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialContextConstructor(IlrFunctionJitterDefinition definition)
    {
        SolbevanJITClassFactory jitClass = GetInitialClass();
        SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
        int constructorModifiers = definition.GetClassModifiers();
        SolbevanJITType jitContextClass = jitContextField.GetType();
        SolbevanJITLocal contextArgumentLocal = jitFactory.MakeLocal(0, jitContextClass, "context");
        // One reference expression serves both as the base-call argument and as the source of the
        // field assignment.
        SolbevanJITExpr contextArgumentReference = jitFactory.MakeRef(contextArgumentLocal);
        SolbevanJITType jitRuleInstanceClass = jitClass.GetSuperClass();
        SolbevanJITType[] constructorArgs = { jitContextClass };
        SolbevanJITConstructor superConstructor = jitReflect.GetDeclaredConstructor(jitRuleInstanceClass, constructorArgs);
        SolbevanJITExpr thisExpr = jitConstructor.GetThisExpr();
        SolbevanJITExpr constructor = jitFactory.MakeConstruct(thisExpr, superConstructor, contextArgumentReference);
        SolbevanJITStat constructorStat = jitFactory.MakeStat(constructor);
        SolbevanJITExpr lhs = jitFactory.MakeField(thisExpr, jitContextField);
        SolbevanJITExpr rhs = contextArgumentReference;
        SolbevanJITExpr assign = jitFactory.MakeASSIGN(lhs, rhs);
        SolbevanJITStat assignStat = jitFactory.MakeStat(assign);
        SolbevanJITBlockStat bodyBlock = jitFactory.MakeBlock();
        jitConstructor.SetModifiers(constructorModifiers);
        jitConstructor.AddParameter(contextArgumentLocal);
        // The base call is added before the field assignment, so the superclass is constructed
        // before the derived field is written.
        bodyBlock.AddStatement(constructorStat);
        bodyBlock.AddStatement(assignStat);
        jitConstructor.SetBody(bodyBlock);
    }

    /// <summary>
    /// Same shape as the context constructor, with a second IlrJitterClassDriver parameter. Both
    /// arguments go to the base constructor, but only context is stored in the derived field.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInitialContextClassDriverConstructor(IlrFunctionJitterDefinition definition)
    {
        SolbevanJITClassFactory jitClass = GetInitialClass();
        SolbevanJITConstructorFactory jitConstructor = jitClass.AddConstructor();
        int constructorModifiers = definition.GetClassModifiers();
        SolbevanJITType jitContextClass = jitContextField.GetType();
        SolbevanJITType jitClassDriverClass = jitReflect.GetType(typeof(IlrJitterClassDriver));
        SolbevanJITLocal contextArgumentLocal = jitFactory.MakeLocal(0, jitContextClass, "context");
        SolbevanJITLocal driverArgumentLocal = jitFactory.MakeLocal(0, jitClassDriverClass, "driver");
        SolbevanJITExpr contextArgumentReference = jitFactory.MakeRef(contextArgumentLocal);
        SolbevanJITExpr driverArgumentReference = jitFactory.MakeRef(driverArgumentLocal);
        SolbevanJITType jitRuleInstanceClass = jitClass.GetSuperClass();
        SolbevanJITType[] constructorArgs = { jitContextClass, jitClassDriverClass };
        SolbevanJITConstructor superConstructor = jitReflect.GetDeclaredConstructor(jitRuleInstanceClass, constructorArgs);
        SolbevanJITExpr thisExpr = jitConstructor.GetThisExpr();
        SolbevanJITExpr constructor = jitFactory.MakeConstruct(thisExpr, superConstructor, contextArgumentReference, driverArgumentReference);
        SolbevanJITStat constructorStat = jitFactory.MakeStat(constructor);
        SolbevanJITExpr lhs = jitFactory.MakeField(thisExpr, jitContextField);
        SolbevanJITExpr rhs = contextArgumentReference;
        SolbevanJITExpr assign = jitFactory.MakeASSIGN(lhs, rhs);
        SolbevanJITStat assignStat = jitFactory.MakeStat(assign);
        SolbevanJITBlockStat bodyBlock = jitFactory.MakeBlock();
        jitConstructor.SetModifiers(constructorModifiers);
        // Parameters are added in the same order as constructorArgs, context then driver, so the
        // emitted signature matches the base constructor it calls.
        jitConstructor.AddParameter(contextArgumentLocal);
        jitConstructor.AddParameter(driverArgumentLocal);
        bodyBlock.AddStatement(constructorStat);
        bodyBlock.AddStatement(assignStat);
        jitConstructor.SetBody(bodyBlock);
    }

    /// <summary>
    /// Groups the definition's functions by argument count, keeping definition order. Each function
    /// goes into at most one of the 0, 1 and 2 lists and always into functionsN. A two-argument
    /// function is therefore reachable through both InvokeFunction2 and InvokeFunctionN, and
    /// functions with three or more arguments only through InvokeFunctionN. Example: arities [0, 2,
    /// 3] give functions0 = [f0], functions1 = [], functions2 = [f1] and functionsN = [f0, f1, f2].
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInvokeFunctionMethods(IlrFunctionJitterDefinition definition)
    {
        int count = definition.GetFunctionCount();
        ArrayList functions0 = new ArrayList();
        ArrayList functions1 = new ArrayList();
        ArrayList functions2 = new ArrayList();
        ArrayList functionsN = new ArrayList();
        for (int index = 0; index < count; index++)
        {
            IlrFunction function = definition.GetFunctionAt(index);
            int arity = function.GetArgumentCount();
            switch (arity)
            {
                case 0:
                    functions0.Add(function);
                    break;
                case 1:
                    functions1.Add(function);
                    break;
                case 2:
                    functions2.Add(function);
                    break;
                default:
                    break;
            }
            functionsN.Add(function);
        }
        // All four entry methods are emitted even when a list is empty. An empty list yields a
        // method whose switch holds only the default, which returns null.
        AddInvokeFunction0Method(definition, functions0);
        AddInvokeFunction1Method(definition, functions1);
        AddInvokeFunction2Method(definition, functions2);
        AddInvokeFunctionNMethod(definition, functionsN);
    }

    /// <summary>
    /// Each wrapper covers its whole list, [0, Count), and passes the arity that selects both the
    /// entry name and the parameter shape. The N form uses Int32.MaxValue as its arity marker.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInvokeFunction0Method(IlrFunctionJitterDefinition definition, ArrayList functions)
    {
        AddInvokeFunctionMethod(definition, functions, 0, functions.Count, 0);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInvokeFunction1Method(IlrFunctionJitterDefinition definition, ArrayList functions)
    {
        AddInvokeFunctionMethod(definition, functions, 0, functions.Count, 1);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInvokeFunction2Method(IlrFunctionJitterDefinition definition, ArrayList functions)
    {
        AddInvokeFunctionMethod(definition, functions, 0, functions.Count, 2);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private void AddInvokeFunctionNMethod(IlrFunctionJitterDefinition definition, ArrayList functions)
    {
        AddInvokeFunctionMethod(definition, functions, 0, functions.Count, Int32.MaxValue);
    }

    /// <summary>
    /// Builds the method covering functions[beginIndex, endIndex) and returns its factory so a
    /// parent dispatcher can call it. If the range fits within GetMethodCallsPerMethod, it emits
    /// one switch over the index argument. Otherwise it halves the range recursively and emits a
    /// dispatcher that forwards to the two halves, so no generated method holds more cases than the
    /// limit.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITMethodFactory AddInvokeFunctionMethod(IlrFunctionJitterDefinition definition, ArrayList functions,
                                                        int beginIndex, int endIndex, int invokerArity)
    {
        int functionCount = endIndex - beginIndex;
        int maxFunctionCount = GetMethodCallsPerMethod();
        string methodPrefix = MakeInvokeFunctionMethodPrefix(invokerArity);
        SolbevanJITType resultType = jitReflect.GetObjectType();
        int modifiers = 0;
        string methodName = null;
        // Only the call that spans the whole list gets the plain prefix as its name and the 32792
        // modifiers. Sub-range helpers get modifier 20 and a name with the range appended.
        if (functionCount == functions.Count)
        {
            modifiers = 32792;
            methodName = methodPrefix;
        }
        else
        {
            modifiers = 20;
            // The concatenation appends the numbers and the underscore directly: prefix
            // InvokeFunction1 with range [0, 6) gives InvokeFunction10_6.
            methodName = methodPrefix + beginIndex + '_' + endIndex;
        }
        // Example with a per-method limit of 10 and 25 functions: 25 splits into [0,12) and
        // [12,25). Then 12 splits into [0,6) and [6,12), and 13 splits into [12,18) and [18,25),
        // so each of the four leaf methods holds at most 7 cases.
        if (functionCount <= maxFunctionCount)
        {
            SolbevanJITMethodFactory jitMethod = AddMethod();
            SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
            jitMethod.SetModifiers(modifiers);
            jitMethod.SetReturnType(resultType);
            jitMethod.SetName(methodName);
            SolbevanJITExpr[] args = AddInvokeFunctionParameters(jitMethod, invokerArity);
            SolbevanJITExpr indexParam = args[0];
            SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
            jitMethod.SetBody(jitSwitch);
            jitSwitch.SetValue(indexParam);
            SetErrorLocation(methodName);
            // Native object, scope and name generator are prepared for this method because the
            // case expressions are built in its context. MakeExpr for instance values reads
            // GetTopNativeObject, so it picks up this method's this. The finally block pops in
            // reverse order, so the stacks stay balanced even if building a case throws.
            PushNativeObject(jitThis);
            PushScope();
            ClearNameGenerator();
            try
            {
                for (int i = beginIndex; i < endIndex; i++)
                {
                    IlrFunction function = (IlrFunction)functions[i];
                    // Case labels are the function's definition index, not its position in the
                    // list, so a given index selects the same function in every arity's method.
                    int index = definition.GetFunctionIndex(function);
                    SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
                    SolbevanJITExpr invokeFunction = MakeInvokeFunction(jitThis, function, args, invokerArity);
                    SolbevanJITType invokeFunctionType = invokeFunction.GetType();
                    int invokeFunctionTypeKind = invokeFunctionType.GetKind();
                    // When the call's type kind is 8, the call becomes a statement followed by
                    // return null. Any other kind is boxed so that the object-returning method can
                    // return it.
                    if (invokeFunctionTypeKind == 8)
                    {
                        SolbevanJITStat invokeFunctionStat = jitFactory.MakeStat(invokeFunction);
                        SolbevanJITStat returnStat = jitFactory.MakeReturnNull(jitMethod);
                        SolbevanJITBlockStat bodyBlock = jitFactory.MakeBlock(invokeFunctionStat, returnStat);
                        SolbevanJITSwitchStat.Case jitCase = jitFactory.MakeCase(jitIndex, bodyBlock);
                        jitSwitch.AddCase(jitCase);
                    }
                    else
                    {
                        SolbevanJITExpr boxInvokeFunction = MakeBox(invokeFunction);
                        SolbevanJITStat invokeFunctionReturnStat = jitFactory.MakeReturn(boxInvokeFunction, jitMethod);
                        SolbevanJITSwitchStat.Case jitCase = jitFactory.MakeCase(jitIndex, invokeFunctionReturnStat);
                        jitSwitch.AddCase(jitCase);
                    }
                }
                // Any index without a case in this range, including the index of a function from
                // another arity group, falls to the default and returns null.
                SolbevanJITStat returnNullStat = jitFactory.MakeReturnNull(jitMethod);
                jitSwitch.SetDefault(returnNullStat);
            }
            finally
            {
                PopScope();
                PopNativeObject();
                SetErrorLocation(null);
            }
            return jitMethod;
        }
        else
        {
            // firstCount = functionCount >> 1, so an odd count gives the extra function to the
            // second half: 13 splits into 6 and 7. Both helpers are added to the class before the
            // dispatcher that calls them.
            int firstCount = functionCount >> 1;
            int secondBeginIndex = beginIndex + firstCount;
            SolbevanJITMethodFactory jitMethod1 = AddInvokeFunctionMethod(definition, functions, beginIndex, secondBeginIndex, invokerArity);
            SolbevanJITMethodFactory jitMethod2 = AddInvokeFunctionMethod(definition, functions, secondBeginIndex, endIndex, invokerArity);
            SolbevanJITMethodFactory jitMethod = AddMethod();
            SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
            jitMethod.SetModifiers(modifiers);
            jitMethod.SetReturnType(resultType);
            jitMethod.SetName(methodName);
            SolbevanJITExpr[] args = AddInvokeFunctionParameters(jitMethod, invokerArity);
            SolbevanJITExpr indexParam = args[0];
            // Both helpers receive the dispatcher's own parameters unchanged, because they share
            // its signature.
            SolbevanJITExpr invokeMethod1 = MakeInvokeInvokeFunction(jitThis, jitMethod1, args, invokerArity);
            SolbevanJITExpr invokeMethod2 = MakeInvokeInvokeFunction(jitThis, jitMethod2, args, invokerArity);
            SolbevanJITStat hi = jitFactory.MakeReturn(invokeMethod1, jitMethod);
            SolbevanJITStat lo = jitFactory.MakeReturn(invokeMethod2, jitMethod);
            // The dispatcher sends the index argument to the first helper when it is below the
            // definition index of the function at secondBeginIndex, and to the second otherwise.
            SolbevanJITExpr testHI = jitFactory.MakeInt(definition.GetFunctionIndex((IlrFunction)functions[secondBeginIndex]));
            // This comparison routes correctly only when definition indices increase along
            // functions; the lists are filled in GetFunctionAt order.
            SolbevanJITExpr testExpr = jitFactory.MakeLT(indexParam, testHI);
            SolbevanJITStat body = jitFactory.MakeIf(testExpr, hi, lo);
            jitMethod.SetBody(body);
            return jitMethod;
        }
    }

    /// <summary>
    /// Maps an arity to the entry-method name. Int32.MaxValue and any other unmatched value fall
    /// through to InvokeFunctionN.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private string MakeInvokeFunctionMethodPrefix(int invokerArity)
    {
        switch (invokerArity)
        {
            case 0:
                return "InvokeFunction0";
            case 1:
                return "InvokeFunction1";
            case 2:
                return "InvokeFunction2";
            case Int32.MaxValue:
            default:
                return "InvokeFunctionN";
        }
    }

    /// <summary>
    /// Adds the int index parameter first, then the parameters for the arity's arguments, and
    /// returns references in the same order. Callers rely on this layout: element 0 is always
    /// index, elements 1 and 2 are the object arguments, and in the N form element 1 is the
    /// object[] args.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITExpr[] AddInvokeFunctionParameters(SolbevanJITMethodFactory jitMethod, int invokerArity)
    {
        SolbevanJITType jitIntType = jitReflect.GetIntType();
        SolbevanJITLocal indexArgumentLocal = jitFactory.MakeLocal(0, jitIntType, "index");
        SolbevanJITExpr indexArgumentReference = jitFactory.MakeRef(indexArgumentLocal);
        jitMethod.AddParameter(indexArgumentLocal);
        switch (invokerArity)
        {
            case 0:
                {
                    SolbevanJITExpr[] result = { indexArgumentReference };
                    return result;
                }
            case 1:
                {
                    SolbevanJITType jitObjectClass = jitReflect.GetObjectType();
                    SolbevanJITLocal argArgumentLocal = jitFactory.MakeLocal(0, jitObjectClass, "arg");
                    SolbevanJITExpr argArgumentReference = jitFactory.MakeRef(argArgumentLocal);
                    jitMethod.AddParameter(argArgumentLocal);
                    SolbevanJITExpr[] result = { indexArgumentReference, argArgumentReference };
                    return result;
                }
            case 2:
                {
                    SolbevanJITType jitObjectClass = jitReflect.GetObjectType();
                    SolbevanJITLocal arg1ArgumentLocal = jitFactory.MakeLocal(0, jitObjectClass, "arg1");
                    SolbevanJITExpr arg1ArgumentReference = jitFactory.MakeRef(arg1ArgumentLocal);
                    SolbevanJITLocal arg2ArgumentLocal = jitFactory.MakeLocal(0, jitObjectClass, "arg2");
                    SolbevanJITExpr arg2ArgumentReference = jitFactory.MakeRef(arg2ArgumentLocal);
                    jitMethod.AddParameter(arg1ArgumentLocal);
                    jitMethod.AddParameter(arg2ArgumentLocal);
                    SolbevanJITExpr[] result = { indexArgumentReference, arg1ArgumentReference, arg2ArgumentReference };
                    return result;
                }
            case Int32.MaxValue:
            default:
                {
                    SolbevanJITType jitObjectClass = jitReflect.GetObjectType();
                    SolbevanJITType jitObjectArrayClass = jitObjectClass.GetArrayType();
                    SolbevanJITLocal argArrayArgumentLocal = jitFactory.MakeLocal(0, jitObjectArrayClass, "args");
                    SolbevanJITExpr argArgumentReference = jitFactory.MakeRef(argArrayArgumentLocal);
                    jitMethod.AddParameter(argArrayArgumentLocal);
                    SolbevanJITExpr[] result = { indexArgumentReference, argArgumentReference };
                    return result;
                }
        }
    }

    /// <summary>
    /// Builds a dispatcher's call to one of its helpers. It forwards index and the arguments
    /// exactly as received, without unboxing, because the helper takes the same parameters.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITExpr MakeInvokeInvokeFunction(SolbevanJITExpr jitThis, SolbevanJITMethod jitMethod, SolbevanJITExpr[] jitParameterRefs, int invokerArity)
    {
        SolbevanJITExpr invokerIndex = jitParameterRefs[0];
        SolbevanJITInvokeExpr result = jitFactory.MakeInvoke(jitThis, jitMethod, invokerIndex);
        switch (invokerArity)
        {
            case 0:
                break;
            case 1:
                {
                    SolbevanJITExpr arg1 = jitParameterRefs[1];
                    result.AddArgument(arg1);
                }
                break;
            case 2:
                {
                    SolbevanJITExpr arg1 = jitParameterRefs[1];
                    SolbevanJITExpr arg2 = jitParameterRefs[2];
                    result.AddArgument(arg1);
                    result.AddArgument(arg2);
                }
                break;
            case Int32.MaxValue:
            default:
                {
                    SolbevanJITExpr args = jitParameterRefs[1];
                    result.AddArgument(args);
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Builds a call on this to the method that TranslateFunctions generated for the function. Each
    /// object argument is converted with MakeUnbox to the function's declared parameter type.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private SolbevanJITExpr MakeInvokeFunction(SolbevanJITExpr jitThis, IlrFunction function, SolbevanJITExpr[] jitParameterRefs, int invokerArity)
    {
        SolbevanJITMethodFactory method = GetFunctionMethod(function);
        SolbevanJITInvokeExpr result = jitFactory.MakeInvoke(jitThis, method);
        switch (invokerArity)
        {
            case 0:
                break;
            case 1:
                {
                    // Depends on a function grouped under arity 1 having at least one reflect
                    // argument type, which is read at position 0.
                    IlrReflectClass[] jitArgTypes = function.GetReflectArgumentTypes();
                    IlrReflectClass jitArgType = jitArgTypes[0];
                    SolbevanJITExpr arg1 = jitParameterRefs[1];
                    SolbevanJITExpr unboxArg1 = MakeUnbox(arg1, jitArgType);
                    result.AddArgument(unboxArg1);
                }
                break;
            case 2:
                {
                    IlrReflectClass[] jitArgTypes = function.GetReflectArgumentTypes();
                    IlrReflectClass jitArg1Type = jitArgTypes[0];
                    IlrReflectClass jitArg2Type = jitArgTypes[1];
                    SolbevanJITExpr arg1 = jitParameterRefs[1];
                    SolbevanJITExpr arg2 = jitParameterRefs[2];
                    SolbevanJITExpr unboxArg1 = MakeUnbox(arg1, jitArg1Type);
                    SolbevanJITExpr unboxArg2 = MakeUnbox(arg2, jitArg2Type);
                    result.AddArgument(unboxArg1);
                    result.AddArgument(unboxArg2);
                }
                break;
            case Int32.MaxValue:
            default:
                {
                    // In the N form, each declared argument i is read as args[i] and unboxed.
                    // Example: a function typed (int, string) gets unbox(args[0]) and
                    // unbox(args[1]), while a zero-argument function gets no arguments and never
                    // reads args.
                    IlrReflectClass[] jitArgTypes = function.GetReflectArgumentTypes();
                    int jitArgTypeCount = jitArgTypes.Length;
                    SolbevanJITExpr args = jitParameterRefs[1];
                    for (int i = 0; i < jitArgTypeCount; i++)
                    {
                        IlrReflectClass jitArgType = jitArgTypes[i];
                        SolbevanJITExpr jitIndex = jitFactory.MakeInt(i);
                        SolbevanJITExpr jitArray = jitFactory.MakeIndex(args, jitIndex);
                        SolbevanJITExpr unboxArg = MakeUnbox(jitArray, jitArgType);
                        result.AddArgument(unboxArg);
                    }
                }
                break;
        }
        return result;
    }


    /// <summary>
    /// Turns a rule-instance reference into a GetRuleInstance() call on the top native object,
    /// which is the generated method's this while cases are being built. The value argument itself
    /// is not read.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceValue value_ren)
    {
        SolbevanJITExpr jitThis = GetTopNativeObject();
        SolbevanJITExpr method = jitFactory.MakeInvoke(jitThis, jitGetInstanceMethod);
        return method;
    }

    /// <summary>
    /// Event-time values are rejected: MakeError turns the message key into text, and the thrown
    /// IlrJitterException ends Translate after its finally clear.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue value_ren)
    {
        string error = MakeError("messages.SequentialMode.10");
        throw new IlrJitterException(error);
    }

    /// <summary>
    /// Unary temporal tests are rejected in the same way, with message key SequentialMode.6.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest test)
    {
        string error = MakeError("messages.SequentialMode.6");
        throw new IlrJitterException(error);
    }

    /// <summary>
    /// Binary temporal tests are rejected, and the message key depends on the test name: before
    /// selects SequentialMode.7, and any other name selects SequentialMode.8.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest test)
    {
        string name = test.TestName();
        string errorName = name.Equals("before") ? "messages.SequentialMode.7" : "messages.SequentialMode.8";
        string error = MakeError(errorName);
        throw new IlrJitterException(error);
    }

    /// <summary>
    /// Translates the owner expression obj0 first. Only when its static type is RuleBase or a
    /// subtype does it emit owner.GetPropertyValue(propertyName) and unbox the result to
    /// value_ren.type. Owners of any other static type are rejected with SequentialMode.16.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue value_ren)
    {
        ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value = value_ren.obj0;
        SolbevanJITExpr expr = MakeExpr(value);
        SolbevanJITType exprType = expr.GetType();
        SolbevanJITType ruleInstanceClass = jitReflect.GetType(typeof(ILOG.Rules.RuleBase));
        if (jitReflect.IsStaticSubTypeOf(exprType, ruleInstanceClass))
        {
            string propertyName = value_ren.property;
            SolbevanJITExpr jitPropertyName = jitFactory.MakeString(propertyName);
            SolbevanJITType jitStringType = jitReflect.GetStringType();
            SolbevanJITType[] jitArgumentTypes = { jitStringType };
            string methodName = "GetPropertyValue";
            // GetPropertyValue is looked up on RuleBase with a single string parameter, and the
            // property name is passed as a string constant.
            SolbevanJITMethod method = jitReflect.GetMethod(ruleInstanceClass, methodName, jitArgumentTypes);
            SolbevanJITExpr invoke = jitFactory.MakeInvoke(expr, method, jitPropertyName);
            SolbevanJITExpr result = boxJitter.MakeUnbox(invoke, value_ren.type);
            return result;
        }
        string error = MakeError("messages.SequentialMode.16");
        throw new IlrJitterException(error);
    }

    /// <summary>
    /// Scope values are not supported here and always throw, with message key SequentialMode.17.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal override SolbevanJITExpr MakeExpr(
        ILOG.CoreRuleEngine.Engine.Base.IlrRtScopeValue value_ren)
    {
        string error = MakeError("messages.SequentialMode.17");
        throw new IlrJitterException(error);
    }
}

}
