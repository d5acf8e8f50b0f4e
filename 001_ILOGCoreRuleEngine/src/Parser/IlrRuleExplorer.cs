/*
 * Tracks the parser's position while ruleset code is explored: the active rule, function,
 * condition, task and collect value, the object and class in scope, and the variables visible by
 * name. The objectValues and classScopes stacks are always pushed and popped together by the
 * Begin/End scope methods. Each constructor seeds both stacks with a null bottom entry and
 * registers ruleset parameters before any lookup. GetVariableValue resolves a name by trying local
 * bindings, then keywords such as "this" and "context", then a default-package import, then
 * ruleset variables and parameters, and finally the parser's use finder. Begin and End calls must
 * be paired so that the stacks, blocks and loop depth stay balanced.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	/// <summary>
	/// Parsers are allowed to use Explorer to access engine state information
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRuleExplorer
	{
		#region Fields

		/// <summary>
		/// Owning parser; supplies the ruleset, registry, reflection factory and the
		/// allowPackageDeclaration flag used during lookups.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRulesetParser parser;
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrFactoryHelper helper;
		/// <summary>
		/// Non null if explorer active for a rule
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleFactory rule;
		/// <summary>
		/// Non null if within an evaluate
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrEvaluateCondition evaluateCondition;
		/// <summary>
		/// Non null while a class condition is explored, between BeginClassCondition and
		/// EndClassCondition; AddTest and AddLhsBinding prefer it over evaluateCondition.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrClassCondition classCondition;
		/// <summary>
		/// Non null if within a function
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrFunctionFactory function;

		/// <summary>
		/// Set by BeginBinding and cleared by EndBinding, so it is null outside a binding.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrReflectClass currentBindingType;
		/// <summary>
		/// Read by GetScopeValue, which yields a scope value only when this is a rule task factory.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrTaskFactory task;
		/**
	 * Object instances referenced inside rules.
	 */
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal Stack objectValues = new Stack();
		/// <summary>
		/// Parallel to objectValues: every method here pushes or pops both stacks together, so
		/// their tops describe the same scope level.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal Stack classScopes = new Stack();

		/// <summary>
		/// Holds the reflection factory's INSTANCE_VALUE only between the Begin and End of rule or
		/// function actions, and is null otherwise, so "instance" resolves to a null element
		/// outside actions.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrInstanceValue instanceValue;
		/// <summary>
		/// The variable stack contains all variables accessible from the
		/// current evaluation scope.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrObjectStack variableStack = new IlrObjectStack();

		/// <summary>
		/// Used to find ruleset parameters occurrences
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrObjectStack rulesetParameterStack = new IlrObjectStack();
		/// <summary>
		/// Ruleset level variables
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrObjectStack rulesetVariableStack = new IlrObjectStack();
		/// <summary>
		/// Imported variables (ie imports.package)
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrObjectStack importedRulesetVariableStack;
		/// <summary>
		/// fully qualified names of variables (ie package.variable)
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrObjectStack FQNrulesetVariableStack;
		/// <summary>
		/// Nesting depth of action loops; reset to 0 when rule or function actions begin.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal int actionLoopLevel = 0;

		/// <summary>
		/// Non null between BeginCollectValue and EndCollectValue; while set, AddLhsBinding routes
		/// new bindings to it before any condition.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrCollectInSourceValue collectValue;
		/// <summary>
		/// Must be true, together with a rule task, for GetScopeValue to return a value.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal bool ruleTaskBody = false;


		#endregion Fields

		/// <summary>
		/// Builds an explorer at ruleset level, with ruleset parameters registered but no package
		/// variables.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser)
		{
			this.parser = parser;
			// Null bottom entries let GetObjectValue and GetScope return null outside any scope,
			// where Peek on an empty Stack would throw.
			objectValues.Push(null);
			classScopes.Push(null);
			GetRulesetParameters();
		}

		//For Rule schema
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser, IlrRuleFactory rule)
		{
			this.parser = parser;
			this.rule = rule;
			objectValues.Push(null);
			classScopes.Push(null);
			GetRulesetParameters();
			// Registers the rule package's own, imported and fully qualified variables.
			GetPackageVariables(rule.GetPackage());
		}

		/// <summary>
		/// Uses the function's own package for variable registration.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser, IlrFunctionFactory function)
			:
			this(parser, function, function.GetPackage())
		{

		}

		/// <summary>
		/// Resolves the package by name from the ruleset before delegating.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser, IlrFunctionFactory function, string pkgName)
			:
			this(parser, function, parser.ruleset.GetPackage(pkgName))
		{

		}

		//For Function schema
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser, IlrFunctionFactory function, IlrPackageFactory pkg)
			:
			this(parser, pkg)
		{
			// Assigned after the package constructor has run, so the explorer enters function mode
			// only once package variables are loaded.
			this.function = function;
		}

		/// <summary>
		/// Initialises the explorer for a package; a null package skips variable registration.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleExplorer(IlrRulesetParser parser, IlrPackageFactory pkg)
		{
			this.parser = parser;
			objectValues.Push(null);
			classScopes.Push(null);
			GetRulesetParameters();
			GetPackageVariables(pkg);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrObjectStack CreateStack()
		{
			return new IlrObjectStack();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal bool IsFunctionMode()
		{
			return !(function == null);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal bool IsRuleMode()
		{
			return !(rule == null);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrFunctionFactory GetFunction()
		{
			return function;
		}

		/// <summary>
		/// True between matching EnterActionLoop and ExitActionLoop calls.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal bool IsInsideActionLoop()
		{
			return actionLoopLevel > 0;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrValue GetContextValue()
		{
			return parser.ruleset.GetContextValue();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrInstanceValue GetInstanceValue()
		{
			return instanceValue;
		}

		/// <summary>
		/// Returns the top of objectValues, which is null at the bottom sentinel level, outside any
		/// class condition or object scope.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrValue GetObjectValue()
		{
			return (IlrValue)objectValues.Peek();
		}

		/// <summary>
		/// Backs the "time" keyword: wraps the current object only when it is an event, and returns
		/// null otherwise.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrValue GetEventTimeValue()
		{
			IlrValue val = GetObjectValue();
			if (val != null && val.IsEvent())
			{
				return new IlrEventTimeValue(val);
			}
			return null;
		}

		/// <summary>
		/// Backs the "scope" keyword; returns null unless a rule task body is being explored.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrScopeValue GetScopeValue()
		{
			if (task == null
				||
				!(task is IlrRuleTaskFactory)
				||
				!ruleTaskBody)
			{
				return null;
			}
			IlrRuleTaskFactory task2 = (IlrRuleTaskFactory)task;
			IlrScopeValue ret = task2.GetScopeValue();
			// The scope value is created lazily and cached on the task, so repeated calls for the
			// same task return the same instance.
			if (ret == null)
			{
				ret = new IlrScopeValue(parser.reflect, task2);
				task2.SetScopeValue(ret);
			}
			return ret;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrReflectClass GetScope()
		{
			return (IlrReflectClass)classScopes.Peek();
		}

		/// <summary>
		/// Pushes the condition's object and class scope; EndClassCondition clears the field and
		/// pops both.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginClassCondition(IlrClassCondition condition)
		{
			classCondition = condition;
			objectValues.Push(condition.GetObject());
			classScopes.Push(condition.GetReflectClassScope());
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginEvaluateCondition(IlrEvaluateCondition condition)
		{
			evaluateCondition = condition;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal bool IsInCondition()
		{
			return classCondition != null
				   ||
				   evaluateCondition != null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndEvaluateCondition()
		{
			evaluateCondition = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginObjectScope(IlrValue obj)
		{
			objectValues.Push(obj);
			classScopes.Push(obj.GetReflectType());
		}

		/// <summary>
		/// Duplicates the current object so that it stays "this" while only the class scope
		/// changes; EndClassScope pops the duplicate.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginClassScope(IlrReflectClass clazz)
		{
			object o = objectValues.Peek();
			objectValues.Push(o);
			classScopes.Push(clazz);
		}

		/// <summary>
		/// Pops the entries pushed by BeginClassScope; it does the same as EndObjectScope, but each
		/// should be paired with its own Begin call.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndClassScope()
		{
			objectValues.Pop();
			classScopes.Pop();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndObjectScope()
		{
			objectValues.Pop();
			classScopes.Pop();
		}

		/// <summary>
		/// Delayed variables on the stack are activated before the action block opens;
		/// EndRuleActions clears instanceValue and closes that block.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginRuleActions()
		{
			variableStack.ActivateDelayedObjects();
			instanceValue = parser.reflect.factory.INSTANCE_VALUE;
			actionLoopLevel = 0;
			EnterBlock();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndRuleActions()
		{
			instanceValue = null;
			ExitBlock();
		}

		/// <summary>
		/// Requires function mode, since it enumerates function arguments; the arguments are bound
		/// before EnterBlock, so they sit outside the block that EndFunctionActions later exits.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginFunctionActions()
		{
			actionLoopLevel = 0;
			variableStack.ActivateDelayedObjects();
			instanceValue = parser.reflect.factory.INSTANCE_VALUE;
			IIterator arguments = function.EnumerateArguments();
			while (arguments.HasNext())
			{
				IlrVariable argument = (IlrVariable)arguments.Next();
				AddBinding(argument);
			}
			EnterBlock();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndFunctionActions()
		{
			instanceValue = null;
			ExitBlock();
		}

		/// <summary>
		/// Pops the object and class scope pushed by BeginClassCondition.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndClassCondition()
		{
			classCondition = null;
			EndObjectScope();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginCollectValue(IlrCollectInSourceValue value)
		{
			this.collectValue = value;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndCollectValue()
		{
			this.collectValue = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void BeginBinding(IlrReflectClass bindingType)
		{
			currentBindingType = bindingType;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EndBinding()
		{
			currentBindingType = null;
		}

		/// <summary>
		/// A class condition takes the test before an evaluate condition; if neither is active, the
		/// test is dropped without notice.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddTest(IlrTest test)
		{
			if (classCondition != null)
			{
				classCondition.AddTest(test);
			}
			else if (evaluateCondition != null)
			{
				evaluateCondition.AddTest(test);
			}
		}

		/// <summary>
		/// Registers the registry's parameters of two kinds; all of the first list are registered,
		/// and from the second only those not already present, so a parameter in both lists is
		/// registered once.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void GetRulesetParameters()
		{
			IlrRulesetRegistry registry = parser.GetRulesetRegistry();
			ArrayList paramList = registry.GetRulesetParameters(2);
			ISet registered = new HashedSet(paramList);
			IIterator i = new IteratorAdapter(paramList.GetEnumerator());
			while (i.HasNext())
			{
				IlrVariableElement binding;
				binding = (IlrVariableElement)i.Next();
				RegisterVariable(rulesetParameterStack, binding.GetName(), binding);
			}
			ArrayList paramList2 = registry.GetRulesetParameters(4);
			i = new IteratorAdapter(paramList2.GetEnumerator());
			while (i.HasNext())
			{
				IlrVariableElement otherBinding;
				otherBinding = (IlrVariableElement)i.Next();
				// The set seeded from the first list filters out duplicates; adding each new entry
				// also removes duplicates within the second list.
				if (!ILOG.J2CsMapping.Collections.Collections.Contains(otherBinding, registered))
				{
					RegisterVariable(rulesetParameterStack, otherBinding.GetName(), otherBinding);
					ILOG.J2CsMapping.Collections.Collections.Add(registered, otherBinding);
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddRulesetParameterBinding(IlrVariableElement binding)
		{
			RegisterVariable(rulesetParameterStack, binding.GetName(), binding);
		}

		/// <summary>
		/// Each key maps to a list, so several bindings with the same name are all kept:
		/// registering two bindings named "x" gives a list of two, which lookups return as a whole.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void RegisterVariable(IlrObjectStack stack, string key, IlrVariableElement binding)
		{
			ArrayList vec = (ArrayList)stack.GetObject(key);
			if (vec == null)
			{
				vec = new ArrayList();
				stack.AddObject(key, vec);
			}
			vec.Add(binding);
		}

		/// <summary>
		/// Registers short names first, then fully qualified names; null means no package context.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void GetPackageVariables(IlrPackageFactory pkg)
		{
			if (pkg == null)
				return;

			GetPackageVariables(pkg, true);
			GetPackageVariables(pkg, false);
		}

		/// <summary>
		/// When shortName is true, registers the package's own variables as local and its imports
		/// under short names; when it is false, registers only the imports, under full names.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void GetPackageVariables(IlrPackageFactory pkg, bool shortName)
		{
			IlrRulesetRegistry registry = parser.GetRulesetRegistry();
			ArrayList vec = null;
			IIterator i = null;
			if (shortName)
			{
				vec = registry.GetVariablesFromPackage(pkg);
				i = new IteratorAdapter(vec.GetEnumerator());
				while (i.HasNext())
				{
					IlrVariableElement binding = (IlrVariableElement)i.Next();
					AddRulesetVariableBinding(binding, true, shortName);
				}
			}

			vec = registry.GetImportedLocalVariables(pkg, shortName);
			i = new IteratorAdapter(vec.GetEnumerator());
			while (i.HasNext())
			{
				IlrVariableElement binding = (IlrVariableElement)i.Next();
				AddRulesetVariableBinding(binding, false, shortName);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddRulesetVariableBinding(IlrVariableElement binding)
		{
			AddRulesetVariableBinding(binding, true, true);
		}

		/// <summary>
		/// Local bindings go to rulesetVariableStack keyed by short name; non-local ones go to the
		/// imported stack (short name) or the FQN stack (full name). Both of these stacks are
		/// created lazily and stay null until first used.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddRulesetVariableBinding(IlrVariableElement binding, bool local, bool shortName)
		{
			IlrObjectStack stack = null;
			string key = null;
			if (local)
			{
				stack = rulesetVariableStack;
				key = binding.GetShortName();
			}
			else if (shortName)
			{
				if (importedRulesetVariableStack == null)
				{
					importedRulesetVariableStack = CreateStack();
				}
				stack = importedRulesetVariableStack;
				key = binding.GetShortName();
			}
			else
			{
				if (FQNrulesetVariableStack == null)
				{
					FQNrulesetVariableStack = CreateStack();
				}
				stack = FQNrulesetVariableStack;
				key = binding.GetName();
			}
			RegisterVariable(stack, key, binding);
		}

		/// <summary>
		/// Clears all ruleset-level variable stacks; parameters and local bindings are kept.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void RemoveRulesetVariables()
		{
			rulesetVariableStack.Reset();
			if (importedRulesetVariableStack != null)
			{
				importedRulesetVariableStack.Reset();
			}
			if (FQNrulesetVariableStack != null)
			{
				FQNrulesetVariableStack.Reset();
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EnterBlock()
		{
			variableStack.EnterBlock();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void ExitBlock()
		{
			variableStack.ExitBlock();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void EnterActionLoop()
		{
			actionLoopLevel++;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void ExitActionLoop()
		{
			actionLoopLevel--;
		}

		/// <summary>
		/// Adds a binding to the variable stack only, without attaching it to any condition.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddBinding(IlrVariable binding)
		{
			variableStack.AddObject(binding.GetShortName(), binding);
		}

		/// <summary>
		/// Also attaches the binding to the innermost owner: a collect value before a class
		/// condition, and a class condition before an evaluate condition.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddLhsBinding(IlrVariable binding)
		{
			variableStack.AddObject(binding.GetShortName(), binding);
			if (collectValue != null)
			{
				collectValue.AddBinding(binding);
			}
			else if (classCondition != null)
			{
				classCondition.AddBinding(binding);
			}
			else if (evaluateCondition != null)
			{
				evaluateCondition.AddBinding(binding);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrVariable GetBinding(string name, bool withDelayedBinding)
		{
			// A non-delayed binding shadows a delayed one with the same name; delayed bindings
			// are looked up only when withDelayedBinding is true.
			IlrVariable ret = (IlrVariable)variableStack.GetObject(name);
			if (ret == null && withDelayedBinding)
			{
				ret = (IlrVariable)variableStack.GetDelayedObject(name);
			}
			return ret;
		}

		/// <summary>
		/// A dotted name is looked up only in the FQN stack. A plain name checks local ruleset
		/// variables, then parameters, then the imported stack, or the FQN stack when package
		/// declarations are disallowed. The result is null if that stack was never created.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal ArrayList GetRulesetBinding(string name)
		{
			int index = name.IndexOf('.');

			IlrObjectStack stack = null;
			ArrayList ev = null;

			//1 - look among iln variables
			if (index == -1)
			{
				ev = (ArrayList)rulesetVariableStack.GetObject(name);
				if (ev != null)
				{
					return ev;
				}

				ev = (ArrayList)rulesetParameterStack.GetObject(name);
				if (ev != null)
				{
					return ev;
				}

				//2 - look among the ones imported with the new syntax - in "true" imports package
				stack = importedRulesetVariableStack;

				//if package declarations are not allowed then still search among imported variables but using FQNrulesetVariableStack
				if (!parser.allowPackageDeclaration)
				{
					stack = FQNrulesetVariableStack;
				}
			}
			else
			{
				stack = FQNrulesetVariableStack;
			}

			ArrayList res = null;

			if (stack != null)
			{
				res = (ArrayList)stack.GetObject(name);
			}

			return res;
		}

		/// <summary>
		/// Returns a list because ruleset names can be ambiguous. Each step returns on its first
		/// hit, so a local binding named "this" or "context" shadows the keyword, and keyword
		/// results may hold a single null element, as with "time" when the object is not an event.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IList GetVariableValue(string name)
		{
			IlrVariable binding = GetBinding(name, false);
			if (binding != null)
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrVariable>(binding);
			}
			if (name.Equals("context"))
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrValue>(GetContextValue());
			}
			if (name.Equals("this"))
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrValue>(GetObjectValue());
			}
			if (name.Equals("instance"))
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrInstanceValue>(GetInstanceValue());
			}
			if (name.Equals("time"))
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrValue>(GetEventTimeValue());
			}
			if (name.Equals("scope"))
			{
				return ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList<IlrScopeValue>(GetScopeValue());
			}

			// Yields a result only when package declarations are disallowed; it also records the
			// import on the current package.
			ArrayList valueList = ImportVariable(name);
			if (valueList == null)
			{
				//2 - ruleset variable with current package name, "local import" or "fully qualified import"
				ArrayList l = GetRulesetBinding(name);
				if (l != null)
				{
					valueList = new ArrayList();
					IlrVariableElement bindingElement;
					for (int i = 0; i < l.Count; i++)
					{
						bindingElement = (IlrVariableElement)l[i];
						valueList.Add(new IlrVariableElementValue(bindingElement));
					}
					return valueList;
				}

				//3 - use finder (vocabulary)
				if (parser.GetUseFinder() != null)
				{
					// If the finder returns null, valueList stays null and the name is unresolved.
					ArrayList l2 = parser.GetUseFinder().GetVariables(parser.currentPackageFactory, name);
					if (l2 != null)
					{
						valueList = new ArrayList();
						IlrVariableElement bindingElement;
						for (int i = 0; i < l2.Count; i++)
						{
							bindingElement = (IlrVariableElement)l2[i];
							valueList.Add(new IlrVariableElementValue(bindingElement));
						}
					}
				}
			}
			return valueList;
		}

		/// <summary>
		/// For a plain name in a non-default package, when package declarations are disallowed,
		/// this searches the default package's variables by short name. On a hit it records the
		/// variable as imported into the current package, a lasting side effect, and returns it as
		/// a one-element list; if package p asks for "v" and the default package declares v, p now
		/// imports v.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private ArrayList ImportVariable(string name)
		{
			int index = name.IndexOf('.');

			IlrRulesetRegistry registry = parser.GetRulesetRegistry();

			//ex d.var  -> find package var (from package d) and import it
			if (!parser.allowPackageDeclaration && index == -1 && !parser.currentPackageFactory.IsDefaultPackage())
			{

				IlrPackageFactory defaultPackage = parser.ruleset.GetDefaultPackage();
				ArrayList vars = registry.GetVariablesFromPackage(defaultPackage);
				IlrVariableElement ruleVar = GetVariable(vars, name);
				if (ruleVar != null)
				{
					parser.currentPackageFactory.AddImportedVariable(ruleVar);
					ArrayList valueList = new ArrayList();
					valueList.Add(new IlrVariableElementValue(ruleVar));
					return valueList;
				}
			}

			return null;
		}

		/// <summary>
		/// Linear scan that returns the first variable whose short name matches, or null.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrVariableElement GetVariable(IList variables, string name)
		{
			int count = variables.Count;

			for (int i = 0; i < count; i++)
			{
				IlrVariableElement variable = (IlrVariableElement)variables[i];
				if (variable.GetShortName().Equals(name))
				{
					return variable;
				}
			}

			return null;
		}
	}
}
