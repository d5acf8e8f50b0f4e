using System;
using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Engine.Sequential.Code;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG 
.CoreRuleEngine.Engine.Sequential.Tree;
using ILOG.CoreRuleEngine.Engine.Sequential.Coding;
using ILOG.CoreRuleEngine
.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Engine.Sequential.Rewriting;
using ILOG.CoreRuleEngine.Engine.Sequential.Syntactic;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <exclude/>
	///<summary>
	/// <p>
	/// Manages and jits tuple matchers and actions.
	/// </p>
	/// <p>
	/// This class allows to jit on the fly the evaluation and action bodies of
	/// rules being described by given tuple matchers. It relies on the direct
	/// translation into a tree of conditional and optimized matchers and actions.
	/// </p>
	///</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrStructuralTupleMatcherRulesetJitter : IlrActionRunnerJitter, IlrSEQStatementVisitor {
		///<summary>
		/// <p>
		/// Whether or not to print the matching tree to stderr.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const bool WRITE_TREE = false;
		///<summary>
		/// <p>
		/// Whether or not to print the sequential code to stderr.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const bool WRITE_CODE = false;
		///<summary>
		/// <p>
		/// The object collector on tests.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTestVariableCollector testObjectCollector;
		///<summary>
		/// <p>
		/// The variable collector on tests.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTestVariableCollector testVariableCollector;
		///<summary>
		/// <p>
		/// The set of rules of the rule engine this runner jitter is based on.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList rules;
		///<summary>
		/// <p>
		/// Cached indexes of rules.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable ruleIndexes;
		///<summary>
		/// <p>
		/// The JIT representation of the abstract structural tuple matcher.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType jitAbstractStructuralTupleMatcherType;
		///<summary>
		/// <p>
		/// The JIT representation of the sequential machine type.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType jitMachineType;
		///<summary>
		/// <p>
		/// The JIT representation of the machine field in the abstract structural
		/// tuple matcher.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField jitMachineField;
		///<summary>
		/// <p>
		/// The JIT representation of the sequential instances.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType jitRuleInstanceType;
		///<summary>
		/// <p>
		/// The JIT representation of the add sequential instance method in the
		/// abstract structural tuple matcher.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitAddRuleInstanceMethod;
		///<summary>
		/// <p>
		/// The JIT representation of the get sequential instance method in the
		/// abstract structural tuple matcher.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitGetRuleInstanceMethod;
		///<summary>
		/// <p>
		/// The JIT representation of the get tuple object method in the machine.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitGetTupleObjectMethod;
		///<summary>
		/// <p>
		/// The JIT representation of the check rule firing method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitCheckRuleFiring;
		///<summary>
		/// <p>
		/// The JIT representation of the update firing count method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitUpdateFiringCount;
		///<summary>
		/// <p>
		/// The JIT representation of the add rule method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitAddRule;
		///<summary>
		/// <p>
		/// The JIT representation of the activate rule method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitActivateAllRules;
		///<summary>
		/// <p>
		/// The JIT representation of the add rules method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitAddRules;
		///<summary>
		/// <p>
		/// The JIT representation of the rule activated method.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitIsRuleActivated;
		///<summary>
		/// <p>
		/// The JIT representation of the rule instance field in the abstract
		/// structural tuple matcher.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField jitRuleInstanceField;
		///<summary>
		/// <p>
		/// The jit block being compiled.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITBlockStat jitBlock;
		///<summary>
		/// <p>
		/// The jit boolean expression representing whether or not the then action
		/// is delayed.
		/// </p>
		///
		/// <p>
		/// If this expression is null then the then action is not delayed.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr jitIsDelayed;
		///<summary>
		/// <p>
		/// The jit expression representing the rule instance.
		/// </p>
		///
		/// <p>
		/// If this expression is null then the expression is the top-level native
		/// object in the native object stack.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr jitRuleInstance;
		///<summary>
		/// <p>
		/// The index of the action instance being compiled.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int actionIndex;
		///<summary>
		/// <p>
		/// Empty constructor.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrStructuralTupleMatcherRulesetJitter()
		{
			// Every reference starts null and the action index starts at -1, so nothing is usable
			// until the public constructor fills in the reflected types and methods.
			testObjectCollector = null;
			testVariableCollector = null;
			rules = null;
			ruleIndexes = null;
			jitAbstractStructuralTupleMatcherType = null;
			jitMachineType = null;
			jitMachineField = null;
			jitRuleInstanceType = null;
			jitAddRuleInstanceMethod = null;
			jitGetRuleInstanceMethod = null;
			jitGetTupleObjectMethod = null;
			jitCheckRuleFiring = null;
			jitUpdateFiringCount = null;
			jitAddRule = null;
			jitActivateAllRules = null;
			jitAddRules = null;
			jitIsRuleActivated = null;
			jitRuleInstanceField = null;
			jitBlock = null;
			jitIsDelayed = null;
			jitRuleInstance = null;
			actionIndex = -1;
		}
		///<summary>
		/// <p>
		/// Constructs a structural tuple matcher ruleset jitter using the given
		/// engine policy jit.
		/// </p>
		///<param name="jitReflect">the jit reflection.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrStructuralTupleMatcherRulesetJitter(SolbevanJITReflect jitReflect)
			:base(jitReflect)
		{
			// The object collector keeps walking past variables, so it finds every tuple object a
			// test or value reads, including those reached through a binding.
			testObjectCollector = new IlrRtTestVariableCollector();
			testObjectCollector.SetStopOnVariable(false);
			// The variable collector records the values bound to variables. The declaration
			// helpers below rely on this to emit a local for each binding a test uses.
			testVariableCollector = new IlrRtTestVariableCollector();
			testVariableCollector.SetCollectVariableValue(true);
			rules = new ArrayList();
			ruleIndexes = new Hashtable();
			// The generated class extends the abstract structural tuple matcher. The machine field
			// and the rule-instance methods are looked up on that base type, not on the class
			// being generated.
			jitAbstractStructuralTupleMatcherType = jitReflect.GetType(typeof(IlrAbstractStructuralTupleMatcher));
			jitMachineType = jitReflect.GetType(typeof(IlrSEQRTMachine));
			
			jitMachineField = jitReflect.
				GetDeclaredField(jitAbstractStructuralTupleMatcherType, "machine");
			jitRuleInstanceType = jitReflect.GetType(typeof(RuleInstance));
			
			string addName = "AddRuleInstance";
			string getName = "GetRuleInstance";
			SolbevanJITType intType = jitReflect.GetIntType();
			// AddRuleInstance takes four ints: rule index, priority, arity and action index.
			// GetRuleInstance takes the first three. These shapes must match the calls built in
			// MakeAddSequentialInstance and MakeGetSequentialInstance.
			SolbevanJITType[] addParameters = new SolbevanJITType[] { intType, intType, 
				intType, intType };
			SolbevanJITType[] getParameters = new SolbevanJITType[] { intType, intType, 
				intType };
			jitAddRuleInstanceMethod = jitReflect.GetMethod(
				jitAbstractStructuralTupleMatcherType, addName, addParameters);
			jitGetRuleInstanceMethod = jitReflect.GetMethod(
				jitAbstractStructuralTupleMatcherType, getName, getParameters);
			
			string tupleObjectName = "GetTupleObject";
			SolbevanJITType indexType = jitReflect.GetIntType();
			SolbevanJITType[] tupleObjectParameters = new SolbevanJITType[] { indexType };
			jitGetTupleObjectMethod = jitReflect.GetMethod(
				jitMachineType, tupleObjectName, tupleObjectParameters);

			// These handles point at methods of the class being generated. They are resolved later
			// in Translate, once the current class exists.
			jitCheckRuleFiring = null;
			jitUpdateFiringCount = null;
			jitAddRule = null;
			jitActivateAllRules = null;
			jitAddRules = null;
			jitIsRuleActivated = null;
			jitRuleInstanceField = null;
			jitBlock = null;
			jitIsDelayed = null;
			jitRuleInstance = null;
			actionIndex = -1;
		}
		///<summary>
		/// <p>
		/// Clears this ruleset jitter.
		/// </p>
		///<param name="deep">whether or not to free memory.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void Clear(bool deep)
		{
			// Clear only delegates. ClearRulesetJitter also clears the action runner state, and it
			// drops the rule tables and per-class method handles only when deep is true.
			ClearRulesetJitter(deep);
		}
		///<summary>
		/// <p>
		/// Clears this ruleset jitter.
		/// </p>
		///<param name="deep">whether or not to free memory.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearRulesetJitter(bool deep)
		{
			// A shallow clear keeps the rule list and the generated-class handles, so one ruleset
			// can still be worked on. A deep clear leaves the jitter ready for another definition.
			ClearActionRunnerJitter(deep);
			if (deep) {
				ClearRules();
				jitCheckRuleFiring = null;
				jitUpdateFiringCount = null;
				jitAddRule = null;
				jitActivateAllRules = null;
				jitAddRules = null;
				jitIsRuleActivated = null;
				jitRuleInstanceField = null;
			}
		}
		///<summary>
		/// <p>
		/// Translates the given ruleset definition.
		/// </p>
		///
		/// <p>
		/// The ruleset jitter takes the given definition and translates into a tree
		/// of sequential code.
		/// </p>
		///
		/// <p>
		/// The comment resurrection mechanism here may not work because the methods
		/// being compiled are different from the ones corresponding to the
		/// definition. Indeed they are tests and actions of tuple matchers. This
		/// might require an extra API.
		/// </p>
		///<param name="definition">the ruleset definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition, IlrSEQRTProgramFactory programFactory)
		{
			// The rule array fixes each rule's index. That index is baked into every generated
			// call and switch case, so its order must not change during one translation.
			ILOG.Rules.RuleBase[] rulesLet = definition.GetRules();

			SolbevanJITClassFactory result = null;
			
			// The steps run in a fixed order. Rules are indexed before any code refers to them.
			// The class exists before its methods are looked up. Fields and the handles for
			// CheckRuleFiring, UpdateFiringCount, AddRule, IsRuleActivated and the ruleInstance
			// field are resolved before MakeDriverAndProgram emits code that calls them.
			try {
				AddRules(rulesLet);
				SetCodeDensity(definition);
				SetInitialClass(definition);
				AddCheckRuleFiringMethod(definition);
				AddUpdateFiringCountMethod(definition);
				AddRuleInstanceField(definition);
				AddDebuggerField(definition);
				AddClassDriverField(definition);
				AddGlobalDriverField(definition);
				AddGetClassMethod(definition);
				AddContextField(definition);
				AddAddRuleMethod(definition);
				AddActivateAllRulesMethod(definition);
				AddIsRuleActivatedMethod(definition);
				AddGlobalVariables(definition);
				TranslateFunctions(definition);
				TranslateInitialActions(definition);
				TranslateFinalActions(definition);
				
				// Tests, values and actions are generated here, after the class and all handles
				// they refer to are in place.
				MakeDriverAndProgram(definition, rulesLet, programFactory);
				
				// AddRules comes after code generation and may split the current class. The
				// constructors are added afterwards, and the last step appends the AddRules and
				// ActivateAllRules calls to every constructor present by then.
				AddAddRulesMethods(definition);
				AddInitialDefaultConstructor(definition);
				AddInitialContextConstructor(definition);
				AddInitialContextClassDriverConstructor(definition);
				AddDerivedConstructors(definition);
				AddAddAndActivateRulesToConstructors(definition);
				// The class is read back before the finally block runs, because Clear(true) drops
				// the jitter state the class came from.
				result = GetCurrentClass();
			}
			finally {
				// A deep clear runs on success and on failure alike, so a failed translation
				// leaves no rules or method handles behind for the next one.
				Clear(true);
			}
			return result;
		}
		///<summary>
		/// <p>
		/// Translates the given ruleset definition.
		/// </p>
		///
		/// <p>
		/// The ruleset jitter takes the given definition and translates into a tree
		/// of sequential code.
		/// </p>
		///
		/// <p>
		/// The comment resurrection mechanism here may not work because the methods
		/// being compiled are different from the ones corresponding to the
		/// definition. Indeed they are tests and actions of tuple matchers. This
		/// might require an extra API.
		/// </p>
		///<param name="definition">the ruleset definition.</param>
		///<param name="driver">the class driver.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITClassFactory Translate(IlrTupleMatcherDefinition definition, IlrJitterClassDriver driver, IlrSEQRTProgramFactory programFactory)
		{
			SolbevanJITClassFactory result = null;
			// The driver is set before translation, so the class driver field and the generated
			// code can use it.
			SetClassDriver(driver);
			result = Translate(definition, programFactory);
			// Commit runs only when Translate returns normally. If Translate throws, the exception
			// propagates before Commit.
			driver.Commit();
			return result;
		}
		///<summary>
		/// <p>
		/// Makes a relation kind computer from the given definition.
		/// </p>
		///
		/// <p>
		/// The returned relation kind computer is used when building the sequential
		/// tree.
		/// </p>
		///<param name="definition">the action runner definition.</param>
		///<return>Returns the newly created test relation kind computer.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTestRelationKindComputer GetTestRelationKindComputer(IlrActionRunnerDefinition definition)
		{
			// Only optimization methods 2 and 3 produce a relation kind computer. Any other value
			// returns null, and that null is passed on to the tree builder and the driver pool.
			int optimizationMethod = definition.GetTestOptimizationMethod();
			switch (optimizationMethod) {
					case 2: {
						return new IlrSYNRtTestRelationKindComputer();
					}
					case 3: {
						IlrReflect reflect = definition.GetReflect();
						IlrTestingExpressionComparator testComparator = 
							definition.GetCustomTestComparator();
						IlrRWRtRawTestRelationKindComputer result = 
							new IlrRWRtRawTestRelationKindComputer(reflect, testComparator);
						return result;
					}
			}
			return null;
		}

		///<summary>
		/// <p>
		/// Makes the sequential driver pool and jitted codes of the given ruleset
		/// definitions.
		/// </p>
		///<param name="definition">the ruleset definition.</param>
		///<param name="rules">the rules.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeDriverAndProgram(IlrTupleMatcherDefinition definition, ILOG.Rules.RuleBase[] rules, IlrSEQRTProgramFactory programFactory)
		{
			IlrSEQRTDriverPool driverPool = 
				MakeDriverPoolAndProgram(definition, rules, programFactory);
			AddGetTypeTestValueMethod(driverPool);
			AddGetTestValueMethod(driverPool);
			AddGetValueMethods(driverPool);
			AddRunActionMethod(driverPool);
		}

		///<summary>
		/// <p>
		/// Makes the sequential driver pool and jitted codes of the given
		/// definition.
		/// </p>
		///<param name="definition">the ruleset definition.</param>
		///<param name="rules">the rules.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQRTDriverPool MakeDriverPoolAndProgram(IlrTupleMatcherDefinition definition, 
			RuleBase[] rules, IlrSEQRTProgramFactory programFactory)
		{
			IlrRtTestRelationKindComputer relationKindComputer = 
				GetTestRelationKindComputer(definition);
			IlrSEQTreeBuilder treeBuilder = 
				new IlrSEQTreeBuilder(relationKindComputer);
			int firing = definition.GetFiring();
			int firingLimit = definition.GetFiringLimit();
			// Action loops are shared only when firing is 1 and the firing limit is 0. Any other
			// combination builds unshared loops.
			bool isSharingActionLoops = 
				(firing == 1) && (firingLimit == 0);
			treeBuilder.SetSharingActionLoops(isSharingActionLoops);
			IlrReflectClass[] objectClasses = definition.GetObjectClasses();
			IlrRtValue iterator = definition.GetIterator();
			treeBuilder.SetObjectClasses(objectClasses);
			// When the definition has an iterator, the tree is built in single tuple mode. Without
			// one, the builder's default mode applies.
			if (iterator != null) {
				treeBuilder.SetSingleTupleMode(true);
			}
			IlrSEQTree tree = treeBuilder.MakeTree(rules);
			IlrReflect reflect = definition.GetReflect();
			IlrSEQTreeCoder coder = new IlrSEQTreeCoder(reflect);
			// The code goes through fixed passes: tree coding, then nop removal, then jump
			// simplification, then compilation into the driver pool. Each pass takes the previous
			// one's output.
			IlrSEQCode tupleMatcherAndActions = coder.Code(tree);
			IlrSEQNopRemover nopRemover = new IlrSEQNopRemover();
			IlrSEQCode code = nopRemover.RemoveNops(tupleMatcherAndActions);
			IlrSEQJumpSimplifier jumpSimplifier = new IlrSEQJumpSimplifier();
			IlrSEQCode simplifiedJumpCode = jumpSimplifier.SimplifyJumps(code);
			// The driver pool gathers the indexed type tests, tests, values and actions during
			// compilation. The Add...Method calls in MakeDriverAndProgram then read them back by
			// index.
			IlrSEQRTDriverPool driverPool = new IlrSEQRTDriverPool(jitReflect, relationKindComputer);
			IlrSEQCodeCompiler compiler = new IlrSEQCodeCompiler(reflect, driverPool);
			compiler.Compile(simplifiedJumpCode, programFactory);
			return driverPool;
		}

		///<summary>
		/// <p>
		/// Sets the initial class in the jit representation.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetInitialClass(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = new SolbevanJITClassFactory(jitReflect);
			int modifiers = definition.GetClassModifiers();
			String name = definition.GetClassName();
			SolbevanJITType type = jitAbstractStructuralTupleMatcherType;
			currentClass.SetModifiers(modifiers);
			currentClass.SetFullName(name);
			// The generated class's superclass is the abstract structural tuple matcher. That is
			// why the constructors below look up base constructors on it.
			currentClass.SetSuperClass(type);
			SetInitialClass(currentClass);
		}
		///<summary>
		/// <p>
		/// Adds a add rule method to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddAddRuleMethod(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			SolbevanJITType stringType = jitReflect.GetStringType();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITType[] parameters = new SolbevanJITType[] { stringType, intType };
			string name = "AddRule";
			// This only resolves a handle for an AddRule(string, int) method, reached through the
			// current class. No method body is emitted here.
			SolbevanJITMethod method = jitReflect.GetMethod(currentClass, name, parameters);
			jitAddRule = method;
		}
		///<summary>
		/// <p>
		/// Adds a get rule activated method to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddIsRuleActivatedMethod(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITType[] parameters = new SolbevanJITType[] { intType };
			string name = "IsRuleActivated";
			SolbevanJITMethod method = jitReflect.GetMethod(currentClass, name, parameters);
			jitIsRuleActivated = method;
		}
		///<summary>
		/// <p>
		/// Adds an activate all rules method to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddActivateAllRulesMethod(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			string name = "ActivateAllRules";
			// A null parameter array is used to look up a method that takes no arguments.
			SolbevanJITType[] parameters = null;
			SolbevanJITMethod method = jitReflect.GetMethod(currentClass, name, parameters);
			jitActivateAllRules = method;
		}
		///<summary>
		/// <p>
		/// Adds a check rule firing method to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCheckRuleFiringMethod(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITType[] parameters = new SolbevanJITType[] { intType };
			string name = "CheckRuleFiring";
			SolbevanJITMethod method = jitReflect.GetMethod(currentClass, name, parameters);
			jitCheckRuleFiring = method;
		}
		///<summary>
		/// <p>
		/// Adds an update firing count method to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddUpdateFiringCountMethod(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			string name = "UpdateFiringCount";
			SolbevanJITType[] parameters = null;
			SolbevanJITMethod method = jitReflect.GetMethod(currentClass, name, parameters);
			jitUpdateFiringCount = method;
		}
		///<summary>
		/// <p>
		/// Adds a default constructor to the current JIT class.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddInitialDefaultConstructor(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetInitialClass();
			currentClass.AddDefaultConstructor(SolbevanJITModifier.PUBLIC);
		}
		///<summary>
		/// <p>
		/// Adds an initial context constructor.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddInitialContextConstructor(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetInitialClass();
			SolbevanJITConstructorFactory constructor = 
				currentClass.AddConstructor();
			int modifiers = definition.GetClassModifiers();
			// The constructor parameter takes the context field's type, so the base constructor is
			// found by that exact signature.
			SolbevanJITType type = jitContextField.GetType();
			SolbevanJITLocal jitLocalContext = jitFactory.MakeLocal(0x00, type, "context");
			SolbevanJITExpr jitContext = jitFactory.MakeRef(jitLocalContext);
			SolbevanJITType superClass = currentClass.GetSuperClass();
			SolbevanJITType[] parameters = new SolbevanJITType[] { type };
			SolbevanJITConstructor superConstructor = 
				jitReflect.GetDeclaredConstructor(superClass, parameters);
			SolbevanJITExpr jitThis = constructor.GetThisExpr();
			SolbevanJITExpr jitSuperConstructorInvoke = 
				jitFactory.MakeConstruct(jitThis, superConstructor, new SolbevanJITExpr[] { jitContext });
			// The base constructor is called before the context field is assigned. The field
			// assignment comes second.
			SolbevanJITStat jitSuperConstructor = jitFactory.MakeStat(jitSuperConstructorInvoke);
			SolbevanJITExpr jitContextAccess = 
				jitFactory.MakeField(jitThis, this.jitContextField);
			SolbevanJITExpr jitContextAssign = jitFactory.MakeASSIGN(jitContextAccess, jitContext);
			SolbevanJITStat jitContextStat = jitFactory.MakeStat(jitContextAssign);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			constructor.SetModifiers(modifiers);
			constructor.AddParameter(jitLocalContext);
			jitBlock.AddStatement(jitSuperConstructor);
			jitBlock.AddStatement(jitContextStat);
			constructor.SetBody(jitBlock);
		}
		///<summary>
		/// <p>
		/// Adds an initial context class driver constructor.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddInitialContextClassDriverConstructor(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetInitialClass();
			SolbevanJITConstructorFactory constructor = 
				currentClass.AddConstructor();
			int modifiers = definition.GetClassModifiers();
			SolbevanJITType cxtType = jitContextField.GetType();
			SolbevanJITType drvType = jitReflect.GetType(typeof(IlrJitterClassDriver));
			SolbevanJITLocal jitLocalCxt = jitFactory.MakeLocal(0x00, cxtType, "context");
			SolbevanJITLocal jitLocalDrv = jitFactory.MakeLocal(0x00, drvType, "driver");
			SolbevanJITExpr jitCxt = jitFactory.MakeRef(jitLocalCxt);
			SolbevanJITExpr jitDrv = jitFactory.MakeRef(jitLocalDrv);
			SolbevanJITType superClass = currentClass.GetSuperClass();
			SolbevanJITType[] parameters = new SolbevanJITType[] { cxtType, drvType };
			// The base type must declare a (context, driver) constructor, or this lookup has
			// nothing to bind the generated call to.
			SolbevanJITConstructor superConstructor = 
				jitReflect.GetDeclaredConstructor(superClass, parameters);
			SolbevanJITExpr jitThis = constructor.GetThisExpr();
			SolbevanJITExpr jitSuperConstructorInvoke = 
				jitFactory.MakeConstruct(jitThis, superConstructor, new SolbevanJITExpr[] { jitCxt, jitDrv });
			SolbevanJITStat jitSuperConstructor = jitFactory.MakeStat(jitSuperConstructorInvoke);
			SolbevanJITExpr jitContextAccess = 
				jitFactory.MakeField(jitThis, this.jitContextField);
			SolbevanJITExpr jitContextAssign = jitFactory.MakeASSIGN(jitContextAccess, jitCxt);
			SolbevanJITStat jitContextStat = jitFactory.MakeStat(jitContextAssign);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			constructor.SetModifiers(modifiers);
			constructor.AddParameter(jitLocalCxt);
			constructor.AddParameter(jitLocalDrv);
			jitBlock.AddStatement(jitSuperConstructor);
			jitBlock.AddStatement(jitContextStat);
			constructor.SetBody(jitBlock);
		}

		///<summary>
		/// <p>
		/// Adds add rules and activate all rules invocations to constructors.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddAddAndActivateRulesToConstructors(IlrTupleMatcherDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			// This walks every constructor added so far, including the derived ones. Constructors
			// added after this step would not call AddRules or ActivateAllRules.
			int n = currentClass.GetConstructorCount();
			for (int i = 0; i < n; ++i) {
				SolbevanJITConstructorFactory constructor = 
					currentClass.GetConstructorAt(i);
				SolbevanJITExpr jitThis = constructor.GetThisExpr();
				SolbevanJITExpr jitAddRulesInvoke = 
					jitFactory.MakeInvoke(jitThis, jitAddRules);
				SolbevanJITStat jitAddRulesStat = jitFactory.MakeStat(jitAddRulesInvoke);
				SolbevanJITExpr jitActivateAllRulesInvoke = 
					jitFactory.MakeInvoke(jitThis, 
					jitActivateAllRules);
				SolbevanJITStat jitActivateAllRulesStat = 
					jitFactory.MakeStat(jitActivateAllRulesInvoke);
				SolbevanJITStat jitBody = constructor.GetBody();
				// A constructor body may be a single statement rather than a block. It is then
				// wrapped in a new block so the two calls run after the original body.
				if (jitBody is SolbevanJITBlockStat) {
					SolbevanJITBlockStat jitBlock = (SolbevanJITBlockStat)jitBody;
					// AddRules is appended before ActivateAllRules, so the rules are registered
					// before activation.
					jitBlock.AddStatement(jitAddRulesStat);
					jitBlock.AddStatement(jitActivateAllRulesStat);
				}
				else {
					SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
					jitBlock.AddStatement(jitBody);
					jitBlock.AddStatement(jitAddRulesStat);
					jitBlock.AddStatement(jitActivateAllRulesStat);
					constructor.SetBody(jitBlock);
				}
			}

		}

		///<summary>
		/// <p>
		/// Clears the rules vectors.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearRules()
		{
			// Both tables are cleared together, so a rule's index can never outlive its place in
			// the list.
			Collections.Clear(rules);
			ruleIndexes.Clear();
		}
		///<summary>
		/// <p>
		/// Adds the given rules.
		/// </p>
		///<param name="rules">the rules to add.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRules(ILOG.Rules.RuleBase[] rules) {
			int length = rules.Length;
			for (int i = 0; i < length; ++i) {
				ILOG.Rules.RuleBase rule = rules[i];
				// A rule's index is its position in the given array. GetRuleAt(i) and GetRuleIndex
				// therefore agree: GetRuleIndex(GetRuleAt(i)) is i.
				int? ruleIndex = i;
				Collections.Add(this.rules, rule);
				// If the same rule object appears twice, its later position overwrites the earlier
				// one in the index table, while the list keeps both entries.
				Collections.Put(ruleIndexes, rule, ruleIndex);
			}
		}
		///<summary>
		/// <p>
		/// Gets the rule count.
		/// </p>
		///<return>Returns the rule count..</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRuleCount()
		{
			return rules.Count;
		}
		///<summary>
		/// <p>
		/// Gets the rule at the given index.
		/// </p>
		///<param name="index">the index.</param>
		///<return>Returns the rule at the given index.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.Rules.RuleBase GetRuleAt(int index)
		{
			return (ILOG.Rules.RuleBase)rules[index];
		}
		///<summary>
		/// <p>
		/// Gets the index of the given rule.
		/// </p>
		///<param name="rule">the rule.</param>
		///<return>Returns the index of the given rule.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetRuleIndex(ILOG.Rules.RuleBase rule)
		{
			// Unboxing the lookup result throws if the rule was never added, so only rules from
			// the current definition may be passed here.
			return (int) Collections.Get(ruleIndexes, rule);
		}
		///<summary>
		/// <p>
		/// Adds a rule instance field to the current JIT class.
		/// </p>
		///<param name="definition">the action runner definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleInstanceField(IlrActionRunnerDefinition definition)
		{
			SolbevanJITClassFactory currentClass = GetCurrentClass();
			string name = "ruleInstance";
			// The ruleInstance field is looked up on the current class. MakeRuleInstanceExpr reads
			// and writes it, and it is how instance values reach the rule instance.
			SolbevanJITField field = jitReflect.GetField(currentClass, name);
			jitRuleInstanceField = field;
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the rule instance of the top-level
		/// native object.
		/// </p>
		///<return>Returns the rule instance expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeRuleInstanceExpr()
		{
			// This uses whichever native object is on top of the stack. The caller must have
			// pushed the method's this expression first.
			SolbevanJITExpr jitThis = GetTopNativeObject();
			return MakeRuleInstanceExpr(jitThis);
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the rule instance of the given
		/// native object.
		/// </p>
		///<param name="jitThis">the native object.</param>
		///<return>Returns the rule instance expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeRuleInstanceExpr(SolbevanJITExpr jitThis)
		{
			return jitFactory.MakeField(jitThis, jitRuleInstanceField);
		}
		///<summary>
		/// <p>
		/// Makes a jit expression representing the machine.
		/// </p>
		///
		/// <p>
		/// This method makes the expression for the machine in the native object at
		/// the top of the native object stack.
		/// </p>
		///<return>Returns the jit expression representing the machine.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeGetMachine()
		{
			SolbevanJITExpr jitThis = GetTopNativeObject();
			return jitFactory.MakeField(jitThis, jitMachineField);
		}
		///<summary>
		/// <p>
		/// Makes a jit expression representing the object handled by the machine
		/// available at the given index.
		/// </p>
		///<param name="index">the index in the tuple.</param>
		///<return>Returns the jit expression representing the machine.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeGetTupleObject(int index)
		{
			SolbevanJITExpr jitMachine = MakeGetMachine();
			SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitRetrieve = 
				jitFactory.MakeInvoke(
				jitMachine,
				jitGetTupleObjectMethod,
				new SolbevanJITExpr[] { jitIndex });
			return jitRetrieve;
		}
		///<summary>
		/// <p>
		/// Makes a jit expression representing the object of the given expected type
		/// handled by the machine available at the given index.
		/// </p>
		///<param name="index">the index in the tuple.</param>
		///<param name="type">the expected type.</param>
		///<return>Returns the jit expression representing the machine.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeGetTupleObject(int index, IlrReflectClass type)
		{
			SolbevanJITExpr jitRetrieve = MakeGetTupleObject(index);
			SolbevanJITType jitType = MakeType(type);
			// The machine returns an untyped tuple object, so it is cast to the class the
			// condition expects before it is used.
			SolbevanJITExpr jitCast = jitFactory.MakeCast(jitRetrieve, jitType);
			return jitCast;
		}
		///<summary>
		/// <p>
		/// Adds a declaration of an object.
		/// </p>
		///<param name="obj0">the object to declare.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddObjectDeclaration(IlrRtObjectValue obj0, SolbevanJITBlockStat jitBlock)
		{
			// An object is declared at most once per generated method. ClearObjectMap in each
			// method's finally block forgets these declarations, so the next method declares them
			// again.
			SolbevanJITExpr jitObject = GetObjectExpr(obj0);
			if (jitObject == null) {
				IlrReflectClass type = obj0.type;
				// The tuple slot comes from the condition the object value belongs to. For
				// example, an object from condition index 2 is fetched with GetTupleObject(2).
				int index = obj0.condition.index;
				SolbevanJITExpr jitRetrieve = MakeGetTupleObject(index, type);
				SolbevanJITType jitType = jitRetrieve.GetType();
				string name = GetNextName();
				SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0x00, jitType, name);
				SolbevanJITLocalExpr jitExpr = jitFactory.MakeRef(jitLocal);
				SolbevanJITStat jitDeclaration = 
					jitFactory.MakeLocal(jitLocal, jitRetrieve);
				AddObjectExpr(obj0, jitExpr);
				jitBlock.AddStatement(jitDeclaration);
			}
		}
		///<summary>
		/// <p>
		/// Adds a declaration of a binding.
		/// </p>
		///<param name="binding">the binding to declare.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddBindingDeclaration(IlrVariableBinding binding, SolbevanJITBlockStat jitBlock)
		{
			IlrRhsBind globalBinding = null;
			// A binding that already has a jit variable in scope is not declared again.
			SolbevanJITExpr jitVariable = GetVariable(binding);
			if (jitVariable == null) {
				// A binding that matches a global variable binding gets a local initialised from
				// the global. All other bindings go through AddLhsBinding, which evaluates them in
				// this block.
				globalBinding = GetGlobalVariableBinding(binding);
				if (globalBinding == null) {
					SolbevanJITLocal jitLocal = MakeLocal(binding);
					SolbevanJITLocalExpr jitExpr = jitFactory.MakeRef(jitLocal);
					AddLhsBinding(binding, jitLocal, jitExpr, jitBlock);
				}
				else {
					IlrReflectClass type = globalBinding.type;
					SolbevanJITType jitType = MakeType(type);
					string name = binding.name;
					SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0x00, jitType, name);
					SolbevanJITLocalExpr jitExpr = jitFactory.MakeRef(jitLocal);
					SolbevanJITExpr jitRetrieve = MakeGetGlobal(globalBinding);
					SolbevanJITStat jitDeclaration = jitFactory.MakeLocal(jitLocal, jitRetrieve);
					AddVariable(binding, jitExpr);
					jitBlock.AddStatement(jitDeclaration);
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a getTypeTestValue method.
		/// </p>
		///
		/// <p>
		/// This method returns a test value corresponding to a given index.
		/// </p>
		///<param name="pool">the driver pool.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddGetTypeTestValueMethod(IlrSEQRTDriverPool pool)
		{
			IlrSEQRTDriverPool.IndexedType[] indexedTypes = 
				pool.GetIndexedTypes();
			// One small method is generated per indexed type test. The dispatch methods below then
			// route an int index to that method.
			int nbIndexedJitTypeTestMethods = indexedTypes.Length;
			IndexedObject[] 
				indexedJitTypeTestMethods = new IndexedObject[nbIndexedJitTypeTestMethods];
			for (int i = 0; i < nbIndexedJitTypeTestMethods; ++i) {
				IlrSEQRTDriverPool.IndexedType indexedType = indexedTypes[i];
				int index = pool.GetTypeIndex(indexedType);
				SolbevanJITMethodFactory jitTypeTestMethod = 
					AddTypeTestValueMethod(indexedType, index);
				IndexedObject indexedJitTypeTestMethod = 
					new IndexedObject(index, jitTypeTestMethod);
				indexedJitTypeTestMethods[i] = indexedJitTypeTestMethod;
			}
			// Sorting by index is required. The recursive dispatch splits on the middle position
			// and then tests index < middleIndex, which assumes ascending indexes.
			SortIndexedObjects(indexedJitTypeTestMethods);
			return AddGetTypeTestValueMethod(indexedJitTypeTestMethods, 0, nbIndexedJitTypeTestMethods);
		}
		///<summary>
		/// <p>
		/// Adds a getTypeTestValue method.
		/// </p>
		///
		/// <p>
		/// This method returns a test value corresponding to a given index.
		/// </p>
		///<param name="indexedJitTypeTestMethods">the indexed jit methods.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddGetTypeTestValueMethod(IndexedObject[] indexedJitTypeTestMethods, int beginIndex, int endIndex)
		{
			// The range is [beginIndex, endIndex). Its size decides whether one switch can hold it
			// or whether it is split in two.
			int nbIndexedJitTypeTestMethods = endIndex - beginIndex;
			int methodCallsPerMethod = GetMethodCallsPerMethod();
			string name = "GetTypeTestValue";
			SolbevanJITType returnType = jitReflect.GetBooleanType();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITLocal jitLocalIndex = jitFactory.MakeLocal(0x00, intType, "index");
			SolbevanJITExpr jitIndex = jitFactory.MakeRef(jitLocalIndex);
			int modifiers = 0;
			String methodName = null;
			// Only the outermost call covers the whole array, and it becomes the public override.
			// Inner pieces are protected, with the range in their names. For example,
			// GetTypeTestValue0_62 keeps sibling names unique.
			if (nbIndexedJitTypeTestMethods == indexedJitTypeTestMethods.Length) {
				modifiers = SolbevanJITModifier.PUBLIC | 
					SolbevanJITModifier.FINAL | SolbevanJITModifier.OVERRIDE;
				methodName = name;
			}
			else {
				modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
				methodName = name + beginIndex + '_' + endIndex;
			}
			// No method holds more than methodCallsPerMethod cases. Larger ranges are split, which
			// keeps each generated method under that size.
			if (nbIndexedJitTypeTestMethods <= methodCallsPerMethod) {
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(returnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				jitMethod.SetBody(jitSwitch);
				jitSwitch.SetValue(jitIndex);
				SetErrorLocation(methodName);
				PushNativeObject(jitThis);
				PushScope();
				ClearNameGenerator();
				try {
					for (int i = beginIndex; i < endIndex; ++i) {
						IndexedObject indexedJitTypeTestMethod = 
							indexedJitTypeTestMethods[i];
						SolbevanJITMethodFactory jitTypeTestMethod =
							(SolbevanJITMethodFactory)indexedJitTypeTestMethod.obj0;
						int index_0 = indexedJitTypeTestMethod.index;
						SolbevanJITExpr jitChoice = jitFactory.MakeInt(index_0);
						SolbevanJITExpr jitReturn_0 =
							jitFactory.MakeInvoke(
							jitThis, jitTypeTestMethod);
						SolbevanJITStat jitCaseBody = 
							jitFactory.MakeReturn(jitReturn_0, jitMethod);
						SolbevanJITSwitchStat.Case jitCase = 
							jitFactory.MakeCase(jitChoice, jitCaseBody);
						jitSwitch.AddCase(jitCase);
					}
					// An index not handled by this switch returns false, so an unknown type test
					// index counts as a failed test.
					SolbevanJITStat jitDefaultBody =
						jitFactory.MakeReturn(false, jitMethod);
					jitSwitch.SetDefault(jitDefaultBody);
				}
				finally {
					PopScope();
					PopNativeObject();
					SetErrorLocation(null);
				}
				return jitMethod;
			}
			else {
				// The range is halved by position. For example, with 250 entries and 100 calls per
				// method, [0,250) splits at 125, and each half splits again at 62 and 187. That
				// gives four leaf switches under three dispatch methods.
				int middleIndex = beginIndex + (nbIndexedJitTypeTestMethods >> 0x01);
				SolbevanJITMethodFactory jitMethodLow = AddGetTypeTestValueMethod(indexedJitTypeTestMethods, beginIndex, middleIndex);
				SolbevanJITMethodFactory jitMethodHigh = AddGetTypeTestValueMethod(indexedJitTypeTestMethods, middleIndex, endIndex);
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(returnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				SolbevanJITExpr jitInvokeLow = jitFactory.MakeInvoke(jitThis, jitMethodLow, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITExpr jitInvokeHigh = jitFactory.MakeInvoke(jitThis, jitMethodHigh, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITStat jitReturnLow = jitFactory.MakeReturn(jitInvokeLow, jitMethod);
				SolbevanJITStat jitReturnHigh = jitFactory.MakeReturn(jitInvokeHigh, jitMethod);
				// The split is made at the array position middleIndex, but the test compares the
				// runtime index against it. Routing is only right when indexes equal their sorted
				// positions.
				SolbevanJITExpr jitMiddleIndex = jitFactory.MakeInt(middleIndex);
				SolbevanJITExpr jitUpTest = jitFactory.MakeLT(jitIndex, jitMiddleIndex);
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitUpTest, jitReturnLow, jitReturnHigh);
				jitMethod.SetBody(jitIf);
				return jitMethod;
			}
		}
		///<summary>
		/// <p>
		/// Adds a type test method corresponding to the given indexed type.
		/// </p>
		///<param name="indexedType">the indexed type.</param>
		///<param name="index">the index.</param>
		///<return>Returns the method created.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddTypeTestValueMethod(IlrSEQRTDriverPool.IndexedType indexedType, int index)
		{
			SolbevanJITMethodFactory jitMethod = AddMethod();
			SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
			// Each type test method is named after its pool index, so the name stays unique within
			// the class.
			string name = "GetTypeTestValue_" + index;
			int modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
			SolbevanJITType returnType = jitReflect.GetBooleanType();
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			jitMethod.SetModifiers(modifiers);
			jitMethod.SetReturnType(returnType);
			jitMethod.SetName(name);
			jitMethod.SetBody(jitBlock);
			SetErrorLocation(name);
			PushNativeObject(jitThis);
			PushScope();
			ClearNameGenerator();
			try {
				SolbevanJITExpr jitRetrieve = MakeGetTupleObject(indexedType.index);
				// The method returns whether the tuple object at the given slot is an instance of
				// the indexed type. For a null slot the instanceof test itself decides the result.
				SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitRetrieve, indexedType.type);
				SolbevanJITStat jitReturnStat = jitFactory.MakeReturn(jitInstanceOf, jitMethod);
				jitBlock.AddStatement(jitReturnStat);
			}
			finally {
				// The object map is cleared even when generation throws, so no local from this
				// method leaks into the next one.
				ClearObjectMap();
				PopScope();
				PopNativeObject();
				SetErrorLocation(null);
			}
			return jitMethod;
		}
		///<summary>
		/// <p>
		/// Adds a getTestValue method.
		/// </p>
		///
		/// <p>
		/// This method returns a test value corresponding to a given index.
		/// </p>
		///<param name="pool">the driver pool.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddGetTestValueMethod(IlrSEQRTDriverPool pool)
		{
			IlrRtTest[] indexedTests = pool.GetIndexedTests();
			int nbIndexedJitTestMethods = indexedTests.Length;
			IndexedObject[] 
				indexedJitTestMethods = new IndexedObject[nbIndexedJitTestMethods];
			for (int i = 0; i < nbIndexedJitTestMethods; ++i) {
				IlrRtTest test = indexedTests[i];
				int index = pool.GetTestIndex(test);
				SolbevanJITMethodFactory jitTestMethod = AddTestMethod(test, index);
				IndexedObject indexedJitTestMethod = 
					new IndexedObject(index, jitTestMethod);
				indexedJitTestMethods[i] = indexedJitTestMethod;
			}
			// Sorted for the same reason as the type tests: the recursive split relies on
			// ascending indexes.
			SortIndexedObjects(indexedJitTestMethods);
			return AddGetTestValueMethod(indexedJitTestMethods, 0, nbIndexedJitTestMethods);
		}
		///<summary>
		/// <p>
		/// Adds a getTestValue method.
		/// </p>
		///
		/// <p>
		/// This method returns a test value corresponding to a given index.
		/// </p>
		///<param name="indexedJitTestMethods">the indexed jit methods.</param>
		///<param name="beginIndex">the begin index.</param>
		///<param name="endIndex">the end index.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddGetTestValueMethod(IndexedObject[] indexedJitTestMethods, int beginIndex, int endIndex)
		{
			int nbIndexedJitTestMethods = endIndex - beginIndex;
			int methodCallsPerMethod = GetMethodCallsPerMethod();
			string name = "GetTestValue";
			SolbevanJITType returnType = jitReflect.GetBooleanType();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITLocal jitLocalIndex = jitFactory.MakeLocal(0x00, intType, "index");
			SolbevanJITExpr jitIndex = jitFactory.MakeRef(jitLocalIndex);
			int modifiers = 0;
			String methodName = null;
			if (nbIndexedJitTestMethods == indexedJitTestMethods.Length) {
				modifiers = SolbevanJITModifier.PUBLIC | 
					SolbevanJITModifier.FINAL | SolbevanJITModifier.OVERRIDE;
				methodName = name;
			}
			else {
				modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
				methodName = name + beginIndex + '_' + endIndex;
			}
			if (nbIndexedJitTestMethods <= methodCallsPerMethod) {
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(returnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				jitMethod.SetBody(jitSwitch);
				jitSwitch.SetValue(jitIndex);
				SetErrorLocation(methodName);
				PushNativeObject(jitThis);
				PushScope();
				ClearNameGenerator();
				try {
					for (int i = beginIndex; i < endIndex; ++i) {
						IndexedObject indexedJitTestMethod = 
							indexedJitTestMethods[i];
						SolbevanJITMethodFactory jitTestMethod =
							(SolbevanJITMethodFactory)indexedJitTestMethod.obj0;
						int testIndex = indexedJitTestMethod.index;
						SolbevanJITExpr jitChoice = jitFactory.MakeInt(testIndex);
						SolbevanJITExpr jitTestInvoke =
							jitFactory.MakeInvoke(
							jitThis, jitTestMethod);
						SolbevanJITStat jitCaseBody = 
							jitFactory.MakeReturn(jitTestInvoke, jitMethod);
						SolbevanJITSwitchStat.Case jitCase = 
							jitFactory.MakeCase(jitChoice, jitCaseBody);
						jitSwitch.AddCase(jitCase);
					}
					// An unhandled test index returns false.
					SolbevanJITStat jitDefaultBody =
						jitFactory.MakeReturn(false, jitMethod);
					jitSwitch.SetDefault(jitDefaultBody);
				}
				finally {
					PopScope();
					PopNativeObject();
					SetErrorLocation(null);
				}
				return jitMethod;
			}
			else {
				int middleIndex = beginIndex + (nbIndexedJitTestMethods >> 0x01);
				SolbevanJITMethodFactory jitMethodLow = AddGetTestValueMethod(indexedJitTestMethods, beginIndex, middleIndex);
				SolbevanJITMethodFactory jitMethodHigh = AddGetTestValueMethod(indexedJitTestMethods, middleIndex, endIndex);
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(returnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				SolbevanJITExpr jitInvokeLow = jitFactory.MakeInvoke(jitThis, jitMethodLow, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITExpr jitInvokeHigh = jitFactory.MakeInvoke(jitThis, jitMethodHigh, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITStat jitReturnLow = jitFactory.MakeReturn(jitInvokeLow, jitMethod);
				SolbevanJITStat jitReturnHigh = jitFactory.MakeReturn(jitInvokeHigh, jitMethod);
				SolbevanJITExpr jitMiddleIndex = jitFactory.MakeInt(middleIndex);
				SolbevanJITExpr jitUpTest = jitFactory.MakeLT(jitIndex, jitMiddleIndex);
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitUpTest, jitReturnLow, jitReturnHigh);
				jitMethod.SetBody(jitIf);
				return jitMethod;
			}
		}
		///<summary>
		/// <p>
		/// Adds a test method corresponding to the given index.
		/// </p>
		///<param name="test">the rete test.</param>
		///<param name="index">the index.</param>
		///<return>Returns the method created.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddTestMethod(IlrRtTest test, int index)
		{
			SolbevanJITMethodFactory jitMethod = AddMethod();
			SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
			string name = "GetTest_" + index;
			int modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
			SolbevanJITType returnType = jitReflect.GetBooleanType();
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			jitMethod.SetModifiers(modifiers);
			jitMethod.SetReturnType(returnType);
			jitMethod.SetName(name);
			jitMethod.SetBody(jitBlock);
			SetErrorLocation(name);
			PushNativeObject(jitThis);
			PushScope();
			ClearNameGenerator();
			// A local variable scope is pushed around each test method. The objects pushed while
			// declaring are popped in the finally block, even when generation throws.
			testVariableCollector.PushLocalVariableScope();
			try {
				// Objects are declared first. Each one is also pushed as a local variable, so the
				// variable collector's pass next treats it as already available.
				AddTestObjectDeclarations(test, jitBlock);
				AddTestVariableDeclarations(test, jitBlock);
				SolbevanJITExpr jitExpr = MakeExpr(test);
				SolbevanJITStat jitReturnStat = jitFactory.MakeReturn(jitExpr, jitMethod);
				jitBlock.AddStatement(jitReturnStat);
			}
			finally {
				testVariableCollector.PopLocalVariableScope();
				ClearObjectMap();
				PopScope();
				PopNativeObject();
				SetErrorLocation(null);
			}
			return jitMethod;
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the objects used in the given test.
		/// </p>
		///<param name="test">the rete test.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddTestObjectDeclarations(IlrRtTest test, SolbevanJITBlockStat jitBlock)
		{
			// Only object values are declared here. Other values collected from the test are
			// skipped.
			IlrRtValueSet rtObjects = testObjectCollector.GetVariables(test);
			for (int i = 0, n = rtObjects.Size(); i < n; ++i) {
				IlrRtValue rtObject = rtObjects.Get(i);
				if (rtObject is IlrRtObjectValue) {
					IlrRtObjectValue objectRtObject = (IlrRtObjectValue)rtObject;
					AddObjectDeclaration(objectRtObject, jitBlock);
					testVariableCollector.PushLocalVariable(objectRtObject);
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the variables used in the given test.
		/// </p>
		///<param name="test">the rete test.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddTestVariableDeclarations(IlrRtTest test, SolbevanJITBlockStat jitBlock)
		{
			IlrRtValueSet rtVariables = testVariableCollector.GetVariables(test);
			for (int i = 0, n = rtVariables.Size(); i < n; ++i) {
				IlrRtValue rtVariable = rtVariables.Get(i);
				if (rtVariable is IlrVariableBinding) {
					IlrVariableBinding variable = (IlrVariableBinding)rtVariable;
					AddBindingDeclaration(variable, jitBlock);
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a getIntFormulaValue, getLongFormulaValue, getFloatFormulaValue,
		/// getDoubleFormulaValue and getObjectFormulaValue methods.
		/// </p>
		///
		/// <p>
		/// These method return a test value corresponding to a given index.
		/// </p>
		///<param name="pool">the driver pool.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddGetValueMethods(IlrSEQRTDriverPool pool)
		{
			// Each result type gets its own family of dispatch methods. Values are indexed
			// separately per kind code, so the same index can appear under different kinds.
			SolbevanJITType nType = jitReflect.GetIntType();
			SolbevanJITType lType = jitReflect.GetLongType();
			SolbevanJITType fType = jitReflect.GetFloatType();
			SolbevanJITType dType = jitReflect.GetDoubleType();
			SolbevanJITType vType = jitReflect.GetObjectType();
			string name_I = "GetIntValue";
			string name_L = "GetLongValue";
			string name_F = "GetFloatValue";
			string name_D = "GetDoubleValue";
			string name_V = "GetObjectValue";

			// The kind codes passed here (0 to 3, 4 to 7 and 8) select the pool's per-kind value
			// lists. They must match the codes the pool indexed the values under.
			AddGetValueMethods(pool, 0, nType, name_I);
			AddGetValueMethods(pool, 1, lType, name_L);
			AddGetValueMethods(pool, 2, fType, name_F);
			AddGetValueMethods(pool, 3, dType, name_D);
			AddGetValueMethods(pool, 8, vType, name_V);
			
			SolbevanJITType uiType = jitReflect.GetUIntType();
			SolbevanJITType ulType = jitReflect.GetULongType();
			SolbevanJITType sType = jitReflect.GetDecimalType();
			SolbevanJITType dateType = jitReflect.GetDateType();

			string name_UI = "GetUIntValue";
			string name_UL = "GetULongValue";
			string name_S = "GetDecimalValue";
			string name_DATE = "GetDateValue";

			AddGetValueMethods(pool, 4, uiType, name_UI);
			AddGetValueMethods(pool, 5, ulType, name_UL);
			AddGetValueMethods(pool, 6, sType, name_S);
			AddGetValueMethods(pool, 7, dateType, name_DATE);
		}
		///<summary>
		/// <p>
		/// Adds a get value method for the given type.
		/// </p>
		///<param name="pool">the driver pool.</param>
		///<param name="rtReturnType">the rt return type.</param>
		///<param name="jitReturnType">the jit return type.</param>
		///<param name="jitValueMethodPrefix">the jit method prefix.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddGetValueMethods(IlrSEQRTDriverPool pool, int rtReturnType, SolbevanJITType jitReturnType, string jitValueMethodPrefix)
		{
			IlrRtValue[] indexedValues = 
				pool.GetIndexedValues(rtReturnType);
			int nbIndexedValues = indexedValues.Length;
			// An ArrayList is used here where the others use arrays, so this family is sorted with
			// the ArrayList overload.
			ArrayList indexedJitValueMethods = new ArrayList();
			for (int i = 0; i < nbIndexedValues; ++i) {
				IlrRtValue rtValue = indexedValues[i];
				int index = pool.GetValueIndex(rtReturnType, rtValue);
				SolbevanJITMethodFactory jitValueMethod = 
					AddValueMethod(rtValue, rtReturnType, index);
				IndexedObject indexedJitValueMethod = 
					new IndexedObject(index, jitValueMethod);
				Collections.Add(indexedJitValueMethods, indexedJitValueMethod);
			}
			SortIndexedObjects(indexedJitValueMethods);
			AddGetValueMethod(jitReturnType, jitValueMethodPrefix, indexedJitValueMethods, 0,
				indexedJitValueMethods.Count);
		}
		///<summary>
		/// <p>
		/// Adds a get value method for the given type.
		/// </p>
		///<param name="jitReturnType">the jit return type.</param>
		///<param name="jitMethodPrefix">the jit method prefix.</param>
		///<param name="indexedJitValueMethods">the indexed jit methods.</param>
		///<param name="beginIndex">the begin index.</param>
		///<param name="endIndex">the end index.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddGetValueMethod(SolbevanJITType jitReturnType, string jitMethodPrefix, ArrayList 
			indexedJitValueMethods, int beginIndex, int endIndex)
		{
			int nbIndexedJitValueMethods = endIndex - beginIndex;
			int methodCallsPerMethod = GetMethodCallsPerMethod();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITLocal jitLocalIndex = jitFactory.MakeLocal(0x00, intType, "index");
			SolbevanJITExpr jitIndex = jitFactory.MakeRef(jitLocalIndex);
			int modifiers = 0;
			String methodName = null;
			// With no values of this kind, the whole list is the empty range [0,0). That still
			// yields a public override whose switch always takes the default.
			if (nbIndexedJitValueMethods == indexedJitValueMethods.Count) {
				modifiers = SolbevanJITModifier.PUBLIC | 
					SolbevanJITModifier.FINAL | SolbevanJITModifier.OVERRIDE;
				methodName = jitMethodPrefix;
			}
			else {
				modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
				methodName = jitMethodPrefix + beginIndex + '_' + endIndex;
			}
			if (nbIndexedJitValueMethods <= methodCallsPerMethod) {
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(jitReturnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				jitMethod.SetBody(jitSwitch);
				jitSwitch.SetValue(jitIndex);
				SetErrorLocation(methodName);
				PushNativeObject(jitThis);
				PushScope();
				ClearNameGenerator();
				try {
					for (int i = beginIndex; i < endIndex; ++i) {
						IndexedObject indexedJitValueMethod =
							(IndexedObject)indexedJitValueMethods[i];
						SolbevanJITMethodFactory jitValueMethod = 
							(SolbevanJITMethodFactory)indexedJitValueMethod.obj0;
						int index_0 = indexedJitValueMethod.index;
						SolbevanJITExpr jitChoice = jitFactory.MakeInt(index_0);
						SolbevanJITExpr jitReturn_0 =
							jitFactory.MakeInvoke(
							jitThis, jitValueMethod);
						SolbevanJITStat jitCaseBody = 
							jitFactory.MakeReturn(jitReturn_0, jitMethod);
						SolbevanJITSwitchStat.Case jitCase = 
							jitFactory.MakeCase(jitChoice, jitCaseBody);
						jitSwitch.AddCase(jitCase);
					}
					// An unhandled value index returns the default value of the return type, which
					// is zero for numbers and null for references.
					SolbevanJITExpr jitReturn = 
						jitFactory.MakeDefaultValue(jitReturnType);
					SolbevanJITStat jitDefaultBody = 
						jitFactory.MakeReturn(jitReturn, jitMethod);
					jitSwitch.SetDefault(jitDefaultBody);
				}
				finally {
					PopScope();
					PopNativeObject();
					SetErrorLocation(null);
				}
				return jitMethod;
			}
			else {
				int middleIndex = beginIndex + (nbIndexedJitValueMethods >> 0x01);
				SolbevanJITMethodFactory jitMethodLow = AddGetValueMethod(jitReturnType, jitMethodPrefix, indexedJitValueMethods, beginIndex, middleIndex);
				SolbevanJITMethodFactory jitMethodHigh = AddGetValueMethod(jitReturnType, jitMethodPrefix, indexedJitValueMethods, middleIndex, endIndex);
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(jitReturnType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				SolbevanJITExpr jitInvokeLow = 
					jitFactory.MakeInvoke(
					jitThis, jitMethodLow, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITExpr jitInvokeHigh = 
					jitFactory.MakeInvoke(
					jitThis, jitMethodHigh, new SolbevanJITExpr[] { jitIndex });
				SolbevanJITStat jitReturnLow = jitFactory.MakeReturn(jitInvokeLow, jitMethod);
				SolbevanJITStat jitReturnHigh = jitFactory.MakeReturn(jitInvokeHigh, jitMethod);
				SolbevanJITExpr jitMiddleIndex = jitFactory.MakeInt(middleIndex);
				SolbevanJITExpr jitUpTest = jitFactory.MakeLT(jitIndex, jitMiddleIndex);
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitUpTest, jitReturnLow, jitReturnHigh);
				jitMethod.SetBody(jitIf);
				return jitMethod;
			}
		}
		///<summary>
		/// <p>
		/// Adds a value method corresponding to the given index.
		/// </p>
		///<param name="value_ren">the rete value.</param>
		///<param name="rtReturnType">the test return kind.</param>
		///<param name="index">the index.</param>
		///<return>Returns the method created.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddValueMethod(IlrRtValue value_ren, int rtReturnType, int index)
		{
			IlrReflectClass type = value_ren.type;
			SolbevanJITMethodFactory jitMethod = AddMethod();
			SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
			// The kind code is part of the name, for example GetT2Value_5. This keeps value
			// methods of different kinds from clashing when they share an index.
			string name = "GetT" + rtReturnType + "Value_" + index;
			int modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
			// The value method returns the value's own reflected type. The dispatch method's
			// return type comes from the kind.
			SolbevanJITType returnType = MakeType(type);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			jitMethod.SetModifiers(modifiers);
			jitMethod.SetReturnType(returnType);
			jitMethod.SetName(name);
			jitMethod.SetBody(jitBlock);
			SetErrorLocation(name);
			PushNativeObject(jitThis);
			PushScope();
			ClearNameGenerator();
			testVariableCollector.PushLocalVariableScope();
			try {
				// Objects are declared before variables, for the same reason as in test methods.
				AddValueObjectDeclarations(value_ren, jitBlock);
				AddValueVariableDeclarations(value_ren, jitBlock);
				SolbevanJITExpr jitExpr = MakeExpr(value_ren);
				SolbevanJITStat jitReturnStat = jitFactory.MakeReturn(jitExpr, jitMethod);
				jitBlock.AddStatement(jitReturnStat);
			}
			finally {
				testVariableCollector.PopLocalVariableScope();
				ClearObjectMap();
				PopScope();
				PopNativeObject();
				SetErrorLocation(null);
			}
			return jitMethod;
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the objects used in the given value.
		/// </p>
		///<param name="value_ren">the rete value.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddValueObjectDeclarations(IlrRtValue value_ren, SolbevanJITBlockStat jitBlock)
		{
			IlrRtValueSet rtObjects = testObjectCollector.GetVariables(value_ren);
			for (int i = 0, n = rtObjects.Size(); i < n; ++i) {
				IlrRtValue rtObject = rtObjects.Get(i);
				if (rtObject is IlrRtObjectValue) {
					IlrRtObjectValue objectRtObject = (IlrRtObjectValue)rtObject;
					AddObjectDeclaration(objectRtObject, jitBlock);
					testVariableCollector.PushLocalVariable(objectRtObject);
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the variables used in the given value.
		/// </p>
		///<param name="value_ren">the rete value.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddValueVariableDeclarations(IlrRtValue value_ren, SolbevanJITBlockStat jitBlock)
		{
			IlrRtValueSet rtVariables = testVariableCollector.GetVariables(value_ren);
			for (int i = 0, n = rtVariables.Size(); i < n; ++i) {
				IlrRtValue rtVariable = rtVariables.Get(i);
				if (rtVariable is IlrVariableBinding) {
					IlrVariableBinding variable = (IlrVariableBinding)rtVariable;
					AddBindingDeclaration(variable, jitBlock);
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a runAction method.
		/// </p>
		///
		/// <p>
		/// This method runs a given action.
		/// </p>
		///<param name="pool">the driver pool.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddRunActionMethod(IlrSEQRTDriverPool pool)
		{
			IlrSEQActionCode[] indexedActionCodes = 
				pool.GetIndexedActions();
			int nbIndexedJitActionMethods = indexedActionCodes.Length;
			IndexedObject[] 
				indexedJitActionMethods = new IndexedObject[nbIndexedJitActionMethods];
			for (int i = 0; i < nbIndexedJitActionMethods; ++i) {
				IlrSEQActionCode actionCode = indexedActionCodes[i];
				int index = pool.GetActionIndex(actionCode);
				SolbevanJITMethodFactory jitActionMethod = 
					AddActionMethod(actionCode, index);
				IndexedObject indexedJitActionMethod = 
					new IndexedObject(index, jitActionMethod);
				indexedJitActionMethods[i] = indexedJitActionMethod;
			}
			// Action indexes are sorted so the recursive RunAction split can route by index <
			// middleIndex.
			SortIndexedObjects(indexedJitActionMethods);
			return AddRunActionMethod(indexedJitActionMethods, 0, nbIndexedJitActionMethods);
		}
		///<summary>
		/// <p>
		/// Sorts the indexed objects.
		/// </p>
		///<param name="indexedObjects">the indexed objects.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SortIndexedObjects(IndexedObject[] indexedObjects)
		{
			IComparer comparator = new IndexedObjectComparator();
			Array.Sort(indexedObjects, comparator);
		}
		///<summary>
		/// <p>
		/// Sorts the indexed objects.
		/// </p>
		///<param name="indexedObjects">the indexed objects.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SortIndexedObjects(ArrayList indexedObjects)
		{
			// The list is copied to an array, sorted, and written back in place, so the caller's
			// ArrayList ends up in ascending index order.
			int size = indexedObjects.Count;
			IndexedObject[] 
				indexedObjectArray = new IndexedObject[size];
			IndexedObject[] 
				sortedObjectArray = (IndexedObject[])
				Collections.ToArray(indexedObjects, indexedObjectArray);
			SortIndexedObjects(sortedObjectArray);
			for (int i = 0; i < size; ++i) {
			    object 
					sortedObject = sortedObjectArray[i];
				indexedObjects[i] = sortedObject;
			}
		}
		///<summary>
		/// <p>
		/// Adds a run action method corresponding to the given indexes.
		/// </p>
		///
		/// <p>
		/// This method activates the given actions.
		/// </p>
		///<param name="indexedJitActionMethods">the indexed jit actions.</param>
		///<param name="beginIndex">the begin index.</param>
		///<param name="endIndex">the end index.</param>
		///<return>Returns the jit method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddRunActionMethod(IndexedObject[] indexedJitActionMethods, int beginIndex, int endIndex)
		{
			int nbIndexedJitActionMethods = endIndex - beginIndex;
			int methodCallsPerMethod = GetMethodCallsPerMethod();
			string name = "RunAction";
			SolbevanJITType voidType = jitReflect.GetVoidType();
			SolbevanJITType intType = jitReflect.GetIntType();
			SolbevanJITType booleanType = jitReflect.GetBooleanType();
			SolbevanJITLocal jitLocalIndex = jitFactory.MakeLocal(0x00, intType, "index");
			// Every RunAction method takes (index, delayed, instance). The leaf cases forward
			// delayed and instance unchanged to the action method.
			SolbevanJITLocal jitLocalDelayed = jitFactory.MakeLocal(0x00, booleanType, "delayed");
			SolbevanJITLocal jitLocalRuleInstance = jitFactory.MakeLocal(0x00, jitRuleInstanceType, "instance");
			SolbevanJITExpr jitIndex = jitFactory.MakeRef(jitLocalIndex);
			SolbevanJITExpr jitDelayed = jitFactory.MakeRef(jitLocalDelayed);
			SolbevanJITExpr jitRuleInstance = jitFactory.MakeRef(jitLocalRuleInstance);
			int modifiers = 0;
			String methodName = null;
			if (nbIndexedJitActionMethods == indexedJitActionMethods.Length) {
				modifiers = SolbevanJITModifier.PUBLIC | 
					SolbevanJITModifier.FINAL | SolbevanJITModifier.OVERRIDE;
				methodName = name;
			}
			else {
				modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
				methodName = name + beginIndex + '_' + endIndex;
			}
			if (nbIndexedJitActionMethods <= methodCallsPerMethod) {
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				SolbevanJITSwitchStat jitSwitch = jitFactory.MakeSwitch();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(voidType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				jitMethod.AddParameter(jitLocalDelayed);
				jitMethod.AddParameter(jitLocalRuleInstance);
				jitMethod.SetBody(jitSwitch);
				jitSwitch.SetValue(jitIndex);
				SetErrorLocation(methodName);
				PushNativeObject(jitThis);
				PushScope();
				ClearNameGenerator();
				try {
					for (int i = beginIndex; i < endIndex; ++i) {
						IndexedObject indexedJitActionMethod = 
							indexedJitActionMethods[i];
						SolbevanJITMethodFactory jitActionMethod =
							(SolbevanJITMethodFactory)indexedJitActionMethod.obj0;
						int index_0 = indexedJitActionMethod.index;
						SolbevanJITExpr jitChoice = jitFactory.MakeInt(index_0);
						SolbevanJITExpr jitInvoke = 
							jitFactory.MakeInvoke(
							jitThis, jitActionMethod, new SolbevanJITExpr[] { jitDelayed, jitRuleInstance });
						SolbevanJITStat jitCaseBody = jitFactory.MakeStat(jitInvoke);
						// Each case ends with a break so it does not fall into the next case.
						// There is no default case, so an unknown action index does nothing.
						SolbevanJITStat jitBreak = jitFactory.MakeBreak(jitSwitch);
						SolbevanJITBlockStat jitBlock = new SolbevanJITBlockStat();
						SolbevanJITSwitchStat.Case jitCase = 
							jitFactory.MakeCase(jitChoice, jitBlock);
						jitBlock.AddStatement(jitCaseBody);
						jitBlock.AddStatement(jitBreak);
						jitSwitch.AddCase(jitCase);
					}
				}
				finally {
					PopScope();
					PopNativeObject();
					SetErrorLocation(null);
				}
				return jitMethod;
			}
			else {
				// The same positional halving applies as for the tests. The void return means both
				// branches are plain calls rather than returns.
				int middleIndex = beginIndex + (nbIndexedJitActionMethods >> 0x01);
				SolbevanJITMethodFactory jitMethodLow = AddRunActionMethod(indexedJitActionMethods, beginIndex, middleIndex);
				SolbevanJITMethodFactory jitMethodHigh = AddRunActionMethod(indexedJitActionMethods, middleIndex, endIndex);
				SolbevanJITMethodFactory jitMethod = AddMethod();
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(voidType);
				jitMethod.SetName(methodName);
				jitMethod.AddParameter(jitLocalIndex);
				jitMethod.AddParameter(jitLocalDelayed);
				jitMethod.AddParameter(jitLocalRuleInstance);
				SolbevanJITExpr jitInvokeLow = jitFactory.MakeInvoke(jitThis, jitMethodLow, new SolbevanJITExpr[] { jitIndex, jitDelayed, jitRuleInstance });
				SolbevanJITExpr jitInvokeHigh = jitFactory.MakeInvoke(jitThis, jitMethodHigh, new SolbevanJITExpr[] { jitIndex, jitDelayed, jitRuleInstance });
				SolbevanJITStat jitStatLow = jitFactory.MakeStat(jitInvokeLow);
				SolbevanJITStat jitStatHigh = jitFactory.MakeStat(jitInvokeHigh);
				SolbevanJITExpr jitMiddleIndex = jitFactory.MakeInt(middleIndex);
				SolbevanJITExpr jitUpTest = jitFactory.MakeLT(jitIndex, jitMiddleIndex);
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitUpTest, jitStatLow, jitStatHigh);
				jitMethod.SetBody(jitIf);
				return jitMethod;
			}
		}
		///<summary>
		/// <p>
		/// Adds an action method corresponding to the given index.
		/// </p>
		///
		/// <p>
		/// This method activates the given action.
		/// </p>
		///<param name="action">the action.</param>
		///<param name="index">the index.</param>
		///<return>Returns the method factory.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddActionMethod(IlrSEQActionCode action, int index_0)
		{
			// The name generator is reset before the parameter names are drawn, so each action
			// method starts numbering afresh.
			ClearNameGenerator();
			SolbevanJITMethodFactory jitMethod = AddMethod();
			SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
			string name = "RunAction_" + index_0;
			int modifiers = SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL;
			SolbevanJITType returnType = jitReflect.GetVoidType();
			SolbevanJITType booleanType = jitReflect.GetBooleanType();
			string jitIndexName = GetNextName();
			string jitInstanceName = GetNextName();
			SolbevanJITLocal jitLocalIsDelayed = jitFactory.MakeLocal(0x00, booleanType, jitIndexName);
			SolbevanJITLocal jitLocalInstance = jitFactory.MakeLocal(0x00, jitRuleInstanceType, jitInstanceName);
			SolbevanJITExpr jitIsDelayed = jitFactory.MakeRef(jitLocalIsDelayed);
			SolbevanJITExpr jitRuleInstance = jitFactory.MakeRef(jitLocalInstance);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			jitMethod.SetModifiers(modifiers);
			jitMethod.SetReturnType(returnType);
			jitMethod.SetName(name);
			jitMethod.AddParameter(jitLocalIsDelayed);
			jitMethod.AddParameter(jitLocalInstance);
			jitMethod.SetBody(jitBlock);
			SetErrorLocation(name);
			PushNativeObject(jitThis);
			PushScope();
			try {
				IlrSEQStatement statement = action.GetStatement();
				// The action statement is translated by visiting it. Visitor methods read the
				// action index, the block, the delayed flag and the instance from fields set by
				// AddActionStatement.
				AddActionStatement(index_0, statement, jitIsDelayed, jitRuleInstance, jitBlock);
			}
			finally {
				ClearObjectMap();
				PopScope();
				PopNativeObject();
				SetErrorLocation(null);
			}
			return jitMethod;
		}
		///<summary>
		/// <p>
		/// Adds an action statement to the current jit block.
		/// </p>
		///<param name="index">the index of the action being translated.</param>
		///<param name="statement">the statement.</param>
		///<param name="jitIsDelayed">whether or not this action is delayed.</param>
		///<param name="jitRuleInstance">the rule instance being used.</param>
		///<param name="jitBlock">the block where to add statements.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddActionStatement(int index_0, IlrSEQStatement statement, SolbevanJITExpr jitIsDelayed_1, SolbevanJITExpr jitRuleInstance_2, SolbevanJITBlockStat jitBlock_3)
		{
			// The visitor state is saved and restored in a finally block. Nested translation, or a
			// throw during Accept, then leaves the fields as they were before this action.
			int oldActionIndex = actionIndex;
			SolbevanJITBlockStat oldJitBlock = jitBlock;
			SolbevanJITExpr oldIsDelayed = jitIsDelayed;
			SolbevanJITExpr oldJitRuleInstance = jitRuleInstance;
			try {
				actionIndex = index_0;
				jitBlock = jitBlock_3;
				jitIsDelayed = jitIsDelayed_1;
				jitRuleInstance = jitRuleInstance_2;
				statement.Accept(this);
			}
			finally {
				actionIndex = oldActionIndex;
				jitBlock = oldJitBlock;
				jitIsDelayed = oldIsDelayed;
				jitRuleInstance = oldJitRuleInstance;
			}
		}
		///<summary>
		/// <p>
		/// Translates the given sequential statement.
		/// </p>
		///
		/// <p>
		/// Block statements are expected to translate themselves into a native Java
		/// block statement.
		/// </p>
		///<param name="statement">the statement to translate.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Visit(IlrSEQRuleThenBlock statement)
		{
			ILOG.Rules.RuleBase rule = statement.GetRule();
			int index = GetRuleIndex(rule);
			// The top native object must be the method's this expression here. The cast fails for
			// any other native object.
			SolbevanJITThisExpr jitThis = (SolbevanJITThisExpr) GetTopNativeObject();
			SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitRuleActivated = 
				jitFactory.MakeInvoke(jitThis, jitIsRuleActivated,
				new SolbevanJITExpr[] { jitIndex });
			SolbevanJITExpr jitAddInstance = MakeAddSequentialInstance(rule, actionIndex);
			SolbevanJITStat jitAddDelayedInstance = jitFactory.MakeStat(jitAddInstance);
			SolbevanJITBlockStat jitThenBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			// When the delayed flag is true, the rule instance is queued with this action index.
			// Otherwise the then block runs the rule at once.
			SolbevanJITStat jitIf = jitFactory.MakeIf(jitIsDelayed, jitAddDelayedInstance, jitThenBlock);
			// Nothing is queued or run unless the rule is activated, which IsRuleActivated checks
			// by rule index at runtime.
			SolbevanJITStat jitIfRule = jitFactory.MakeIf(jitRuleActivated, jitIf);
			// The then block runs in a fixed order: firing check, declarations of the
			// left-hand-side objects and variables, actions, then the firing count update. The
			// actions need the declarations, and the count is updated only after the actions.
			AddCheckRuleFiring(rule, jitThenBlock);
			AddRuleLhsObjectDeclarations(rule, jitThenBlock);
			AddRuleLhsVariableDeclarations(rule, jitThenBlock);
			AddRuleThenActions(rule, jitRuleInstance, jitThenBlock);
			AddUpdateFiringCount(rule, jitThenBlock);
			jitBlock.AddStatement(jitIfRule);
		}
		///<summary>
		/// <p>
		/// Translates the given sequential statement.
		/// </p>
		///
		/// <p>
		/// Block statements are expected to translate themselves into a native Java
		/// block statement.
		/// </p>
		///<param name="statement">the statement to translate.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Visit(IlrSEQRuleElseBlock statement)
		{
			ILOG.Rules.RuleBase rule = statement.GetRule();
			int index = GetRuleIndex(rule);
			SolbevanJITThisExpr jitThis = (SolbevanJITThisExpr) GetTopNativeObject();
			SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitRuleActivated = 
				jitFactory.MakeInvoke(jitThis, jitIsRuleActivated,
				new SolbevanJITExpr[] { jitIndex });
			SolbevanJITExpr jitAddInstance = MakeAddSequentialInstance(rule, actionIndex);
			SolbevanJITStat jitAddDelayedInstance = jitFactory.MakeStat(jitAddInstance);
			SolbevanJITBlockStat jitElseBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
			SolbevanJITStat jitIf = jitFactory.MakeIf(jitIsDelayed, jitAddDelayedInstance, 
				jitElseBlock);
			// The else part follows the same activation and delayed checks and the same order as
			// the then part. Only the actions come from the rule's else part.
			SolbevanJITStat jitIfRule = jitFactory.MakeIf(jitRuleActivated, jitIf);
			AddCheckRuleFiring(rule, jitElseBlock);
			AddRuleLhsObjectDeclarations(rule, jitElseBlock);
			AddRuleLhsVariableDeclarations(rule, jitElseBlock);
			AddRuleElseActions(rule, jitRuleInstance, jitElseBlock);
			AddUpdateFiringCount(rule, jitElseBlock);
			jitBlock.AddStatement(jitIfRule);
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the objects used in the given rule lhs.
		/// </p>
		///<param name="rule">the rete rule.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleLhsObjectDeclarations(ILOG.Rules.RuleBase rule, SolbevanJITBlockStat jitBlock)
		{
			IlrRtValueSet rtVariables = CollectRuleLhsObjectDeclarations(rule);
			for (int i = 0, n = rtVariables.Size(); i < n; ++i) {
				IlrRtValue rtVariable = rtVariables.Get(i);
				if (rtVariable is IlrRtObjectValue) {
					IlrRtObjectValue objectRtVariable = (IlrRtObjectValue)rtVariable;
					AddObjectDeclaration(objectRtVariable, jitBlock);
				}
			}
		}
		///<summary>
		/// <p>
		/// Collects the objects used in the given rule lhs.
		/// </p>
		///<param name="rule">the rete rule.</param>
		///<return>Returns the object variables found in the given rule lhs.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValueSet CollectRuleLhsObjectDeclarations(ILOG.Rules.RuleBase rule) {
			IlrRtValueVariableIdentifier identifier = 
				testObjectCollector.GetVariableIdentifier();
			IlrRtValueSet objects = new IlrRtValueSet(identifier);
			// Bindings without a value contribute no objects. Only bound values are scanned for
			// tuple objects.
			for (int i = 0, n = rule.GetLhsBindingCount(); i < n; ++i) {
				IlrVariableBinding binding = rule.GetLhsBindingAt(i);
				IlrRtValue value_ren = binding.value_ren;
				if (value_ren != null) {
					testObjectCollector.Collect(value_ren, objects);
				}
			}
			return objects;
		}
		///<summary>
		/// <p>
		/// Adds a declaration of the variables used in the given rule lhs.
		/// </p>
		///<param name="rule">the rete rule.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleLhsVariableDeclarations(ILOG.Rules.RuleBase rule, SolbevanJITBlockStat jitBlock)
		{
			for (int i = 0, n = rule.GetLhsBindingCount(); i < n; ++i) {
				IlrVariableBinding
					variable = rule.GetLhsBindingAt(i);
				AddBindingDeclaration(variable, jitBlock);
			}
		}
		///<summary>
		/// <p>
		/// Create assign events for rule lhs variables.
		/// </p>
		///
		/// <p>
		/// If there is a debugger then invoke this method to throw assign events for
		/// lhs variables.
		/// </p>
		///<param name="rule">the rule to use for lhs variables.</param>
		///<param name="jitBlock">the block in which to throw the event.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeNotifyAssignConditionVariables(ILOG.Rules.RuleBase rule, SolbevanJITBlockStat jitBlock)
		{
			IlrJitterDebuggerJitter debugger = GetDebuggerJitter();
			SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
			for (int i = 0, n = rule.GetLhsBindingCount(); i < n; ++i) {
				IlrVariableBinding binding = rule.GetLhsBindingAt(i);
				String name = binding.name;
				IlrReflectClass type = binding.type;
				// This reads each binding's jit variable. It expects the bindings to be declared
				// already, which the then and else blocks do before adding actions.
				SolbevanJITExpr jitValue = GetVariable(binding);
				SolbevanJITExpr jitUpdate = 
					debugger.MakeNotifyAssignVariable(jitDebugger, name, type, 
					jitValue, false);
				SolbevanJITStat jitStat = jitFactory.MakeStat(jitUpdate);
				jitBlock.AddStatement(jitStat);
			}
		}
		///<summary>
		/// <p>
		/// Adds the rule then actions.
		/// </p>
		///<param name="rule">the rule to fire.</param>
		///<param name="jitInstanceExpr">the current rule instance to execute.</param>
		///<param name="jitThenBlock">the block with actions.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleThenActions(ILOG.Rules.RuleBase rule, SolbevanJITExpr jitInstanceExpr, SolbevanJITBlockStat jitThenBlock)
		{
			int nbActions = rule.GetActionCount();
			// The instance argument may be null, for example when the action runs immediately
			// rather than from the queue. In that case the instance is fetched by rule index,
			// priority and arity.
			SolbevanJITExpr jitInstanceTest = jitFactory.MakeEQNull(jitInstanceExpr);
			SolbevanJITExpr jitInstanceGet = MakeGetSequentialInstance(rule);
			SolbevanJITExpr jitInstanceAssign = jitFactory.MakeASSIGN(jitInstanceExpr, jitInstanceGet);
			SolbevanJITStat jitInstanceAssignStat = jitFactory.MakeStat(jitInstanceAssign);
			SolbevanJITStat jitInstanceIfStat = jitFactory.MakeIf(jitInstanceTest, jitInstanceAssignStat);
			// The instance is stored in the ruleInstance field before the actions run, because
			// instance values in actions are translated into reads of that field.
			SolbevanJITExpr jitActivationRuleInstance = MakeRuleInstanceExpr();
			SolbevanJITExpr jitActivationAssign = 
				jitFactory.MakeASSIGN(jitActivationRuleInstance, jitInstanceExpr);
			SolbevanJITStat jitActivationStat = jitFactory.MakeStat(jitActivationAssign);
			jitThenBlock.AddStatement(jitInstanceIfStat);
			jitThenBlock.AddStatement(jitActivationStat);
			
			// With a debugger, the begin notification comes first, then the condition variable
			// assignments, then the actions, and the end notification comes last. Without a
			// debugger, only the actions are emitted.
			if (HasDebuggerMap()) {
				IlrJitterDebuggerJitter debugger = GetDebuggerJitter();
				SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
				SolbevanJITExpr jitInstanceBegin = 
					debugger.MakeNotifyBeginInstance(jitDebugger, jitInstanceExpr);
				SolbevanJITStat jitInstanceBeginStat = jitFactory.MakeStat(jitInstanceBegin);
				SolbevanJITExpr jitInstanceEnd = 
					debugger.MakeNotifyEndInstance(jitDebugger, jitInstanceExpr);
				SolbevanJITStat jitInstanceEndStat = jitFactory.MakeStat(jitInstanceEnd);
				PushScope();
				try {
					// Debugging is switched on only while these actions are generated, and
					// switched off again even if generation throws.
					ActivateDebugging(true);
					try {
						jitThenBlock.AddStatement(jitInstanceBeginStat);
						MakeNotifyAssignConditionVariables(rule, jitThenBlock);
						for (int i = 0; i < nbActions; ++i) {
							IlrRtStatement action = rule.GetActionAt(i);
							MakeStat(action, jitThenBlock);
						}
						jitThenBlock.AddStatement(jitInstanceEndStat);
					}
					finally {
						ActivateDebugging(false);
					}
				}
				finally {
					PopScope();
				}
			}else {
				PushScope();
				try {
					for (int i = 0; i < nbActions; ++i) {
						IlrRtStatement action = rule.GetActionAt(i);
						MakeStat(action, jitThenBlock);
					}
				}
				finally {
					PopScope();
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds the rule else actions.
		/// </p>
		///<param name="rule">the rule to fire.</param>
		///<param name="jitInstanceExpr">the current rule instance to execute.</param>
		///<param name="jitThenBlock">the block with actions.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleElseActions(ILOG.Rules.RuleBase rule, SolbevanJITExpr jitInstanceExpr, SolbevanJITBlockStat jitThenBlock)
		{
			// The else part is read without a null check, so this path requires the rule to have
			// an else part.
			IlrElseRule elsePart = rule.GetElsePart();
			int nbActions = elsePart.GetActionCount();
			SolbevanJITExpr jitInstanceTest = jitFactory.MakeEQNull(jitInstanceExpr);
			SolbevanJITExpr jitInstanceGet = MakeGetSequentialInstance(rule);
			SolbevanJITExpr jitInstanceAssign = jitFactory.MakeASSIGN(jitInstanceExpr, jitInstanceGet);
			SolbevanJITStat jitInstanceAssignStat = jitFactory.MakeStat(jitInstanceAssign);
			SolbevanJITStat jitInstanceIfStat = jitFactory.MakeIf(jitInstanceTest, jitInstanceAssignStat);
			SolbevanJITExpr jitActivationRuleInstance = MakeRuleInstanceExpr();
			SolbevanJITExpr jitActivationAssign = jitFactory.MakeASSIGN(jitActivationRuleInstance, jitInstanceExpr);
			SolbevanJITStat jitActivationStat = jitFactory.MakeStat(jitActivationAssign);
			jitThenBlock.AddStatement(jitInstanceIfStat);
			jitThenBlock.AddStatement(jitActivationStat);
			
			if (HasDebuggerMap()) {
				IlrJitterDebuggerJitter debugger = GetDebuggerJitter();
				SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
				SolbevanJITExpr jitInstanceBegin = debugger.MakeNotifyBeginInstance(jitDebugger, jitInstanceExpr);
				SolbevanJITStat jitInstanceBeginStat = jitFactory.MakeStat(jitInstanceBegin);
				SolbevanJITExpr jitInstanceEnd = debugger.MakeNotifyEndInstance(jitDebugger, jitInstanceExpr);
				SolbevanJITStat jitInstanceEndStat = jitFactory.MakeStat(jitInstanceEnd);
				PushScope();
				try {
					ActivateDebugging(true);
					try {
						jitThenBlock.AddStatement(jitInstanceBeginStat);
						MakeNotifyAssignConditionVariables(rule, jitThenBlock);
						for (int i = 0; i < nbActions; ++i) {
							IlrRtStatement action = elsePart.GetActionAt(i);
							MakeStat(action, jitThenBlock);
						}
						jitThenBlock.AddStatement(jitInstanceEndStat);
					}
					finally {
						ActivateDebugging(false);
					}
				}
				finally {
					PopScope();
				}
			}
			else {
				PushScope();
				try {
					for (int i = 0; i < nbActions; ++i) {
						IlrRtStatement action = elsePart.GetActionAt(i);
						MakeStat(action, jitThenBlock);
					}
				}
				finally {
					PopScope();
				}
			}
		}
		///<summary>
		/// <p>
		/// Adds a check rule firing method call.
		/// </p>
		///<param name="rule">the rete rule.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCheckRuleFiring(ILOG.Rules.RuleBase rule, SolbevanJITBlockStat jitBlock)
		{
			int index = GetRuleIndex(rule);
			SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitActivation = GetTopNativeObject();
			SolbevanJITExpr jitCheckRuleFiringInvoke = 
				jitFactory.MakeInvoke(jitActivation,
				jitCheckRuleFiring,
				new SolbevanJITExpr[] { jitIndex });
			SolbevanJITStat jitCheckRuleFiringStat = jitFactory.MakeStat(jitCheckRuleFiringInvoke);
			jitBlock.AddStatement(jitCheckRuleFiringStat);
		}
		///<summary>
		/// <p>
		/// Adds an update firing count method call.
		/// </p>
		///<param name="rule">the rete rule.</param>
		///<param name="jitBlock">the destination block.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddUpdateFiringCount(ILOG.Rules.RuleBase rule, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITExpr jitActivation = GetTopNativeObject();
			SolbevanJITExpr jitUpdateFiringCountInvoke = 
				jitFactory.MakeInvoke(jitActivation,
				jitUpdateFiringCount);
			SolbevanJITStat jitUpdateFiringCountStat = 
				jitFactory.MakeStat(jitUpdateFiringCountInvoke);
			jitBlock.AddStatement(jitUpdateFiringCountStat);
		}
		///<summary>
		/// <p>
		/// Make the expression representing the priority of the sequential
		/// instance built last.
		/// </p>
		///<param name="rule">the rule to build the instance from.</param>
		///<return>Returns the priority expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSequentialInstancePriority(ILOG.Rules.RuleBase rule)
		{
			IlrRtValue priority = rule.GetPriority();
			if (priority == null) {
				// A rule without a priority gets priority 0.
				return jitFactory.MakeZero();
			}
			return MakeExpr(priority);
		}
		///<summary>
		/// <p>
		/// Make the expression representing the arity of the sequential  instance
		/// built last.
		/// </p>
		///
		/// <p>
		/// The arity of a sequential instance is the number of tests which have to
		/// be passed by the underlying numeric representation of the objects
		/// matching the rule patterns.
		/// </p>
		///<param name="rule">the rule to build the instance from.</param>
		///<return>Returns the arity expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSequentialInstanceArity(ILOG.Rules.RuleBase rule)
		{
			int arity = 0;
			for (int i = 0, n = rule.GetConditionCount(); i < n; ++i) {
				IlrRtCondition condition = rule.GetConditionAt(i);
				// Evaluate conditions do not count toward arity. For example, three conditions of
				// which one is an evaluate give arity 2.
				if (!(condition is IlrRtEvaluateCondition)) {
					++arity;
				}
			}
			return jitFactory.MakeInt(arity);
		}
		///<summary>
		/// <p>
		/// Makes the jit expression which adds a sequential instance for the given
		/// rule.
		/// </p>
		///<param name="rule">the rule.</param>
		///<param name="action_id">the rule action instance index.s</param>
		///<return>Returns the jit expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeAddSequentialInstance(ILOG.Rules.RuleBase rule, int action_id)
		{
			int index = GetRuleIndex(rule);
			SolbevanJITExpr jitRuleIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitRulePriority = MakeSequentialInstancePriority(rule);
			SolbevanJITExpr jitRuleArity = MakeSequentialInstanceArity(rule);
			// The action index is stored with the queued instance. A delayed action can then later
			// be run through RunAction with that index.
			SolbevanJITExpr jitActionInstance = jitFactory.MakeInt(action_id);
			SolbevanJITExpr jitActivation = GetTopNativeObject();
			SolbevanJITExpr jitAddRuleInstanceInvoke = 
				jitFactory.MakeInvoke(
				jitActivation,
				jitAddRuleInstanceMethod,
				new SolbevanJITExpr[] { jitRuleIndex, jitRulePriority, jitRuleArity, jitActionInstance });
			return jitAddRuleInstanceInvoke;
		}
		///<summary>
		/// <p>
		/// Makes the jit expression which gets a sequential instance for the given
		/// rule.
		/// </p>
		///<param name="rule">the rule.</param>
		///<return>Returns the jit expression.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeGetSequentialInstance(ILOG.Rules.RuleBase rule)
		{
			int index = GetRuleIndex(rule);
			SolbevanJITExpr jitRuleIndex = jitFactory.MakeInt(index);
			SolbevanJITExpr jitRulePriority = MakeSequentialInstancePriority(rule);
			SolbevanJITExpr jitRuleArity = MakeSequentialInstanceArity(rule);
			SolbevanJITExpr jitActivation = GetTopNativeObject();
			SolbevanJITExpr jitGetRuleInstanceInvoke = 
				jitFactory.MakeInvoke(
				jitActivation,
				jitGetRuleInstanceMethod,
				new SolbevanJITExpr[] { jitRuleIndex, jitRulePriority, jitRuleArity });
			return jitGetRuleInstanceInvoke;
		}
		///<summary>
		/// <p>
		/// Adds an add rule methods corresponding to the given range of indexes.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddAddRulesMethods(IlrTupleMatcherDefinition definition)
		{
			int methodsPerClass = GetMethodCallsPerMethod();
			int count = GetRuleCount();
			// This is ceiling division. For example, 250 rules at 100 calls per method give 3
			// helper methods, while 0 rules give 0.
			int n = (count + methodsPerClass - 1) / methodsPerClass;
			// With zero rules or a single chunk, AddRules holds the calls itself. An empty rule
			// set yields a body that only returns.
			if (n <= 1) {
				ClearNameGenerator();
				string name = "AddRules";
				SolbevanJITMethodFactory jitMethod = AddAddRulesMethod(definition, name);
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				PushNativeObject(jitThis);
				try {
					ArrayList jitRuleAdds = new ArrayList();
					AddAddRulesTo(0, count, jitRuleAdds);
					int nbJitRuleAdds = jitRuleAdds.Count;
					if (nbJitRuleAdds == 0) {
						SolbevanJITStat jitReturn = jitFactory.MakeReturn(jitMethod);
						jitMethod.SetBody(jitReturn);
					}
					else {
						SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
						for (int i = 0; i < nbJitRuleAdds; ++i) {
							SolbevanJITExpr jitRuleAdd = (SolbevanJITExpr)jitRuleAdds[i];
							SolbevanJITStat jitStat = jitFactory.MakeStat(jitRuleAdd);
							jitBlock.AddStatement(jitStat);
						}
						jitMethod.SetBody(jitBlock);
					}
				}
				finally {
					PopNativeObject();
				}
				jitAddRules = jitMethod;
			}
			else {
				// With several chunks, the class is split before the helpers are added, and again
				// inside the helper loop whenever a class reaches its call budget.
				SplitCurrentClass();
				SolbevanJITMethodFactory[] jitMethods = new SolbevanJITMethodFactory[n];
				AddAddRulesAuxMethods(definition, jitMethods);
				ClearNameGenerator();
				string name = "AddRules";
				SolbevanJITMethodFactory jitMethod = AddAddRulesMethod(definition, name);
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				PushNativeObject(jitThis);
				try {
					SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
					for (int i = 0; i < n; ++i) {
						SolbevanJITMethodFactory jitMethodFactory = jitMethods[i];
						SolbevanJITInvokeExpr jitExpr = 
							jitFactory.MakeInvoke(
							jitThis, jitMethodFactory);
						SolbevanJITStat jitStat = jitFactory.MakeStat(jitExpr);
						jitBlock.AddStatement(jitStat);
					}
					jitMethod.SetBody(jitBlock);
				}
				finally {
					PopNativeObject();
				}
				jitAddRules = jitMethod;
			}

		}
		///<summary>
		/// <p>
		/// Adds an add rules method with the given name.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///<param name="name">the method name.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddAddRulesMethod(IlrTupleMatcherDefinition definition, string name)
		{
			SolbevanJITMethodFactory jitMethod = AddMethod();
			SolbevanJITType type = jitReflect.GetVoidType();
			jitMethod.SetModifiers(SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL);
			jitMethod.SetReturnType(type);
			jitMethod.SetName(name);
			return jitMethod;
		}
		///<summary>
		/// <p>
		/// Adds an add rules method corresponding to the given range of indexes.
		/// </p>
		///<param name="definition">the tuple matcher definition.</param>
		///<param name="jitMethods">the jit rule add methods to populate.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddAddRulesAuxMethods(IlrTupleMatcherDefinition definition, SolbevanJITMethodFactory[] jitMethods)
		{
			int methodCallsPerClass = GetMethodCallsPerClass();
			int methodCallsPerMethod = GetMethodCallsPerMethod();
			int n = jitMethods.Length;
			int count = GetRuleCount();
			int jitMethodCount = 0;
			for (int i = 0; i < n; ++i) {
				// The count tracks AddRule calls in the current class. Once it reaches
				// methodCallsPerClass, later helpers go into a new split class.
				if (jitMethodCount >= methodCallsPerClass) {
					jitMethodCount = 0;
					SplitCurrentClass();
				}
				ClearNameGenerator();
				// Each chunk covers [i*perMethod, min(count, (i+1)*perMethod)). For example, with
				// 250 rules and 100 per method the chunks are 0_100, 100_200 and 200_250.
				int beginIndex = i * methodCallsPerMethod;
				int endIndex = Math.Min(count, beginIndex + methodCallsPerMethod);
				string name = "AddRules_" + beginIndex + '_' + endIndex;
				SolbevanJITMethodFactory jitMethod = AddAddRulesMethod(definition, name);
				SolbevanJITThisExpr jitThis = jitMethod.GetThisExpr();
				PushNativeObject(jitThis);
				try {
					ArrayList jitRuleAdds = new ArrayList();
					AddAddRulesTo(beginIndex, endIndex, jitRuleAdds);
					int nbJitRuleAdds = jitRuleAdds.Count;
					jitMethodCount += nbJitRuleAdds;
					if (nbJitRuleAdds == 0) {
						SolbevanJITStat jitReturn = jitFactory.MakeReturn(jitMethod);
						jitMethod.SetBody(jitReturn);
					}
					else {
						SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock(new SolbevanJITStat[] { });
						for (int j = 0; j < nbJitRuleAdds; ++j) {
							SolbevanJITExpr jitRuleAdd = (SolbevanJITExpr)jitRuleAdds[j];
							SolbevanJITStat jitStat = jitFactory.MakeStat(jitRuleAdd);
							jitBlock.AddStatement(jitStat);
						}
						jitMethod.SetBody(jitBlock);
					}
				}
				finally {
					PopNativeObject();
				}
				jitMethods[i] = jitMethod;
			}
		}
		///<summary>
		/// <p>
		/// Adds a method invocations adding rules corresponding to the given range.
		/// </p>
		///<param name="beginIndex">the begin index.</param>
		///<param name="endIndex">the end index.</param>
		///<param name="jitRuleAdds">the jit rule adds.</param>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddAddRulesTo(int beginIndex, int endIndex, ArrayList jitRuleAdds)
		{
			SolbevanJITThisExpr jitThis = (SolbevanJITThisExpr) GetTopNativeObject();
			for (int i = beginIndex; i < endIndex; ++i) {
				ILOG.Rules.RuleBase rule = GetRuleAt(i);
				// The index is looked up again rather than taking i. The value is the same for a
				// list built by AddRules.
				int index = GetRuleIndex(rule);
				string name = rule.GetName();
				SolbevanJITExpr jitName = jitFactory.MakeString(name);
				SolbevanJITExpr jitIndex = jitFactory.MakeInt(index);
				SolbevanJITExpr jitAddRuleInvoke = 
					jitFactory.MakeInvoke(
					jitThis,
					jitAddRule,
					new SolbevanJITExpr[] { jitName, jitIndex });
				Collections.Add(jitRuleAdds, jitAddRuleInvoke);
			}
			
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the given runtime value.
		/// </p>
		///<param name="value_ren">the runtime value to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtInstanceValue value_ren)
		{
			// Every instance value is the ruleInstance field of the current top native object,
			// which the then and else actions set before running.
			return MakeRuleInstanceExpr();
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the given runtime value.
		/// </p>
		///<param name="value_ren">the runtime value to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtEventTimeValue value_ren)
		{
			// Event time values are rejected in this mode with a jitter exception.
			string information = MakeError("messages.SequentialMode.10");
			throw new IlrJitterException(information);
		}
		///<summary>
		/// <p>
		/// Makes an expression which, given an activation, is true if and only if
		/// the unary test is true.
		/// </p>
		///<param name="test">the test to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtUnaryTemporalTest test)
		{
			string information = MakeError("messages.SequentialMode.6");
			throw new IlrJitterException(information);
		}
		///<summary>
		/// <p>
		/// Makes an expression which, given an activation, is true if and only if
		/// the binary test is true.
		/// </p>
		///<param name="test">the test to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtBinaryTemporalTest test)
		{
			// The test name only selects which error message is thrown. Every binary temporal test
			// is rejected either way.
			string isBefore = test.TestName();
			String errorMessage;
			if (isBefore.Equals("before"))
				errorMessage = MakeError("messages.SequentialMode.7");
			else
				errorMessage = MakeError("messages.SequentialMode.8");
			throw new IlrJitterException(errorMessage);
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the given runtime value.
		/// </p>
		///<param name="value_ren">the runtime value to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtPropertyAccessValue value_ren)
		{
			IlrRtValue underlyingObjectAccessor = value_ren.obj0;
			SolbevanJITExpr underlyingObjectExpr = MakeExpr(underlyingObjectAccessor);
			SolbevanJITType underlyingObjectType = underlyingObjectExpr.GetType();
			SolbevanJITType baseSequentialStrategyClass = jitReflect.GetType(typeof(ILOG.Rules.RuleBase));
			// Property access is supported only on objects whose static type is a RuleBase
			// subtype. It goes through GetPropertyValue(string) and unboxes to the value's type.
			if (jitReflect.IsStaticSubTypeOf(underlyingObjectType,baseSequentialStrategyClass)) {
				string propertyName = value_ren.property;
				SolbevanJITExpr jitPropertyName = jitFactory.MakeString(propertyName);
				SolbevanJITType jitStringType = jitReflect.GetStringType();
				SolbevanJITType[] jitParamTypesForGetPropertyValueMethod = new SolbevanJITType[] { jitStringType };
				String propertyMethodName = "GetPropertyValue";
				SolbevanJITMethod propertyMethod = jitReflect.GetMethod(baseSequentialStrategyClass,
					propertyMethodName, jitParamTypesForGetPropertyValueMethod);
				SolbevanJITExpr propertyExpr = 
					jitFactory.MakeInvoke(underlyingObjectExpr, propertyMethod,
					new SolbevanJITExpr[] { jitPropertyName });
				SolbevanJITExpr unboxed = 
					boxJitter.MakeUnbox(propertyExpr, value_ren.type);
				return unboxed;
			}
			else {
				// A property access on any other type is rejected with a jitter exception.
				string information = MakeError("messages.SequentialMode.16");
				throw new IlrJitterException(information);
			}
		}
		///<summary>
		/// <p>
		/// Makes an expression corresponding to the given runtime value.
		/// </p>
		///<param name="value_ren">the runtime value to translate.</param>
		///<return>Returns the expression corresponding to the runtime value.</return>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtScopeValue value_ren)
		{
			// Scope values are rejected in this mode.
			string information = MakeError("messages.SequentialMode.17");
			throw new IlrJitterException(information);
		}
		///<summary>
		/// <p>
		/// An indexed object, which sorts objects methods along rete indexes.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class IndexedObject {
			/// <summary>
			/// An index of -1 from the empty constructor marks an unset entry. It would sort before
			/// every real pool index.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public readonly int index;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public readonly object obj0;
			///<summary>
			/// <p>
			/// Empty constructor.
			/// </p>
			///</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedObject() : this(-1, null) {}
			///<summary>
			/// <p>
			/// Constructs an indexed object.
			/// </p>
			///<param name="index">the rete index.</param>
			///<param name="obj0">the object.</param>
			///</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedObject(int index_0, object obj0) {
				index = index_0;
				this.obj0 = obj0;
			}
		}
		///<summary>
		/// <p>
		/// An indexed object comparator.
		/// </p>
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class IndexedObjectComparator : IComparer {
			///<summary>
			/// <p>
			/// Empty constructor.
			/// </p>
			///</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IndexedObjectComparator() {}
			///<summary>
			/// <p>
			/// Whether or not this object equals the given object.
			/// </p>
			///<param name="other">the object to compare.</param>
			///<return>Returns true if they're equal; false otherwise.</return>
			///</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public sealed override bool Equals(object other) {
				// Every IndexedObjectComparator equals every other one, since the comparator holds
				// no state.
				return other is IndexedObjectComparator;
			}
			///<summary>
			/// <p>
			/// Returns the result of comparative function over two objects.
			/// </p>
			///
			/// <p>
			/// This function can be used to sort lists.
			/// </p>
			///<param name="first">the first object.</param>
			///<param name="second">the second object.</param>
			///<return>Returns the result of the comparative function.</return>
			///</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int Compare(object first, object second) {
				IndexedObject fst = (IndexedObject)first;
				IndexedObject snd = (IndexedObject)second;
				// Entries sort in ascending index order. Every argument must be an IndexedObject,
				// or the cast throws.
				return fst.index - snd.index;
			}
		}
	}
}
