/*
 * Gathers, on top of the action-runner definition, everything needed to describe one sequential
 * rule task: variable bindings, functions, initial and final actions, rules, the classes being
 * matched, firing settings and tuning options. The three-argument constructor copies these from a
 * ruleset and a task. It then names the definition from the task's JIT class name. Each tuning
 * option is resolved in three steps: the task's own properties, then the ruleset property
 * "<key>.<taskName>", then the plain ruleset key, with a built-in default last. Rules and object
 * classes live in ArrayLists that the Add, Get and Clear methods share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Engine;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTupleMatcherDefinition : IlrActionRunnerDefinition
	{
		/// <summary>
		/// Default for ruleModifiers, set by the public constructor and restored by
		/// ClearTupleMatcher.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int RULE_MODIFIERS = 20;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int FIRING_LIMIT = 0;
		/// <summary>
		/// IlrReflectClass entries in insertion order. Duplicates are allowed and are deliberate
		/// when the list is filled from rules (see AddClassTo).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList objectClasses;
		/// <summary>
		/// Becomes true only through AddObjectClass and false only through ClearObjectClasses. The
		/// rule-based fill in SetObjectClassesFromRules bypasses AddObjectClass, so the flag stays
		/// false there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool objectClassesSet;
		/// <summary>
		/// Created on the first SetObjectClassesFromRules call and reused afterwards. It holds no
		/// state of its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTupleMatcherDefinition.RuleClassesCollector collector;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList rules;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ruleModifiers;
		/// <summary>
		/// The public constructor starts this at 1 and the private one at 0. ClearTupleMatcher does
		/// not reset it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int firing;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int firingLimit;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRuleTask task;
		/// <summary>
		/// Leaves both lists null and ruleModifiers at 0. Any method that touches rules or
		/// objectClasses would throw until the lists are assigned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTupleMatcherDefinition()
		{
			this.objectClasses = null;
			this.objectClassesSet = false;
			this.collector = null;
			this.rules = null;
			this.ruleModifiers = 0;
			this.firing = 0;
			this.firingLimit = 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTupleMatcherDefinition(IlrReflectClass contextClass) : base(contextClass)
		{
			this.objectClasses = new ArrayList();
			this.objectClassesSet = false;
			this.collector = null;
			this.rules = new ArrayList();
			this.ruleModifiers = IlrTupleMatcherDefinition.RULE_MODIFIERS;
			this.firing = 1;
			this.firingLimit = 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTupleMatcherDefinition(RuleSetBase ruleset) : this(ruleset.GetReflectContextClass())
		{
			this.Initialize(ruleset);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTupleMatcherDefinition(RuleSetBase ruleset, IlrRuleTask task_0, RuleBase[] rules_1) : this(ruleset.GetReflectContextClass())
		{
			this.Initialize(ruleset, task_0, rules_1);
			// The final name is GENERATION_PACKAGE, then '.', then the platform-adjusted JIT class
			// name. Appending a char to a string concatenates it as text.
			string jitClassName = task_0.ComputeJITClassName();
			string className = IlrPlatformNameBuilder.MakeClassName(jitClassName);
			string fullClassName = IlrSequentialProperties_Constants.GENERATION_PACKAGE + '.' + className;
			this.SetClassName(fullClassName);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(RuleSetBase ruleset)
		{
			// Adds in parameters, then out parameters, then ruleset variables, then functions,
			// then rules, in that order.
			IList inParameterBindings = ruleset.GetInParameterBindings();
			IList outParameterBindings = ruleset.GetOutParameterBindings();
			IList variableBindings = ruleset.GetVariableBindings();
			IlrFunction[] allFunctions = ruleset.GetAllFunctions();
			RuleBase[] allRules = ruleset.GetAllRules();
			this.AddVariables(inParameterBindings);
			this.AddVariables(outParameterBindings);
			this.AddVariables(variableBindings);
			this.AddFunctions(allFunctions);
			this.AddRules(allRules);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(RuleSetBase ruleset, IlrRuleTask task_0, RuleBase[] rules_1)
		{
			IList inParameterBindings = ruleset.GetInParameterBindings();
			IList outParameterBindings = ruleset.GetOutParameterBindings();
			IList variableBindings = ruleset.GetVariableBindings();
			IlrFunction[] allFunctions = ruleset.GetAllFunctions();
			IlrFunction initialActions = task_0.GetInitialActions();
			IlrFunction finalActions = task_0.GetFinalActions();
			IlrReflectClass[] computedMatchOnClasses = task_0.GetComputedMatchOnClasses();
			int firingLimit = task_0.GetFiringLimit();
			int firing = task_0.GetFiring();
			// The task is stored first so that GetIterator and GetRuleSelector can reach it.
			this.SetTask(task_0);
			this.AddVariables(inParameterBindings);
			this.AddVariables(outParameterBindings);
			this.AddVariables(variableBindings);
			this.AddFunctions(allFunctions);
			this.SetInitialActions(initialActions);
			this.SetFinalActions(finalActions);
			// Rules must be added before the class check below, because SetObjectClassesFromRules
			// scans this.rules.
			this.AddRules(rules_1);
			// A null array means the task computed no match classes, so they are derived from the
			// rules' class conditions. A non-empty array is used as given, without removing
			// duplicates.
			if (computedMatchOnClasses == null)
			{
				this.SetObjectClassesFromRules();
			}
			else
			{
				this.AddObjectClasses(computedMatchOnClasses);
			}
			this.SetFiringLimit(firingLimit);
			this.SetFiring(firing);
			// Runs last; it only reads properties and does not depend on the rules or classes.
			this.SetProperties(task_0, ruleset);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetProperties(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			int testOptimizationMethod = this.GetTestOptimizationMethod(task_0, ruleset);
			int valueOptimizationMethod = this.GetValueOptimizationMethod(task_0, ruleset);
			double testOptimizationRatio = this.GetTestOptimizationRatio(task_0, ruleset);
			double valueOptimizationRatio = this.GetValueOptimizationRatio(task_0, ruleset);
			bool structural = this.GetStructural(task_0, ruleset);
			bool debug = this.GetDebug(task_0, ruleset);
			string traceDirectory = this.GetTraceDirectory(task_0, ruleset);
			string compiledTaskFileName = this.GetCompiledTaskFileName(task_0, ruleset);
			double codeDensity = this.GetCodeDensity(task_0, ruleset);
			string customTestComparatorClassName = this.GetCustomTestComparatorClassName(task_0, ruleset);
			this.SetTestOptimizationMethod(testOptimizationMethod);
			this.SetValueOptimizationMethod(valueOptimizationMethod);
			this.SetTestOptimizationRatio(testOptimizationRatio);
			this.SetValueOptimizationRatio(valueOptimizationRatio);
			this.SetStructural(structural);
			this.SetDebug(debug);
			// One resolved debug flag drives both compile-time and runtime debugging.
			this.SetRuntimeDebug(debug);
			this.SetTraceDirectory(traceDirectory);
			this.SetCompiledTaskFileName(compiledTaskFileName);
			this.SetCodeDensity(codeDensity);
			this.SetCustomTestComparatorClassName(customTestComparatorClassName);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetTestOptimizationMethod(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			int num = IlrTestingExpressionComparator_Constants.DONTKNOW;
			string text = "ilog.rules.engine.sequential.test.optimization.level";
			PropertyList propertyList = task_0.InternalGetProperties();
			num = this.GetOptimizationMethod(propertyList, text);
			// GetOptimizationMethod(PropertyList, string) returns DONTKNOW only when the key is
			// absent. A present value always maps to 1 or more.
			if (num == IlrTestingExpressionComparator_Constants.DONTKNOW)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				num = ruleset.GetIntProperty(text2, num);
				if (num == IlrTestingExpressionComparator_Constants.DONTKNOW)
				{
					num = ruleset.GetIntProperty(text, num);
				}
				// Mapped here because the ruleset lookups return the raw level, while the
				// task-property branch above is already mapped.
				num = this.GetOptimizationMethod(num);
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetValueOptimizationMethod(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			int num = IlrTestingExpressionComparator_Constants.DONTKNOW;
			string text = "ilog.rules.engine.sequential.value.optimization.level";
			PropertyList propertyList = task_0.InternalGetProperties();
			num = this.GetOptimizationMethod(propertyList, text);
			if (num == IlrTestingExpressionComparator_Constants.DONTKNOW)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				num = ruleset.GetIntProperty(text2, num);
				if (num == IlrTestingExpressionComparator_Constants.DONTKNOW)
				{
					num = ruleset.GetIntProperty(text, num);
				}
				num = this.GetOptimizationMethod(num);
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetOptimizationMethod(PropertyList properties, string key)
		{
			int num = IlrTestingExpressionComparator_Constants.DONTKNOW;
			object value = properties.Get(key, null);
			if (value != null)
			{
				if (!(value is string))
				{
					object value2 = value;
					int level = Convert.ToInt32(value2);
					num = this.GetOptimizationMethod(level);
				}
				else if (value is string)
				{
					string str = (string)value;
					int level2 = this.ParseInt(str, 0);
					num = this.GetOptimizationMethod(level2);
				}
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetOptimizationMethod(int level)
		{
			int num = level;
			if (num > 2)
			{
				num = 2;
			}
			int num2 = num;
			switch (num2)
			{
			case 1:
				return 2;
			case 2:
				return 3;
			case 3:
				return 4;
			default:
				return 1;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetTestOptimizationRatio(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			double num = -1.0;
			string text = "ilog.rules.engine.sequential.test.optimization.ratio";
			PropertyList propertyList = task_0.InternalGetProperties();
			num = this.GetOptimizationRatio(propertyList, text);
			if (num == -1.0)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				num = ruleset.GetDoubleProperty(text2, num);
				if (num == -1.0)
				{
					num = ruleset.GetDoubleProperty(text, num);
				}
			}
			if (num == -1.0)
			{
				num = 1.0;
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetValueOptimizationRatio(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			double num = -1.0;
			string text = "ilog.rules.engine.sequential.value.optimization.ratio";
			PropertyList propertyList = task_0.InternalGetProperties();
			num = this.GetOptimizationRatio(propertyList, text);
			if (num == -1.0)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				num = ruleset.GetDoubleProperty(text2, num);
				if (num == -1.0)
				{
					num = ruleset.GetDoubleProperty(text, num);
				}
			}
			if (num == -1.0)
			{
				num = 1.0;
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetOptimizationRatio(PropertyList properties, string key)
		{
			double result = -1.0;
			object value = properties.Get(key, null);
			if (value != null)
			{
				if (!(value is string))
				{
					object value2 = value;
					double num = Convert.ToDouble(value2);
					result = num;
				}
				else if (value is string)
				{
					string str = (string)value;
					double num2 = this.ParseDouble(str, result);
					result = num2;
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetCodeDensity(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			double num = 0.0;
			string text = "ilog.rules.engine.sequential.code.density";
			PropertyList propertyList = task_0.InternalGetProperties();
			num = this.GetCodeDensity(propertyList, text);
			if (num == 0.0)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				num = ruleset.GetDoubleProperty(text2, num);
				if (num == 0.0)
				{
					num = ruleset.GetDoubleProperty(text, num);
				}
			}
			if (num == 0.0)
			{
				num = 1.0;
			}
			return num;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double GetCodeDensity(PropertyList properties, string key)
		{
			double result = 0.0;
			object value = properties.Get(key, null);
			if (value != null)
			{
				if (!(value is string))
				{
					object value2 = value;
					double num = Convert.ToDouble(value2);
					result = num;
				}
				else if (value is string)
				{
					string str = (string)value;
					double num2 = this.ParseDouble(str, result);
					result = num2;
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool GetStructural(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			// True if either key is true at any level. With ||, the structural key is not read
			// when fastpath is already true.
			return this.GetStructural("ilog.rules.engine.sequential.fastpath", task_0, ruleset) || this.GetStructural("ilog.rules.engine.sequential.structural", task_0, ruleset);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool GetStructural(string key, IlrRuleTask task_0, RuleSetBase ruleset)
		{
			bool result = false;
			PropertyList propertyList = task_0.InternalGetProperties();
			result = propertyList.GetBoolean(key, result);
			if (!result)
			{
				string name = task_0.GetName();
				string text = key + '.' + name;
				result = ruleset.GetBooleanProperty(text, result);
				if (!result)
				{
					result = ruleset.GetBooleanProperty(key, result);
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool GetDebug(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			bool result = false;
			string text = "ilog.rules.engine.sequential.debug";
			PropertyList propertyList = task_0.InternalGetProperties();
			result = propertyList.GetBoolean(text, result);
			if (!result)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				result = ruleset.GetBooleanProperty(text2, result);
				if (!result)
				{
					result = ruleset.GetBooleanProperty(text, result);
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetTraceDirectory(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			string result = null;
			string text = "ilog.rules.engine.sequential.trace";
			PropertyList propertyList = task_0.InternalGetProperties();
			result = propertyList.GetString(text, result);
			if (result == null)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				result = ruleset.GetStringProperty(text2, result);
				if (result == null)
				{
					result = ruleset.GetStringProperty(text, result);
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetCompiledTaskFileName(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			string result = null;
			string text = IlrSequentialProperties_Constants.COMPILED_TASK;
			PropertyList propertyList = task_0.InternalGetProperties();
			result = propertyList.GetString(text, result);
			if (result == null)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				result = ruleset.GetStringProperty(text2, result);
				if (result == null)
				{
					result = ruleset.GetStringProperty(text, result);
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetCustomTestComparatorClassName(IlrRuleTask task_0, RuleSetBase ruleset)
		{
			string result = null;
			string text = "ilog.rules.engine.sequential.test.comparator";
			PropertyList propertyList = task_0.InternalGetProperties();
			result = propertyList.GetString(text, result);
			if (result == null)
			{
				string name = task_0.GetName();
				string text2 = text + '.' + name;
				result = ruleset.GetStringProperty(text2, result);
				if (result == null)
				{
					result = ruleset.GetStringProperty(text, result);
				}
			}
			return result;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ParseInt(string str0, int def)
		{
			if (str0 != null)
			{
				try
				{
					return int.Parse(str0);
				}
				catch (FormatException)
				{
				}
			}
			return def;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private double ParseDouble(string str0, double def)
		{
			if (str0 != null)
			{
				try
				{
					return double.Parse(str0, NumberFormatProvider.NumberFormat);
				}
				catch (FormatException)
				{
				}
			}
			return def;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear()
		{
			this.ClearTupleMatcher();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearTupleMatcher()
		{
			this.ClearActionRunner();
			this.ClearObjectClasses();
			this.ClearRules();
			this.ruleModifiers = IlrTupleMatcherDefinition.RULE_MODIFIERS;
			this.firingLimit = 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AreObjectClassesSet()
		{
			return this.objectClassesSet;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearObjectClasses()
		{
			Collections.Clear(this.objectClasses);
			this.objectClassesSet = false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetObjectClassCount()
		{
			return this.objectClasses.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetObjectClassAt(int index)
		{
			return (IlrReflectClass)this.objectClasses[index];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass[] GetObjectClasses()
		{
			int objectClassCount = this.GetObjectClassCount();
			IlrReflectClass[] array = new IlrReflectClass[objectClassCount];
			for (int i = 0; i < objectClassCount; i++)
			{
				IlrReflectClass objectClassAt = this.GetObjectClassAt(i);
				array[i] = objectClassAt;
			}
			return array;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddObjectClass(IlrReflectClass objectClass)
		{
			Collections.Add(this.objectClasses, objectClass);
			this.objectClassesSet = true;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddObjectClasses(ICollection objectClasses_0)
		{
			IIterator iterator = new IteratorAdapter(objectClasses_0.GetEnumerator());
			while (iterator.HasNext())
			{
				// The cast throws InvalidCastException if the collection holds anything other than
				// IlrReflectClass.
				IlrReflectClass objectClass = (IlrReflectClass)iterator.Next();
				this.AddObjectClass(objectClass);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddObjectClasses(IlrReflectClass[] objectClasses_0)
		{
			int num = objectClasses_0.Length;
			for (int i = 0; i < num; i++)
			{
				IlrReflectClass objectClass = objectClasses_0[i];
				this.AddObjectClass(objectClass);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetObjectClassesFromRules()
		{
			this.ClearObjectClasses();
			if (this.collector == null)
			{
				this.collector = new IlrTupleMatcherDefinition.RuleClassesCollector();
			}
			this.collector.CollectClasses(this.rules, this.objectClasses);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearRules()
		{
			Collections.Clear(this.rules);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRuleCount()
		{
			return this.rules.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleBase GetRuleAt(int index)
		{
			return (RuleBase)this.rules[index];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleBase[] GetRules()
		{
			int ruleCount = this.GetRuleCount();
			RuleBase[] array = new RuleBase[ruleCount];
			for (int i = 0; i < ruleCount; i++)
			{
				RuleBase ruleAt = this.GetRuleAt(i);
				array[i] = ruleAt;
			}
			return array;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRule(RuleBase rule)
		{
			// Rules are appended without a duplicate check; GetRules returns them in this order.
			Collections.Add(this.rules, rule);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRules(ICollection rules_0)
		{
			IIterator iterator = new IteratorAdapter(rules_0.GetEnumerator());
			while (iterator.HasNext())
			{
				RuleBase rule = (RuleBase)iterator.Next();
				this.AddRule(rule);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRules(RuleBase[] rules_0)
		{
			int num = rules_0.Length;
			for (int i = 0; i < num; i++)
			{
				RuleBase rule = rules_0[i];
				this.AddRule(rule);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRuleModifiers()
		{
			return this.ruleModifiers;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRuleModifiers(int modifiers)
		{
			this.ruleModifiers = modifiers;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiring()
		{
			return this.firing;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFiring(int mode)
		{
			this.firing = mode;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiringLimit()
		{
			return this.firingLimit;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFiringLimit(int limit)
		{
			this.firingLimit = limit;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleTask GetTask()
		{
			return this.task;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTask(IlrRuleTask task_0)
		{
			this.task = task_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue GetIterator()
		{
			if (this.task != null)
			{
				return this.task.GetIterator();
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunction GetRuleSelector()
		{
			if (this.task != null)
			{
				return this.task.GetRuleSelector();
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class RuleClassesCollector
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RuleClassesCollector()
			{
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void CollectClasses(ArrayList rules, ArrayList classes)
			{
				int count = rules.Count;
				for (int i = 0; i < count; i++)
				{
					RuleBase rule = (RuleBase)rules[i];
					this.CollectClasses(rule, classes);
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetClassCount(IlrReflectClass clazz, ArrayList classes)
			{
				int num = 0;
				int count = classes.Count;
				for (int i = 0; i < count; i++)
				{
					IlrReflectClass ilrReflectClass = (IlrReflectClass)classes[i];
					if (ilrReflectClass.Equals(clazz))
					{
						num++;
					}
				}
				return num;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CollectClasses(RuleBase rule, ArrayList classes)
			{
				int conditionCount = rule.GetConditionCount();
				ArrayList arrayList = new ArrayList();
				for (int i = 0; i < conditionCount; i++)
				{
					IlrRtCondition conditionAt = rule.GetConditionAt(i);
					this.CollectClasses(conditionAt, arrayList, classes);
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CollectClasses(IlrRtCondition cond, ArrayList ruleClasses, ArrayList classes)
			{
				// Only class conditions with a null clause are counted; every other condition is
				// ignored.
				if (cond is IlrRtClassCondition)
				{
					IlrRtClassCondition ilrRtClassCondition = (IlrRtClassCondition)cond;
					if (ilrRtClassCondition.clause == null)
					{
						IlrReflectClass clazz = ilrRtClassCondition.clazz;
						this.AddClassTo(clazz, ruleClasses, classes);
					}
				}
			}
			/// <summary>
			/// Example: rule A matches X twice and rule B matches X three times. A adds X twice;
			/// B's first two X's are not above the global 2, and its third is, so X ends up three
			/// times, max(2, 3).
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void AddClassTo(IlrReflectClass clazz, ArrayList ruleClasses, ArrayList classes)
			{
				int classCount = this.GetClassCount(clazz, classes);
				// Added before counting, so the per-rule count below includes the current
				// condition.
				Collections.Add(ruleClasses, clazz);
				if (classCount == 0)
				{
					Collections.Add(classes, clazz);
					return;
				}
				int classCount2 = this.GetClassCount(clazz, ruleClasses);
				if (classCount2 > classCount)
				{
					Collections.Add(classes, clazz);
				}
			}
		}
	}
}
