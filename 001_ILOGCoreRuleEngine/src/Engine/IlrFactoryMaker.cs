/*
 * Builds factory-model objects from the runtime rule-engine objects: conditions, tests, values,
 * right-hand-side statements and ruleflow task nodes. The class acts as a visitor. Each Make
 * method passes this instance to the runtime object's Explore call, and the overload here for that
 * runtime type builds the factory object, converting its children recursively through MakeValue,
 * MakeTest, MakeStatement and MakeCondition. Conditions are appended to a shared list as they are
 * built, so an object value can later find its condition by index. A current-object pair set by
 * BeginScope maps any value identical to the object in scope straight onto that scope's factory
 * object. Flow nodes are cached per runtime node, and each is stored before its neighbours are
 * visited, so shared or cyclic flows produce one factory node per runtime node.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
	using CollectionsUtil = ILOG.J2CsMapping.Collections.Collections;

    using RuleBase = ILOG.Rules.RuleBase;
    using TaskBase = ILOG.Rules.TaskBase;

    using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
    using IlrReflectField = CoreRuleEngine.Factory.IlrReflectField;
    using IlrReflectClass = CoreRuleEngine.Factory.IlrReflectClass;
    using IlrRuleFactory = CoreRuleEngine.Factory.IlrRuleFactory;
    using IlrFunctionFactory = CoreRuleEngine.Factory.IlrFunctionFactory;
    using IlrRulesetFactory = CoreRuleEngine.Factory.IlrRulesetFactory;
    using IlrCondition = CoreRuleEngine.Factory.IlrCondition;
    using IlrClassCondition = CoreRuleEngine.Factory.IlrClassCondition;
    using IlrTestCondition = CoreRuleEngine.Factory.IlrTestCondition;
    using IlrSimpleCondition = CoreRuleEngine.Factory.IlrSimpleCondition;
    using IlrNotCondition = CoreRuleEngine.Factory.IlrNotCondition;
    using IlrEvaluateCondition = CoreRuleEngine.Factory.IlrEvaluateCondition;
    using IlrExistsCondition = CoreRuleEngine.Factory.IlrExistsCondition;
    using IlrCollectElement = CoreRuleEngine.Factory.IlrCollectElement;
    using IlrCollectCondition = CoreRuleEngine.Factory.IlrCollectCondition;
    using IlrTimeCondition = CoreRuleEngine.Factory.IlrTimeCondition;
    using IlrValue = CoreRuleEngine.Factory.IlrValue;
    using IlrExtendedValue = CoreRuleEngine.Factory.IlrExtendedValue;
    using IlrVariable = CoreRuleEngine.Factory.IlrVariable;
    using IlrObjectValue = CoreRuleEngine.Factory.IlrObjectValue;
    using IlrClassTypeValue = CoreRuleEngine.Factory.IlrClassTypeValue;
    using IlrScopeValue = CoreRuleEngine.Factory.IlrScopeValue;
    using IlrAssignable = CoreRuleEngine.Factory.IlrAssignable;
    using IlrUnaryValue = CoreRuleEngine.Factory.IlrUnaryValue;
    using IlrBinaryValue = CoreRuleEngine.Factory.IlrBinaryValue;
    using IlrArrayLength = CoreRuleEngine.Factory.IlrArrayLength;
    using IlrArrayElement = CoreRuleEngine.Factory.IlrArrayElement;
    using IlrConstantValue = CoreRuleEngine.Factory.IlrConstantValue;
    using IlrStaticFieldValue = CoreRuleEngine.Factory.IlrStaticFieldValue;
    using IlrFieldValue = CoreRuleEngine.Factory.IlrFieldValue;
    using IlrStaticMethodInvocation = CoreRuleEngine.Factory.IlrStaticMethodInvocation;
    using IlrMethodInvocation = CoreRuleEngine.Factory.IlrMethodInvocation;
    using IlrFunctionInvocation = CoreRuleEngine.Factory.IlrFunctionInvocation;
    using IlrNewInstanceValue = CoreRuleEngine.Factory.IlrNewInstanceValue;
    using IlrNewArrayInstanceValue = CoreRuleEngine.Factory.IlrNewArrayInstanceValue;
    using IlrIntervalValue = CoreRuleEngine.Factory.IlrIntervalValue;
    using IlrComponentPropertyValue = CoreRuleEngine.Factory.IlrComponentPropertyValue;
    using IlrIndexedComponentPropertyValue = CoreRuleEngine.Factory.IlrIndexedComponentPropertyValue;
    using IlrCastValue = CoreRuleEngine.Factory.IlrCastValue;
    using IlrAsValue = CoreRuleEngine.Factory.IlrAsValue;
    using IlrTestValue = CoreRuleEngine.Factory.IlrTestValue;
    using IlrEventTimeValue = CoreRuleEngine.Factory.IlrEventTimeValue;
    using IlrCollectInSourceValue = CoreRuleEngine.Factory.IlrCollectInSourceValue;
    using IlrPropertyAccessValue = CoreRuleEngine.Factory.IlrPropertyAccessValue;
    using IlrTest = CoreRuleEngine.Factory.IlrTest;
    using IlrUnaryTest = CoreRuleEngine.Factory.IlrUnaryTest;
    using IlrBinaryTest = CoreRuleEngine.Factory.IlrBinaryTest;
    using IlrInstanceOfTest = CoreRuleEngine.Factory.IlrInstanceOfTest;
    using IlrUnknownTest = CoreRuleEngine.Factory.IlrUnknownTest;
    using IlrOccursinTest = CoreRuleEngine.Factory.IlrOccursinTest;
    using IlrBeforeTest = CoreRuleEngine.Factory.IlrBeforeTest;
    using IlrAfterTest = CoreRuleEngine.Factory.IlrAfterTest;
    using IlrNotTest = CoreRuleEngine.Factory.IlrNotTest;
    using IlrNaryTest = CoreRuleEngine.Factory.IlrNaryTest;
    using IlrPropertyMatchTest = CoreRuleEngine.Factory.IlrPropertyMatchTest;
    using IlrStatement = CoreRuleEngine.Factory.IlrStatement;
    using IlrAssertAction = CoreRuleEngine.Factory.IlrAssertAction;
    using IlrRetractAction = CoreRuleEngine.Factory.IlrRetractAction;
    using IlrUpdateAction = CoreRuleEngine.Factory.IlrUpdateAction;
    using IlrApplyAction = CoreRuleEngine.Factory.IlrApplyAction;
    using IlrModifyAction = CoreRuleEngine.Factory.IlrModifyAction;
    using IlrExecuteStatement = CoreRuleEngine.Factory.IlrExecuteStatement;
    using IlrIfStatement = CoreRuleEngine.Factory.IlrIfStatement;
    using IlrTryCatchFinallyStatement = CoreRuleEngine.Factory.IlrTryCatchFinallyStatement;
    using IlrForStatement = CoreRuleEngine.Factory.IlrForStatement;
    using IlrWhileStatement = CoreRuleEngine.Factory.IlrWhileStatement;
    using IlrForeachStatement = CoreRuleEngine.Factory.IlrForeachStatement;
    using IlrBindStatement = CoreRuleEngine.Factory.IlrBindStatement;
    using IlrBreakStatement = CoreRuleEngine.Factory.IlrBreakStatement;
    using IlrContinueStatement = CoreRuleEngine.Factory.IlrContinueStatement;
    using IlrReturnStatement = CoreRuleEngine.Factory.IlrReturnStatement;
    using IlrThrowStatement = CoreRuleEngine.Factory.IlrThrowStatement;
    using IlrAssignment = CoreRuleEngine.Factory.IlrAssignment;
    using IlrFlowNodeStatement = CoreRuleEngine.Factory.IlrFlowNodeStatement;
    using IlrTaskInstanceStatement = CoreRuleEngine.Factory.IlrTaskInstanceStatement;
    using IlrTaskForkNodeStatement = CoreRuleEngine.Factory.IlrTaskForkNodeStatement;
    using IlrTaskGotoNodeStatement = CoreRuleEngine.Factory.IlrTaskGotoNodeStatement;
    using IlrSplitNodeStatement = CoreRuleEngine.Factory.IlrSplitNodeStatement;

    using IlrRuleTaskFactory = CoreRuleEngine.Factory.IlrRuleTaskFactory;
    using IlrTaskFactory = CoreRuleEngine.Factory.IlrTaskFactory;
    using IlrPackageFactory = CoreRuleEngine.Factory.IlrPackageFactory;
    using IlrTaskifNodeStatement = CoreRuleEngine.Factory.IlrTaskIfNodeStatement;
    using IlrTaskswitchNodeStatement = CoreRuleEngine.Factory.IlrTaskSwitchNodeStatement;
    using IlrTaskjoinNodeStatement = CoreRuleEngine.Factory.IlrTaskJoinNodeStatement;
    using IlrTaskwhileNodeStatement = CoreRuleEngine.Factory.IlrTaskWhileNodeStatement;

    using IlrRtCondition = CoreRuleEngine.Engine.Base.IlrRtCondition;
    using IlrRtTestCondition = CoreRuleEngine.Engine.Base.IlrRtTestCondition;
    using IlrRtSimpleCondition = CoreRuleEngine.Engine.Base.IlrSimpleClassCondition;
    using IlrRtNotCondition = CoreRuleEngine.Engine.Base.IlrNotClassCondition;
    using IlrRtExistsCondition = CoreRuleEngine.Engine.Base.IlrExistsClassCondition;
    using IlrRtCollectCondition = CoreRuleEngine.Engine.Base.IlrCollectClassCondition;
    using IlrRtEvaluateCondition = CoreRuleEngine.Engine.Base.IlrRtEvaluateCondition;
    using IlrRtTimeCondition = CoreRuleEngine.Engine.Base.IlrRtTimeCondition;
    using IlrRtClassCondition = CoreRuleEngine.Engine.Base.IlrRtClassCondition;
    using IlrRtValue = CoreRuleEngine.Engine.Base.IlrRtValue;
    using IlrRtVariable = CoreRuleEngine.Engine.Base.IlrVariableBinding;
    using IlrRtObjectValue = CoreRuleEngine.Engine.Base.IlrRtObjectValue;
    using IlrRtExtendedValue = CoreRuleEngine.Engine.Base.IlrRtExtendedValue;
    using IlrRtAssignable = CoreRuleEngine.Engine.Base.IlrRtAssignable;
    using IlrRtUnaryValue = CoreRuleEngine.Engine.Base.IlrRtUnaryValue;
    using IlrRtBinaryValue = CoreRuleEngine.Engine.Base.IlrRtBinaryValue;
    using IlrRtArrayLength = CoreRuleEngine.Engine.Base.IlrRtArrayLength;
    using IlrRtArrayElement = CoreRuleEngine.Engine.Base.IlrRtArrayElement;
    using IlrRtConstantValue = CoreRuleEngine.Engine.Base.IlrRtConstantValue;
    using IlrRtStaticFieldValue = CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue;
    using IlrRtFieldValue = CoreRuleEngine.Engine.Base.IlrRtFieldValue;
    using IlrRtStaticMethodValue = CoreRuleEngine.Engine.Base.IlrStaticMethodValue;
    using IlrRtMethodValue = CoreRuleEngine.Engine.Base.IlrMethodValue;
    using IlrRtFunctionValue = CoreRuleEngine.Engine.Base.IlrFunctionValue;
    using IlrRtNewInstanceValue = CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue;
    using IlrRtNewArrayInstanceValue = CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue;
    using IlrRtContextValue = CoreRuleEngine.Engine.Base.IlrRtContextValue;
    using IlrRtInstanceValue = CoreRuleEngine.Engine.Base.IlrRtInstanceValue;
    using IlrRtScopeValue = CoreRuleEngine.Engine.Base.IlrRtScopeValue;
    using IlrRtIntervalValue = CoreRuleEngine.Engine.Base.IlrRtIntervalValue;
    using IlrRtComponentPropertyValue = CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue;
    using IlrRtIndexedComponentPropertyValue = CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue;
    using IlrRtCastValue = CoreRuleEngine.Engine.Base.IlrRtCastValue;
    using IlrRtAsValue = CoreRuleEngine.Engine.Base.IlrRtAsValue;
    using IlrRtTestValue = CoreRuleEngine.Engine.Base.IlrRtTestValue;
    using IlrRtEventTimeValue = CoreRuleEngine.Engine.Base.IlrRtEventTimeValue;
    using IlrRtCollectInSourceValue = CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue;
    using IlrRtPropertyAccessValue = ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue;
    using IlrRtTest = CoreRuleEngine.Engine.Base.IlrRtTest;
    using IlrTrueTest = CoreRuleEngine.Engine.Base.IlrTrueTest;
    using IlrRtBinaryTest = CoreRuleEngine.Engine.Base.IlrRtBinaryTest;
    using IlrRtInstanceOfTest = CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest;
    using IlrRtUnknownTest = CoreRuleEngine.Engine.Base.IlrRtUnknownTest;
    using IlrRtUnaryTemporalTest = CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest;
    using IlrRtBinaryTemporalTest = CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest;
    using IlrRtNegatedTest = CoreRuleEngine.Engine.Base.IlrNegatedTest;
    using IlrRtAndTest = CoreRuleEngine.Engine.Base.IlrAndTest;
    using IlrRtOrTest = CoreRuleEngine.Engine.Base.IlrOrTest;
    using IlrRtPropertyMatchTest = CoreRuleEngine.Engine.Base.IlrRtPropertyMatchTest;
    using IlrRtStatement = CoreRuleEngine.Engine.Base.IlrRtStatement;
    using IlrRhsAssert = CoreRuleEngine.Engine.Base.IlrRhsAssert;
    using IlrRhsRetract = CoreRuleEngine.Engine.Base.IlrRhsRetract;
    using IlrRhsUpdate = CoreRuleEngine.Engine.Base.IlrRhsUpdate;
    using IlrRhsApply = CoreRuleEngine.Engine.Base.IlrRhsApply;
    using IlrRhsModify = CoreRuleEngine.Engine.Base.IlrRhsModify;
    using IlrRhsExecute = CoreRuleEngine.Engine.Base.IlrRhsExecute;
    using IlrRhsIf = CoreRuleEngine.Engine.Base.IlrRhsIf;
    using IlrRhsTryCatchFinally = CoreRuleEngine.Engine.Base.IlrRhsTryCatchFinally;
    using IlrRhsForeach = CoreRuleEngine.Engine.Base.IlrRhsForeach;
    using IlrRhsFor = CoreRuleEngine.Engine.Base.IlrRhsFor;
    using IlrRhsWhile = CoreRuleEngine.Engine.Base.IlrRhsWhile;
    using IlrRhsBreak = CoreRuleEngine.Engine.Base.IlrRhsBreak;
    using IlrRhsContinue = CoreRuleEngine.Engine.Base.IlrRhsContinue;
    using IlrRhsBind = CoreRuleEngine.Engine.Base.IlrRhsBind;
    using IlrRtReturn = CoreRuleEngine.Engine.Base.IlrRtReturn;
    using IlrRtThrow = CoreRuleEngine.Engine.Base.IlrRtThrow;
    using IlrSimpleAssign = CoreRuleEngine.Engine.Base.IlrSimpleAssign;
    using IlrOperatorAssign = CoreRuleEngine.Engine.Base.IlrOperatorAssign;
    using IlrRtConditionExplorer = CoreRuleEngine.Engine.Base.IlrConditionExplorer;
    using IlrRtActionExplorer = CoreRuleEngine.Engine.Base.IlrActionExplorer;
    using IlrRtTestExplorer = CoreRuleEngine.Engine.Base.IlrTestExplorer;
    using IlrRtValueExplorer = CoreRuleEngine.Engine.Base.IlrValueExplorer;
    using IlrRtTaskInstance = CoreRuleEngine.Engine.Base.IlrRtTaskInstance;
    using IlrRtTaskIfNode = CoreRuleEngine.Engine.Base.IlrRtTaskIfNode;
    using IlrRtTaskSwitchNode = CoreRuleEngine.Engine.Base.IlrRtTaskSwitchNode;
    using IlrRtTaskForkNode = CoreRuleEngine.Engine.Base.IlrRtTaskForkNode;
    using IlrRtTaskGotoNode = CoreRuleEngine.Engine.Base.IlrRtTaskGotoNode;
    using IlrRtTaskJoinNode = CoreRuleEngine.Engine.Base.IlrRtTaskJoinNode;
    using IlrRtTaskWhileNode = CoreRuleEngine.Engine.Base.IlrRtTaskWhileNode;
    using IlrFlowNode = CoreRuleEngine.Engine.Base.IlrFlowNode;
    using IlrSplitNode = CoreRuleEngine.Engine.Base.IlrSplitNode;

	/// <summary>
	/// Class which incorporate visitor to convert RTE engine objects into CoreRuleEngine (CRE) objects.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class IlrFactoryMaker: IlrRtConditionExplorer, IlrRtActionExplorer, IlrRtTestExplorer, IlrRtValueExplorer
	{		
		/// <summary>
		/// Reflection model from the package or ruleset factory given to the constructor; passed
		/// into factory objects that need it, such as evaluate, time, constant, test and
		/// property-access values.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflect reflect;		
		/// <summary>
		/// Rule passed to the rule constructor; it is only stored, and no code here reads it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private RuleBase rule;
		/// <summary>
		/// Rule factory passed to the rule constructor; it is only stored and is not read by the
		/// conversion code.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRuleFactory ruleF;
		/// <summary>
		/// Runtime condition whose scope is open, set by the condition form of BeginScope and reset
		/// to null by EndScope.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtCondition condition;
		/// <summary>
		/// Factory counterpart of the condition in scope; its GetObject result becomes
		/// currentObjectF.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrCondition conditionF;
		/// <summary>
		/// Runtime value currently in scope; MakeValue compares arguments to it by reference before
		/// converting anything.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValue currentObject;
		/// <summary>
		/// Factory value returned by MakeValue for any argument identical to currentObject, so
		/// references to the scoped object all share one factory object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue currentObjectF;
		/// <summary>
		/// Factory conditions in creation order; GetCondition reads it by the runtime condition's
		/// index, so entries must be added in the same order as the runtime indexes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IList conditions;
		/// <summary>
		/// Task factory passed to the task constructor; stored only.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTaskFactory taskF;
		/// <summary>
		/// Task passed to the task constructor; stored only.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private TaskBase task;
		/// <summary>
		/// Cache from runtime flow node to its factory statement, used by every flow-node overload
		/// to reuse a node instead of rebuilding it and to stop recursion on cycles.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable madeNodes;
		/// <summary>
		/// Ruleset factory used to find package factories by name and to obtain the shared context
		/// value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetFactory rulesetF;
		/// <summary>
		/// Package factory used to look up rule tasks when a scope value is converted; the
		/// ruleset-only constructor leaves it null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrPackageFactory packageF;
		/// <summary>
		/// Package passed to the package constructor; stored only.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrPackage packageRt;		
		/// <summary>
		/// Scope value built once and then returned for every scope value converted until
		/// EndScopeValue clears it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrScopeValue scopeValue;
		
		/// <summary>
		/// Rule form: takes the reflection model and the ruleset from the package factory and keeps
		/// the rule and its factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFactoryMaker(RuleBase rule, IlrRuleFactory factory, IlrPackageFactory packageF)
		{
			madeNodes = new Hashtable();
			conditions = new ArrayList(5);
			reflect = packageF.GetReflect();
			this.rule = rule;
			this.ruleF = factory;
			this.packageF = packageF;
			rulesetF = packageF.GetRuleset();
		}
		
		/// <summary>
		/// Function form: sets only the reflection model, package factory and ruleset, all taken
		/// from packageF; the rule and task fields stay null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFactoryMaker(IlrFunction function, IlrFunctionFactory functionF, IlrPackageFactory packageF)
		{
			madeNodes = new Hashtable();
			conditions = new ArrayList(5);
			reflect = packageF.GetReflect();
			this.packageF = packageF;
			rulesetF = packageF.GetRuleset();
		}
		
		/// <summary>
		/// Task form: like the rule form, but keeps the task and its factory instead of a rule.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFactoryMaker(TaskBase task, IlrTaskFactory taskF, IlrPackageFactory packageF)
		{
			madeNodes = new Hashtable();
			conditions = new ArrayList(5);
			reflect = packageF.GetReflect();			
			this.task = task;
			this.taskF = taskF;
			this.packageF = packageF;
			rulesetF = packageF.GetRuleset();
		}
		
		/// <summary>
		/// Ruleset form: reflection comes from the ruleset factory itself, and packageF stays null,
		/// so converting a scope value needs one of the other constructors.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFactoryMaker(IlrRulesetFactory rulesetF)
		{
			madeNodes = new Hashtable();
			conditions = new ArrayList(5);
			reflect = rulesetF.GetReflect();
			this.rulesetF = rulesetF;
		}
		
		/// <summary>
		/// Package form: keeps the runtime package and derives the reflection model and ruleset
		/// from the package factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFactoryMaker(IlrPackage pkg, IlrPackageFactory factory)
		{
			madeNodes = new Hashtable();
			conditions = new ArrayList(5);
			reflect = factory.GetReflect();
			this.packageRt = pkg;
			packageF = factory;
			rulesetF = packageF.GetRuleset();
		}		
		
		/// <summary>
		/// Opens a condition scope. The runtime condition's currentObject is paired with the
		/// factory's GetObject result, so tests and bindings that mention the matched object
		/// convert to the factory's own object instead of a new value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private void BeginScope(IlrRtCondition condition, IlrCondition factory)
		{
			this.condition = condition;
			conditionF = factory;
			currentObject = condition.currentObject;
			currentObjectF = conditionF.GetObject();
		}
		
		/// <summary>
		/// Opens a value scope without a condition, used by actions whose nested statements act on
		/// one object, such as assert, apply and modify.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void BeginScope(IlrRtValue obj0, IlrValue objectF)
		{
			currentObject = obj0;
			currentObjectF = objectF;
		}
		
		/// <summary>
		/// Clears both kinds of scope at once. Scopes do not nest: a previous scope is not
		/// restored, and every field returns to null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void EndScope()
		{
			condition = null;
			conditionF = null;
			currentObject = null;
			currentObjectF = null;
		}
		
		/// <summary>
		/// Drops the cached scope value, so the next scope value converted builds a new one from
		/// its own task.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal void EndScopeValue()
		{
			scopeValue = null;
		}
		
		/// <summary>
		/// Conditions
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrCondition GetCondition(int index)
		{
            // Casts the entry at the runtime condition's index; an index beyond the conditions
            // added so far throws an ArgumentOutOfRangeException from the list.
            return (IlrCondition)conditions[index];
		}
		
		/// <summary>
		/// Central value conversion. An argument identical to the scoped object returns its factory
		/// object directly, with no extended value. Otherwise the extended value is converted
		/// first, then the value through its own Explore overload, and the two are joined. With no
		/// scope open, a null argument equals the null currentObject and yields null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrValue MakeValue(IlrRtValue arg)
		{
			if (arg == currentObject)
            {
                return currentObjectF;
			}
			// The extended value is converted before the main value, so any variables, tests or
			// statements it holds are built first.
			IlrExtendedValue extValue = MakeExtendedValue(arg.GetExtendedValue());
            IlrValue resValue = (IlrValue)arg.ExploreValue(this);
            resValue.SetExtendedValue(extValue);
			return resValue;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrExtendedValue MakeExtendedValue(IlrRtExtendedValue rtExtValue)
		{
            // A null runtime extended value gives null, and SetExtendedValue then receives null.
            IlrExtendedValue result = null;

            // Copies the printers and user data, and converts each of the four child lists in a
            // fixed order: variables, tests, values, statements.
            if (rtExtValue != null)
            {
                result = new IlrExtendedValue();
                result.SetPrinter(rtExtValue.GetPrinter());
                result.SetXmlPrinter(rtExtValue.GetXmlPrinter());

				// The null checks only decide whether a list is visited at all; the loop counts
				// come from the GetNumberOf accessors rather than from the list's Count.
				System.Collections.ArrayList variables = rtExtValue.GetVariables();
				if (variables != null)
				{
					int size = rtExtValue.GetNumberOfVariables();
					for (int i = 0; i < size; ++i)
					{
						IlrRtVariable var = rtExtValue.GetVariableAtIndex(i);
						// Variables go through MakeValue, so each result must be a factory
						// variable for the cast to succeed.
						IlrVariable factory = (IlrVariable) MakeValue(var);
						result.AddVariable(factory);
					}
				}

				System.Collections.ArrayList tests = rtExtValue.GetTests();
				if (tests != null)
				{
					int size = rtExtValue.GetNumberOfTests();
					for (int i = 0; i < size; ++i)
					{
						IlrRtTest test = rtExtValue.GetTestAtIndex(i);
						IlrTest factory = MakeTest(test);
						result.AddTest(factory);
					}
				}

				System.Collections.ArrayList values = rtExtValue.GetValues();
				if (values != null)
				{
					int size = rtExtValue.GetNumberOfValues();
					for (int i = 0; i < size; ++i)
					{
						IlrRtValue value_ren = rtExtValue.GetValueAtIndex(i);
						IlrValue factory = MakeValue(value_ren);
						result.AddValue(factory);
					}
				}
				
				System.Collections.ArrayList statements = rtExtValue.GetStatements();
				if (statements != null)
	            {
	                int size = rtExtValue.GetNumberOfStatements();
	                for (int i = 0; i < size; ++i)
	                {
	                    IlrRtStatement arg = rtExtValue.GetStatementAtIndex(i);
	                    IlrStatement factory = MakeStatement(arg);
	                    result.AddStatement(factory);
	                }
				}
				result.SetUserData(rtExtValue.GetUserData());
            }

			return result;
		}
		
		/// <summary>
		/// Dispatches on the runtime condition's concrete type; every condition overload here adds
		/// its factory to the conditions list before converting its bindings and tests.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCondition MakeCondition(IlrRtCondition cond)
		{
            return (IlrCondition)cond.ExploreCondition(this);
		}
		
		/// <summary>
		/// Actions
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrStatement MakeStatement(IlrRtStatement arg)
		{
            // Dispatches on the statement's type. The result is cast to IlrStatement, so value
            // overloads reached this way must build statement-compatible factories.
            return (IlrStatement)arg.ExploreStatement(this);
		}
		
		/// <summary>
		/// Converts a block element by element, keeping order and length; an empty block gives an
		/// empty array, and a null block throws on Length.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrStatement[] MakeStatements(IlrRtStatement[] block)
		{
			int n = block.Length;
            IlrStatement[] result = new IlrStatement[n];
			for (int i = 0; i < n; ++i)
			{
				result[i] = MakeStatement(block[i]);
			}
			return result;
		}		
		
		/// <summary>
		/// Values 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue[] MakeValues(IlrRtValue[] values)
		{
			// Keeps argument order; each element goes through MakeValue, so the scoped-object
			// shortcut applies to arguments too.
			int n = values.Length;
			IlrValue[] result = new IlrValue[n];
			for (int i = 0; i < n; ++i)
			{
				result[i] = MakeValue(values[i]);				
			}
			return result;
		}
		
		/// <summary>
		/// Tests
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTest MakeTest(IlrRtTest arg)
		{
			// A null test converts to null, so optional tests such as a for loop's condition may
			// be absent.
			if (arg == null)
				return null;
            return (IlrTest)arg.ExploreTest(this);
		}

		/// <summary>
		/// Each slot is converted with MakeTest, so a null slot stays null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTest[] MakeTests(IlrRtTest[] tab)
		{
			int n = tab.Length;
			IlrTest[] result = new IlrTest[n];
			for (int i = 0; i < n; ++i)
			{
				result[i] = MakeTest(tab[i]);
			}
			return result;
		}
		
		/// <summary>
		/// Assignables 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrAssignable MakeAssignable(IlrRtAssignable arg)
		{
            // Dispatches on the assignable's type; each assignable overload here routes back
            // through MakeValue.
            return (IlrAssignable)arg.ExploreAssignable(this);
		}
		
		/// <summary>
		/// Finds the first binding whose value is an object value of this exact condition, by
		/// reference; it returns null when none matches. Example: bindings [x = field of obj, o =
		/// obj of cond] returns o.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtVariable GetObjectBinding(ArrayList vars, IlrRtClassCondition cond)
		{
			for (int i = 0; i < vars.Count; ++i)
			{
				IlrRtVariable var = (IlrRtVariable) vars[i];
				IlrRtValue obj0 = var.value_ren;
				if (obj0 is IlrRtObjectValue
                    && ((IlrRtObjectValue)obj0).condition == cond)
                    return var;
			}
			return null;
		}
		
		/// <summary>
		/// Splits a class condition's bindings into the object binding and the rest. Only an
		/// IlrSimpleCondition factory receives the object binding as BindObject. For any other
		/// factory type that binding is neither bound nor added, because the loop skips it either
		/// way.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void AddBindings(IlrRtClassCondition cond, IlrClassCondition factory)
		{
			ArrayList vars = cond.bindings;
			IlrRtVariable objectBinding = GetObjectBinding(vars, cond);
			if (objectBinding != null && factory is IlrSimpleCondition)
            {
				((IlrSimpleCondition) factory).BindObject(objectBinding.name);
			}
			// Remaining bindings are converted in list order; each MakeValue result must be a
			// factory variable.
			for (int i = 0; i < vars.Count; ++i)
			{
				IlrRtVariable var = (IlrRtVariable) vars[i];
				if (var != objectBinding)
                {
                    factory.AddBinding((IlrVariable)MakeValue(var));
				}
			}
		}
		
		/// <summary>
		/// Evaluate conditions have no object binding, so every binding is added as a variable.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private void AddBindings(IlrRtEvaluateCondition cond, IlrEvaluateCondition factory)
		{
			IList vars = cond.bindings;
			
			for (int i = 0; i < vars.Count; ++i)
			{
				IlrRtVariable var = (IlrRtVariable) vars[i];
                factory.AddBinding((IlrVariable)MakeValue(var));
            }
		}
		
		
		/// <summary>
		/// Same split as the class-condition form, but over the bindings taken at collect level.
		/// The collect factory always accepts BindObject, so the object binding is never lost here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCollectBindings(IlrRtCollectCondition cond, IlrCollectCondition factory)
		{
			ArrayList vars = cond.initialCollectBindings;
			IlrRtVariable objectBinding = GetObjectBinding(vars, cond);
			if (objectBinding != null)
				factory.BindObject(objectBinding.name);
			for (int i = 0; i < vars.Count; ++i)
			{
				IlrRtVariable var = (IlrRtVariable) vars[i];
				if (var != objectBinding)
                    factory.AddBinding((IlrVariable)MakeValue(var));
			}
		}

		/// <summary>
		/// Converts and adds each test in order; a null entry becomes a null test added to the
		/// factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void AddTests(IlrRtTestCondition cond, IlrTestCondition factory)
        {
			IList tests = cond.tests;
			for (int i = 0; i < tests.Count; ++i)
			{
                factory.AddTest(MakeTest((IlrRtTest)tests[i]));
			}
		}

		/// <summary>
		/// Delegates to the package factory to find a function whose name and converted arguments
		/// match; null means no match.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionFactory GetMatchingFunction(IlrPackageFactory pkgF, string name, IlrValue[] args)
		{
			return pkgF.GetMatchingFunction(name, args);
        }

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCollectTests(IlrRtCollectCondition cond, IlrCollectCondition factory)
		{
			// Tests attached to the collect clause itself, distinct from the per-element tests
			// added through AddTests.
			IList tests = cond.initialCollectTests;
			for (int i = 0; i < tests.Count; ++i)
			{
                factory.AddTest(MakeTest((IlrRtTest) tests[i]));
			}
		}
		
		/// <summary>
		/// The factory is added to conditions before the scope opens, so its slot matches its
		/// runtime index before any nested value tries to look it up.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtEvaluateCondition cond)
		{
			IlrEvaluateCondition factory = new IlrEvaluateCondition(reflect); 
			CollectionsUtil.Add(conditions, factory);
			BeginScope(cond, factory);
            AddBindings(cond, factory);
			AddTests(cond, factory);
			EndScope();
			return factory;
		}

		/// <summary>
		/// The enumerator is converted before BeginScope, so it is not resolved against this
		/// condition's object but against whatever scope is open at that point, normally none.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtSimpleCondition cond)
		{
			IlrSimpleCondition factory = new IlrSimpleCondition(cond.clazz);
			CollectionsUtil.Add(conditions, factory);
			factory.SetEventCondition(cond.eventCondition);
			if (cond.enumerator != null)
				factory.SetEnumerator(cond.clause, MakeValue(cond.enumerator));
			BeginScope(cond, factory);
            AddBindings(cond, factory);
			AddTests(cond, factory);
			EndScope();
			return factory;
		}
		
		/// <summary>
		/// Same sequence as the simple condition, producing a negated class condition.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtNotCondition cond)
		{
			IlrNotCondition factory = new IlrNotCondition(cond.clazz);
			CollectionsUtil.Add(conditions, factory);
			factory.SetEventCondition(cond.eventCondition);
			if (cond.enumerator != null)
				factory.SetEnumerator(cond.clause, MakeValue(cond.enumerator));
			BeginScope(cond, factory);
            AddBindings(cond, factory);
			AddTests(cond, factory);
			EndScope();			
			return factory;
		}
		
		/// <summary>
		/// Same sequence as the simple condition, producing an existence condition.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtExistsCondition cond)
		{
			IlrExistsCondition factory = new IlrExistsCondition(cond.clazz); CollectionsUtil.Add(conditions, factory);
			factory.SetEventCondition(cond.eventCondition);
			if (cond.enumerator != null)
				factory.SetEnumerator(cond.clause, MakeValue(cond.enumerator));
			BeginScope(cond, factory);
            AddBindings(cond, factory);
			AddTests(cond, factory);
			EndScope();			
			return factory;
		}
		
		/// <summary>
		/// Built in two phases. First the element condition, with its class, enumerator, bindings
		/// and tests, is built inside the runtime condition's scope. Then the collect condition
		/// wraps the element and the converted collector and receives the collect-level bindings
		/// and tests in a second scope.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtCollectCondition cond)
		{
			// What is the element condition
			IlrCollectElement element = new IlrCollectElement(cond.clazz);
			// What is the enumerator
			if (cond.enumerator != null)
				element.SetEnumerator(cond.clause, MakeValue(cond.enumerator));
            // The element is never added to conditions; only the collect condition takes the
            // runtime condition's slot, so object values pointing at it resolve to the collect
            // factory.
            BeginScope(cond, element);
            AddBindings(cond, element);
			AddTests(cond, element);			
            EndScope();

			// What is the collect clause
			IlrCollectCondition factory = new IlrCollectCondition(element, MakeValue(cond.collector));
			CollectionsUtil.Add(conditions, factory);
			// The collector was converted between the two scopes, with none open, while the second
			// scope pairs the runtime object with the collect factory's object.
			BeginScope(cond, factory);
            AddCollectBindings(cond, factory);
			AddCollectTests(cond, factory);
			EndScope();						
			
			return factory;
		}
		
		/// <summary>
		/// A time condition takes a slot in conditions before its inner class conditions, each of
		/// which then adds its own slot through MakeCondition. Example: a time condition with two
		/// inner conditions fills three consecutive slots.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrRtTimeCondition cond)
		{
			// The factory flag is the negation of the runtime hard flag.
			IlrTimeCondition factory = new IlrTimeCondition(reflect, !cond.hard); CollectionsUtil.Add(conditions, factory);
			if (cond.name != null)
				factory.BindObject(cond.name);
			if (cond.timeValue != null)
				factory.SetTime(cond.until, MakeValue(cond.timeValue));
			// Inner conditions must convert to class conditions, or the cast fails.
			for (int i = 0; i < cond.conditions.Count; ++i)
			{
				IlrRtClassCondition c = (IlrRtClassCondition) cond.conditions[i];
                factory.AddCondition((IlrClassCondition)MakeCondition(c));
			}
			return factory;
		}
		
		/// Test expressions
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrTrueTest arg)
		{
			// A single-operand runtime true test becomes a unary factory test over its converted
			// value.
			IlrValue operand = MakeValue(arg.value_ren);
            return new IlrUnaryTest(operand);
		}
		
		/// <summary>
		/// The operator kind code is passed on unchanged. A property-match test is a binary test
		/// with a hierarchy, so it is checked first and gets the more specific factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtBinaryTest arg)
		{
            int kind = arg.tester.GetKind();
            IlrValue leftOperand = MakeValue(arg.first);
            IlrValue rightOperand = MakeValue(arg.second);
            if (arg is IlrRtPropertyMatchTest)
            {
                IlrRtPropertyMatchTest arg2 = (IlrRtPropertyMatchTest)arg;
                IlrPropertyMatchTest factory = new IlrPropertyMatchTest(kind, leftOperand, rightOperand);
                factory.SetHierarchy(arg2.GetHierarchy());
                return factory;
			}
            return new IlrBinaryTest(kind, leftOperand, rightOperand);
        }
		
		/// <summary>
		/// The tested class is wrapped as a class-type value for the factory test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtInstanceOfTest arg)
		{
			IlrValue operand = MakeValue(arg.value_ren);
            return new IlrInstanceOfTest(operand, new IlrClassTypeValue(arg.clazz));
		}
		
		/// <summary>
		/// Copies the runtime unknown flag unchanged onto the factory test.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtUnknownTest arg)
		{
			IlrValue operand = MakeValue(arg.value_ren);
            return new IlrUnknownTest(operand, arg.unknown);
		}
		
		/// <summary>
		/// Event, lower bound and upper bound are converted in that order and passed in the same
		/// order.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtUnaryTemporalTest arg)
		{
			IlrValue operand = MakeValue(arg.evt0);
			IlrValue first = MakeValue(arg.lowerBound);
			IlrValue second = MakeValue(arg.upperBound);
            return new IlrOccursinTest(operand, first, second);
		}

		/// <summary>
		/// All four operands are converted before the direction is chosen.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtBinaryTemporalTest arg)
		{
			IlrValue event0 = MakeValue(arg.firstEvent);
			IlrValue event1 = MakeValue(arg.secondEvent);
			IlrValue first = MakeValue(arg.lowerBound);
			IlrValue second = MakeValue(arg.upperBound);
			// For an after test the two events are passed in swapped order: the second runtime
			// event becomes the first factory argument, while the bounds keep their order.
			if (arg.before)
				return new IlrBeforeTest(event0, event1, first, second);
			else
				return new IlrAfterTest(event1, event0, first, second);
		}

		/// <summary>
		/// The nested test goes through MakeTest, so a null inner test gives a not-test over null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtNegatedTest arg)
		{
			IlrTest operand = MakeTest(arg.test);
            return new IlrNotTest(operand);
		}

		/// <summary>
		/// A conjunction maps to an n-ary test with kind 0; the disjunction overload uses kind 1,
		/// so these two codes must stay as they are.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtAndTest arg)
		{
			IlrTest[] tab = MakeTests(arg.tests);
            return new IlrNaryTest(0, tab);
		}

		/// <summary>
		/// Same conversion as the conjunction, with kind 1.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrRtOrTest arg)
		{
			IlrTest[] tab = MakeTests(arg.tests);
			return new IlrNaryTest(1, tab);
		}
		
		/// <summary>
		/// A constant that carries a field is converted as a static field access, optionally on a
		/// converted object value, rather than as a literal. Only a field-less constant becomes an
		/// IlrConstantValue.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtConstantValue value_ren)
		{
			IlrReflectField field = value_ren.field;
			if (field != null)
			{
				IlrValue ow = null;
				if (value_ren.objectValue != null)
					ow = MakeValue(value_ren.objectValue);
                IlrStaticFieldValue factory = new IlrStaticFieldValue(field);
                factory.SetObject(ow);
                return factory;
			}
			return new IlrConstantValue(reflect, value_ren.type, value_ren.GetValue());
		}

		/// <summary>
		/// Every context value maps to the single context value held by the ruleset factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtContextValue value_ren)
		{
			return rulesetF.GetContextValue();
		}
		
		/// <summary>
		/// Every instance value maps to the shared INSTANCE_VALUE held by the reflection factory.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return reflect.factory.INSTANCE_VALUE;
		}
		
		/// <summary>
		/// Only the first scope value after construction or EndScopeValue builds a factory, from
		/// its task's name looked up among the package tasks. Later calls return that same object
		/// even when their task differs.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtScopeValue value_ren)
		{
            if (scopeValue == null)
            {
                IlrRuleTask task = value_ren.GetTask();
                IlrRuleTaskFactory taskF = (IlrRuleTaskFactory)packageF.GetTask(task.GetName());
                scopeValue = new IlrScopeValue(reflect, taskF);
            }
			return scopeValue;
		}
		
		/// <summary>
		/// Builds a factory variable under the binding's short name, attached to the package
		/// factory named by the binding, or to no package when the name is null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtVariable binding)
        {
			IlrVariable varF = null;
			String packageName = binding.GetPackageName();
			IlrPackageFactory createdInModelPackageF = (packageName == null) ? null : rulesetF.GetPackage(packageName);
			// An untyped binding with a value is built from the converted value; otherwise the
			// declared type is used and any value is set afterwards.
			if (binding.HasValue() && binding.type == null)
            {
                varF = new IlrVariable(binding.shortName, createdInModelPackageF, MakeValue(binding.value_ren));
            }
            else
            {
                varF = new IlrVariable(binding.shortName, createdInModelPackageF, binding.type);
				if (binding.HasValue())
                    varF.SetValue(MakeValue(binding.value_ren));
            }
			// The lowest modifier bit decides whether this is a ruleset variable. Example:
			// modifier 3 is odd, so the modifier is copied and the flag set; modifier 2 is even,
			// so the flag is cleared and the modifier is not copied.
			if ((binding.modifier & 1) == 0)
				varF.SetRulesetVariable(false);
			else
            {
				varF.SetModifier(binding.modifier);
				varF.SetRulesetVariable(true);
			}
            return varF;
        }
		
		/// <summary>
		/// The target type is copied unchanged and the operand converted.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue cast)
        {
            return new IlrCastValue(cast.type, MakeValue(cast.value_ren));
        }
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtAsValue cast)
        {
            return new IlrAsValue(cast.type, MakeValue(cast.value_ren));
        }
		
		/// <summary>
		/// An object value tied to a condition points to that condition's factory through its
		/// index; one without a condition keeps only its type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtObjectValue obj0)
		{
			// Relies on the referenced condition having been added already, which holds while
			// bindings and tests are converted after the add.
			if (obj0.condition != null)
			{
				IlrCondition c = GetCondition(obj0.condition.index);
				return new IlrObjectValue(c);
			}
			return new IlrObjectValue(obj0.type);
		}
		
		/// <summary>
		/// The event operand is converted like any value before being wrapped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtEventTimeValue eventTime)
		{
			IlrValue operand = MakeValue(eventTime.evt0);
            return new IlrEventTimeValue(operand);
        }

        /// <summary>
        /// Operator kind code passed through unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtUnaryValue arg)
        {
            IlrValue operand = MakeValue(arg.value_ren);
            return new IlrUnaryValue(arg.operat.GetKind(), operand);
        }

        /// <summary>
        /// Left then right operand are converted, and the operator kind code is passed through
        /// unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtBinaryValue arg)
		{
			IlrValue leftOperand = MakeValue(arg.first);
			IlrValue rightOperand = MakeValue(arg.second);
			int kind = arg.operat.GetKind();
			return new IlrBinaryValue(kind, leftOperand, rightOperand);
		}

		/// <summary>
		/// Only the array expression needs converting.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayLength arg)
		{
			IlrValue array = MakeValue(arg.array);
            return new IlrArrayLength(array);
		}

		/// <summary>
		/// One index per dimension, converted in order. Example: a two-dimensional access gives a
		/// two-element index array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtArrayElement arg)
		{
			IlrValue array = MakeValue(arg.array);
			int n = arg.indexes.Length;
			IlrValue[] index = new IlrValue[n];
			for (int i = 0; i < n; ++i)
				index[i] = MakeValue(arg.indexes[i]);
            return new IlrArrayElement(array, index);
		}
		
		/// <summary>
		/// The object value is optional: with none, SetObject receives null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtStaticFieldValue arg)
		{
			IlrValue ow = null;
			if (arg.objectValue != null)
				ow = MakeValue(arg.objectValue);
			IlrStaticFieldValue factory = new IlrStaticFieldValue(arg.field);
			factory.SetObject(ow);
			return factory;
		}

		/// <summary>
		/// The object value is converted unconditionally, so an instance field always needs one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtFieldValue arg)
		{
			IlrValue operand = MakeValue(arg.objectValue);
            return new IlrFieldValue(operand, arg.field);
		}

		/// <summary>
		/// The nested test goes through MakeTest, so a null test yields a test value over null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtTestValue arg)
		{
			IlrTest c = MakeTest(arg.GetTest());
            return new IlrTestValue(reflect, c);
		}

		/// <summary>
		/// Arguments are converted before the optional object value; the method and its var-args
		/// flag are copied.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtStaticMethodValue arg)
		{
			IlrValue[] a = MakeValues(arg.arguments);
			IlrValue ow = null;
			if (arg.objectValue != null)
                ow = MakeValue(arg.objectValue);
            IlrStaticMethodInvocation factory = new IlrStaticMethodInvocation(arg.method, a, arg.useVarArgs);
            factory.SetObject(ow);
            return factory;
        }
		
		/// <summary>
		/// The target object is converted before the arguments.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtMethodValue arg)
		{
			IlrValue obj0 = MakeValue(arg.objectValue);
			IlrValue[] a = MakeValues(arg.arguments);
            return new IlrMethodInvocation(obj0, arg.method, arg.useVarArgs, a);
		}

		/// <summary>
		/// Resolves the function against the package factory that bears the function's package
		/// name, using the converted arguments. When no matching factory exists, the function
		/// builds one for that package.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtFunctionValue arg)
		{
			IlrValue[] a = MakeValues(arg.arguments);
			IlrFunction function = arg.function;
			IlrPackage pkg = function.GetPackage();
			IlrPackageFactory createdInModelPackageF = rulesetF.GetPackage(pkg.GetName());
			IlrFunctionFactory functionF = GetMatchingFunction(createdInModelPackageF, function.shortName, a);
			if (functionF == null)
                functionF = function.MakeFactory(createdInModelPackageF);
            return new IlrFunctionInvocation(functionF, a);
        }
		
		/// <summary>
		/// Constructor reference copied; arguments converted in order.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewInstanceValue arg)
		{
			IlrValue[] a = MakeValues(arg.arguments);
            return new IlrNewInstanceValue(arg.constructor, a);
        }
		
		/// <summary>
		/// Without initial values the array is sized by converted dimension arguments; with them,
		/// nested initial values and lengths are converted, and the real array is copied.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtNewArrayInstanceValue arg)
		{
			IList value_ren = arg.GetInitValuesAsVector();
			IlrNewArrayInstanceValue factory = null;
			if (value_ren == null)
            {
                IlrValue[] a = MakeValues(arg.arguments);
                factory = new IlrNewArrayInstanceValue(arg.componentType, a, arg.dimension);
			}
            else
            {
				// MakeInitValues and MakeLengths may return null, and that null is passed on to
				// the constructor.
				IList newInitValues = MakeInitValues(value_ren);
				IList lengths = arg.lengths;
				IList newLengths = MakeLengths(lengths);
                factory = new IlrNewArrayInstanceValue(arg.componentType, arg.dimension, newLengths, newInitValues);
				factory.SetRealArray(arg.GetRealArray());
			}
			
			factory.SetArrayType(arg.GetArrayType());
            return factory;
        }	
				
		/// <summary>
		/// Mirrors the nested init-value lists: each inner list becomes a nested list, and each
		/// element becomes a converted value. Example: [[a, b], [c]] gives [[A, B], [C]].
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IList MakeInitValues(IList values)
		{
			int n = values.Count;
			IlrValue factoryValue = null;
			IList factoryValues = new ArrayList();
			
			Object value_ren = null;
			
			for (int i = 0; i < n; ++i)
			{
				value_ren = values[i];
				// A null result from a nested slice is added as returned; only a null element at
				// this level makes the whole call return null.
				if (value_ren is IList)
				{
					// We are in a slice...
					IList newValue = MakeInitValues((IList) value_ren);
					CollectionsUtil.Add(factoryValues, newValue);
				}
				else
				{
					factoryValue = MakeValue((IlrRtValue)value_ren);
                    if (factoryValue != null){
                        CollectionsUtil.Add(factoryValues, factoryValue);
                    }
                    // We must have a value! null does not mean null but failed conversion process...
                    else return null;
				}
			}
			// We have created the slice...
			return factoryValues;
		}
		
		/// <summary>
		/// Mirrors the nested lengths: a null list gives null, null entries stay null, other
		/// entries are converted, and a null anywhere below makes the whole result null. Example:
		/// [v3, null] gives [F3, null].
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IList MakeLengths(IList lengths)
		{
			if (lengths == null)
				return null;
			IList result = new ArrayList();

			int n = lengths.Count;
			Object value_ren = null;
			
			for (int i = 0; i < n; ++i)
			{
				value_ren = lengths[i];
				
				if (value_ren is IList)
				{
					// We are in a slice...
					IList newValue = MakeLengths((IList) value_ren);
					if (newValue != null)
						CollectionsUtil.Add(result, newValue);
					else
						// does not form a correct slice without its end!
						return null;
				}
				else if (value_ren == null)
				{
                    // A null length is kept in place, so positions in the result still line up
                    // with the runtime lengths.
                    CollectionsUtil.Add(result, null);
				}
				else
				{
					IlrValue operand = MakeValue((IlrRtValue)value_ren);
					if (operand != null)
						CollectionsUtil.Add(result, operand);
					else
						// does not form a correct slice without its end!
						return null;
				}
			}
            return result;
		}
		
		
		/// <summary>
		/// Bounds are converted; the runtime value's own reflection model and open flags are passed
		/// on.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIntervalValue value_ren)
		{
			IlrValue leftOperand = MakeValue(value_ren.GetLeftValue());
			IlrValue rightOperand = MakeValue(value_ren.GetRightValue());
			return new IlrIntervalValue(value_ren.reflect, leftOperand, rightOperand,
                                        value_ren.GetLeftOpen(), value_ren.GetRightOpen());
		}

		/// <summary>
		/// Static properties have no object, so the operand stays null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtComponentPropertyValue arg)
		{
			IlrValue operand = null;
			if (!arg.IsStatic())
                operand = MakeValue(arg.objectValue);
            return new IlrComponentPropertyValue(operand, arg.property);
        }

		/// <summary>
		/// Arguments are converted first; the object form is used only for non-static properties.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
		{
			IlrValue[] newArguments = MakeValues(arg.arguments);
			if (!arg.IsStatic())
            {
                IlrValue operand = MakeValue(arg.objectValue);
                return new IlrIndexedComponentPropertyValue(operand, arg.index, newArguments);
			}
            return new IlrIndexedComponentPropertyValue(arg.index, newArguments);
        }
		
		

		/// <summary>
		/// Converts container and source as ordinary values. The collected and container objects go
		/// through ExploreValue directly rather than MakeValue, so they skip the extended-value
		/// step and the scoped-object shortcut.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrRtCollectInSourceValue value_ren)
	    {
		
			IlrRtValue container = value_ren.container;
			IlrValue containerF = MakeValue(container);
			IlrRtValue source = value_ren.source;
			IlrValue sourceF = MakeValue(source);
			
			IlrRtObjectValue collectedObject = value_ren.collectedObject;
			IlrObjectValue collectedObjectF = (IlrObjectValue) ExploreValue(collectedObject);
			IlrRtObjectValue containerObject = value_ren.containerObject;
			IlrObjectValue containerObjectF = (IlrObjectValue) ExploreValue(containerObject);
			
			IlrCollectInSourceValue result = new IlrCollectInSourceValue(value_ren.reflect, containerF,
				collectedObjectF, containerObjectF, value_ren.collectedType,
				value_ren.clause, sourceF, value_ren.defaultContainer);
			// The objectExploration flag is true while the object bindings and tests are added and
			// false for the collection ones, so it tells the shared AddBinding and SetTests calls
			// which group is in progress.
			result.objectExploration = true;
            ExploreTests(value_ren.objectBindings, value_ren.objectTests, result, collectedObject, collectedObjectF);
			result.objectExploration = false;
            ExploreTests(value_ren.collectionBindings, value_ren.collectionTests, result, containerObject, containerObjectF);
			return result;
        }

		/// <summary>
		/// Converts one group of bindings and tests while the given runtime object is paired with
		/// its factory, so references to it resolve to that factory object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreTests(ArrayList bindings, ArrayList tests,
								  IlrCollectInSourceValue value_ren, 
								  IlrRtValue current, IlrValue currentF)
		{
			
			// Sets the scope fields directly and clears them at the end; any scope open before the
			// call is lost.
			currentObject = current;
			currentObjectF = currentF;

			IEnumerator iteratorB = bindings.GetEnumerator();
			
			while (iteratorB.MoveNext())
			{
				IlrRtVariable b = (IlrRtVariable) iteratorB.Current;
				IlrVariable bF = (IlrVariable) MakeValue(b);
				value_ren.AddBinding(bF);
            }
			
			IList collectedTests = new ArrayList();
            IEnumerator iteratorT= tests.GetEnumerator();
			
			while (iteratorT.MoveNext())
			{
				IlrRtTest test = (IlrRtTest) iteratorT.Current;
				IlrTest testF = MakeTest(test);
				CollectionsUtil.Add(collectedTests, testF);
			}

			// The tests are passed as one list after all are converted, while bindings are added
			// one at a time.
			value_ren.SetTests(collectedTests);
			currentObject = null;
			currentObjectF = null;
        }
		
		/// <summary>
		/// The property and type are copied unchanged; the object operand is converted.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtPropertyAccessValue arg)
		{
			IlrValue operand = MakeValue(arg.obj0);
			return new IlrPropertyAccessValue(reflect, operand, arg.property, arg.type);
		}		
		
		/// <summary>
		/// The timestamp is converted before the scope opens. The nested statements then see the
		/// asserted object as the current object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsAssert arg)
		{
			IlrValue ow = MakeValue(arg.objectValue);
			IlrValue timestampF = null;
			if (arg.timestamp != null)
				timestampF = MakeValue(arg.timestamp);
			BeginScope(arg.objectValue, ow);
			IlrStatement[] statementsF = MakeStatements(arg.statements);
            EndScope();
			IlrAssertAction factory = new IlrAssertAction(ow, statementsF);
			factory.SetLogical(arg.logical);
			factory.SetAssertEvent(arg.assertEvent);
			// The event flag is always copied; the timestamp is attached only for an event assert.
			if (arg.assertEvent)
				factory.SetAssertEvent(timestampF);
            return factory;
        }
		
		/// <summary>
		/// Only the retracted object is converted.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsRetract arg)
		{
			IlrValue ow = MakeValue(arg.objectValue);
            return new IlrRetractAction(ow);
        }
		
		/// <summary>
		/// The extended value is converted before the object; the refresh flag becomes the
		/// factory's flushing flag.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsUpdate arg)
		{
			IlrExtendedValue extValueF = MakeExtendedValue(arg.GetExtendedValue());
			IlrValue ow = MakeValue(arg.objectValue);
			IlrUpdateAction factory = new IlrUpdateAction(ow);
			factory.SetFlushing(arg.refresh);
			factory.SetExtendedValue(extValueF);
            return factory;
        }
		
		/// <summary>
		/// Nested statements run with the applied object in scope, so references to it reuse ow.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsApply arg)
		{
			IlrExtendedValue extValueF = MakeExtendedValue(arg.GetExtendedValue());
			IlrValue ow = MakeValue(arg.objectValue);
			// EndScope after the block also clears any enclosing condition scope.
			BeginScope(arg.objectValue, ow);
			IlrStatement[] statementsF = MakeStatements(arg.statements);
            EndScope();
			IlrApplyAction factory = new IlrApplyAction(ow, statementsF);
			factory.SetExtendedValue(extValueF);
            return factory;
        }
		

		/// <summary>
		/// Same shape as apply, and also carries the refresh flag as flushing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsModify arg)
		{
			IlrExtendedValue extValueF = MakeExtendedValue(arg.GetExtendedValue());
			IlrValue ow = MakeValue(arg.objectValue);
			BeginScope(arg.objectValue, ow);
			IlrStatement[] statementsF = MakeStatements(arg.statements);
            EndScope();
			IlrModifyAction factory = new IlrModifyAction(ow, statementsF);
			factory.SetFlushing(arg.refresh);
			factory.SetExtendedValue(extValueF);
            return factory;
        }
		
		/// <summary>
		/// Just a converted block of statements.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsExecute arg)
		{
			IlrStatement[] statementsF = MakeStatements(arg.statements);
            return new IlrExecuteStatement(statementsF);
        }

		/// <summary>
		/// The else block is wrapped only when present, so a missing else stays null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsIf arg)
		{
			IlrTest c = MakeTest(arg.test);
			IlrStatement[] thenBlock = MakeStatements(arg.statements);
			IlrIfStatement.ElseBlock elseBlockF = null;
			if (arg.elseBlock != null)
                elseBlockF = new IlrIfStatement.ElseBlock(MakeStatements(arg.elseBlock));
            return new IlrIfStatement(c, thenBlock, elseBlockF);
        }
		
		/// <summary>
		/// The catch list stays null without a catch clause, and the finally block stays null
		/// without a finally clause.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsTryCatchFinally arg)
		{
			IlrStatement[] tryBlock = MakeStatements(arg.statements);
			IList factories = null;
            // Each catch block keeps its order and pairs its converted exception variable with its
            // converted statements.
            if (arg.HasCatchClause()) {
				IList catchBlocks = arg.GetCatchBlocks();
				factories = new ArrayList(catchBlocks.Count);
				for (int i=0; i<catchBlocks.Count; ++i){
					IlrRhsTryCatchFinally.RhsCatchBlock rhsCatchBlock = arg.GetCatchBlockAt(i);
					IlrRtVariable binding = rhsCatchBlock.GetVariable();
					IlrVariable factory = (IlrVariable)MakeValue(binding);
					IlrStatement[] catchStatements = MakeStatements(rhsCatchBlock.statements);
					IlrTryCatchFinallyStatement.CatchBlock factoryCatchBlock = new IlrTryCatchFinallyStatement.CatchBlock(factory, catchStatements);
                    CollectionsUtil.Add(factories, factoryCatchBlock);
                }
			}

			IlrTryCatchFinallyStatement.FinallyBlock factorieFinallyBlock = null;

			// The finally statements are read from the finally block object.
			if (arg.HasFinallyClause()) {
				IlrStatement[] finallyBlock = MakeStatements(arg.GetFinallyBlock().statements);
				factorieFinallyBlock = new IlrTryCatchFinallyStatement.FinallyBlock(finallyBlock);
			}

			IlrTryCatchFinallyStatement result = new IlrTryCatchFinallyStatement(tryBlock, factories, factorieFinallyBlock);
			
            return result;
		}
		
		/// <summary>
		/// The loop variable's type and name are copied; its value and the collection are converted
		/// before the body.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsForeach arg)
		{
			IlrReflectClass type = arg.binding.type;
			String name = arg.binding.name;
			IlrValue var = MakeValue(arg.binding.value_ren);
			IlrValue collection = MakeValue(arg.collection);
			IlrStatement[] statements = MakeStatements(arg.statements);
			return new IlrForeachStatement(type, name, var, collection, arg.asArray, statements);
		}
		
		/// <summary>
		/// Parts are converted in source order: init, test, step, body. A null test goes through
		/// MakeTest as null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsFor arg)
		{
			IlrStatement[] init = MakeStatements(arg.initBlock);
			IlrTest c = MakeTest(arg.test);
            IlrStatement[] step = MakeStatements(arg.stepBlock);
			IlrStatement[] statements = MakeStatements(arg.statements);
            return new IlrForStatement(init, c, step, statements);
        }
		
		/// <summary>
		/// Test then body.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsWhile arg)
		{
			IlrTest c = MakeTest(arg.test);
			IlrStatement[] statements = MakeStatements(arg.statements);
            return new IlrWhileStatement(c, statements);
        }

		/// <summary>
		/// Break and continue carry no data.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsBreak arg)
		{
            return new IlrBreakStatement();
        }
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsContinue arg)
		{
            return new IlrContinueStatement();
        }
		
		/// <summary>
		/// The bound value is converted first. Strongly typed binds keep the declared type and
		/// default flag; others keep the bind expression.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRhsBind arg)
		{
			IlrValue operand = MakeValue(arg.binding.value_ren);
			IlrBindStatement factory = null;
			if (arg.strongTyping)
                factory = new IlrBindStatement(arg.binding.shortName, arg.type, operand, arg.hasDefaultValue);
            else
                factory = new IlrBindStatement(arg.binding.shortName, operand, arg.bindExpression);
            return factory;
        }
		
		/// <summary>
		/// Method, function and unary values used as statements are converted as values, and
		/// MakeStatement then casts the result to IlrStatement.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRtStaticMethodValue arg)
        {
            return MakeValue(arg);
        }
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRtMethodValue arg)
        {
            return MakeValue(arg);
        }
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRtFunctionValue arg)
        {
            return MakeValue(arg);
		}
		
		/// <summary>
		/// A return without a value becomes the empty return statement.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtReturn arg)
			{
			if (arg.HasValue())
			{
				IlrValue value_ren = MakeValue(arg.value_ren);
                return new IlrReturnStatement(value_ren);
			}
            return new IlrReturnStatement();
        }

		/// <summary>
		/// A throw with a value becomes a throw statement over the converted value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtThrow arg)
		{
			if (arg.HasValue())
			{
				IlrValue value_ren = MakeValue(arg.value_ren);
                return new IlrThrowStatement(value_ren);
			}
			// With no value the result is null, and MakeStatements stores that null in the block.
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRtUnaryValue arg)
        {
            return MakeValue(arg);
        }
		
		/// <summary>
		/// The assignable target is converted before the value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrSimpleAssign assign)
        {
            IlrAssignable assignable = MakeAssignable(assign.assignable);
            IlrValue value_ren = MakeValue(assign.value_ren);
            return new IlrAssignment(assignable, value_ren);
        }
		
		
		/// <summary>
		/// Same as the simple form, plus the compound operator's kind code.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrOperatorAssign assign)
		{
			IlrAssignable assignable = MakeAssignable(assign.assignable);
			IlrValue value_ren = MakeValue(assign.value_ren);
			return new IlrAssignment(assign.operat.GetKind(), assignable, value_ren);						
		}

        /// <summary>
        /// Every assignable kind routes through MakeValue, so extended values and the scoped-object
        /// shortcut apply to assignment targets as well.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrRtVariable arg)
		{
            return MakeValue(arg);
        }

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtArrayElement arg)
		{
			return MakeValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtStaticFieldValue arg)
		{
			return MakeValue(arg);
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtFieldValue arg)
		{
			return MakeValue(arg);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtComponentPropertyValue arg)
		{
			return MakeValue(arg);
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
		{
			return MakeValue(arg);
		}
		
		/// <summary>
		/// Entry point for flow nodes: null gives null. Otherwise the node's own overload builds or
		/// reuses its factory, and then the node's scope link is resolved.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFlowNodeStatement MakeNode(IlrFlowNode node)
		{
			if (node == null)
				return null;
			// Dispatch reaches one of the flow-node overloads below, each of which caches its
			// result in madeNodes before visiting neighbours.
			IlrFlowNodeStatement nodeF = (IlrFlowNodeStatement) node.ExploreStatement(this);
			ExploreScopeNode(node, nodeF);
			return nodeF;			
		}
		
		/// <summary>
		/// Links a node to the split node that scopes it, reusing the cached split factory or
		/// building it on demand.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreScopeNode(IlrFlowNode node, IlrFlowNodeStatement nodeF)
		{// We create the associated fork node at once.
			// Nodes without a scope keep no scope link.
			if (node.scope != null)
			{
				IlrSplitNodeStatement fork = (IlrSplitNodeStatement)madeNodes[node.scope];
				if (fork == null)
                    fork = (IlrSplitNodeStatement)MakeNode(node.scope);
				nodeF.SetScope(fork);
			}
		}
		
		/// <summary>
		/// Converts a task instance node: reuse from cache, or create it from the task factory and
		/// record flow index and level. Neighbours are linked in both cases.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskInstance arg)
		{
			TaskBase task = (TaskBase)(arg.task);
			// Look in cache!			
			IlrTaskInstanceStatement taskInstanceF = (IlrTaskInstanceStatement)madeNodes[arg];
			// Caching before MakeNeighbours means a cycle back to this node finds it in madeNodes
			// instead of recursing forever.
			if (taskInstanceF == null)
			{
				// create one if not found!
				IlrPackage pkg = task.GetPackage(); 
				IlrPackageFactory createdInModelPackageF = rulesetF.GetPackage(pkg.GetName());
				// The task factory is found through the package factory that bears the task's
				// package name, then by the task's short name in that package's taskset.
				IlrTaskFactory taskfF = createdInModelPackageF.GetTaskset().GetTask(task.shortName);

				// Make factory for skeleton of rule task
				taskInstanceF = new IlrTaskInstanceStatement(arg.name, taskfF);
                taskInstanceF.SetFlowIndex(arg.flowIndex);
				taskInstanceF.SetFlowLevel(arg.flowLevel);

				// Cache result
				madeNodes[arg] = taskInstanceF;
			}
			// Cache or add neighbours
			MakeNeighbours(arg, taskInstanceF);
			// Return instance
			return taskInstanceF;
		}
		
		/// <summary>
		/// Converts an if node and its outputs. An output identical to trueNode becomes the true
		/// branch; every other output is set as the false branch, so with several others the last
		/// one set is kept.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskIfNode arg)
		{
			// Look in cache!
			IlrTaskifNodeStatement taskifNodeF = (IlrTaskifNodeStatement) madeNodes[arg];
			if (taskifNodeF == null)
			{
				// create one if not found
				taskifNodeF = new IlrTaskifNodeStatement(arg.name);
				taskifNodeF.SetFlowIndex(arg.flowIndex);
				taskifNodeF.SetFlowLevel(arg.flowLevel);
				taskifNodeF.SetTest(MakeTest(arg.test));
            	
				// Cache result
				madeNodes[(IlrRtTaskIfNode)arg] = taskifNodeF;
			}
			
			// Outputs are visited even when the node came from the cache, so the branch links are
			// set on every visit.
			IlrFlowNode[] outputs = arg.GetOutputNodes();
			for (int i = 0;	i<outputs.Length; i++){
				// Look in cache!			
				IlrFlowNodeStatement taskifNodeOutputF = (IlrFlowNodeStatement) madeNodes[outputs[i]];
				if (taskifNodeOutputF == null) {
					// Create one if not found
					taskifNodeOutputF = MakeNode(outputs[i]);
				}

				// The comparison is by reference to the runtime true node.
				if (outputs[i] == arg.trueNode) {
					taskifNodeF.SetTrueNode(taskifNodeOutputF);
				} else {
					taskifNodeF.SetFalseNode(taskifNodeOutputF);
				}
			}

			MakeJoinNode(arg, taskifNodeF);
			
			return taskifNodeF;
		}
		
		/// <summary>
		/// Converts a switch node. Outputs and alternatives are parallel by index: a constant
		/// alternative becomes a case, and a null one becomes the default. Example: outputs [A, B,
		/// C] with alternatives [1, 2, null] give case 1 to A, case 2 to B, default C.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskSwitchNode arg)
		{
			// Look in cache!
			IlrTaskswitchNodeStatement taskswitchNodeF = (IlrTaskswitchNodeStatement) madeNodes[arg];
			if (taskswitchNodeF == null)
			{
				// create one if not found
				taskswitchNodeF = new IlrTaskswitchNodeStatement(arg.name);
				taskswitchNodeF.SetFlowIndex(arg.flowIndex);
				taskswitchNodeF.SetFlowLevel(arg.flowLevel);
				taskswitchNodeF.SetValue(MakeValue(arg.value_ren));
            	
				// Cache result
				madeNodes[(IlrRtTaskSwitchNode)arg] = taskswitchNodeF;
			}

			IlrFlowNode[] outputs = arg.GetOutputNodes();
			for (int i = 0;	i<outputs.Length; i++){
				// Look in cache!			
				IlrFlowNodeStatement taskswitchNodeOutputF = (IlrFlowNodeStatement) madeNodes[outputs[i]];
				if (taskswitchNodeOutputF == null) {
					// Create one if not found
					taskswitchNodeOutputF = MakeNode(outputs[i]);
				}
				
				// Each alternative must be a constant value for the cast to succeed.
				IlrRtConstantValue rtConstantValue = (IlrRtConstantValue)arg.alternatives[i]; 
				
				IlrConstantValue factoryConstantValue = null;
				if (rtConstantValue != null) {
					factoryConstantValue = (IlrConstantValue)MakeValue(rtConstantValue);
				}
				
				// A null from conversion also falls back to the default branch.
				if (factoryConstantValue == null) {
					taskswitchNodeF.SetDefaultNode(taskswitchNodeOutputF);
				} else {
					taskswitchNodeF.SetCaseNode(factoryConstantValue, taskswitchNodeOutputF);
				}
			}

			MakeJoinNode(arg, taskswitchNodeF);
			
			return taskswitchNodeF;
		}
		
		/// <summary>
		/// Converts a fork node: it is cached first, then linked to its join node if that is
		/// already built, then its outputs become next nodes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskForkNode arg)
		{
			// Look in cache!
			IlrTaskForkNodeStatement taskForkNodeF = (IlrTaskForkNodeStatement) madeNodes[arg];
			if (taskForkNodeF == null)
			{
				// create one if not found
				taskForkNodeF = new IlrTaskForkNodeStatement(arg.name);
				taskForkNodeF.SetFlowIndex(arg.flowIndex);
				taskForkNodeF.SetFlowLevel(arg.flowLevel);
            	
				// Cache result
				madeNodes[(IlrRtTaskForkNode)arg] = taskForkNodeF;
			}

			// Look for join node
			MakeJoinNode(arg, taskForkNodeF);
			
			// Cache or add neighbours
			MakeNeighbours(arg, taskForkNodeF);
			
			return taskForkNodeF;
		}
		
		
		/// <summary>
		/// Converts a goto node, then resolves its optional while node, its target and its next
		/// nodes. Because the goto is cached first, a target that leads back to it ends the
		/// recursion.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskGotoNode arg)
		{
			// Look in cache!
			IlrTaskGotoNodeStatement taskGotoNodeF = (IlrTaskGotoNodeStatement) madeNodes[arg];
			if (taskGotoNodeF == null)
			{
				// create one if not found
				taskGotoNodeF = new IlrTaskGotoNodeStatement(arg.kind);
				taskGotoNodeF.SetFlowIndex(arg.flowIndex);
				taskGotoNodeF.SetFlowLevel(arg.flowLevel);
            	
				// Cache result
				madeNodes[(IlrRtTaskGotoNode)arg] = taskGotoNodeF;
			}
			
			// Look for While node
			MakeWhileNode(arg, taskGotoNodeF);
			// Look for Target node
			MakeTargetNode(arg, taskGotoNodeF);
			// Cache or add neighbours
			MakeNeighbours(arg, taskGotoNodeF);
			
			return taskGotoNodeF;
		}
		
		
		/// <summary>
		/// Converts a join node and links it to its split node if that split was already built. If
		/// it was not, MakeJoinNode makes the link from the split side later, so the order of
		/// visits does not matter.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskJoinNode arg)
		{
			// Look in cache!
			IlrTaskjoinNodeStatement taskjoinNodeF = (IlrTaskjoinNodeStatement) madeNodes[arg];
			if (taskjoinNodeF == null)
			{
				// create one if not found
				taskjoinNodeF = new IlrTaskjoinNodeStatement(arg.type);
            	
				// Cache result
				madeNodes[(IlrRtTaskJoinNode)arg] = taskjoinNodeF;
			}
			
			// Look for split node
			IlrSplitNodeStatement splitNodeF = (IlrSplitNodeStatement) madeNodes[arg.splitNode];
			// An existing join on the split node is kept; only an empty one is set.
			if (splitNodeF != null)
			{
				taskjoinNodeF.SetSplitNode(splitNodeF);
				if (splitNodeF.GetJoinNode() == null)
					splitNodeF.SetJoinNode(taskjoinNodeF);
			}
			// Cache or add neighbours
			MakeNeighbours(arg, taskjoinNodeF);
			
			return taskjoinNodeF;
		} 
		
		
		/// <summary>
		/// Converts a while node and its test once; later visits reuse the cached node but still
		/// link its join node and neighbours.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskWhileNode arg)
		{
			IlrTaskwhileNodeStatement whileNodeF = (IlrTaskwhileNodeStatement) madeNodes[arg];
			if (whileNodeF == null)
			{
				// create one if not found
				whileNodeF = new IlrTaskwhileNodeStatement(arg.name);
				whileNodeF.SetFlowIndex(arg.flowIndex);
				whileNodeF.SetFlowLevel(arg.flowLevel);
				IlrTest factoryTest = MakeTest(arg.test);
				whileNodeF.SetTest(factoryTest);
				madeNodes[(IlrRtTaskWhileNode) arg] = whileNodeF;
			}

				
			// Look for join node as well
			MakeJoinNode(arg, whileNodeF);
			// Cache or add neighbours
			MakeNeighbours(arg, whileNodeF);
			return whileNodeF;
		}
		
		/// <summary>
		/// Links a split node to its join only if the join is already cached; the join node's own
		/// overload links back otherwise. An existing split on the join is kept.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeJoinNode(IlrSplitNode node, IlrSplitNodeStatement nodeF){
			IlrTaskjoinNodeStatement join = (IlrTaskjoinNodeStatement)madeNodes[node.joinNode];
			if (join != null){
				nodeF.SetJoinNode(join);
				if (join.GetSplitNode() == null){
					join.SetSplitNode(nodeF);
				}
			}
		}
		
		/// <summary>
		/// A goto without a while node keeps no while link; otherwise the while node is reused from
		/// cache or built.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeWhileNode(IlrRtTaskGotoNode node, IlrTaskGotoNodeStatement nodeF){
			if (node.whileNode == null)
				return;
			IlrTaskwhileNodeStatement whileNode = (IlrTaskwhileNodeStatement) madeNodes[node.whileNode];
			if (whileNode == null){
				whileNode = (IlrTaskwhileNodeStatement) MakeNode(node.whileNode);
				madeNodes[node.whileNode] = whileNode;
			}
			nodeF.SetWhileNode(whileNode);
		}

		/// <summary>
		/// The target is always required; it is reused from cache or built through MakeNode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeTargetNode(IlrRtTaskGotoNode node, IlrTaskGotoNodeStatement nodeF){
			IlrFlowNodeStatement target = (IlrFlowNodeStatement)madeNodes[node.targetNode];
			if (target == null){
				target = MakeNode(node.targetNode);
				madeNodes[node.targetNode] = target;
			}
			nodeF.SetTargetNode(target);
		}
		
		/// <summary>
		/// Every output node becomes a next node in output order, reused from the cache or built
		/// through MakeNode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeNeighbours(IlrFlowNode node, IlrFlowNodeStatement nodeF)
		{
			IlrFlowNode[] outputNodesRT = node.GetOutputNodes();
			for (int i = 0;	i<outputNodesRT.Length; i++)
			{
				// Look in cache!			
				IlrFlowNodeStatement nextNode = (IlrFlowNodeStatement) madeNodes[outputNodesRT[i]];
				if (nextNode == null)
				{
					// create one if not found
					nextNode = MakeNode(outputNodesRT[i]);
				}
				nodeF.SetNextNode(nextNode);
			}
		}		
	}
}
