/*
 * Turns factory-side rule objects (values, tests, conditions, statements and whole ruleset
 * factories) into runtime objects. It acts as the explorer those objects call back into:
 * MakeValue, MakeTest and the other Make methods call arg.ExploreValue(this) and similar methods
 * and cast what comes back. Parse drives a whole ruleset in order: it creates a Result, decides
 * whether reflection objects need mapping, accepts the context class, runs a declaration pass and
 * then a definition pass over the packages, and clears its per-parse tables. ParseValue and
 * ParseStatements convert a single expression or statement list the same way. The explore calls
 * share state held here: `result` collects errors and warnings, `variableStack` holds local
 * bindings scoped by EnterBlock/ExitBlock, `valueTable` caches runtime values per factory object,
 * and the ruleFactory/rule/taskFactory/functionFactory fields select the wording of messages.
 */
namespace ILOG.CoreRuleEngine.Engine {
    using System.ComponentModel;
    using ILOG.Rules;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using System;
    using System.Collections;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class IlrFactoryParser : IlrFactoryExplorer {
        /// <summary>
        /// Taken from the ruleset at construction; the Map overloads forward to it only when
        /// mappingRequired is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflect reflect;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleSetBase ruleset;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool mappingRequired;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRuleFactory ruleFactory;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionFactory functionFactory;
        /// <summary>
        /// Filled during a parse and cleared at the end of Parse, so it never carries rules from
        /// one ruleset factory into the next.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary factoryToRtRules;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleBase rule;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable rules;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable functions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary factoryToNewRtFunctions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary factoryToModifiedRtFunctions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackage currentPackage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue objectValue;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtInstanceValue instanceValue;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int actionLoopLevel;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int conditionCount;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool inConditionPart;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool inEvaluateForElse;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtScopeValue scopeValue;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary pkgPackageBindings;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary packageBindings;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary rulesetBindings;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary rtnodes;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary rttasks;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary rtflowtasks;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary rtflows;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskFactory taskFactory;
        /// <summary>
        /// Defaults to true and is overwritten from the factory at the start of each Parse.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool allowPackageDeclaration;
        /// <summary>
        /// Collector for the current conversion. AddError, AddWarning and InitEnv write into it, so
        /// they need Parse, ParseValue or ParseStatements to have set it first; Parse sets it back
        /// to null before returning, while the returned object keeps its contents.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Result result;
        /// <summary>
        /// Local scope: right-hand-side bindings and function arguments both go here, nested by
        /// EnterBlock/ExitBlock and read by GetLocalBinding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrObjectStack variableStack;
        /// <summary>
        /// Keyed by the factory object itself; MakeValue checks it before converting, so a
        /// registered key yields the stored runtime value instead of a new one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary valueTable;
        /// <summary>
        /// Maps a package name to a Hashtable of variable name to binding; FindRulesetBinding reads
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable packageVariableStacks;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrObjectStack rulesetVariableStack;
        /// <summary>
        /// Bindings of the package now being processed, or null when none is; GetRulesetBinding
        /// reads it before the ruleset-level stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable packageVariableStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTables() {
            variableStack.Reset();
            valueTable.Clear();
            actionLoopLevel = 0;
            conditionCount = 0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool exploringRulesetVariable = false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList rulesetBindingDependents = new ArrayList();
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFactoryParser(RuleSetBase ruleset_0) {
            this.reflect = ruleset_0.reflect;
            this.ruleset = ruleset_0;
            packageVariableStack = null;
            rulesetVariableStack = new IlrObjectStack();
            packageVariableStacks = new Hashtable();
            valueTable = new Hashtable();
            variableStack = new IlrObjectStack();
            allowPackageDeclaration = true;
            taskFactory = null;
            rtflows = new Hashtable();
            rtflowtasks = new Hashtable();
            rttasks = new Hashtable();
            rtnodes = new Hashtable();
            rulesetBindings = new Hashtable();
            packageBindings = null;
            pkgPackageBindings = new Hashtable();
            conditionCount = 0;
            currentPackage = null;
            factoryToModifiedRtFunctions = new Hashtable();
            factoryToNewRtFunctions = new Hashtable();
            functions = new Hashtable();
            rules = new Hashtable();
            rule = null;
            factoryToRtRules = new Hashtable();
            functionFactory = null;
            ruleFactory = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass Map(IlrReflectClass clazz) {
            if (clazz == null) {
                return null;
            }
            if (!mappingRequired) {
                return clazz;
            }
            return reflect.Map(clazz);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectConstructor Map(IlrReflectConstructor cons) {
            if (!mappingRequired) {
                return cons;
            }
            return reflect.Map(cons);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectMethod Map(IlrReflectMethod meth) {
            if (!mappingRequired) {
                return meth;
            }
            return reflect.Map(meth);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectField Map(IlrReflectField field) {
            if (!mappingRequired) {
                return field;
            }
            return reflect.Map(field);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue ParseValue(IlrValue expression) {
            result = new Result();
            ResetTables();
            return MakeValue(expression);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtStatement[] ParseStatements(IlrStatement[] arg) {
            result = new Result();
            ResetTables();
            return MakeStatements(arg);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Result Parse(IlrRulesetFactory factory) {
            allowPackageDeclaration = factory.allowPackageDeclaration;
            Result res = new Result();
            this.result = res;
            res.rulesetName = factory.GetName();
            res.properties = factory.GetProperties();
            // The object casts force a reference comparison. When the instances differ, the
            // factory's dynamic classes are merged in first, so that later Map calls can resolve
            // them.
            if ((object)reflect != (object)factory.GetReflect()) {
                reflect.MergeDynamicClasses(factory.GetReflect());
                mappingRequired = true;
            }
            else {
                mappingRequired = false;
            }
            // The context class is mapped before the ruleset sees it. If AcceptContextClass throws
            // IlrBadContextException, the returned Result holds only the name, the properties and
            // that error.
            IlrReflectClass reflectContextClass = Map(factory.GetReflectContextClass());
            try {
                ruleset.AcceptContextClass(reflectContextClass);
            }
            catch (IlrBadContextException e) {
                AddError(e.Message);
                return res;
            }
            functions = new Hashtable();
            rules = new Hashtable();
            ExploreRulesetParametersDeclaration(factory);
            IlrPackageFactory[] packageFactories = factory.GetPackages();
            int count = packageFactories.Length;
            // First pass: each package in array order goes through MakePackageDeclaration before
            // the overriding graph is built and checked.
            for (int i = 0; i < count; i++) {
                MakePackageDeclaration(reflectContextClass, packageFactories[i]);
            }
            ExploreRuleOverridingGraph(factory);
            DetectCyclesIxbeLixOverridingGraph();
            // The hashers and class list are explored between InitVariableCompilationEnv("") and
            // ResetVariableCompilationEnv, with the local tables reset just before.
            ResetTables();
            InitVariableCompilationEnv("");
            ExploreRulesetHashers(factory);
            ExploreRulesetClassList(factory);
            ResetVariableCompilationEnv();
            // Second pass over the same packages in the same order, run after the declaration pass
            // and before the ruleset parameter definitions and binding dependencies are handled.
            for (int i = 0; i < count; i++) {
                MakePackageDefinition(reflectContextClass, packageFactories[i]);
            }
            ExploreRulesetParametersDefinition(factory);
            ComputeBindingDependency();
            // Cleanup of the per-parse tables; after `result` is set to null, any later AddError
            // needs a new Result to be set first.
            ResetTables();
            functions.Clear();
            rules.Clear();
            factoryToRtRules.Clear();
            pkgPackageBindings.Clear();
            factoryToNewRtFunctions.Clear();
            factoryToModifiedRtFunctions.Clear();
            rttasks.Clear();
            this.result = null;
            packageVariableStacks.Clear();
            rulesetVariableStack.Reset();
            return res;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddError(string error) {
            // The message is wrapped with the current rule, task or function context and appended
            // to result.errors.
            string error2 = GetErrorMessage(true, error);
            result.errors.Add(error2);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddWarning(string warning) {
            // Same as AddError, but the warning key is used and the text goes to result.warnings.
            string warning2 = GetErrorMessage(false, warning);
            result.warnings.Add(warning2);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private String GetErrorMessage(bool error, string msg) {
            string[] l;
            // The message key is chosen from the innermost context currently set, in this order:
            // named rule, rule setup, named task, named function, and finally none. The message
            // text always goes into the last slot of the argument array. For example, an error in
            // rule R gives the key "messages.Compilation.ErrorIxbeLix" with the arguments {R, msg}.
            string mkey1 = error ? "messages.Compilation.Error" : "messages.Compilation.Warning";
            string mkey;
            if (ruleFactory != null && ruleFactory.name != null) {
                mkey = mkey1 + "IxbeLix";
                // The null second slot is a placeholder that receives the message text below.
                l = new string[] { ruleFactory.name, null };
            }
            else if (rule != null) {
                mkey = mkey1 + "IxbeLixSetup";
                // In rule setup and in the no-context case the array has one slot, so the message
                // is the only argument.
                l = new string[1];
            }
            else if (taskFactory != null && taskFactory.GetName() != null) {
                mkey = mkey1 + "InTask";
                l = new string[] { taskFactory.GetName(), null };
            }
            else if (functionFactory != null && functionFactory.GetName() != null) {
                mkey = mkey1 + "InFunction";
                l = new string[] { functionFactory.GetName(), null };
            }
            else {
                mkey = mkey1;
                l = new string[1];
            }
            l[l.Length - 1] = msg;
            string message = IlrMessages.Format(mkey, l);
            return message;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ErrorHeader(bool error) {
            string header;
            string kind = error ? ("error") : ("warning");
            if (ruleFactory != null && ruleFactory.name != null) {
                header = "parseFactory: " + kind + " ixbelix " + ruleFactory.
                        name + ": ";
            }
            else if (rule != null) {
                header = "parseFactory: " + kind + " ixbelix setup: ";
            }
            else if (taskFactory != null && taskFactory.GetName() != null) {
                header = "parseFactory: " + kind + " in task " + taskFactory.
                        GetName() + ": ";
            }
            else if (functionFactory != null && functionFactory.GetName() != null) {
                header = "parseFactory: " + kind + " in function " + functionFactory
                        .GetName() + ": ";
            }
            else {
                header = "parseFactory: " + kind + ": ";
            }
            return header;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EnterBlock() {
            // Each EnterBlock must be matched by ExitBlock so that names declared inside a block
            // are no longer found once it closes.
            variableStack.EnterBlock();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExitBlock() {
            variableStack.ExitBlock();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetVariables() {
            variableStack.Reset();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRhsBinding(IlrVariableBinding binding) {
            // Registers the binding under its own name in the innermost open block of
            // variableStack; AddFunctionArgument does exactly the same.
            variableStack.AddObject(binding.name, binding);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddFunctionArgument(IlrVariableBinding binding) {
            variableStack.AddObject(binding.name, binding);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableBinding GetLocalBinding(string name) {
            // Looks only in variableStack; the cast expects every object stored there to be an
            // IlrVariableBinding.
            IlrVariableBinding binding = (IlrVariableBinding)variableStack.
                    GetObject(name);
            return binding;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableBinding GetRulesetBinding(string name) {
            // The current package's bindings are searched first, so a package variable shadows a
            // ruleset variable with the same name; the ruleset stack is used only when the package
            // has no match or none is current.
            IlrVariableBinding binding = null;
            if (packageVariableStack != null) {
                binding = (IlrVariableBinding)packageVariableStack[
                        name];
            }
            if (binding == null) {
                binding = (IlrVariableBinding)rulesetVariableStack.
                        GetObject(name);
            }
            return binding;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableBinding FindRulesetBinding(IlrVariable variable) {
            // Unlike GetRulesetBinding, the table is chosen by the variable's own package rather
            // than by the current one, which requires packageVariableStacks to already hold an
            // entry for that package's name.
            string name = variable.GetShortName();
            IlrVariableBinding b;
            IlrPackageFactory pkg = variable.GetPackage();
            if (pkg == null) {
                b = (IlrVariableBinding)rulesetVariableStack.GetObject(name);
            }
            else {
                Hashtable vs = (Hashtable)packageVariableStacks[pkg.name];
                b = (IlrVariableBinding)vs[name];
            }
            return b;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue GetRuntimeValue(Object key) {
            // Returns null when no value is registered for the key, since a Hashtable indexer
            // gives null for a missing key.
            return (IlrRtValue)valueTable[key];
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddRuntimeValue(Object key, IlrRtValue value_ren) {
            // Overwrites any value already stored for the same key.
            valueTable[key] = value_ren;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveRuntimeValue(Object key) {
            valueTable.Remove(key);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunction GetMatchingFunction(IlrPackage pkg, string name, IlrRtValue[] arguments) {
            IList functions_0 = pkg.functions;
            IList match = new ArrayList();
            for (int i = functions_0.Count, j = 0; j < i; j++) {
                IlrFunction f = (IlrFunction)functions_0[j];
                if (f.Match(name, arguments, true)) {
                    match.Add(f);
                }
            }
            if (match.Count > 1) {
                return FindMorePreciseFunction(match);
            }
            if (match.Count == 1) {
                return (IlrFunction)match[0];
            }
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunction FindMorePreciseFunction(IList functions_0) {
            if (functions_0 == null || functions_0.Count == 0) {
                return null;
            }
            IlrFunction function = (IlrFunction)functions_0[0];
            int functionCount = functions_0.Count;
            for (int index = 1; index < functionCount; index++) {
                IlrFunction currentMostPrecise = null;
                IlrFunction other = (IlrFunction)functions_0[index];
                Type[] types = function.GetArgumentTypes();
                Type[] otherTypes = other.GetArgumentTypes();
                int argCount = otherTypes.Length;
                for (int i = 0; i < argCount; i++) {
                    if (types[i].IsAssignableFrom(otherTypes[i])) {
                        if (currentMostPrecise == null) {
                            currentMostPrecise = other;
                        }
                        else if (!Object.ReferenceEquals(currentMostPrecise, other)) {
                            AddError(IlrMessages.Format(
                                "messages.Function.14", new object[] { other.GetShortName(), currentMostPrecise.GetSignature(), other.GetSignature() }));
                            return null;
                        }
                    }
                    else {
                        if (currentMostPrecise == null) {
                            currentMostPrecise = function;
                        }
                        else if (!Object.ReferenceEquals(currentMostPrecise, function)) {
                            AddError(IlrMessages.Format(
                                "messages.Function.14", new object[] { other.GetShortName(), currentMostPrecise.GetSignature(), function.GetSignature() }));
                            return null;
                        }
                    }
                }
                if (currentMostPrecise != null) {
                    function = currentMostPrecise;
                }
            }
            return function;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue MakeValue(IlrValue arg) {
            IlrRtValue value_ren = GetRuntimeValue(arg);
            if (value_ren == null) {
                IlrRtExtendedValue extended_value = MakeExtendedValue(arg.
                        GetExtendedValue());
                IlrRtValue rvalue = (IlrRtValue)arg.ExploreValue(this);
                if (rvalue != null) {
                    rvalue.SetExtendedValue(extended_value);
                }
                return rvalue;
            }
            else {
                return value_ren;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtExtendedValue MakeExtendedValue(IlrExtendedValue extendedValue) {
            IlrRtExtendedValue rte = null;
            if (extendedValue != null) {
                EnterBlock();
                rte = new IlrRtExtendedValue();
                rte.SetPrinter(extendedValue.GetPrinter());
                rte.SetXmlPrinter(extendedValue.GetXmlPrinter());
                ArrayList vars = extendedValue.GetVariables();
                if (vars != null) {
                    // The null check is on the list, while the loop bound comes from
                    // GetNumberOfVariables; the tests, values and statements below follow the same
                    // pattern.
                    for (int varCount = extendedValue.GetNumberOfVariables(), varIndex = 0; varIndex < varCount; varIndex++) {
                        IlrVariable var = extendedValue.GetVariableAtIndex(varIndex);
                        IlrVariableBinding b = new IlrVariableBinding(var.GetShortName(), Map(((IlrVariableElement)var).GetReflectType()));
                        AddFunctionArgument(b);
                        rte.AddVariable(b);
                    }
                }
                ArrayList tests = extendedValue.GetTests();
                if (tests != null) {
                    for (int testCount = extendedValue.GetNumberOfTests(), testIndex = 0; testIndex < testCount; testIndex++) {
                        IlrTest test = extendedValue.GetTestAtIndex(testIndex);
                        IlrRtTest rt = MakeTest(test);
                        rte.AddTest(rt);
                    }
                }
                ArrayList values = extendedValue.GetValues();
                if (values != null) {
                    for (int valueCount = extendedValue.GetNumberOfValues(), valueIndex = 0; valueIndex < valueCount; valueIndex++) {
                        IlrValue value_ren = extendedValue.GetValueAtIndex(valueIndex);
                        IlrRtValue rt = MakeValue(value_ren);
                        rte.AddValue(rt);
                    }
                }
                ArrayList stats = extendedValue.GetStatements();
                if (stats != null) {
                    for (int statCount = extendedValue.GetNumberOfStatements(), statIndex = 0; statIndex < statCount; statIndex++) {
                        IlrStatement stat = extendedValue.GetStatementAtIndex(statIndex);
                        IlrRtStatement rts = MakeStatement(stat);
                        rte.AddStatement(rts);
                    }
                }
                // User data is copied unchanged before the block closes; ExitBlock then drops the
                // variables bound above.
                rte.SetUserData(extendedValue.GetUserData());
                ExitBlock();
            }
            return rte;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue[] MakeValues(IlrValue[] arg) {
            int count = arg.Length;
            IlrRtValue[] values = new IlrRtValue[count];
            bool valid = true;
            for (int i = 0; i < count; i++) {
                values[i] = MakeValue(arg[i]);
                if (values[i] == null) {
                    valid = false;
                }
            }
            if (!valid) {
                return null;
            }
            return values;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue MakeValue(IlrVariableBinding[] variableContext, IlrValue value_ren) {
            for (int i = 0; i < variableContext.Length; i++) {
                AddRhsBinding(variableContext[i]);
            }
            IlrRtValue javaReturn = MakeValue(value_ren);
            ResetVariables();
            return javaReturn;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue MakeBoundValue(IlrValue bound) {
            IlrReflectClass javaType = Map(bound.GetReflectType());
            if (javaType != null && !javaType.IsNumber()) {
                AddError(IlrMessages.GetMessage("messages.Expr.40"));
                return null;
            }
            if (inConditionPart) {
                IlrFactoryParser.EventConditionTracker tracker = new IlrFactoryParser.EventConditionTracker(
                                        );
                tracker.ProcessValue(bound);
                if (tracker.eventConditionSeen) {
                    AddError(IlrMessages.GetMessage("messages.Expr.41"));
                    return null;
                }
            }
            return MakeValue(bound);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTest MakeTest(IlrTest arg) {
            if (arg == null) {
                return null;
            }
            return (IlrRtTest)arg.ExploreTest(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTest[] MakeTests(IlrTest[] arg) {
            // Same all-or-nothing rule as MakeValues: a null entry makes the whole array null.
            int count = arg.Length;
            IlrRtTest[] values = new IlrRtTest[count];
            bool valid = true;
            for (int i = 0; i < count; i++) {
                values[i] = MakeTest(arg[i]);
                if (values[i] == null) {
                    valid = false;
                }
            }
            if (!valid) {
                return null;
            }
            return values;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtCondition MakeCondition(IlrCondition arg) {
            // Double dispatch: the condition calls back into this explorer, and the result is cast
            // to the runtime type. MakeAssignable and MakeStatement below work the same way.
            return (IlrRtCondition)arg.ExploreCondition(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtAssignable MakeAssignable(IlrAssignable arg) {
            return (IlrRtAssignable)arg.ExploreAssignable(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtStatement MakeStatement(IlrStatement arg) {
            return (IlrRtStatement)arg.ExploreStatement(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtStatement[] MakeStatements(IlrStatement[] arg) {
            // Same all-or-nothing rule as MakeValues, applied to statements.
            int count = arg.Length;
            IlrRtStatement[] values = new IlrRtStatement[count];
            bool valid = true;
            for (int i = 0; i < count; i++) {
                values[i] = MakeStatement(arg[i]);
                if (values[i] == null) {
                    valid = false;
                }
            }
            if (!valid) {
                return null;
            }
            return values;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtStatement[] MakeBlock(IlrStatement[] arg) {
            EnterBlock();
            IlrRtStatement[] statements = MakeStatements(arg);
            ExitBlock();
            return statements;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitEnv(string pkgName) {
            result.modifiedFunctions[pkgName] = new ArrayList();
        }
    }
}
