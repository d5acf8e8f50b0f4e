/*
 * Compiles every function of a rule set into one generated class and creates caller objects from
 * it. A GenerateClass overload gathers the rule set's functions and variable bindings into a
 * definition and translates it with the shared jitClassDriver into a class factory. It then builds
 * a System.Type from that factory and stores both the type and its (native context class, driver
 * class) constructor in fields. NewInstance invokes that stored constructor with a RuleEngineBase
 * and the same driver, so a GenerateClass overload must run first on the same instance.
 */
using System;
using System.Collections;
using System.Reflection;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.CodeDom;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential {
	internal class IlrRulesetFunctionJitter : IlrRulesetFunctionJitterI {
		internal RuleSetBase ruleset;
		internal IlrReflectClass contextClass;
		/// <summary>
		/// Created once per jitter and handed both to the translator and to every instance
		/// NewInstance creates, so all callers built by one jitter share a single driver.
		/// </summary>
		internal IlrJitterClassDriver jitClassDriver;
		internal System.Type clazz;
		internal ConstructorInfo constructor;
		public IlrRulesetFunctionJitter(RuleSetBase ruleset) {
			this.ruleset = ruleset;
			contextClass = ruleset.GetReflectContextClass();
			jitClassDriver = new IlrJitterClassDriver();
		}
		/// <summary>
		/// Static, so the suffix sequence is shared by every jitter in the process: the first
		/// generated class is ilog.generated.GeneratedFunctionSet0, the next GeneratedFunctionSet1,
		/// and so on, which keeps class names distinct.
		/// </summary>
		static int COUNTER = 0;
		private IlrRhsBind[] GetRulesetVariables() {
			IList variables = ruleset.GetVariableBindings();
			int count = variables.Count;
			IlrRhsBind[] array = new IlrRhsBind[count];
            ILOG.J2CsMapping.Collections.Collections.ToArray(variables,array);
			return array;
		}
		private int NextCount() {
			return ILOG.CoreRuleEngine.Engine.Sequential.IlrRulesetFunctionJitter.COUNTER++;
		}
		public ILOG.Rules.RuleSetBase GetRuleset() {
			return ruleset;
		}
		public IlrJitterClassDriver GetJitterClassDriver() {
			return jitClassDriver;
		}
		public System.Type GetGeneratedClass() {
			return clazz;
		}
		public void GenerateClass() {
		}
		public void GenerateClass(string dirname) {
			SolbevanJITReflect jitReflect = new ILOG.CoreRuleEngine.Jit.Vm.SolbevanJITCSharpReflect();
			ruleset.GetReflect();
			IlrFunction[] functions = ruleset.GetAllFunctions();
			IlrRhsBind[] variables = GetRulesetVariables();
			IlrFunctionJitterDefinition definition = new IlrFunctionJitterDefinition(this.contextClass, variables, functions);
			string name = "ilog.generated.GeneratedFunctionSet" + NextCount();
			definition.SetClassName(name);
			IlrJittedFunctionInvokerJitter jitter = new IlrJittedFunctionInvokerJitter(jitReflect);
			SolbevanJITClassFactory clazz = jitter.Translate(definition, jitClassDriver);
			// Only this single factory is built here; unlike the other overload, superclass
			// factories are not collected through GetHierarchy.
			this.clazz = new ClassBuilder().Build(new SolbevanJITClassFactory[] { clazz });
			System.Type contextClass = ((ILOG.CoreRuleEngine.Bom.IlrType)(this.contextClass)).GetNativeClass();
			System.Type driverClass = jitClassDriver.GetType();
			System.Type[] signature = new System.Type[] { contextClass, driverClass };
			try {
				this.constructor = this.clazz.GetConstructor(signature);
			}
			catch (AmbiguousMatchException) {
				this.constructor = null;
				String str = String.Concat(new System.String[] { "the generated class ", this.clazz.FullName, " misses a constructor with this signature: (", contextClass.FullName, ",", driverClass.FullName, ")"});
				throw new System.Exception(str);
			}
		}
		public void GenerateClass(string dirname, IlrFunction[] funcs, IDictionary thisExpr, IDictionary bindingsReplacement) {
			SolbevanJITReflect jitReflect = new ILOG.CoreRuleEngine.Jit.Vm.SolbevanJITCSharpReflect();
			ruleset.GetReflect();
			// Caller-supplied functions come first, then the rule set's own: with 2 extra and 3
			// rule set functions the array has 5 slots, extras at 0 and 1, rule set functions at 2
			// to 4.
			IlrFunction[] functions = new IlrFunction[funcs.Length + ruleset.GetAllFunctions().Length];
			int index = 0;
			for (int loop_0 = 0; loop_0 < funcs.Length; loop_0++) {
				IlrFunction func = funcs[loop_0];
				functions[index++] = func;
			}
			for (int loop_1 = 0; loop_1 < ruleset.GetAllFunctions().Length; loop_1++) {
				IlrFunction func = ruleset.GetAllFunctions()[loop_1];
				functions[index++] = func;
			}
			IlrRhsBind[] variables = GetRulesetVariables();
			IlrFunctionJitterDefinition definition = new IlrFunctionJitterDefinition(this.contextClass, variables, functions);
			string name = "ilog.generated.GeneratedFunctionSet" + NextCount();
			definition.SetClassName(name);
			IlrJittedFunctionInvokerJitter jitter = new IlrJittedFunctionInvokerJitter(jitReflect);
			// Each key is a runtime value and each entry value a variable binding; the value is
			// registered on the jitter as a reference to a local at index 0 with the binding's
			// type and name, and all registrations are made before Translate runs.
			foreach (DictionaryEntry entry in thisExpr) {
				IlrRtValue obj = ((IlrRtValue) entry.Key);
				IlrVariableBinding var = ((IlrVariableBinding) entry.Value);
				SolbevanJITLocal local = jitter.MakeLocal(0, var.type, var.name);
				SolbevanJITLocalExpr localExpr = jitter.jitFactory.MakeRef(local);
				jitter.AddObjectExpr(obj, localExpr);
			}
			SolbevanJITClassFactory clazz = jitter.Translate(definition, jitClassDriver);
			this.clazz = new ClassBuilder().Build(GetHierarchy(clazz));
			System.Type contextClass = ((ILOG.CoreRuleEngine.Bom.IlrType)(this.contextClass)).GetNativeClass();
			System.Type driverClass = jitClassDriver.GetType();
			System.Type[] signature = new System.Type[] { contextClass, driverClass };
			try {
				this.constructor = this.clazz.GetConstructor(signature);
			}
			catch (AmbiguousMatchException) {
				this.constructor = null;
				String str = String.Concat(new System.String[] { "the generated class ", this.clazz.FullName, " misses a constructor with this signature: (", contextClass.FullName, ",", driverClass.FullName, ")"});
				throw new System.Exception(str);
			}
		}
		/// <summary>
		/// Walks the superclass chain from the given factory and collects each ancestor that is
		/// itself a class factory; the walk stops at the first super type that is not one, or at
		/// null, and the result lists the given factory first, then its ancestors outward.
		/// </summary>
		private SolbevanJITClassFactory[] GetHierarchy(SolbevanJITClassFactory clazz) {
			ArrayList array = new ArrayList();
			SolbevanJITType t = clazz;
			while (t is SolbevanJITClassFactory) {
				SolbevanJITClassFactory current = ((SolbevanJITClassFactory) t);
				array.Add(current);
				t = current.GetSuperClass();
			}
			SolbevanJITClassFactory[] classes = ((SolbevanJITClassFactory[]) array.ToArray(typeof(SolbevanJITClassFactory)));
			return classes;
		}
		public IlrJittedFunctionCaller NewInstance(RuleEngineBase ctx) {
			// A constructor is present only after a GenerateClass overload has found one;
			// otherwise this throws TargetException.
			if (constructor == null) {
				String msg = "no appropriate constructor was found";
				throw new TargetException(msg);
			}
			try {
				object[] parameters = new object[] { ctx, jitClassDriver };
				object instance = constructor.Invoke(parameters);
				IlrJittedFunctionCaller caller = ((IlrJittedFunctionCaller) instance);
				return caller;
			}
			catch (MemberAccessException) {
				String msg = "constructor was not correctly generated";
				throw new TargetException(msg);
			}
		}
	}
}
