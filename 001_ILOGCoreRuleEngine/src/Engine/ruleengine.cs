/*
 * Holds one package of a rule set and converts it into factory objects. It also defines a message
 * handler that writes model errors to a text writer, and a set of priority constants. IlrPackage
 * keeps its rules both in an ordered list and in a table keyed by short name. It keeps its
 * variable bindings the same way, alongside its functions, imported packages and rules, and an
 * optional taskset. Conversion runs in steps: MakeFactory picks or creates the package factory.
 * FillFirstPassFactory records variables, the initial rule's actions, the rules and the taskset.
 * FillSecondPassFactory then builds function actions and fills the taskset. Clear and
 * RemoveRuleEntry undo additions and detach rules from this package.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	/// Corereflect internal
	[EditorBrowsable(EditorBrowsableState.Never)]	
	public class IlrReflectMessageHandler : IlrModelMessageHandler
	{
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		private TextWriter messageWriter;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		virtual public void  Warning(IlrModelMessage message)
		{}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		virtual public void  Error(IlrModelMessage message)
		{
			if (messageWriter != null)
			{
				// Writes one line per error: the element's display name, a space, then the message
				// text. Warnings produce no output at all.
				messageWriter.WriteLine(message.GetElementDisplayName() + " " + message.GetMessage());
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrReflectMessageHandler(TextWriter messageWriter_0)
		{
			// A null writer falls back to standard output, so the field is set to a writer
			// whenever construction completes.
			if (messageWriter_0 == null)
				messageWriter_0 = System.Console.Out;
			messageWriter = messageWriter_0;
		}
	}
	
	/// Corereflect internal
	[EditorBrowsable(EditorBrowsableState.Never)]	
	public class IlrPriorityValues_Constants
	{
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public const int maximum = 1000000000;
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public const int high = 1000000;
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public const int low = - 1000000;
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public const int minimum = - 1000000000;
	}
	
	/// Provides the internal image of an A_ILOG.CoreRuleEngine.Bom.IlrRuleset that has been made into a ILOG.CoreRuleEngine.Engine, internal use only.
	/// Corereflect internal
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]	
	public class IlrPackage
	{
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal string name;
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IlrReflectClass contextClass;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal string comments;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal RuleSetBase ruleset;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal RuleBase initialRule;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal ArrayList rules;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal ArrayList functions;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal Hashtable ruleTable;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IlrTaskset taskset;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal Hashtable variableBindings;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal ArrayList rhsVariableBindings;
		/// <summary>
		/// Packages imported by this one, in the order AddImportedPackage appended them.
		/// GetImportedPackages hands out this list itself, not a copy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]		
		private ArrayList importedPackages;
		/// <summary>
		/// Imported rules in the order AddImportedRule appended them. GetImportedRules exposes this
		/// list itself, not a copy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]		
		private ArrayList importedRules;
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrPackage(IlrReflectClass contextClass_0, RuleSetBase ruleset_1, string name_2)
		{
			// Every collection is allocated here, so no list or table is ever null. The numbers
			// are only starting capacities. The ruleset argument is dereferenced later by
			// IsDefaultPackage, AddFunction, Clear and CompileJITTasks.
			importedRules = new ArrayList(5);
			importedPackages = new ArrayList(5);
			rhsVariableBindings = new ArrayList();
			variableBindings = new Hashtable();
			ruleTable = new Hashtable();
			functions = new ArrayList(10);
			rules = new ArrayList(10);
			contextClass = contextClass_0;
			name = name_2;
			ruleset = ruleset_1;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public bool IsDefaultPackage()
		{
			// This is a reference comparison: only the exact instance the ruleset holds as its
			// default package counts, not another package with the same name.
			return this == ruleset.defaultPackage;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public string GetName()
		{
			return name;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public RuleSetBase GetRuleset()
		{
			return ruleset;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IList GetImportedPackages()
		{
			return importedPackages;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IList GetImportedRules()
		{
			return importedRules;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public void  AddImportedPackage(IlrPackage pkg)
		{
			Collections.Add(importedPackages, pkg);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public void  AddImportedRule(RuleBase rule)
		{
			Collections.Add(importedRules, rule);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  SetInitialRule(RuleBase initialRule_0)
		{
			// A null argument leaves the current initial rule in place, so this method can set or
			// replace the initial rule but never clear it.
			if (initialRule_0 == null)
				return ;
			initialRule = initialRule_0;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public bool HasInitialRule()
		{
			return !(initialRule == null);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal bool HasVariables()
		{
			// Counts the ordered binding list, the same list GetVariables and GetFactoryVariables
			// walk.
			return (rhsVariableBindings.Count > 0);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IlrRhsBind GetBindingForVariable(string name_0)
		{
			return (IlrRhsBind) Collections.Get(variableBindings, name_0);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public void  AddRhsVariableBinding(IlrRhsBind binding)
		{
			// Each binding goes into the ordered list, which keeps declaration order for
			// GetVariables and GetFactoryVariables. It also goes into the name table used by
			// GetBindingForVariable. The inner binding is then stamped with this package's name.
			Collections.Add(rhsVariableBindings, binding);
			IlrVariableBinding vb = binding.binding;
			Collections.Put(variableBindings, vb.shortName, binding);
			vb.packageName = name;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  AddRhsVariableBindings(IList bindings)
		{
			int size = bindings.Count;
			for (int i = 0; i < size; i++)
			{
				IlrRhsBind rbind = ((IlrRhsBind) bindings[i]);
				AddRhsVariableBinding(rbind);
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IlrVariableBinding GetVariableBinding(string name_0)
		{
			// Scans the list linearly and returns the first match in declaration order. It returns
			// the inner IlrVariableBinding, whereas GetBindingForVariable looks up the table and
			// returns the IlrRhsBind wrapper.
			int size = rhsVariableBindings.Count;
			for (int i = 0; i < size; i++)
			{
				IlrRhsBind vb = ((IlrRhsBind) rhsVariableBindings[i]);
				if (vb.binding.shortName.Equals(name_0))
					return vb.binding;
			}
			return null;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IList GetRhsVariableBindings()
		{
			return rhsVariableBindings;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public int GetRuleNumber()
		{
			return rules.Count;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public RuleBase GetRule(string ruleName)
		{
			return (RuleBase) Collections.Get(ruleTable, ruleName);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IIterator GetRuleIterator()
		{
			// The list enumerator is wrapped twice: first in an adapter, then in Anonymous_C0,
			// whose Remove throws. Callers can walk the rules but cannot delete through the
			// iterator. Deletion has to go through RemoveRuleEntry, which updates the list, the
			// name table and the rule's back-reference together.
			IIterator allRules = new IteratorAdapter(rules.GetEnumerator());
			return new Anonymous_C0(allRules);			
		}

		/// <summary>
		/// A forwarding iterator: HasNext and Next delegate to the wrapped iterator, and Remove is
		/// refused.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Anonymous_C0 : IIterator
		{
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool HasNext()
			{
				return f_rules.HasNext();
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			private readonly IIterator f_rules;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object Next()
			{
				return f_rules.Next();
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void  Remove()
			{
				// Refusing removal keeps the rules list and ruleTable from drifting apart.
				throw new System.NotSupportedException();
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public Anonymous_C0(IIterator allRules)
			{
				f_rules = allRules;
			}
		}
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public bool ContainsRule(RuleBase rule)
		{
			// A null rule is never contained. Membership is by identity: the rule must be the very
			// object stored under its short name. A different rule that happens to share the name
			// gives false.
			if (rule == null)
				return false;
			return rule == GetRule(rule.shortName);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  AddRuleEntry(RuleBase rule)
		{
			// No duplicate check is done here; AddRule does that first. The rule's
			// definitionPackage is pointed at this package so it can find its owner.
			Collections.Add(rules, rule);
			Collections.Put(ruleTable, rule.shortName, rule);
			rule.definitionPackage = this;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal bool AddRule(RuleBase rule)
		{
			// Locked on this instance. For example, if rule R is already stored under "r1",
			// calling AddRule(R) returns false and changes nothing. A separate rule object also
			// named "r1" is not counted as present by ContainsRule, so it is added.
			if (ContainsRule(rule))
			{
				return false;
			}
			AddRuleEntry(rule);
			return true;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal bool RemoveRuleEntry(RuleBase rule)
		{
			// The table entry and the back-reference are touched only when the rule was actually
			// found in the list. The table removal is keyed by short name, so it drops whatever
			// entry sits under that name.
			if (Collections.Remove(rules, rule))
			{
				Collections.Remove(ruleTable, rule.shortName);
				rule.definitionPackage = null;
				return true;
			}
			return false;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal IList GetRules()
		{
			// Returns the live list, not a copy, so callers see later additions and removals. The
			// lock covers only the return itself.
			return rules;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public RuleBase[] GetAllRules()
		{
			// Copies the list into a new array, so the result is a snapshot that later list
			// changes do not alter. Clear hands such a snapshot to the ruleset's RemoveRules.
			IList ilrList = GetRules();
			RuleBase[] ret = new RuleBase[ilrList.Count];
			for (int i = 0; i < ilrList.Count; i++)
			{
				ret[i] = (RuleBase) ilrList[i];
			}
			return ret;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal IList GetAllPacketNames()
		{
			// Collects distinct non-null packet names in order of first appearance. For example,
			// rules with packets "a", null, "b", "a" give ["a", "b"]. Contains is a linear scan,
			// so cost grows with rules times distinct names.
			int ilrCount = rules.Count;
			ArrayList result = new ArrayList(5);
			for (int i = 0; i < ilrCount; i++)
			{
				string packetName = ((RuleBase) rules[i]).packetName;
				if (packetName != null && !result.Contains(packetName))
				{
					Collections.Add(result, packetName);
				}
			}
			return result;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal IList GetPacketRules(string packetName)
		{
			ArrayList result = new ArrayList(5);
			int size = rules.Count;
			for (int i = 0; i < size; i++)
			{
				RuleBase rule = (RuleBase) rules[i];
				string rn = rule.packetName;
				// A null packetName selects the rules that have no packet; a non-null one matches
				// with Equals. With the packets above, GetPacketRules(null) returns just the
				// second rule, and GetPacketRules("a") returns the first and fourth.
				if (rn == null)
				{
					if (packetName == null)
					{
						Collections.Add(result, rule);
					}
				}
				else if (rn.Equals(packetName))
				{
					Collections.Add(result, rule);
				}
			}
			return result;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  AddFunction(IlrFunction fct)
		{
			Collections.Add(functions, fct);
			fct.definitionPackage = this;
			// A function without a statement body is cast to a lookup-table body. Its table model
			// is declared with the ruleset's lookup table pool as soon as the function is added.
			// Any other body kind would fail the cast with an InvalidCastException.
			if (!fct.HasStatementBody())
			{
				IlrFunctionBody.LookupTableBody body = (IlrFunctionBody.LookupTableBody) fct.GetBody();
				ruleset.GetLookupTablePool().DeclareLut(body.GetTableModel());
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IList GetFunctions(bool hidden)
		{
			int size = functions.Count;
			IList result = new ArrayList();
			for (int i = 0; i < size; i++)
			{
				IlrFunction fct = (IlrFunction) functions[i];
				// The flag selects one side only: false returns just the visible functions, true
				// just the hidden ones. No single call returns both.
				if (fct.hidden == hidden)
				{
					Collections.Add(result, fct);
				}
			}
			return result;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public IlrFunction[] GetAllFunctions()
		{
			// The parameterless overload returns only functions whose hidden flag is false.
			return GetAllFunctions(false);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public IlrFunction[] GetAllFunctions(bool hidden)
		{
			IList ilrList = GetFunctions(hidden);
			IlrFunction[] ret = new IlrFunction[ilrList.Count];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = (IlrFunction) ilrList[i];
			}
			return ret;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public IlrFunction GetFunction(string name_0, IlrType[] argumentTypes)
		{
			// Builds an identifier from the name and argument types and compares it with each
			// function's short identifier. The first match in insertion order wins, and no match
			// gives null.
			string wholeName = IlrFunctionFactory.FormatIdentifier(name_0, argumentTypes);
			for (int i = 0; i < functions.Count; i++)
			{
				IlrFunction fct = (IlrFunction) functions[i];
				if (fct.GetShortIdentifier().Equals(wholeName))
					return fct;
			}
			return null;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public IlrFunction GetFunction(string name_0, System.Type[] argumentTypes)
		{
			// Same lookup as the IlrType overload, but the identifier is built from runtime
			// System.Type values.
			string wholeName = IlrFunctionFactory.FormatIdentifier(name_0, argumentTypes);
			for (int i = 0; i < functions.Count; i++)
			{
				IlrFunction fct = (IlrFunction) functions[i];
				if (fct.GetShortIdentifier().Equals(wholeName))
					return fct;
			}
			return null;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IlrTaskset CreateTaskset()
		{
			// Each call replaces any existing taskset with a new one bound to this package. The
			// earlier taskset is dropped, not cleared.
			taskset = new IlrTaskset(this);
			return taskset;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TaskBase GetTask(string name_0)
		{
			// Returns null until CreateTaskset has been called, or after Clear has dropped the
			// taskset.
			if (taskset == null)
				return null;
			return taskset.GetTask(name_0);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrTaskset GetTaskset()
		{
			return taskset;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TaskBase[] GetAllTasks()
		{
			// Without a taskset this returns an empty array rather than null, so callers can loop
			// over it directly.
			if (taskset == null)
				return new TaskBase[0];
			IList ilrList = taskset.GetTasks();
			TaskBase[] ret = new TaskBase[ilrList.Count];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = (TaskBase) ilrList[i];
			}
			return ret;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal IList GetTasks()
		{
			// Returns a fresh empty list when there is no taskset; otherwise it returns whatever
			// the taskset's GetTasks gives.
			if (taskset == null)
				return new ArrayList();
			return taskset.GetTasks();
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IList RemoveRuleFromTasks(RuleBase rule)
		{
			// Asks every rule task to drop the rule and collects only the tasks that report a
			// removal; other kinds of task are skipped. For example, with rule tasks T1
			// (containing R) and T2 (without R) plus a non-rule task T3, the result is [T1].
			ArrayList result = new ArrayList();
			if (taskset != null)
			{
				IList ilrList = taskset.GetTasks();
				for (int count = ilrList.Count, index = 0; index < count; index++)
				{
					TaskBase task = (TaskBase) ilrList[index];
					if (task.IsRuleTask())
					{
						IlrRuleTask rtask = (IlrRuleTask) task;
						bool ret = rtask.RemoveRule(rule);
						if (ret)
						{
							Collections.Add(result, rtask);
						}
					}
				}
			}
			return result;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrRulesetParameter[] GetVariables()
		{
			int size = rhsVariableBindings.Count;
			IlrRulesetParameter[] variables = new IlrRulesetParameter[size];
			for (int i = 0; i < size; i++)
			{
				IlrRhsBind binding = (IlrRhsBind) rhsVariableBindings[i];
				IlrVariableBinding varb = binding.binding;
				// Each binding becomes a parameter carrying its type and short name, with 0 as the
				// third argument. The array follows binding declaration order.
				variables[i] = new IlrRulesetParameter(varb.type, varb.shortName, 0);
			}
			return variables;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public void  Clear()
		{
			// Clear drops the variable bindings, then has the ruleset remove a snapshot of this
			// package's rules, then clears and detaches the taskset. Functions and imports are
			// left untouched.
			Collections.Clear(rhsVariableBindings);
			variableBindings.Clear();
			ruleset.RemoveRules(GetAllRules());
			if (taskset != null)
			{
				taskset.Clear();
				taskset = null;
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrPackageFactory MakeFactory()
		{
			// Builds a new ruleset factory on the context class, then delegates to the overload.
			IlrRulesetFactory rulesetF = new IlrRulesetFactory(contextClass);
			return MakeFactory(rulesetF);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public IlrPackageFactory MakeFactory(IlrRulesetFactory rulesetF)
		{
			IlrPackageFactory factory;
			// The default package reuses the ruleset factory's own default package factory. Any
			// other package gets a new factory named after it, built on the ruleset factory's
			// reflect object, and registered with that ruleset factory.
			if (IsDefaultPackage())
			{
				factory = rulesetF.GetDefaultPackage();
			}
			else
			{
				
				IlrReflect reflect = rulesetF.GetReflect();
				
				factory = new IlrPackageFactory(reflect, rulesetF, name);
				
				rulesetF.AddPackage(factory);
			}
			return factory;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  MakeFunctionDeclarations(IlrRulesetFactory rulesetF, IlrPackageFactory factory)
		{
			int size = functions.Count;
			for (int i = 0; i < size; i++)
			{
				// Only declarations are made here, each marked as an extern definition. Function
				// actions are built later by FillSecondPassFactory through MakeActions.
				IlrFunctionFactory fct = ((IlrFunction) functions[i]).MakeDeclaration(factory);
				fct.SetExternDefinition(true);
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  FillFirstPassFactory(IlrRulesetFactory rulesetF, IlrPackageFactory factory, bool complete)
		{
			// When complete is false, only the variables and the taskset are transferred; the
			// comments, the initial rule and the rules are skipped.
			if (complete)
			{
				factory.formalComment = comments;
			}
			GetFactoryVariables(factory);
			if (complete)
			{
				if (initialRule != null)
				{
					// The initial rule is created on the ruleset factory first; its actions are
					// then converted in order and appended as initial actions.
					rulesetF.CreateInitialRule();
					IlrFactoryMaker maker = new IlrFactoryMaker(this, factory);
					IList stms = initialRule.actions;
					for (int count = stms.Count, index = 0; index < count; index++)
					{
						IlrRtStatement stm = (IlrRtStatement) stms[index];
						rulesetF.AddInitialAction(maker.MakeStatement(stm));
					}
				}
				
				// Each rule converts itself against the package factory and is added to the
				// ruleset factory in list order.
				for (int count = rules.Count, index = 0; index < count; index++)
				{
					rulesetF.AddRule(((RuleBase) rules[index]).MakeFactory(factory));
				}
			}
			if (taskset != null)
			{
				taskset.MakeFactory(factory);
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  FillSecondPassFactory(IlrRulesetFactory rulesetF, IlrPackageFactory factory)
		{
			// The second pass builds function actions and then fills the taskset. The taskset's
			// MakeFactory runs in the first pass, FillFactory here.
			int size = functions.Count;
			for (int i = 0; i < size; i++)
			{
				((IlrFunction) functions[i]).MakeActions(factory);
			}
			if (taskset != null)
			{
				taskset.FillFactory(factory);
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal void  GetFactoryVariables(IlrPackageFactory factory)
		{
			IlrFactoryMaker maker = new IlrFactoryMaker(this, factory);
			IList bindings = rhsVariableBindings;
			for (int count = bindings.Count, index = 0; index < count; index++)
			{
				IlrRhsBind rhsbind = (IlrRhsBind) bindings[index];
				// For each binding, in declaration order, both a bind statement and a variable are
				// built with the same maker. Both take the binding's modifier, and the variable is
				// recorded before its statement is added.
				IlrBindStatement st = MakeBindStatement(rhsbind, maker);
				IlrVariable var = MakeVariable(rhsbind, factory, maker);
				factory.RecordVariable(var);
				factory.AddVariableBindingStatement(st);
			}
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		private IlrBindStatement MakeBindStatement(IlrRhsBind rhsbind, IlrFactoryMaker maker)
		{
			IlrVariableBinding vb = rhsbind.binding;
			
			// The cast relies on the maker turning an IlrRhsBind into an IlrBindStatement; the
			// modifier is copied over afterwards.
			IlrBindStatement st = (IlrBindStatement) maker.MakeStatement(rhsbind);
			st.SetModifier(vb.modifier);
			return st;
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		private IlrVariable MakeVariable(IlrRhsBind rhsbind, IlrPackageFactory pkgF, IlrFactoryMaker maker)
		{
			IlrVariableBinding vb = rhsbind.binding;
			
			IlrRtValue value_ren = vb.value_ren;
			// The variable's initial value is the binding's runtime value converted by the maker
			// into factory form.
			return new IlrVariable(vb.shortName, pkgF, maker.MakeValue(value_ren), vb.modifier);
		}
		
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		internal IList CompileJITTasks()
		{
			// When the ruleset's "ilog.rules.engine.noExecution" property is true, nothing is
			// compiled and an empty list comes back.
			if (ruleset.GetBooleanProperty("ilog.rules.engine.noExecution", false))
			{
				return Collections.EmptyList();
			}
			ArrayList classNames = new ArrayList();
			if (taskset == null)
				return classNames;
			IList tasks = taskset.GetTasks();
			for (int count = tasks.Count, index = 0; index < count; index++)
			{
				TaskBase task = (TaskBase) tasks[index];
				if (task is IlrRuleTask)
				{
					IlrRuleTask rtask = (IlrRuleTask) task;
					// Only rule tasks are compiled, and only non-null class names are kept. For
					// example, three rule tasks where one compile yields null give a list of two
					// names.
					string className = ruleset.CompileJITTask(rtask);
					if (className != null)
					{
						Collections.Add(classNames, className);
					}
				}
			}
			return classNames;
		}
		
		/// Removes some of the semantic metadata -- internal use only
		/// Corereflect internal
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public void  RemoveMetadata(bool fromRules, bool fromRete)
		{
			// When fromRules is false, this method changes nothing; when true, each rule in the
			// list strips its own metadata.
			if (fromRules)
			{
				for (int count = rules.Count, index = 0; index < count; index++)
				{
					((RuleBase) rules[index]).RemoveMetadata();
				}
			}
		}
	}
}
