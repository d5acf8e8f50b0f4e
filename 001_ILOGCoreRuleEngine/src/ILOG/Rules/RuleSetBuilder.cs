/*
 * Builds a rule set model step by step from a stream of builder calls, in the way a parser or code
 * generator would drive it. Tasks are declared by name, then opened with a Start call, filled, and
 * closed with an End call; rules, conditions, tests and actions follow the same Start/End pairing.
 * Operand-producing calls (constants, variables, method calls, tests, statements) push onto one
 * shared list used as a stack, and the matching End call drains it into the enclosing rule,
 * condition, function or task. Flow tasks are chained node by node through the current flow
 * statement, and goto labels are resolved only when the flow ends. The finished model is rendered
 * as rule language text on request.
 */
namespace ILOG.Rules
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	using IlrClassFinder = ILOG.CoreRuleEngine.Factory.IlrClassFinder;
	using IlrClassCondition = ILOG.CoreRuleEngine.Factory.IlrClassCondition;
	using IlrCollectCondition = ILOG.CoreRuleEngine.Factory.IlrCollectCondition;
	using IlrCollectElement = ILOG.CoreRuleEngine.Factory.IlrCollectElement;
	using IlrConstantValue = ILOG.CoreRuleEngine.Factory.IlrConstantValue;
	using IlrEvaluateCondition = ILOG.CoreRuleEngine.Factory.IlrEvaluateCondition;
	using IlrExistsCondition = ILOG.CoreRuleEngine.Factory.IlrExistsCondition;
	using IlrFunctionFactory = ILOG.CoreRuleEngine.Factory.IlrFunctionFactory;
	using IlrFunctionTaskFactory = ILOG.CoreRuleEngine.Factory.IlrFunctionTaskFactory;
	using IlrFlowFactory = ILOG.CoreRuleEngine.Factory.IlrFlowFactory;
	using IlrFlowNodeStatement = ILOG.CoreRuleEngine.Factory.IlrFlowNodeStatement;
	using IlrFlowTaskFactory = ILOG.CoreRuleEngine.Factory.IlrFlowTaskFactory;
	using IlrNewArrayInstanceValue = ILOG.CoreRuleEngine.Factory.IlrNewArrayInstanceValue;
	using IlrRuleFactory = ILOG.CoreRuleEngine.Factory.IlrRuleFactory;
	using IlrRulesetFactory = ILOG.CoreRuleEngine.Factory.IlrRulesetFactory;
	using IlrRuleTaskFactory = ILOG.CoreRuleEngine.Factory.IlrRuleTaskFactory;
	using IlrCastValue = ILOG.CoreRuleEngine.Factory.IlrCastValue;
	using IlrComponentPropertyValue = ILOG.CoreRuleEngine.Factory.IlrComponentPropertyValue;
	using IlrCondition = ILOG.CoreRuleEngine.Factory.IlrCondition;
	using IlrBindStatement = ILOG.CoreRuleEngine.Factory.IlrBindStatement;
	using IlrAssertAction = ILOG.CoreRuleEngine.Factory.IlrAssertAction;
	using IlrAssignment = ILOG.CoreRuleEngine.Factory.IlrAssignment;
	using IlrForeachStatement = ILOG.CoreRuleEngine.Factory.IlrForeachStatement;
	using IlrNotCondition = ILOG.CoreRuleEngine.Factory.IlrNotCondition;
	using IlrNewInstanceValue = ILOG.CoreRuleEngine.Factory.IlrNewInstanceValue;
	using IlrMethodInvocation = ILOG.CoreRuleEngine.Factory.IlrMethodInvocation;
	using IlrNaryTest = ILOG.CoreRuleEngine.Factory.IlrNaryTest;
	using IlrNotTest = ILOG.CoreRuleEngine.Factory.IlrNotTest;
	using IlrRetractAction = ILOG.CoreRuleEngine.Factory.IlrRetractAction;
	using IlrReturnStatement = ILOG.CoreRuleEngine.Factory.IlrReturnStatement;
	using IlrSimpleCondition = ILOG.CoreRuleEngine.Factory.IlrSimpleCondition;
	using IlrStaticFieldValue = ILOG.CoreRuleEngine.Factory.IlrStaticFieldValue;
	using IlrStaticMethodInvocation = ILOG.CoreRuleEngine.Factory.IlrStaticMethodInvocation;
	using IlrTask = ILOG.CoreRuleEngine.Factory.IlrTaskFactory;
	using IlrTaskGotoNodeStatement = ILOG.CoreRuleEngine.Factory.IlrTaskGotoNodeStatement;
	using IlrTaskIfNodeStatement = ILOG.CoreRuleEngine.Factory.IlrTaskIfNodeStatement;
	using IlrTaskInstanceStatement = ILOG.CoreRuleEngine.Factory.IlrTaskInstanceStatement;
	using IlrTaskJoinNodeStatement = ILOG.CoreRuleEngine.Factory.IlrTaskJoinNodeStatement;
	using IlrTestCondition = ILOG.CoreRuleEngine.Factory.IlrTestCondition;
	using IlrTestValue = ILOG.CoreRuleEngine.Factory.IlrTestValue;
	using IlrUnaryTest = ILOG.CoreRuleEngine.Factory.IlrUnaryTest;
	using IlrUnaryValue = ILOG.CoreRuleEngine.Factory.IlrUnaryValue;
	using IlrUpdateAction = ILOG.CoreRuleEngine.Factory.IlrUpdateAction;
	using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
	using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
	using IlrReflectMethod = ILOG.CoreRuleEngine.Factory.IlrReflectMethod;
	using IlrFieldValue = ILOG.CoreRuleEngine.Factory.IlrFieldValue;
	using IlrStatement = ILOG.CoreRuleEngine.Factory.IlrStatement;
	using IlrValue = ILOG.CoreRuleEngine.Factory.IlrValue;
	using IlrVariable = ILOG.CoreRuleEngine.Factory.IlrVariable;
	using IlrTest = ILOG.CoreRuleEngine.Factory.IlrTest;
	using IlrBinaryTest = ILOG.CoreRuleEngine.Factory.IlrBinaryTest;
	using IlrBinaryValue = ILOG.CoreRuleEngine.Factory.IlrBinaryValue;

	/// <summary>
	/// Stateful builder: each Start call sets a current task, rule, condition or flow node, later
	/// calls act on that current object, and End calls attach it to the rule set and clear it.
	/// Calls must therefore arrive in a properly nested order, and the instance is not meant to be
	/// shared between concurrent builds.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RuleSetBuilder : IRuleSetBuilder
	{
		/// <summary>
		/// Characters that end one parameter type name inside a signature such as "Name(T1,T2)",
		/// used by GetParameters.
		/// </summary>
		private static readonly char[] Separators = new char[] {',', ')'};
		private IlrReflectClass reflectClass;
		private IlrRulesetFactory parentFactory;
		private IlrRulesetFactory ruleset;
		private IlrReflect reflect;
		private IlrClassFinder classFinder;
		private IlrFlowTaskFactory flowTask;
		private IlrFlowFactory flow;
		private IlrRuleTaskFactory ruleTask;
		/// <summary>
		/// Maps flow labels to the flow nodes that carry them, so EndFlow can resolve goto labels,
		/// including forward ones; cleared at the end of each flow.
		/// </summary>
		private Hashtable namedStatements;
		/// <summary>
		/// Sequence number given to each flow node as it is created; reset to 1 by StartFlowTask.
		/// </summary>
		private int flowIndex = 0;
		/// <summary>
		/// Last node in the flow being built; each new node is linked after it and then replaces
		/// it, and null means the next node starts the flow.
		/// </summary>
		private IlrFlowNodeStatement currentFlowStatement;
		private IlrFunctionTaskFactory functionTask;
		/// <summary>
		/// Task that Property, EndInitialActions and EndFinalActions act on; set by every
		/// StartXxxTask and cleared by every EndXxxTask.
		/// </summary>
		private IlrTask currentTask;
		/// <summary>
		/// Label held from StartConditionalGotoStatement until EndConditionalGotoStatement creates
		/// the goto node.
		/// </summary>
		private string gotoTarget;
		/// <summary>
		/// Rule being built between StartRule and EndRule; while it is set, Property writes to the
		/// rule instead of the current task.
		/// </summary>
		private IlrRuleFactory rule;
		/// <summary>
		/// Condition that receives the tests when EndClassCondition runs; testCondition also
		/// receives bindings and may point to an evaluate condition instead.
		/// </summary>
		private IlrClassCondition classCondition;
		/// <summary>
		/// Binding name kept from StartCollectCondition until EndCollectElement creates the collect
		/// condition.
		/// </summary>
		private string collectVariable;
		/// <summary>
		/// While set, in and from clauses go to the collect element instead of the class condition;
		/// it stays set until EndCollectCondition.
		/// </summary>
		private IlrCollectElement collectElement;
		private IlrEvaluateCondition evaluateCondition;
		private IlrTestCondition testCondition;
		/// <summary>
		/// Either "in" or "from", held between the Start and End calls of a source clause.
		/// </summary>
		private string sourceType;
		/// <summary>
		/// Parallel stacks, one entry per open foreach: the loop variable name and the operand
		/// count when the loop started, so nested loops unwind in order.
		/// </summary>
		private Stack<string> foreachVariables = new Stack<string>();
		private Stack<int> foreachValuesCount = new Stack<int>();
		/// <summary>
		/// Shared operand stack that mixes values, tests and statements; the accessors below
		/// convert between values and tests when popping.
		/// </summary>
		private ArrayList values;
		/// <summary>
		/// Value that the name "this" resolves to, typed to the scope class of the current
		/// condition or collect element.
		/// </summary>
		private IlrVariable thisVariable;
		/// <summary>
		/// Names visible to Variable(), filled by condition bindings, Bind, foreach loops and the
		/// selector's ruleBase argument; cleared at each StartRule and EndSelect.
		/// </summary>
		private Hashtable variables;

		/// <summary>
		/// Creates an empty rule set for the given class and caches its reflect model and class
		/// finder, which every type lookup below uses.
		/// </summary>
		internal RuleSetBuilder(IlrReflectClass reflectClass, IlrRulesetFactory parentFactory)
		{
			this.reflectClass = reflectClass;
			this.parentFactory = parentFactory;
			ruleset = new IlrRulesetFactory(reflectClass);
			namedStatements = new Hashtable();
			values = new ArrayList();
			variables = new Hashtable();
			reflect = reflectClass.GetReflect();
			classFinder = reflect.GetClassFinder();
		}

		/// <summary>
		/// Renders the whole rule set as rule language text; GetCompiledCode returns the same
		/// result.
		/// </summary>
		public string ToCompiledCode()
		{
			return ruleset.ToLanguage();
		}

		/// <summary>
		/// Does nothing when no rule has that name.
		/// </summary>
		public void RemoveRule(string name)
		{
			IlrRuleFactory rule = ruleset.GetRule(name);
			if (rule != null)
			{
				ruleset.RemoveRule(rule);
			}
		}

		public void InParameter(string name, string type)
		{
			// The rule set variable kind is passed as a fixed number; OutParameter and
			// InOutParameter differ only in that number and in the default value.
			ruleset.AddRulesetVariable(2, FindReflectClass(type).GetXOMClass(), name, null);
		}

		public void OutParameter(string name, string type)
		{
			// Value types get a default instance as their initial value, for example System.Int32
			// gives a constant 0, while reference types get no default value at all.
			IlrReflectClass reflectClass = FindReflectClass(type);
			ILOG.CoreRuleEngine.Bom.IlrType type2 = reflectClass.GetXOMClass();
			Type type1 = type2.GetNativeClass();
			Object value = (type1 != null && type1.IsValueType) ? Activator.CreateInstance(type1) : null;
			IlrValue defaultValue = (value == null)
				? null
				: new IlrConstantValue(reflect, reflectClass, value); 
			ruleset.AddRulesetVariable(4, type2, name, defaultValue);
		}

		public void InOutParameter(string name, string type)
		{
			ruleset.AddRulesetVariable(6, FindReflectClass(type).GetXOMClass(), name, null);
		}

		/// <summary>
		/// Writes to the open rule if there is one, otherwise to the current task, so a property
		/// call outside both would fail on a null task.
		/// </summary>
		public void Property(string name, string value)
		{
			if (rule != null)
			{
				rule.GetProperties().PutString(name, value);
			}
			else
			{
				currentTask.GetProperties().PutString(name, value);
			}
		}

		public void Property(string name, bool value)
		{
			if (rule != null)
			{
				rule.GetProperties().PutBoolean(name, value);
			}
			else
			{
				currentTask.GetProperties().PutBoolean(name, value);
			}
		}

		// Flow

		public void DeclareFlowTask(string name)
		{
			// A task must be declared before it is started, because the Start methods fetch it by
			// name and cast it to the expected task type.
			IlrTask taskFactory = new IlrFlowTaskFactory(reflect, ruleset.GetDefaultPackage(), name);
			ruleset.AddTask(taskFactory);
		}

		public void StartFlowTask(string name)
		{
			// The cast throws if the name was declared as another kind of task.
			flowTask = (IlrFlowTaskFactory) ruleset.GetTask(name);
			currentTask = flowTask;
			flowIndex = 1;
		}

		public void StartFlow()
		{
		}

		public void EndFlow()
		{
			// Goto targets are looked up only now, so a goto may name a label whose task or empty
			// statement is added after it.
			for (int i = 0; i < flow.GetGotoNodes().Count; i++)
			{
				IlrTaskGotoNodeStatement c = (IlrTaskGotoNodeStatement) flow.GetGotoNodes()[i];
				c.SetTargetNode(GetNamedStatement(c.GetGotoLabel()));
			}
			flowTask.SetFlow(flow);
			ruleset.GetTaskset().AddFlow(flow);
			// Resets the flow state so the next StartFlow begins a new chain with no inherited
			// labels.
			flow = null;
			namedStatements.Clear();
			currentFlowStatement = null;
		}

		public void StartConditionalGotoStatement(string target)
		{
			gotoTarget = target;
		}

		/// <summary>
		/// Builds a diamond: an if node whose true branch is a goto to the pending label and whose
		/// false branch goes straight to a join node, which the goto also continues to; the join
		/// becomes the current node.
		/// </summary>
		public void EndConditionalGotoStatement()
		{
			IlrTaskIfNodeStatement conditionNode;
			if (currentFlowStatement == null)
			{
				conditionNode = new IlrTaskIfNodeStatement((string) null);
			}
			else
			{
				conditionNode = new IlrTaskIfNodeStatement((string) null, currentFlowStatement);
				currentFlowStatement.SetNextNode(conditionNode);
			}
			// Two indexes are used; for example with flowIndex 3 the if node gets 3 and the goto
			// node gets 4, leaving the counter at 5.
			conditionNode.SetFlowIndex(flowIndex++);
			// Pops the condition pushed before this call, wrapping a plain value in a unary test
			// if needed.
			conditionNode.SetTest(PopTest());
			IlrTaskJoinNodeStatement joinNode = new IlrTaskJoinNodeStatement(1);
			conditionNode.SetJoinNode(joinNode);
			IlrTaskGotoNodeStatement gotoNode = new IlrTaskGotoNodeStatement(0);
			gotoNode.SetGotoLabel(gotoTarget);
			gotoNode.SetFlowIndex(flowIndex++);
			gotoNode.SetFlowLevel(1);
			gotoNode.SetNextNode(joinNode);
			conditionNode.SetTrueNode(gotoNode);
			conditionNode.SetFalseNode(joinNode);
			gotoNode.SetScope(conditionNode);
			currentFlowStatement = joinNode;
			// The first node of a flow, whatever its kind, becomes the flow's entry node.
			if (flow == null)
			{
				flow = new IlrFlowFactory(conditionNode);
			}
			flow.AddGotoNode(gotoNode);
			gotoTarget = null;
		}

		/// <summary>
		/// Unconditional goto; it gets no label, so nothing can jump to it, and its target is
		/// filled in by EndFlow.
		/// </summary>
		public void GotoStatement(string target)
		{
			IlrTaskGotoNodeStatement taskGotoNode;
			if (currentFlowStatement == null)
			{
				taskGotoNode = new IlrTaskGotoNodeStatement(0);
			}
			else
			{
				taskGotoNode = new IlrTaskGotoNodeStatement(0, currentFlowStatement);
				currentFlowStatement.SetNextNode(taskGotoNode);
			}
			currentFlowStatement = taskGotoNode;
			taskGotoNode.SetGotoLabel(target);
			taskGotoNode.SetFlowIndex(flowIndex++);
			if (flow == null)
			{
				flow = new IlrFlowFactory(taskGotoNode);
			}
			flow.AddGotoNode(taskGotoNode);
		}

		/// <summary>
		/// Adds a node that runs the named task; only labeled nodes are registered as goto targets.
		/// </summary>
		public void TaskStatement(string label, string task)
		{
			IlrTaskInstanceStatement taskInstanceStatement;
			if (currentFlowStatement == null)
			{
				taskInstanceStatement = new IlrTaskInstanceStatement(label, GetTaskFactory(task)); 
			}
			else
			{
				taskInstanceStatement = new IlrTaskInstanceStatement(label, GetTaskFactory(task), currentFlowStatement);
				currentFlowStatement.SetNextNode(taskInstanceStatement);
			}
			taskInstanceStatement.SetFlowIndex(flowIndex++);
			if (label != null)
			{
				namedStatements[label] = taskInstanceStatement;
			}
			currentFlowStatement = taskInstanceStatement;
			if (flow == null)
			{
				flow = new IlrFlowFactory(taskInstanceStatement);
			}
		}


		/// <summary>
		/// Creates a labeled no-op: an if node whose test is always false and whose true and false
		/// branches both lead to the same join, giving a goto a place to land.
		/// </summary>
		public void EmptyStatement(string label)
		{
			IlrTaskIfNodeStatement conditionNode;
			if (currentFlowStatement == null)
			{
				conditionNode = new IlrTaskIfNodeStatement(label); 
			}
			else
			{
				conditionNode = new IlrTaskIfNodeStatement(label, currentFlowStatement);
				currentFlowStatement.SetNextNode(conditionNode);
			}
			conditionNode.SetFlowIndex(flowIndex++);
			conditionNode.SetTest(new IlrUnaryTest(reflect.factory.FALSE));
			IlrTaskJoinNodeStatement joinNode = new IlrTaskJoinNodeStatement(1);
			joinNode.SetSplitNode(conditionNode);
			conditionNode.SetTrueNode(joinNode);
			conditionNode.SetFalseNode(joinNode);

			// The label points at the if node, not the join, so a goto to it enters before the
			// no-op.
			namedStatements[label] = conditionNode;
			currentFlowStatement = joinNode;
			if (flow == null)
			{
				flow = new IlrFlowFactory(conditionNode);
			}
		}

		/// <summary>
		/// Clears the task state only; the flow itself is attached in EndFlow.
		/// </summary>
		public void EndFlowTask()
		{
			flowTask = null;
			currentTask = null;
		}

		private IlrFlowNodeStatement GetNamedStatement(string name)
		{
			return (IlrFlowNodeStatement) namedStatements[name];
		}

		// Rule task

		public void DeclareRuleTask(string name)
		{
			IlrTask taskFactory = new IlrRuleTaskFactory(reflect, ruleset.GetDefaultPackage(), name);
			ruleset.AddTask(taskFactory);
		}

		public void StartRuleTask(string name)
		{
			ruleTask = (IlrRuleTaskFactory) ruleset.GetTask(name);
			currentTask = ruleTask;
		}

		public void StartSelect()
		{
			StartSelect(true);
		}

		public void StartStaticSelect()
		{
			StartSelect(false);
		}

		/// <summary>
		/// Both forms register a ruleBase variable so selector expressions can refer to it through
		/// Variable("ruleBase"); whether the selector is dynamic is applied only in EndSelect.
		/// </summary>
		private void StartSelect(bool dynamic)
		{
			variables["ruleBase"] =
				new IlrVariable(
					"ruleBase",
					reflect.FindClassByName("ILOG.Rules.RuleBase"));
		}

		public void EndSelect()
		{
			EndSelect(true);
		}

		public void EndStaticSelect()
		{
			EndSelect(false);
		}

		/// <summary>
		/// Turns every pending operand into a statement of a boolean function named after the task
		/// plus "_select", with ruleBase as its argument, and installs it as the task's rule
		/// selector.
		/// </summary>
		private void EndSelect(bool dynamic)
		{
			IlrFunctionFactory functionFactory =
				new IlrFunctionFactory(
					ruleTask.GetName() + "_select", ruleset.GetDefaultPackage(), reflect.BooleanType()
					);
			functionFactory.AddArgument(
				(IlrVariable) variables["ruleBase"]);
			for (int i = 0; i < values.Count; i++)
			{
				functionFactory.AddStatement(GetStatement(i));
			}
			values.Clear();
			ruleTask.SetDynamicBody(dynamic);
			ruleTask.SetRuleSelector(functionFactory);
			// Clearing the names here also drops ruleBase, so it is visible only inside the
			// selector.
			variables.Clear();
		}

		public void StartDomain()
		{
		}

		/// <summary>
		/// The top operand becomes the domain; anything left below it is discarded.
		/// </summary>
		public void EndDomain()
		{
			ruleTask.SetDomainValue(PopValue());
			values.Clear();
		}

		public void StartRuleList()
		{
		}

		/// <summary>
		/// Adds only the rule name to the task; the rule itself is resolved elsewhere.
		/// </summary>
		public void AddRule(String name)
		{
			ruleTask.AddRule(name);
		}

		public void EndRuleList()
		{
		}

		public void EndRuleTask()
		{
			ruleTask = null;
			currentTask = null;
		}

		public void Ordering(RuleTaskOrdering ordering)
		{
			ruleTask.SetOrdering((byte) ordering);
		}

		// Task XOM

		private IlrTask GetTaskFactory(string name)
		{
			return (ruleset.GetTask(name));
		}

		public void Algorithm(RuleTaskAlgorithm algorithm)
		{
			ruleTask.SetAlgorithm((byte) algorithm);
		}


		// Functions

		public void DeclareFunctionTask(string name)
		{
			IlrTask taskFactory = new IlrFunctionTaskFactory(reflect, ruleset.GetDefaultPackage(), name);
			ruleset.AddTask(taskFactory);
		}

		public void StartFunctionTask(string name)
		{
			functionTask = (IlrFunctionTaskFactory) ruleset.GetTask(name);
			currentTask = functionTask;
		}

		public void EndFunctionTask()
		{
			functionTask = null;
			currentTask = null;
		}

		public void StartFunction()
		{
		}

		/// <summary>
		/// Every pending operand becomes a statement of a void function named after the task plus
		/// "_Body"; a Return pushed earlier becomes its return statement.
		/// </summary>
		public void EndFunction()
		{
			IlrFunctionFactory functionFactory =
				new IlrFunctionFactory(
					reflect,
					ruleset.GetDefaultPackage(),
					functionTask.GetName() + "_Body",
					((ILOG.CoreRuleEngine.Bom.IlrType) reflect.VoidType()).GetNativeClass()
					);
			for (int i = 0; i < values.Count; i++)
			{
				functionFactory.AddStatement(GetStatement(i));
			}
			values.Clear();
			functionTask.SetFunction(functionFactory);
		}

		public void Return()
		{
			PushStatement(new IlrReturnStatement(PopValue()));
		}

		public void StartInitialActions()
		{
		}

		/// <summary>
		/// Uses currentTask rather than a specific task field, so initial actions can be attached
		/// to rule, flow or function tasks alike.
		/// </summary>
		public void EndInitialActions()
		{
			IlrFunctionFactory functionFactory =
				new IlrFunctionFactory(
					reflect,
					ruleset.GetDefaultPackage(),
					currentTask.GetName() + "_init",
					((ILOG.CoreRuleEngine.Bom.IlrType) reflect.VoidType()).GetNativeClass()
					);
			for (int i = 0; i < values.Count; i++)
			{
				functionFactory.AddStatement(GetStatement(i));
			}
			values.Clear();
			currentTask.SetInitialActions(functionFactory);
		}

		public void StartFinalActions()
		{
		}

		/// <summary>
		/// Same as EndInitialActions, with the "_final" suffix and installed as final actions.
		/// </summary>
		public void EndFinalActions()
		{
			IlrFunctionFactory functionFactory =
				new IlrFunctionFactory(
					reflect,
					ruleset.GetDefaultPackage(),
					currentTask.GetName() + "_final",
					((ILOG.CoreRuleEngine.Bom.IlrType) reflect.VoidType()).GetNativeClass()
					);
			for (int i = 0; i < values.Count; i++)
			{
				functionFactory.AddStatement(GetStatement(i));
			}
			values.Clear();
			currentTask.SetFinalActions(functionFactory);
		}

		public void Firing(RuleTaskFiring v)
		{
			ruleTask.SetFiring((byte) v);
		}

		public void FiringLimit(int n)
		{
			ruleTask.SetFiringLimit(n);
		}


		// Rule

		public void StartRule(String name)
		{
			// Names and operands from the previous rule are dropped so they cannot leak into this
			// one.
			variables.Clear();
			values.Clear();
			rule = new IlrRuleFactory(reflect, ruleset.GetDefaultPackage(), name);
		}


		public void EndRule()
		{
			// Rules are always placed in the default package.
			ruleset.GetDefaultPackage().AddRule(rule);
			rule = null;
		}


		public void StartSimpleCondition(String variable, String type)
		{
			IlrSimpleCondition condition = new IlrSimpleCondition(FindReflectClass(type));
			// An empty name means no binding, so no variable is created or registered for the
			// matched object.
			variable = (variable == string.Empty) ? null : variable;
			StartClassCondition(condition, variable, variable == null ? null : condition.BindObject(variable));
		}

		public void EndSimpleCondition()
		{
			EndClassCondition();
		}


		public void StartNotCondition(String type)
		{
			// Not and exists conditions never bind a variable; their tests still see "this" typed
			// to the given class.
			IlrNotCondition condition = new IlrNotCondition(FindReflectClass(type));
			StartClassCondition(condition, null, null);
		}

		public void EndNotCondition()
		{
			EndClassCondition();
		}


		public void StartExistsCondition(String type)
		{
			IlrExistsCondition condition = new IlrExistsCondition(FindReflectClass(type));
			StartClassCondition(condition, null, null);
		}

		public void EndExistsCondition()
		{
			EndClassCondition();
		}


		public void StartCollectCondition(String variable)
		{
			// Only stores the binding name; the collect condition itself is created in
			// EndCollectElement.
			collectVariable = variable;
		}

		public void EndCollectCondition()
		{
			EndClassCondition();
			collectElement = null;
		}


		public void StartCollectElement(String type)
		{
			// Sets "this" to the element class, so tests pushed before EndCollectElement are
			// written against the collected objects.
			collectElement = new IlrCollectElement(FindReflectClass(type));
			thisVariable = new IlrVariable("this", collectElement.GetReflectClassScope());
		}

		public void EndCollectElement()
		{
			// Operands so far are element tests; afterwards the collect condition becomes the
			// current class condition, so tests pushed before EndCollectCondition apply to the
			// collection itself.
			int i;
			for (i = 0; i < values.Count; i++)
			{
				collectElement.AddTest(GetTest(i));
			}
			values.Clear();
			IlrCollectCondition condition = new IlrCollectCondition(collectElement);
			StartClassCondition(condition, collectVariable, collectVariable == null ? null : condition.BindObject(collectVariable));
			collectVariable = null;
		}

		/// <summary>
		/// Makes the condition current for tests and bindings, points "this" at its class, and
		/// registers the bound variable when a name is given.
		/// </summary>
		private void StartClassCondition(IlrClassCondition cc, String variable, IlrVariable var)
		{
			classCondition = cc;
			testCondition = cc;
			thisVariable = new IlrVariable("this", cc.GetReflectClassScope());
			if (variable != null)
			{
				variables[variable] = var;
			}
		}

		/// <summary>
		/// Every pending operand is added as a test, converting plain values to unary tests, then
		/// the condition is appended to the rule.
		/// </summary>
		private void EndClassCondition()
		{
			for (int i = 0; i < values.Count; i++)
			{
				classCondition.AddTest(GetTest(i));
			}
			values.Clear();
			rule.AddCondition(classCondition);
			thisVariable = null;
			classCondition = null;
			testCondition = null;
		}


		public void StartInClause()
		{
			sourceType = "in";
		}

		public void EndInClause()
		{
			// Because collectElement stays set until EndCollectCondition, a source clause anywhere
			// inside a collect goes to the element.
			if (collectElement != null)
			{
				collectElement.SetEnumerator(sourceType, PopValue());
			}
			else
			{
				classCondition.SetEnumerator(sourceType, PopValue());
			}
			sourceType = null;
		}


		public void StartFromClause()
		{
			sourceType = "from";
		}

		public void EndFromClause()
		{
			if (collectElement != null)
			{
				collectElement.SetEnumerator(sourceType, PopValue());
			}
			else
			{
				classCondition.SetEnumerator(sourceType, PopValue());
			}
			sourceType = null;
		}


		/// <summary>
		/// Evaluate conditions take only tests and bindings; "this" is not changed here.
		/// </summary>
		public void StartEvaluate()
		{
			evaluateCondition = new IlrEvaluateCondition(reflect);
			testCondition = evaluateCondition;
		}

		public void EndEvaluate()
		{
			for (int i = 0; i < values.Count; i++)
			{
				evaluateCondition.AddTest(GetTest(i));
			}
			values.Clear();
			rule.AddCondition(evaluateCondition);
			evaluateCondition = null;
			testCondition = null;
		}

		public void UnaryTest()
		{
			PushTest(new IlrUnaryTest(PopValue()));
		}

		public void EqualTest()
		{
			BinaryTest(2);
		}

		public void NotEqualTest()
		{
			BinaryTest(3);
		}

		public void GreaterThanTest()
		{
			BinaryTest(4);
		}

		public void LessThanTest()
		{
			BinaryTest(6);
		}

		public void GreaterOrEqualTest()
		{
			BinaryTest(5);
		}

		public void LessOrEqualTest()
		{
			BinaryTest(7);
		}

		/// <summary>
		/// The right operand is on top of the stack, so it is popped first; for a &lt; b the pushes
		/// are a then b.
		/// </summary>
		private void BinaryTest(int op)
		{
			IlrValue rightValue = PopValue();
			PushTest(new IlrBinaryTest(op, PopValue(), rightValue));
		}

		public void AndTest(int arguments)
		{
			NaryTest(arguments, 0);
		}

		public void OrTest(int arguments)
		{
			NaryTest(arguments, 1);
		}

		public void NotTest()
		{
			PushTest(new IlrNotTest(PopTest()));
		}


		/// <summary>
		/// Fills the array from the end so the order of pushes is kept; for three tests pushed as
		/// t1, t2, t3 the array is [t1, t2, t3].
		/// </summary>
		private void NaryTest(int arguments, int op)
		{
			IlrTest[] conditions = new IlrTest[arguments];
			for (int i = arguments - 1; i >= 0; i--)
			{
				conditions[i] = PopTest();
			}
			PushTest(new IlrNaryTest(op, conditions));
		}

		/// <summary>
		/// The binding is attached to the current condition and also registered by name so later
		/// Variable calls in the rule can use it.
		/// </summary>
		public void Binding(String name)
		{
			IlrVariable binding = new IlrVariable(name, PopValue());
			testCondition.AddBinding(binding);
			variables[name] = binding;
		}

		public void Priority()
		{
			// The top operand, whatever its type, becomes the rule priority expression.
			rule.priority = PopValue();
		}

		// Values

		public void Null()
		{
			PushValue(reflect.factory.NULL);
		}

		public void True()
		{
			PushValue(reflect.factory.TRUE);
		}

		public void False()
		{
			PushValue(reflect.factory.FALSE);
		}

		public void Constant(String type, Object v)
		{
			PushValue(new IlrConstantValue(reflect, FindReflectClass(type), v));
		}

		/// <summary>
		/// Elements are popped back into push order, and the element count also becomes the single
		/// dimension; for example 3 elements give a one-dimensional array of length constant 3.
		/// </summary>
		public void Array(String componentType, int elements)
		{
			ArrayList arguments = new ArrayList();
			for (int i = elements - 1; i >= 0; i--)
			{
				arguments.Insert(0, PopValue());
			}
			ArrayList dimensions = new ArrayList();
			dimensions.Add(new IlrConstantValue(reflect, FindReflectClass("System.Int32"), elements));
			IlrReflectClass reflectComponentClass = FindReflectClass(componentType);
			IlrNewArrayInstanceValue newArrayInstanceValue =
				new IlrNewArrayInstanceValue(
					reflectComponentClass,
					1,
					dimensions,
					arguments);
			newArrayInstanceValue.SetArrayType((IlrReflectClass) ((ILOG.CoreRuleEngine.Bom.IlrType) reflectComponentClass).GetArrayClass());
			PushValue(newArrayInstanceValue);
		}

		public void Parameter(String name)
		{
			PushValue(ruleset.GetRulesetVariable(name));
		}


		/// <summary>
		/// Registered names win over the special names, so a binding called "this" hides the
		/// condition's "this" value.
		/// </summary>
		public void Variable(String name)
		{
			IlrValue variable = (IlrValue) variables[name];
			if (variable != null)
			{
				PushValue(variable);
			}
			else
			{
				switch (name)
				{
					case "this":
						PushValue(thisVariable);
						break;
					case "context":
						PushValue(ruleset.GetContextValue());
						break;
					case "instance":
						PushValue(reflect.factory.INSTANCE_VALUE);
						break;
				}
			}
		}


		public void Cast(String type)
		{
			PushValue(new IlrCastValue(FindReflectClass(type), PopValue()));
		}

		/// <summary>
		/// As with tests, the right operand is popped first; pushing 5 then 2 and calling Subtract
		/// gives 5 - 2.
		/// </summary>
		public void Add()
		{
			IlrValue rightValue = PopValue();
			PushValue(new IlrBinaryValue(100, PopValue(), rightValue));
		}

		public void Subtract()
		{
			IlrValue rightValue = PopValue();
			PushValue(new IlrBinaryValue(101, PopValue(), rightValue));
		}

		public void Multiply()
		{
			IlrValue rightValue = PopValue();
			PushValue(new IlrBinaryValue(102, PopValue(), rightValue));
		}

		public void Divide()
		{
			IlrValue rightValue = PopValue();
			PushValue(new IlrBinaryValue(103, PopValue(), rightValue));
		}

		public void Not()
		{
			UnaryValue(12);
		}

		private void UnaryValue(int op)
		{
			PushValue(new IlrUnaryValue(op, PopValue()));
		}

		/// <summary>
		/// The instance must be pushed before the arguments, since the arguments are popped first
		/// in reverse and the instance comes off last.
		/// </summary>
		public void MethodCall(String name, int arguments)
		{
			IlrValue[] values = new IlrValue[arguments];
			int i;
			for (i = arguments - 1; i >= 0; i--)
			{
				values[i] = PopValue();
			}
			IlrValue instance = PopValue();
			IlrMethodInvocation mi;
			// A name with a signature, such as "Compute(System.Int32)", picks the overload by
			// parameter types; a bare name leaves the choice to the invocation using the argument
			// values.
			int index = name.IndexOf('(');
			if (index == -1)
			{
				mi = new IlrMethodInvocation(instance, name, values);
			}
			else
			{
				IlrReflectMethod method =
					instance.GetReflectType().GetMethod(name.Substring(0, index), GetParameters(name, arguments));
				mi = new IlrMethodInvocation(instance, method, false, values);
			}
			// The invocation is built first and checked afterwards, so a failed lookup raises
			// MissingMethodException with the instance type in the message.
			if (mi.GetReflectMethod() == null)
			{
				throw new MissingMethodException("Cannot find '" + ((ILOG.CoreRuleEngine.Bom.IlrModelElement) instance.GetReflectType()).GetFullyQualifiedName() +
				                                        "." + name + "'");
			}
			PushValue(mi);
		}

		/// <summary>
		/// Same argument handling as MethodCall, but the method is looked up on a named type and no
		/// instance is popped.
		/// </summary>
		public void StaticMethodCall(String name, int arguments, String type)
		{
			IlrValue[] values = new IlrValue[arguments];
			int i;
			for (i = arguments - 1; i >= 0; i--)
			{
				values[i] = PopValue();
			}
			IlrReflectClass reflectClass = FindReflectClass(type);
			IlrStaticMethodInvocation smi;
			int index = name.IndexOf('(');
			if (index != -1)
			{
				IlrReflectMethod method = reflectClass.GetMethod(name.Substring(0, index), GetParameters(name, arguments));
				smi = new IlrStaticMethodInvocation((ILOG.CoreRuleEngine.Bom.IlrMethod) method, values);
			}
			else
			{
				smi = new IlrStaticMethodInvocation(reflectClass, name, values);
			}
			if (smi.GetReflectMethod() == null)
			{
				throw new MissingMethodException("Cannot find '" + type + "." + name + "'");
			}
			PushValue(smi);
		}

		public void New(int arguments, String type)
		{
			IlrValue[] values = new IlrValue[arguments];
			for (int i = arguments - 1; i >= 0; i--)
			{
				values[i] = PopValue();
			}
			PushValue(new IlrNewInstanceValue(FindReflectClass(type), values));
		}

		/// <summary>
		/// Replaces the top operand with a property read on it; an unknown property raises
		/// MissingMemberException naming the operand's type.
		/// </summary>
		public void Property(String name)
		{
			IlrComponentPropertyValue propertyValue = new IlrComponentPropertyValue(PopValue(), name);
			if (propertyValue.GetReflectProperty() == null)
			{
				throw new MissingMemberException("Cannot find: '" + ((ILOG.CoreRuleEngine.Bom.IlrModelElement) propertyValue.GetReflectType()).GetFullyQualifiedName() +
				                                        "." + name + "'");
			}
			PushValue(propertyValue);
		}

		public void StaticProperty(String name, string type)
		{
			IlrComponentPropertyValue propertyValue = new IlrComponentPropertyValue(FindReflectClass(type), name);
			if (propertyValue.GetReflectProperty() == null)
			{
				throw new MissingMemberException("Cannot find: '" + type + "." + name + "'");
			}
			PushValue(propertyValue);
		}

		/// <summary>
		/// Replaces the top operand with a field read on it; an unknown field raises
		/// MissingFieldException.
		/// </summary>
		public void Field(String name)
		{
			IlrFieldValue propertyValue = new IlrFieldValue(PopValue(), name);
			if (propertyValue.GetReflectField() == null)
			{
				throw new MissingFieldException("Cannot find: '" + ((ILOG.CoreRuleEngine.Bom.IlrModelElement) propertyValue.GetReflectType()).GetFullyQualifiedName() +
				                                       "." + name + "'");
			}
			PushValue(propertyValue);
		}

		public void StaticField(String name, String type)
		{
			IlrStaticFieldValue propertyValue = new IlrStaticFieldValue(FindReflectClass(type), name);
			if (propertyValue.GetReflectField() == null)
			{
				throw new MissingFieldException("Cannot find: '" + type + "." + name + "'");
			}
			PushValue(propertyValue);
		}


		// Actions

		public void StartThen()
		{
		}

		/// <summary>
		/// Every pending operand becomes a then-statement of the rule, in push order.
		/// </summary>
		public void EndThen()
		{
			for (int i = 0; i < values.Count; i++)
			{
				rule.AddStatement(GetStatement(i));
			}
			values.Clear();
		}

		public void StartElse()
		{
		}

		public void EndElse()
		{
			// The rule is switched to use an else part only when at least one else statement was
			// pushed.
			for (int i = 0; i < values.Count; i++)
			{
				rule.UseElse(true);
				rule.AddElseStatement(GetStatement(i));
			}
			values.Clear();
		}


		/// <summary>
		/// Besides pushing the bind statement, the name is registered so later actions in the rule
		/// can refer to it.
		/// </summary>
		public void Bind(String name)
		{
			IlrValue value = PopValue();
			PushStatement(new IlrBindStatement(name, value));
			variables[name] = new IlrVariable(name, value);
		}

		/// <summary>
		/// The value is on top and the target below it; a target that is not assignable makes the
		/// cast throw InvalidCastException.
		/// </summary>
		public void Assign()
		{
			IlrValue value = PopValue();
			PushStatement(new IlrAssignment((ILOG.CoreRuleEngine.Factory.IlrAssignable) PopValue(), value));
		}

		public void Update()
		{
			PushStatement(new IlrUpdateAction(PopValue()));
		}


		public void Assert()
		{
			PushStatement(new IlrAssertAction(PopValue()));
		}


		public void Retract()
		{
			PushStatement(new IlrRetractAction(PopValue()));
		}


		/// <summary>
		/// The collection value is expected to be pushed next, followed by the body statements; the
		/// loop variable is visible to the body through Variable.
		/// </summary>
		public void StartForeach(String name, String type)
		{
			foreachVariables.Push(name);
			foreachValuesCount.Push(values.Count);
			variables[name] = new IlrVariable(name, FindReflectClass(type));
		}

		public void EndForeach()
		{
			// The collection value sits just above the saved count, hence the extra 1; for example
			// a saved count of 3, the collection at index 3 and two body statements give 6 - 3 - 1
			// = 2 statements.
			int elements = values.Count - foreachValuesCount.Pop() - 1;
			IlrStatement[] statements = new IlrStatement[elements];
			int i;
			for (i = elements - 1; i >= 0; i--)
			{
				statements[i] = PopStatement();
			}
			string variableName = foreachVariables.Pop();
			IlrVariable variable = (IlrVariable) variables[variableName];
			// Removing the name ends the loop variable's scope, so a name shadowed by the loop is
			// not restored.
			variables.Remove(variableName);
			PushStatement(
				new IlrForeachStatement(
					(ILOG.CoreRuleEngine.Bom.IlrType) variable.GetReflectType(), variableName, PopValue(), statements));
		}

		public String GetCompiledCode()
		{
			return ruleset.ToLanguage();
		}

		internal IlrRulesetFactory GetRulesetFactory()
		{
			return ruleset;
		}

		/// <summary>
		/// Casts directly, so a value or test left where a statement is expected throws
		/// InvalidCastException.
		/// </summary>
		private IlrStatement GetStatement(int i)
		{
			return ((IlrStatement) values[i]);
		}

		private void PushStatement(IlrStatement s)
		{
			values.Add(s);
		}

		private void PushValue(IlrValue v)
		{
			values.Add(v);
		}

		/// <summary>
		/// A test found where a value is needed is wrapped as a test value, so comparisons can be
		/// used as boolean operands.
		/// </summary>
		private IlrValue GetValue(int i)
		{
			IlrValue value = values[i] as IlrValue;
			if (value == null)
			{
				IlrTest test = (IlrTest) values[i];
				value = new IlrTestValue(reflect, test);
			}
			return (value);
		}

		private IlrValue PopValue()
		{
			IlrValue value = GetValue(values.Count - 1);
			values.RemoveAt(values.Count - 1);
			return (value);
		}

		private void PushTest(IlrTest t)
		{
			values.Add(t);
		}

		/// <summary>
		/// The reverse conversion: a value found where a test is needed becomes a unary test on
		/// that value.
		/// </summary>
		private IlrTest GetTest(int i)
		{
			IlrTest test = values[i] as IlrTest;
			if (test == null)
			{
				IlrValue value = (IlrValue) values[i];
				test = new IlrUnaryTest(value);
			}
			return (test);
		}

		private IlrTest PopTest()
		{
			IlrTest test = GetTest(values.Count - 1);
			values.RemoveAt(values.Count - 1);
			return (test);
		}


		private IlrStatement PopStatement()
		{
			IlrStatement statement = GetStatement(values.Count - 1);
			values.RemoveAt(values.Count - 1);
			return (statement);
		}

		/// <summary>
		/// Reads type names between the first '(' and each ',' or ')'; for
		/// "Foo(System.Int32,System.String)" with 2 arguments the result is [System.Int32,
		/// System.String], and with 0 arguments the array is empty.
		/// </summary>
		private IlrReflectClass[] GetParameters(String name, int nargs)
		{
			IlrReflectClass[] classes = new IlrReflectClass[nargs];
			if (nargs > 0)
			{
				int start = name.IndexOf('(') + 1;
				int index;
				int i = 0;
				while (start < name.Length && (index = name.IndexOfAny(Separators, start)) != -1)
				{
					String className = name.Substring(start, index - start);
					classes[i] = FindReflectClass(className);
					start = index + 1;
					i++;
				}
			}
			return (classes);
		}

		/// <summary>
		/// Every type name used by this builder must be a full name the class finder knows;
		/// otherwise a TypeLoadException is thrown.
		/// </summary>
		private IlrReflectClass FindReflectClass(string fullName)
		{
			IlrReflectClass reflectClass = classFinder.FindUsingFullName(fullName);
			if (reflectClass == null)
			{
				throw new TypeLoadException("Cannot load '" + fullName + "'");
			}
			return (reflectClass);
		}
	}
}
