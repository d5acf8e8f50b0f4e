/*
 * Turns package factories into runtime packages in two passes keyed by package name. The
 * declaration pass creates the package, its functions and empty rule shells, and stores them in
 * per-name tables. The definition pass looks them up again and fills in imports, function bodies,
 * variables, the initial rule, rule conditions, priority and actions, matching factories to
 * declared items by array index. Both passes set currentPackage and the variable compilation
 * environment on entry and clear them on exit. The ExploreCondition overloads build runtime class
 * conditions, keeping objectValue set to the condition's current object while its bindings and
 * tests are explored.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine {

	public partial class IlrFactoryParser : IlrFactoryExplorer {
	
		/// <summary>
		/// First pass: registers the package in result.newPackages under its name so
		/// MakePackageDefinition and ResolveUses can find it, then declares functions and rules
		/// without exploring their bodies or conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakePackageDeclaration(IlrReflectClass contextClass,
					  IlrPackageFactory pkgF) {
			InitEnv(pkgF.name);
			String name = pkgF.name;
			IlrPackage pkg = new IlrPackage(contextClass, ruleset, name);
			pkg.comments = pkgF.formalComment;
			if (pkgF.IsDefaultPackage()) {
				result.defaultPackage = pkg;
			}
			currentPackage = pkg;
			Collections.Put(result.newPackages, name, pkg);
			// The variable environment must be in place before package variables are explored; it
			// is cleared again by ResetVariableCompilationEnv at the end of this method.
			InitVariableCompilationEnv(name);
			ExplorePackageVariablesDeclaration(pkgF, name);
			
			IlrFunctionFactory[] functionF = pkgF.GetFunctions();
			// Kept parallel to functionF, so functions[i] belongs to functionF[i]; an entry is
			// null when the factory has no name, and ExploreFunctionActions then skips it.
			IlrFunction[] functions = new IlrFunction[functionF.Length];
			for (int i = 0; i < functionF.Length; i++) {
				IlrFunctionFactory F = functionF[i];
				functions[i] = ExploreFunctionDefinition(F, contextClass, pkg);
			}
			Collections.Put(this.functions, name, functions);
			
			// Rules are only declared.
			IlrRuleFactory[] ruleF = pkgF.GetRules();
			// Kept parallel to ruleF; r[i] is null when ExploreRuleDeclaration rejects the rule,
			// and ExploreRuleDefinition later returns early for that slot.
			RuleBase[] r = new RuleBase[ruleF.Length];
			for (int i = 0; i < ruleF.Length; i++) {
				r[i] = ExploreRuleDeclaration(ruleF[i], pkg);
				// ResolveUses reads this map to turn an imported rule factory into the runtime
				// rule created here.
				Collections.Put(factoryToRtRules, ruleF[i], r[i]);
			}
			Collections.Put(this.rules, name, r);
			if(pkgF.GetTaskset()!=null){
				MakeTasksetDeclaration(pkgF.GetTaskset(),pkg);
			}
			ResetVariableCompilationEnv();
			currentPackage = null;
		}
	
		/// <summary>
		/// Second pass; does nothing for a name the declaration pass did not register.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakePackageDefinition(IlrReflectClass contextClass, IlrPackageFactory pkgF) {
			String name = pkgF.name;
			IlrPackage pkg = (IlrPackage) Collections.Get(result.newPackages, name);
			if (pkg == null) {
				return;
			}
			currentPackage = pkg;
			// Any package whose declaration pass has already run is found here through
			// result.newPackages, as well as packages already in the ruleset.
			ResolveUses(pkgF, pkg);
			InitVariableCompilationEnv(name);
			IlrFunction[] fs = (IlrFunction[]) Collections.Get(functions, name);
			if (fs != null) {
				IlrFunctionFactory[] Fs = pkgF.GetFunctions();
				// The loop bound comes from the stored array, and Fs[i] is assumed to be the same
				// factory that produced fs[i] in the declaration pass.
				for (int i = 0, I = fs.Length; i < I; i++) {
					ExploreFunctionActions(Fs[i], fs[i]);
				}
			}
			ExplorePackageVariablesDefinition(pkgF, pkg);
			ExploreInitialRule(pkgF, pkg);
			RuleBase[] ra = (RuleBase[]) Collections.Get(rules, name);
			if (ra != null) {
				IlrRuleFactory[] raf = pkgF.GetRules();
				for (int i = 0, I = raf.Length; i < I; i++) {
					ExploreRuleDefinition(raf[i], ra[i]);
				}
			}
			// Cleared before the taskset definition, so values left over from rule exploration are
			// not seen there.
			objectValue = null;
			instanceValue = null;
			if(pkgF.GetTaskset()!=null){
				MakeTasksetDefinition(pkgF.GetTaskset(),pkg);
			}
			ResetVariableCompilationEnv();
			currentPackage = null;
		}
		
		/// <summary>
		/// Adds imports to pkg from three sources: imported package factories, imported rule
		/// factories and imported rule names. Any import that cannot be found is skipped without an
		/// error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ResolveUses(IlrPackageFactory pkgF, IlrPackage pkg) {
			// Resolve package uses
			IList imports = pkgF.GetImportedPackages();
			if (imports != null) {
				int count = imports.Count;
				for (int i = 0; i < count; i++) {
					IlrPackageFactory F = (IlrPackageFactory) imports[i];
					// A package already in the ruleset takes precedence over one declared in the
					// current run under the same name.
					IlrPackage use = this.ruleset.GetPackage(F.name);
					if (use != null) {
						pkg.AddImportedPackage(use);
					}
					else {
						use = (IlrPackage) Collections.Get(result.newPackages, F.name);
						if (use != null) {
							pkg.AddImportedPackage(use);
						}
					}
				}
			}
			
			// Resolve rule uses
			IList uses = pkgF.GetImportedRules();
			if (uses != null) {
				int count = uses.Count;
				for (int i = 0; i < count; i++) {
					IlrRuleFactory F = (IlrRuleFactory) uses[i];
					RuleBase use = (RuleBase) Collections.Get(this.factoryToRtRules, F);
					if (use != null) {
						pkg.AddImportedRule(use);	
					}
				}
			}
			
			IList @import = pkgF.GetImportedRuleNames();
			if (@import != null) {
				int count = @import.Count;
				for (int i = 0; i < count; i++) {
					String qualifiedName = (String) @import[i];
					// Splits at the last dot, so "a.b.r" looks up rule "r" in package "a.b". A
					// name without a dot is looked up in the ruleset's default package.
					int dotIndex = qualifiedName.LastIndexOf('.');
					IlrPackage pack;
					String packageName;
					if (dotIndex == -1) {
						pack = ruleset.GetDefaultPackage();
						packageName = qualifiedName;
					} else {
				        String packageN = qualifiedName.Substring(0, dotIndex);
						pack = ruleset.GetPackage(packageN);
						packageName = qualifiedName.Substring(dotIndex + 1);
					}
					// Only packages already in the ruleset are searched here, not
					// result.newPackages.
					if (pack != null) {
						RuleBase r = pack.GetRule(packageName);
						if (r != null) {
							pkg.AddImportedRule(r);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Clears only the current references. The per-package tables stay in packageVariableStacks
		/// and pkgPackageBindings, so InitVariableCompilationEnv reuses them for the same package
		/// name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ResetVariableCompilationEnv() {
			packageVariableStack = null;
			packageBindings = null;
		}
		
		/// <summary>
		/// Gets or creates the variable stack and the binding table for pkgName and makes them
		/// current, so both passes over a package share the same tables.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitVariableCompilationEnv(String pkgName) {
			Hashtable stack = (Hashtable) packageVariableStacks[pkgName]; 
			if (stack==null) {
				stack = new Hashtable();
				Collections.Put(packageVariableStacks, pkgName, stack);
			}
			packageVariableStack = stack;
			Hashtable binds = (Hashtable) Collections.Get(pkgPackageBindings, pkgName); 
			if (binds==null) {
				binds = new Hashtable();
				Collections.Put(pkgPackageBindings, pkgName, binds);
			}
			packageBindings = binds;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreInitialRule(IlrPackageFactory factory, IlrPackage pkg) {
			// Tables are reset even when there are no initial actions.
			ResetTables();
			IlrStatement[] actions = factory.GetInitialActions();
			if (actions==null) {
				return;
			}
			// this.rule is pointed at the new rule while its statements are built and cleared
			// afterwards; statements that MakeStatement returns as null are dropped.
			RuleBase initial = new RuleBase(this.ruleset.GetReflectContextClass(), pkg, "initialRule");
			pkg.SetInitialRule(initial);
			this.rule = initial;
			for (int i = 0, I = actions.Length; i < I; i++) {
				IlrRtStatement stmt = MakeStatement(actions[i]);
				if (stmt!=null) {
					initial.AddAction(stmt);
				} 
			}
			rule = null;		
		}
		
		/// <summary>
		/// A function with a statement body uses the given contextClass. Otherwise the body is cast
		/// to a lookup-table body, and a different body type throws InvalidCastException. The
		/// lookup-table function takes the ruleset's reflect context class instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunction CreateFunction(IlrFunctionFactory functionF, IlrReflectClass contextClass, IlrPackage pkg) {
			if (functionF.HasStatementBody()) {
				return new IlrFunction(contextClass, pkg, functionF.GetShortName(), Map(functionF.GetReflectReturnType()));
			}
			IlrLutModel lut = ((IlrFunctionBodyFactory.LookupTableBody) functionF.GetBody()).GetLookupTable();
			return new IlrFunction(ruleset.GetReflectContextClass(), pkg, functionF.GetShortName(), lut, Map(functionF.GetReflectReturnType()));
		}
		
		/// <summary>
		/// Returns null only when the factory has no name. In every other case it returns the new
		/// function, even when it is recorded as modified or an error is reported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunction ExploreFunctionDefinition(IlrFunctionFactory factory, IlrReflectClass contextClass, IlrPackage pkg) {
			functionFactory = factory;
			ResetTables();
			String pkgName = pkg.GetName();
			IlrFunction function = null;
			bool hidden = factory.GetHidden();

			String name = factory.GetShortName();
			if (name == null) {
				AddError(IlrMessages.GetMessage("messages.Function.10"));
			} 
			else {
				function = CreateFunction(factory, contextClass, pkg);
				function.comments = factory.GetFormalComment();
				function.hidden = hidden;
				// Arguments are added before the lookup below, so the signature comparison
				// includes them.
				ExploreFunctionArguments(factory, function);
				IlrPackage existing = ruleset.GetPackage(pkgName);
				IlrFunction eFunction = null;
				if (existing != null) {
					eFunction = existing.GetFunction(name, (IlrType[]) factory.GetArgumentTypes());
				}				
				// A new name and argument list is added to pkg. If the existing package holds one
				// with an equal signature, it is recorded as modified and the factory is mapped to
				// the existing function. Any other match is reported as an error.
				if (eFunction == null) {
					try {
						pkg.AddFunction(function);
						Collections.Put(factoryToNewRtFunctions, factory, function);
					} catch (IlrErrorException e) {
						// Each message carried by the exception is reported as a separate error,
						// so the declaration pass goes on.
						String[] messages = e.ToStringArray();
						for (int i = 0; i < messages.Length; i++) {
							AddError(messages[i]);
						}
					}
				}
				else if (eFunction.GetSignature().Equals(function.GetSignature())) {
					AddModifiedFunction(pkgName, function);
					Collections.Put(factoryToModifiedRtFunctions, factory, eFunction);
				}
				else {	
				    String msg = function.GetSignature() + " " + IlrMessages.GetMessage("messages.Function.12");
				    AddError(msg);
				}
			}
			functionFactory = null;
			return function;
		}
		
		/// <summary>
		/// Expects result.modifiedFunctions to already hold a list for pkgName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddModifiedFunction(String pkgName, IlrFunction function) {
			IList namedFunctions = (IList) Collections.Get(result.modifiedFunctions, pkgName);
			Collections.Add(namedFunctions, function);
		}
		
		/// <summary>
		/// On a duplicate argument name it reports one error and stops, so the remaining arguments
		/// are not added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreFunctionArguments(IlrFunctionFactory factory, IlrFunction function) {
		IIterator iter = factory.EnumerateArguments();
		while (iter.HasNext()) {
			IlrVariable arg = (IlrVariable) iter.Next();
			String name = arg.GetShortName();
			if (function.HasArgument(name)) {
				AddError(IlrMessages.Format("messages.Function.20", new Object[]{name}));
				return;
			}
			IlrVariableBinding binding = new IlrVariableBinding(name, Map(((IlrVariableElement) arg).GetReflectType()));
			function.AddArgument(binding);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	private void ExploreFunctionActions(IlrFunctionFactory factory, IlrFunction function) {
		// Lookup-table functions have no statements to build.
		if (!factory.HasStatementBody()) {
			return;
		}
		if (function != null) {
			ResetTables();
			functionFactory = factory;
			// Arguments are registered as variables before the statements are built.
			IList args = function.arguments;
			for (int i = 0; i < args.Count; i++) {
				AddFunctionArgument((IlrVariableBinding) args[i]);
			}
			IIterator actions = factory.EnumerateStatements();
			while (actions.HasNext()) {
				IlrRtStatement stmt = MakeStatement((IlrStatement) actions.Next());
				if (stmt != null) {
					function.AddAction(stmt);
				} 
			}
			// The checker runs on the factory after all statements are built, and each of its
			// errors is reported.
			IlrFunctionChecker checker = new IlrFunctionChecker(factory);
			if (!checker.Check()) {
				IlrFunctionChecker.Error[] errors = checker.GetErrors();
				for (int i = 0; i < errors.Length; i++) {
					AddError(errors[i].GetErrorMessage());
				}
			}
			functionFactory = null;
		}			
	}
	
	/// <summary>
	/// Returns null with an error when the rule has no name, has no conditions, or starts with a
	/// time condition. Otherwise it creates the rule, adds it to the package and to a group, and
	/// explores no conditions or actions yet.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private RuleBase ExploreRuleDeclaration(IlrRuleFactory factory, IlrPackage pkg) {
		ResetTables();
		String rulename = factory.GetShortName();
		String packetName = factory.packetName;
		ruleFactory = factory;
		if (rulename == null) {
			AddError(IlrMessages.GetMessage("messages.Rule.10"));
			return null;
		}
		IIterator conds = factory.EnumerateConditions();
		if (!conds.HasNext()) {
			AddError(IlrMessages.GetMessage("messages.Rule.11"));
			return null;
		}
		IlrCondition firstCondition = (IlrCondition) conds.Next();
		if (firstCondition is IlrTimeCondition) {
			AddError(IlrMessages.GetMessage("messages.Rule.13"));
			return null;
		}
		rule = new RuleBase(ruleset.GetReflectContextClass(), pkg, packetName, rulename);
		rule.comments = factory.formalComment;
		rule.properties.PutAll(factory.GetProperties());
		pkg.AddRule(rule);

		// When the rule has no "ilog.rules.group" property, groupName stays null and
		// AddRuleInGroup places the rule in a group named after the rule itself.
		String groupName=(String)factory.GetPropertyValue("ilog.rules.group");
		AddRuleInGroup(rule,groupName);
				
		ruleFactory = null;
		RuleBase r = rule;
		rule = null;
		return r;
	}
		
	/// <summary>
	/// Reuses the group of that name from result.groups if one exists and otherwise creates it.
	/// PutGroup is called in both cases before the rule is added.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void AddRuleInGroup(RuleBase rule_0,String groupName)
	{
		IlrGroup group=null;
		if(groupName == null)
		{
			groupName=rule_0.GetName();
		}
		if(result.groups!=null)
		{
			group=(IlrGroup)Collections.Get(result.groups,groupName);
		}
		if(group == null)
		{
			group=new IlrGroup(groupName);
		}
		result.PutGroup(group);
		group.AddRule(rule_0);
	}


	/// <summary>
	/// Null means the declaration was rejected. Otherwise it builds conditions, then priority, then
	/// actions on the rule object made in the declaration pass.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void ExploreRuleDefinition(IlrRuleFactory factory, RuleBase rule_0) {
		if (rule_0 == null) {
			return;
		}
		ResetTables();
		ruleFactory = factory;
		rule = rule_0;
		ExploreLhs(factory);
		ExplorePriority(factory.priority);
		ExploreRhs(factory);
		ruleFactory = null;
		rule = null;
	}
	
	/// <summary>
	/// Only conditions that are not evaluate conditions count toward the limit of 20. With 22 class
	/// conditions, the 21st and 22nd are still built but not added, and one error is reported. Once
	/// the count passes 20, later evaluate conditions are not added either.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void ExploreLhs(IlrRuleFactory factory) {
		IlrCondition[] conds = factory.GetConditions();
		bool hasElse = factory.UseElse();
		inEvaluateForElse = false;
		inConditionPart = true;
		int maxCount = 20;
		int length = conds.Length;
		int count = 0;
		for (int i = 0; i < length; i++) {
			// True only while the last condition is built, and only for a rule with an else part.
			inEvaluateForElse = hasElse && (i == length - 1);
			IlrCondition c = conds[i];
			IlrRtCondition cond = MakeCondition(c);
			if (!(c is IlrEvaluateCondition)) {
				count++;
			}
			if (cond != null && count <= maxCount) {
				rule.AddCondition(cond);
			}
		} 
		inConditionPart = false;
		if (count > maxCount) {
			String message = IlrMessages.Format("messages.Rule.12", new Object[]
				{factory.name, maxCount}
			);
			AddError(message);
		}
	}
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void ExploreRhs(IlrRuleFactory factory) {
		// Delayed objects on the variable stack are activated after the conditions and before any
		// action is built.
		instanceValue = new IlrRtInstanceValue(reflect);
		variableStack.ActivateDelayedObjects();
		// The then-actions and the else-actions are each built inside their own block.
		EnterBlock();
		IIterator actions = factory.EnumerateStatements();
		while (actions.HasNext()) {
			IlrRtStatement stmt = MakeStatement((IlrStatement) actions.Next());
			if (stmt != null) {
				rule.AddAction(stmt);
			} 
		}
		ExitBlock();
		EnterBlock();
		actions = factory.EnumerateElseStatements();
		while (actions.HasNext()) {
			IlrRtStatement stmt = MakeStatement((IlrStatement) actions.Next());
			if (stmt != null) {
				rule.AddElseAction(stmt);
			}
		} 
		ExitBlock();
		instanceValue = null;
	}
	
	/// <summary>
	/// Sets the enumerator only when its value builds and its type suits the class scope. The
	/// clause "in" is checked with IsInEnumerator and any other clause with IsFromEnumerator.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void ExploreEnumerator(IlrClassCondition factory, IlrRtClassCondition cond) {
		if (factory.GetEnumerator() == null) {
			return;
		}
		IlrRtValue enumValue = MakeValue(factory.GetEnumerator());
		if (enumValue == null) {
			return;
		}
		String enumClause = factory.GetEnumeratorClause();
		IlrReflectClass classScope = Map(factory.GetReflectClassScope());
		IlrReflectClass_Constants.Applicable applicable;
		if("in".Equals(enumClause)) {
			applicable = reflect.IsInEnumerator(classScope, enumValue.type);
		}
		else {
			applicable = reflect.IsFromEnumerator(classScope, enumValue.type);
		}
		if (applicable != IlrReflectClass_Constants.Applicable.APPLICABLE) {
			String msg = IlrMessages.Format("messages.Typing.51", new Object[]{enumClause});
			AddError(msg);
			return;
		}
		cond.SetEnumerator(enumClause, enumValue);
	}

	/// <summary>
	/// Marks the condition as an event condition when the factory declares one. A class that
	/// implements the event type without being declared an event condition is an error.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private void CheckEventCondition(IlrClassCondition factory, IlrRtClassCondition cond, IlrReflectClass clazz) {
		if (factory.IsEventCondition()) {
			cond.eventCondition = true;
		}
		else if (reflect.ImplementsIlrEvent(clazz)) {
			AddError(IlrMessages.GetMessage("messages.Rule.15"));
		}
	}
	
	/// <summary>
	/// conditionCount++ gives each class condition in the rule the next index. Unlike the not and
	/// exists forms, a simple condition explores an object binding, and its bindings are not put in
	/// a separate block.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Object ExploreCondition(IlrSimpleCondition factory) {
		IlrReflectClass classScope = Map(factory.GetReflectClassScope());
		CheckPublic(classScope);
		IlrSimpleClassCondition cond = new IlrSimpleClassCondition(rule, classScope, conditionCount++);
		IlrRtObjectValue objectValue = cond.currentObject;
		AddRuntimeValue(factory, objectValue);
		CheckEventCondition(factory, cond, classScope);
		ExploreEnumerator(factory, cond);
		this.objectValue = objectValue;
		ExploreObjectBinding(cond, factory.GetObjectBinding());
		ExploreBindings(cond, factory);
		ExploreTests(cond, factory);
		this.objectValue = null;
		return cond;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public Object ExploreCondition(IlrNotCondition factory) {
		IlrReflectClass classScope = Map(factory.GetReflectClassScope());
		CheckPublic(classScope);
		IlrNotClassCondition cond = new IlrNotClassCondition(rule, classScope, conditionCount++);
		IlrRtObjectValue objectValue = cond.currentObject;
		AddRuntimeValue(factory, objectValue);
		CheckEventCondition(factory, cond, classScope);
		ExploreEnumerator(factory, cond);
		this.objectValue = objectValue;
		EnterBlock();
		ExploreBindings(cond, factory);
		ExploreTests(cond, factory);
		ExitBlock();
		this.objectValue = null;
		return cond;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public Object ExploreCondition(IlrExistsCondition factory) {
		IlrReflectClass classScope = Map(factory.GetReflectClassScope());
		CheckPublic(classScope);
		IlrExistsClassCondition cond = new IlrExistsClassCondition(rule, classScope, conditionCount++);
		IlrRtObjectValue objectValue = cond.currentObject;
		AddRuntimeValue(factory, objectValue);
		CheckEventCondition(factory, cond, classScope);
		ExploreEnumerator(factory, cond);
		this.objectValue = objectValue;
		EnterBlock();
		ExploreBindings(cond, factory);
		ExploreTests(cond, factory);
		ExitBlock();
		this.objectValue = null;
		return cond;
	}

	/// <summary>
	/// Returns null when the collector cannot be built, after the condition index has already been
	/// used. The collected element's bindings and tests run in a block against the element's
	/// current object. The object binding, bindings and tests of the collect itself then run
	/// against the collector's current object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Object ExploreCondition(IlrCollectCondition factory) {
		IlrCollectElement collectElement = factory.GetCollectElement();
		IlrReflectClass classScope = Map(collectElement.GetReflectClassScope());
		CheckPublic(classScope);
		IlrCollectClassCondition cond = new IlrCollectClassCondition(rule, classScope, conditionCount++);
		IlrRtValue collector = ExploreCollector(factory);
		if (collector==null) {
			return null;
		}
		cond.SetCollector(collector);
		ExploreEnumerator(collectElement, cond);
		IlrRtObjectValue collectorCurrentObject = new IlrRtObjectValue(cond, collector.type);
		cond.collectorCurrentObject = collectorCurrentObject;
		IlrRtObjectValue objectValue = cond.currentObject;
		AddRuntimeValue(collectElement, objectValue);
		AddRuntimeValue(factory, collectorCurrentObject);
		CheckEventCondition(collectElement, cond, classScope);
		this.objectValue = objectValue;
		EnterBlock();
		ExploreBindings(cond, collectElement);
		ExploreTests(cond, collectElement);
		ExitBlock();
		this.objectValue = collectorCurrentObject;
		ExploreObjectBinding(cond, factory.GetObjectBinding());
		ExploreCollectBindings(factory, cond);
		ExploreCollectTests(factory, cond);
		this.objectValue = null;
		return cond;
	}
	
	/// <summary>
	/// Evaluate conditions get index -1 and do not advance conditionCount.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Object ExploreCondition(IlrEvaluateCondition factory) {
		IlrRtEvaluateCondition cond = new IlrRtEvaluateCondition(rule, -1);
		ExploreBindings(cond, factory);
		ExploreTests(cond, factory);
		return cond;
	}
	}
}
