/*
 * Generates, for one rule in sequential mode, a void method whose nested statements match the
 * rule's conditions and then run its actions. Translate sets up the per-rule state and calls
 * TranslateRuleRest. TranslateRuleRest takes the condition at the shared index, advances the index
 * and lets the condition call back into the ExploreCondition overload for its kind. Each
 * translator builds its own test, loop or flag and calls TranslateRuleRest again, so the remaining
 * conditions nest inside it. When the index reaches the condition count, the actions are emitted
 * after a new RuleInstance, built from the tuple expressions each condition recorded, is assigned
 * to the ruleInstance field. Plain class conditions become method parameters, and their classes
 * are appended to the caller's ruleClasses list in the same order.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	using System.Collections;
	using System.ComponentModel;
	using ILOG.J2CsMapping.Collections;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Jit;
	using ILOG.CoreRuleEngine.Jit.Lang;
	using ILOG.CoreRuleEngine.Engine.Base;
	using RuleBase = ILOG.Rules.RuleBase;
	using RuleInstance = ILOG.Rules.RuleInstance;

	/// <summary>
	/// This class is an internal class. You should <b>NEVER</b> reference it in any of your code.
	/// </summary>
	/// <remarks>Internal class.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrTupleMatcherRuleJitter : IlrActionRunnerJitter, IlrConditionExplorer, IlrTestExplorer, IlrValueExplorer
	{
		/// <summary>
		/// The rule being translated. It is set only while Translate runs and is reset to null in
		/// its finally block, so the members that read it (name, priority, actions, else part) only
		/// work during a translation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private RuleBase rule;
		/// <summary>
		/// Position of the next condition to translate. TranslateRuleRest reads it and
		/// post-increments it, so while a condition's translator runs it already points one past
		/// that condition. It is set to 0 before and after each rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private int index;
		/// <summary>
		/// List supplied by the caller that receives the rule class of each method parameter added
		/// by AddRuleParameter, in parameter order. This class only appends to it and never creates
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private ArrayList ruleClasses;
		/// <summary>
		/// Factory of the rule method under construction. AddRuleParameter adds parameters to it,
		/// and it is handed to TranslateMatched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private SolbevanJITMethodFactory jitRule;
		/// <summary>
		/// Handle to the ruleInstance field found by AddRuleInstanceField. Unlike the other
		/// per-rule fields, it survives a shallow clear and the end of Translate; only a deep clear
		/// drops it. MakeRuleInstanceExpr needs it to be set first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private SolbevanJITField jitRuleInstanceField;
		/// <summary>
		/// Holds one JIT expression per tuple-contributing condition, in translation order; these
		/// become the elements of the object array passed to RuleInstance. Null entries are stored
		/// as null-literal expressions, so positions stay aligned with their conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private ArrayList tupleObjects;

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SolbevanJITStat TranslateMatched(RuleBase rule, SolbevanJITMethodFactory jitRule);

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrTupleMatcherRuleJitter() : base()
		{
			// Per-rule state starts empty. Translate fills it for the duration of one rule, and
			// AddRuleInstanceField sets the field handle.
			rule = null;
			index = 0;
			ruleClasses = null;
			jitRule = null;
			jitRuleInstanceField = null;
			tupleObjects = null;
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrTupleMatcherRuleJitter(SolbevanJITReflect reflect) : base(reflect)
		{
			// Same empty initial state as the parameterless constructor; only the base receives
			// the reflect object.
			rule = null;
			index = 0;
			ruleClasses = null;
			jitRule = null;
			jitRuleInstanceField = null;
			tupleObjects = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override
		void Clear(bool deep)
		{
			// Delegates to ClearRuleJitter, which clears the base jitter state first and then, on
			// a deep clear, this class's per-rule fields.
			ClearRuleJitter(deep);
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearRuleJitter(bool deep)
		{
			// The base state is cleared in both modes. The fields below are reset only on a deep
			// clear, which also drops the ruleInstance field handle that Translate's own cleanup
			// keeps.
			ClearActionRunnerJitter(deep);
			if (deep)
			{
				index = 0;
				rule = null;
				ruleClasses = null;
				jitRule = null;
				jitRuleInstanceField = null;
				tupleObjects = null;
			}
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddRuleInstanceField(IlrActionRunnerDefinition definition)
		{
			// The field is looked up by name on the class currently being generated, not created,
			// so that class must already have a field named ruleInstance when this runs.
			SolbevanJITClassFactory jitClass = GetCurrentClass();
			string name = "ruleInstance";

			SolbevanJITField jitFieldRuleInstance = jitReflect.GetField(jitClass, name);
			jitRuleInstanceField = jitFieldRuleInstance;
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeRuleInstanceExpr()
		{
			// Uses the native object on top of the stack. During Translate that object is the rule
			// method's this expression, so the generated code reads this.ruleInstance.
			SolbevanJITThisExpr jitThis = GetTopNativeObject();
			return MakeRuleInstanceExpr(jitThis);
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeRuleInstanceExpr(SolbevanJITExpr jitThis)
		{
			// Builds a read of the ruleInstance field on the given object. jitRuleInstanceField
			// must already have been set by AddRuleInstanceField.
			return jitFactory.MakeField(jitThis, jitRuleInstanceField);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetTupleObjectCount()
		{
			// Requires InitTupleObjects to have run; outside a translation the list is null.
			return tupleObjects.Count;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitTupleObjects()
		{
			// A fresh list per rule, so tuple expressions from one rule never carry into the next
			// one.
			tupleObjects = new ArrayList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearTupleObjects()
		{
			tupleObjects = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddTupleObject(SolbevanJITExpr jitObject)
		{
			// Not and exists conditions pass null because they bind no object. Storing a null
			// literal keeps later positions aligned: a simple class condition, then a not
			// condition, then a collect condition give the array {parameter, null, collector}.
			if (jitObject == null)
			{
				jitObject = jitFactory.MakeNull();
			}
			Collections.Add(tupleObjects, jitObject);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr GetTupleObject(int index)
		{
			// The index is a position in translation order, which MakeSequentialInstanceTuple
			// walks from 0 to the count.
			return (SolbevanJITExpr) tupleObjects[index];
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetErrorRule(RuleBase rule)
		{
			// Later jitter errors get a location made of "rule " followed by the rule's name.
			string where = "rule " + rule.GetName();
			SetErrorLocation(where);
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string MakeMethodName(RuleBase rule)
		{
			// The generated method's name is this prefix followed by the rule name after it has
			// gone through IlrPlatformNameBuilder.MakeMethodName.
			string prefix = "Rule_";
			string name = rule.GetName();
			name = IlrPlatformNameBuilder.MakeMethodName(name);
			return prefix + name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtInstanceValue value)
		{
			// A rule-instance value always reads the ruleInstance field of the current native
			// object. The action block assigns that same field before any action runs.
			return MakeRuleInstanceExpr();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override
		SolbevanJITExpr MakeExpr(IlrRtPropertyAccessValue value)
		{
			// The target object is translated first because its static JIT type alone decides
			// whether the property access can be generated.
			IlrRtValue obj = value.obj0;
			SolbevanJITExpr jitObj = MakeExpr(obj);
			SolbevanJITType jitObjType = jitObj.GetType();
			SolbevanJITType jitRuleBaseType = jitReflect.GetType(typeof(RuleBase));
			// Property access is supported only on targets statically typed as RuleBase or a
			// subtype; any other target falls through to the error below.
			if (jitReflect.IsStaticSubTypeOf(jitObjType, jitRuleBaseType))
			{
				string name = value.property;
				SolbevanJITExpr jitName = jitFactory.MakeString(name);
				SolbevanJITType jitTypeString = jitReflect.GetStringType();
				SolbevanJITType[] parameterTypes = {jitTypeString};
				// Emits target.GetPropertyValue(name), looked up on RuleBase with one string
				// parameter. The property name is embedded as a string literal and resolved when
				// the generated code runs.
				string methodName = "GetPropertyValue";
				SolbevanJITMethod jitGetMethod = jitReflect.GetMethod(
						jitRuleBaseType,
						methodName,
						parameterTypes);
				SolbevanJITExpr jitInvoke = jitFactory.MakeInvoke(
						jitObj,
						jitGetMethod,
					jitName);
				// The call's result goes through the box jitter's unbox step to the value's
				// declared type, so it can be used where a typed expression is expected.
				SolbevanJITExpr jitBInvoke = this.boxJitter.MakeUnbox(jitInvoke, value.type);
				return jitBInvoke;
			}
			// Reached for any target whose static type is not a RuleBase subtype.
			string message = MakeError(
					"messages.SequentialMode.16");
			throw new IlrJitterException(message);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtScopeValue value)
		{
			// Scope values resolve to a GetDomainRules() call on the current top native object,
			// which during Translate is the rule method's this.
			SolbevanJITThisExpr jitThis = GetTopNativeObject();
			SolbevanJITExpr call = MakeScopeExpr(jitThis);
			return call;
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeScopeExpr(
			SolbevanJITExpr jitThis)
		{
			// The method is looked up by name with no parameter types on the static type of the
			// given object, so that type must declare or inherit GetDomainRules.
			SolbevanJITType jitRuleSetType = jitThis.GetType();
			string name = "GetDomainRules";
			SolbevanJITMethod jitGetDocumentMethod = jitReflect.GetMethod(
					jitRuleSetType,
				name);
			SolbevanJITExpr call = jitFactory.MakeInvoke(jitThis, jitGetDocumentMethod);
			return call;
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITMethodFactory Translate(
				RuleBase rule,
				int modifiers,
				ArrayList ruleClasses)
		{
			// Each call adds a new method to the class currently being generated.
			SolbevanJITMethodFactory jitRule = AddMethod();
			string name = MakeMethodName(rule);
			SolbevanJITType jitReturnType = jitReflect.GetVoidType();

			// Resets the generated local names, so each rule method starts its own name sequence
			// for the temporaries created by the condition translators.
			ClearNameGenerator();
			// The modifiers come from the caller; the return type is always void.
			jitRule.SetModifiers(modifiers);
			jitRule.SetReturnType(jitReturnType);
			jitRule.SetName(name);
			// The private overload adds the parameters and the body. The factory is returned so
			// the caller can read the parameters, which match the new ruleClasses entries one by
			// one.
			Translate(rule, ruleClasses, jitRule);
			return jitRule;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private
			void Translate(RuleBase rule, ArrayList ruleClasses, SolbevanJITMethodFactory jitRule)
		{
			// The method's this expression becomes the top native object, which
			// MakeRuleInstanceExpr, the scope value and instance values rely on.
			SolbevanJITThisExpr jitRuleSet = jitRule.GetThisExpr();
			// Class splitting is switched off for the whole rule, and the previous setting is
			// restored in the finally block even when translation throws.
			bool old_classSplitting = ActivateClassSplitting(false);
			// The per-rule state must be set before any condition is translated, because
			// TranslateRuleRest and every condition translator read index, rule, ruleClasses and
			// jitRule.
			index = 0;
			this.rule = rule;
			this.ruleClasses = ruleClasses;
			this.jitRule = jitRule;
			SetErrorRule(rule);
			PushNativeObject(jitRuleSet);
			PushScope();
			InitTupleObjects();
			try
			{
				// Recursively builds the nested body. Translating conditions may add parameters to
				// the method, so the parameter count is read only afterwards.
				SolbevanJITStat jitBody = TranslateRuleRest();
				int parameterCount = jitRule.GetParameterCount();
				// With no plain class conditions there are no parameters to check, and the body is
				// used as is.
				if (parameterCount == 0)
				{
					jitRule.SetBody(jitBody);
				}
				else
				{
					// Otherwise the body runs only when every parameter is non-null: with
					// parameters a and b it becomes if (a != null && b != null) { body }.
					SolbevanJITExpr testParams = MakeNonNullParametersTest(jitRule);
					SolbevanJITIfStat jitIf = jitFactory.MakeIf(testParams, jitBody);
					jitRule.SetBody(jitIf);
				}
			}
			finally
			{
				// Undoes the setup in reverse order. The shallow clear resets only base state, so
				// the rule fields are nulled explicitly, while the ruleInstance field handle is
				// kept for the next rule.
				ClearTupleObjects();
				PopScope();
				PopNativeObject();
				ClearRuleJitter(false);
				index = 0;
				this.rule = null;
				this.ruleClasses = null;
				this.jitRule = null;
				ActivateClassSplitting(old_classSplitting);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRuleParameter(IlrReflectClass ruleClass, SolbevanJITLocal jitParameter)
		{
			// Appending to both lists together keeps ruleClasses in step with the method's
			// parameters, including any entries the caller placed there before.
			Collections.Add(ruleClasses, ruleClass);
			jitRule.AddParameter(jitParameter);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void
		MakeNotifyAssignConditionVariables(SolbevanJITBlockStat jitBlock)
		{
			// Emits one debugger notification per variable known at this point, so the debugger
			// sees the values bound by the conditions before the actions run.
			IlrJitterDebuggerJitter debuggerJitter = GetDebuggerJitter();
			SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
			IlrVariableBinding[] variables = GetVariables();
			int size = variables.Length;
			for (int index = 0; index < size; ++index)
			{
				IlrVariableBinding variable = variables[index];
				string name = variable.name;
				IlrReflectClass vclass = variable.type;
				SolbevanJITExpr jitVariable = GetVariable(variable);
				// Passes the variable's name, its declared class and its current JIT expression,
				// with a constant false flag.
				SolbevanJITExpr jitAssign = debuggerJitter.MakeNotifyAssignVariable(
						jitDebugger,
						name,
						vclass,
						jitVariable,
					false);
				SolbevanJITStat jitStat = jitFactory.MakeStat(jitAssign);
				jitBlock.AddStatement(jitStat);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeNonNullParametersTest(
				SolbevanJITMethodFactory jitRule)
		{
			// Builds a conditional AND of parameter != null tests, one per parameter in order. It
			// is called only when the method has at least one parameter.
			SolbevanJITNaryExpr jitTest = jitFactory.MakeCOND_AND();
			SolbevanJITNullExpr jitNull = jitFactory.MakeNull();
			int parameterCount = jitRule.GetParameterCount();
			for (int index = 0; index < parameterCount; ++index)
			{
				SolbevanJITLocal jitParameter = jitRule.GetParameterAt(index);
				SolbevanJITLocalExpr jitParameterRef = jitFactory.MakeRef(jitParameter);
				SolbevanJITBinaryExpr jitNE = jitFactory.MakeNE(jitParameterRef, jitNull);
				jitTest.AddArgument(jitNE);
			}
			return jitTest;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSequentialInstanceTuple()
		{
			// The array holds the tuple expressions recorded so far, in condition order.
			// Conditions translated after the actions are not included, but by the time the
			// actions are reached every condition has been recorded.
			int tupleSize = GetTupleObjectCount();
			SolbevanJITType jitObjectType = jitReflect.GetObjectType();
			SolbevanJITNewFilledArrayExpr arrayExpr =
					jitFactory.MakeNewFilledArray(jitObjectType);
			for (int i = 0; i < tupleSize; i++)
			{
				SolbevanJITExpr jitObject = GetTupleObject(i);
				arrayExpr.AddExpression(jitObject);
			}
			return arrayExpr;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSequentialInstancePriority()
		{
			// A rule without a priority gets the zero literal. Otherwise the priority value is
			// translated in the current context, so it may refer to variables bound by the
			// conditions.
			IlrRtValue priority = this.rule.GetPriority();
			if (priority == null)
				return jitFactory.MakeZero();
			return this.MakeExpr(priority);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSequentialInstanceRuleName()
		{
			// The rule name is embedded as a string literal when the method is generated.
			string ruleName = this.rule.GetName();
			SolbevanJITExpr jitRuleName = jitFactory.MakeString( ruleName );
			return jitRuleName;
		}

		/// <summary>
		/// This is an internal method. You should <b>NEVER</b> call it in any of your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeSequentialInstance()
		{
			// The constructor is chosen by the static JIT types of its four arguments (context,
			// name, tuple array, priority). Changing how any argument is built can change which
			// RuleInstance constructor is found.
			SolbevanJITExpr jitRuleSet = MakeContextExpr();
			SolbevanJITExpr jitRuleName = MakeSequentialInstanceRuleName();
			SolbevanJITExpr jitTuple = MakeSequentialInstanceTuple();
			SolbevanJITExpr jitPriority = MakeSequentialInstancePriority();
			SolbevanJITType jitRuleSetType = jitRuleSet.GetType();
			SolbevanJITType jitRuleNameType = jitRuleName.GetType();
			SolbevanJITType jitTupleType = jitTuple.GetType();
			SolbevanJITType jitPriorityType = jitPriority.GetType();
			SolbevanJITType jitRuleInstanceType = jitReflect.GetType(typeof(RuleInstance));
			SolbevanJITType[] parameterTypes = {
				jitRuleSetType,
				jitRuleNameType,
				jitTupleType,
				jitPriorityType
			};
			// Only constructors declared on RuleInstance itself are searched, with exactly these
			// parameter types.
			SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(
					jitRuleInstanceType,
				parameterTypes);
			SolbevanJITExpr jitRuleInstance = jitFactory.MakeNew(
					jitConstructor,
					jitRuleSet,
					jitRuleName,
					jitTuple,
				jitPriority);
			return jitRuleInstance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateRuleThenActions()
		{
			// The ruleInstance field is assigned before the actions, so actions that use the rule
			// instance see the one for this match.
			int size = rule.GetActionCount();
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();

			SolbevanJITExpr jitInstance = MakeSequentialInstance();
			SolbevanJITExpr jitRuleInstance = MakeRuleInstanceExpr();
			SolbevanJITExpr jitSet = jitFactory.MakeASSIGN(jitRuleInstance, jitInstance);
			SolbevanJITStat jitStat = jitFactory.MakeStat(jitSet);
			jitBlock.AddStatement(jitStat);

			// With a debugger map, the actions are framed by begin and end instance notifications
			// and preceded by a notification for every bound variable. Without a map, only the
			// actions and the matched statement follow the assignment.
			if (HasDebuggerMap())
			{
				IlrJitterDebuggerJitter debuggerJitter = GetDebuggerJitter();
				SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
				SolbevanJITExpr jitBeginInstance = debuggerJitter.MakeNotifyBeginInstance(
						jitDebugger,
					jitRuleInstance);
				SolbevanJITStat jitBegin = jitFactory.MakeStat(jitBeginInstance);
				SolbevanJITExpr jitEndInstance = debuggerJitter.MakeNotifyEndInstance(
						jitDebugger,
					jitRuleInstance);
				SolbevanJITStat jitEnd = jitFactory.MakeStat(jitEndInstance);
				PushScope();
				try
				{
					// Debugging is active only while the actions are translated and is switched
					// off again in the finally block. TranslateMatched's statement is therefore
					// produced without it.
					ActivateDebugging(true);
					try
					{
						jitBlock.AddStatement(jitBegin);
						MakeNotifyAssignConditionVariables(jitBlock);
						for (int i = 0; i < size; i++)
						{
							IlrRtStatement statement = rule.GetActionAt(i);
							MakeStat(statement, jitBlock);
						}
						jitBlock.AddStatement(jitEnd);
					}
					finally
					{
						ActivateDebugging(false);
					}

					// The statement from the derived class comes after the end notification but is
					// still built inside the action scope.
					SolbevanJITStat last = TranslateMatched(rule, jitRule);
					jitBlock.AddStatement(last);
				}
				finally
				{
					PopScope();
				}
			}
			else
			{
				// Same sequence without debugger statements: the actions, then the derived class's
				// matched statement, all in one scope.
				PushScope();
				try
				{
					for (int i = 0; i < size; i++)
					{
						IlrRtStatement statement = rule.GetActionAt(i);
						MakeStat(statement, jitBlock);
					}
					SolbevanJITStat last = TranslateMatched(rule, jitRule);
					jitBlock.AddStatement(last);
				}
				finally
				{
					PopScope();
				}
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateRuleElse(IlrElseRule elseRule)
		{
			// A null else part yields no else branch. Else parts are only passed for an evaluate
			// condition that is the rule's last condition.
			if (elseRule != null)
			{
				// Mirrors the then-actions path: a RuleInstance with the same tuple is assigned,
				// the else actions run, and TranslateMatched is still called with the main rule
				// and method.
				int size = elseRule.GetActionCount();
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();

				SolbevanJITExpr jitInstance = MakeSequentialInstance();
				SolbevanJITExpr jitRuleInstance = MakeRuleInstanceExpr();
				SolbevanJITExpr jitSet = jitFactory.MakeASSIGN(jitRuleInstance,jitInstance);
				SolbevanJITStat jitStat = jitFactory.MakeStat(jitSet);
				jitBlock.AddStatement(jitStat);

				if (HasDebuggerMap())
				{
					IlrJitterDebuggerJitter debuggerJitter = GetDebuggerJitter();
					SolbevanJITExpr jitDebugger = MakeDebuggerExpr();
					SolbevanJITExpr jitBeginInstance =
							debuggerJitter.MakeNotifyBeginInstance(
									jitDebugger,
								jitRuleInstance);
					SolbevanJITStat jitBegin = jitFactory.MakeStat(jitBeginInstance);
					SolbevanJITExpr jitEndInstance =
							debuggerJitter.MakeNotifyEndInstance(
									jitDebugger,
								jitRuleInstance);
					SolbevanJITStat jitEnd = jitFactory.MakeStat(jitEndInstance);
					PushScope();
					try
					{
						ActivateDebugging(true);
						try
						{
							jitBlock.AddStatement(jitBegin);
							MakeNotifyAssignConditionVariables(jitBlock);
							for (int i = 0; i < size; i++)
							{
								IlrRtStatement statement = elseRule.GetActionAt(i);
								MakeStat(statement, jitBlock);
							}
							jitBlock.AddStatement(jitEnd);
						}
						finally
						{
							ActivateDebugging(false);
						}
						SolbevanJITStat last = TranslateMatched(rule, jitRule);
						jitBlock.AddStatement(last);
					}
					finally
					{
						PopScope();
					}
				}
				else
				{
					PushScope();
					try
					{
						for (int i = 0; i < size; i++)
						{
							IlrRtStatement statement = elseRule.GetActionAt(i);
							MakeStat(statement, jitBlock);
						}
						SolbevanJITStat last = TranslateMatched(rule, jitRule);
						jitBlock.AddStatement(last);
					}
					finally
					{
						PopScope();
					}
				}
				return jitBlock;
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateRuleRest()
		{
			// Recursion step shared by all condition translators; each one calls it again where
			// the remaining conditions must nest.
			int size = rule.GetConditionCount();
			if (index != size)
			{
				// The index is advanced before the condition is explored, so a condition that
				// calls back here gets the next one. For a rule with two conditions the first two
				// calls leave index at 1 and 2; the third call finds 2 equal to the count and
				// emits the actions.
				int i = index++;
				IlrRtCondition condition = rule.GetConditionAt(i);
				// Double dispatch: the condition selects the ExploreCondition overload for its own
				// kind, and the result is cast to a statement.
				return (SolbevanJITStat) condition.ExploreCondition(this);
			}
			// Every condition has been nested, so this innermost statement runs the actions.
			SolbevanJITStat jitStat = TranslateRuleThenActions();
			return jitStat;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr TranslateConditionTests(IlrRtValue objectValue,
			SolbevanJITExpr objectExpr,
			ArrayList tests)
		{
			// An empty test list still yields an AND with no arguments.
			SolbevanJITNaryExpr jitAnd = jitFactory.MakeCOND_AND();
			int size = tests.Count;
			// Binding the condition's current object to the given expression lets tests that
			// mention the object resolve to that parameter or local. The binding is removed again
			// in the finally block.
			if (objectValue != null)
			{
				AddObjectExpr(objectValue, objectExpr);
			}
			// Value and test caching are switched on only while the tests are translated, and the
			// previous settings are restored afterwards.
			bool cachingvalue = ActivateValueCaching(true);
			bool cachingtest = ActivateTestCaching(true);
			try
			{
				for (int index = 0; index < size; index++)
				{
					IlrRtTest test = (IlrRtTest) tests[index];
					SolbevanJITExpr jitTest = MakeExpr(test);
					jitAnd.AddArgument(jitTest);
				}
			}
			finally
			{
				ActivateTestCaching(cachingtest);
				ActivateValueCaching(cachingvalue);
				if (objectValue != null)
				{
					RemoveObjectExpr(objectValue);
				}
			}
			return jitAnd;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void TranslateConditionBindings(IlrRtValue objectValue,
			SolbevanJITExpr objectExpr,
			ArrayList bindings,
			SolbevanJITBlockStat jitBlock)
		{
			// The current object is bound temporarily, as for tests, so binding values can refer
			// to it.
			if (objectValue != null)
			{
				AddObjectExpr(objectValue, objectExpr);
			}
			try
			{
				int size = bindings.Count;
				for (int index = 0; index < size; index++)
				{
					// Each binding becomes a local initialized from its value and registered as a
					// variable. Later bindings, tests, nested conditions and actions then refer to
					// the local instead of recomputing the value.
					IlrVariableBinding binding = (IlrVariableBinding) bindings[index];
					IlrRtValue value = binding.GetValue();
					SolbevanJITExpr jitValue = MakeExpr(value);
					SolbevanJITLocal jitLocal = MakeLocal(binding);
					SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
					SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
						jitValue);
					// Registration happens after the value is translated, so a binding's own value
					// is built before its name is known.
					AddVariable(binding,jitLocalRef) ;
					jitBlock.AddStatement(jitLocalDef);
				}
			}
			finally
			{
				if (objectValue != null)
				{
					RemoveObjectExpr(objectValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateCondition(IlrRtValue objectValue,
			SolbevanJITExpr objectExpr,
			ArrayList bindings,
			ArrayList tests,
			IlrElseRule elseRule)
		{
			// Chooses one of four shapes. Without bindings or tests, the rest nests directly. With
			// tests only, the result is an if. With bindings, the result is a block of locals
			// followed by either the rest or an if.
			int nbindings = bindings.Count;
			int ntests = tests.Count;
			// Evaluate conditions pass no object expression and therefore add no tuple element.
			if (objectExpr != null)
			{
				AddTupleObject(objectExpr);
			}
			if (nbindings == 0)
			{
				if (ntests == 0)
				{
					SolbevanJITStat jitStat = TranslateRuleRest();
					return jitStat;
				}
				else
				{
					SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
						objectExpr,
						tests);
					SolbevanJITIfStat jitIf = jitFactory.MakeIf();
					// The then branch is translated before the else branch. Both see the same
					// tuple objects, and the else actions' RuleInstance carries the same tuple.
					SolbevanJITStat jitThen = TranslateRuleRest();
					// elseRule is non-null only for the last evaluate condition, so for class
					// conditions the if has no else.
					SolbevanJITStat jitElse = TranslateRuleElse(elseRule);
					jitIf.SetTest(jitTest);
					jitIf.SetThen(jitThen);
					jitIf.SetElse(jitElse);
					return jitIf;
				}
			}
			else
			{
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
				// The binding locals get a scope of their own, which ends only after the nested
				// rest of the rule has been built.
				PushScope();
				try
				{
					TranslateConditionBindings(objectValue,
						objectExpr,
						bindings,
						jitBlock);
					if (ntests == 0)
					{
						SolbevanJITStat jitStat = TranslateRuleRest();
						jitBlock.AddStatement(jitStat);
					}
					else
					{
						SolbevanJITExpr jitTest =
								TranslateConditionTests(objectValue, objectExpr, tests);
						SolbevanJITIfStat jitIf = jitFactory.MakeIf();
						SolbevanJITStat jitThen = TranslateRuleRest();
						SolbevanJITStat jitElse = TranslateRuleElse(elseRule);
						jitIf.SetTest(jitTest);
						jitIf.SetThen(jitThen);
						jitIf.SetElse(jitElse);
						jitBlock.AddStatement(jitIf);
					}
				}
				finally
				{
					PopScope();
				}
				return jitBlock;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat Translate(IlrRtEvaluateCondition condition)
		{

			// Evaluate conditions carry no object, only bindings and tests.
			ArrayList   bindings     = condition.bindings ;
			ArrayList   tests        = condition.tests ;
			IlrElseRule elsePart     = null ;
			int ruleConditionCount = this.rule.GetConditionCount() ;
			// index already points past this condition, so equality means this is the rule's last
			// condition, and only then is the else part attached. In a rule with three conditions,
			// an evaluate condition in third place sees index 3 and gets it; one in second place
			// sees 2 and does not.
			if (this.index == ruleConditionCount) {
				elsePart = this.rule.GetElsePart()	;
			}
			return TranslateCondition(null, null, bindings, tests,elsePart);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat Translate(IlrSimpleClassCondition condition)
		{
			IlrReflectClass ruleClass = condition.clazz;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			ArrayList tests = condition.tests;
			int size = bindings.Count;
			SolbevanJITExpr jitObject = null;
			// Without bindings the parameter is a local of the rule class with a generated name.
			if (size == 0)
			{
				SolbevanJITLocal jitLocal = MakeLocal(0, ruleClass);
				AddRuleParameter(ruleClass, jitLocal);
				jitObject = jitFactory.MakeRef(jitLocal);
			}
			else
			{
				IlrVariableBinding binding = (IlrVariableBinding) bindings[0];
				IlrRtValue value = binding.value_ren;
				// Reference comparison. When the first binding binds exactly the condition's
				// object, that binding becomes the parameter itself instead of a separate local.
				if (value == objectValue)
				{
					SolbevanJITLocal jitLocal = MakeLocal(binding);
					SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
					AddRuleParameter(ruleClass, jitLocal);
					AddVariable(binding, jitLocalRef);
					// The list is cloned before the consumed binding is removed, so the
					// condition's own list stays intact; the remaining bindings are translated as
					// ordinary locals.
					bindings = (ArrayList) bindings.Clone();
					bindings.RemoveAt(0);
					jitObject = jitFactory.MakeRef(jitLocal);
				}
				else
				{
					// The first binding binds some other value, so all bindings are kept for
					// TranslateCondition.
					SolbevanJITLocal jitLocal = MakeLocal(0, ruleClass);
					AddRuleParameter(ruleClass, jitLocal);
					jitObject = jitFactory.MakeRef(jitLocal);
				}
			}
			// The parameter reference becomes this condition's tuple element and the current
			// object for its bindings and tests.
			return TranslateCondition(objectValue, jitObject, bindings, tests, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateFrom(IlrSimpleClassCondition condition)
		{
			// The enumerator value is evaluated once into a local of its own type, and the rest
			// nests under a non-null check on that local. No loop is generated, so this form
			// matches a single object.
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size = bindings.Count;
			ArrayList tests = condition.tests;
			IlrReflectClass objectClass = enumerator.type;
			IlrReflectClass ruleClass = condition.clazz;
			// A downcast is needed when the rule class is not assignable from the enumerator's
			// type, for example when the enumerator is typed as a base class of the rule class.
			// The value is then instance-checked and cast into a local of the rule class.
			bool downCast = !((IlrType) ruleClass).IsAssignableFrom(objectClass);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
			SolbevanJITLocal jitLocal = MakeLocal(0, objectClass);
			SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
			SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
				jitExpression);
			SolbevanJITNullExpr nullExpr = jitFactory.MakeNull();
			SolbevanJITBinaryExpr jitIfTest = jitFactory.MakeNE(jitLocalRef, nullExpr);
			SolbevanJITIfStat jitIf = jitFactory.MakeIf(
				jitIfTest,
				null,
				null);
			// In every branch below, the generated statements end up in jitIf's then part, under
			// the non-null check.
			PushScope();
			try
			{
				jitBlock.AddStatement(jitLocalDef);
				jitBlock.AddStatement(jitIf);
				// Six cases: no bindings, a first binding that is the object itself, or other
				// bindings, each with or without a downcast.
				if (size == 0)
				{
					if (downCast)
					{
						SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
						SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(jitDownLocal);
						SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
							ruleClass);
						SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
							jitInstanceOf,
							null,
							null);
						SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
						PushScope();
						try
						{
							SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
								ruleClass);
							SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
								jitDownLocal,
								jitObjectCast);
							// With a downcast, the cast local rather than the original value
							// becomes the tuple element and the current object.
							SolbevanJITStat jitCondition = TranslateCondition(objectValue,
								jitDownLocalRef,
								bindings,
								tests,
								null);
							jitIf.SetThen(jitIf2);
							jitIf2.SetThen(jitBlock2);
							jitBlock2.AddStatement(jitDownLocalDef);
							jitBlock2.AddStatement(jitCondition);
						}
						finally
						{
							PopScope();
						}
					}
					else
					{
						SolbevanJITStat jitCondition = TranslateCondition(objectValue,
							jitLocalRef,
							bindings,
							tests,
							null);
						jitIf.SetThen(jitCondition);
					}
				}
				else
				{
					IlrVariableBinding binding = (IlrVariableBinding) bindings[0];
					IlrRtValue value = binding.value_ren;
					if (value == objectValue)
					{
						if (downCast)
						{
							// The consumed binding names the cast local and is registered as its
							// variable before the remaining bindings, from a cloned list, are
							// translated.
							SolbevanJITLocal jitDownLocal = MakeLocal(binding);
							SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
								jitDownLocal);
							SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
								ruleClass);
							SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
								jitInstanceOf,
								null,
								null);
							SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
							PushScope();
							try
							{
								SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
									ruleClass);
								SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
									jitDownLocal,
									jitObjectCast);
								AddVariable(binding, jitDownLocalRef);
								bindings = (ArrayList) bindings.Clone();
								bindings.RemoveAt(0);
								SolbevanJITStat jitCondition = TranslateCondition(objectValue,
									jitDownLocalRef,
									bindings,
									tests,
									null);
								jitIf.SetThen(jitIf2);
								jitIf2.SetThen(jitBlock2);
								jitBlock2.AddStatement(jitDownLocalDef);
								jitBlock2.AddStatement(jitCondition);
							}
							finally
							{
								PopScope();
							}
						}
						else
						{
							// No cast is needed, so the enumerator's local itself takes the
							// binding's name and stands for the bound variable.
							string bindingName = binding.name;
							jitLocal.SetName(bindingName);
							AddVariable(binding, jitLocalRef);
							bindings = (ArrayList) bindings.Clone();
							bindings.RemoveAt(0);
							SolbevanJITStat jitCondition = TranslateCondition(objectValue,
								jitLocalRef,
								bindings,
								tests,
								null);
							jitIf.SetThen(jitCondition);
						}
					}
					else
					{
						if (downCast)
						{
							// The first binding is another value, so all bindings stay, and only
							// the cast is added.
							SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
							SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
								jitDownLocal);
							SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
								ruleClass);
							SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
								jitInstanceOf,
								null,
								null);
							SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
							PushScope();
							try
							{
								SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
									ruleClass);
								SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
									jitDownLocal,
									jitObjectCast);
								SolbevanJITStat jitCondition = TranslateCondition(objectValue,
									jitDownLocalRef,
									bindings,
									tests,
									null);
								jitIf.SetThen(jitIf2);
								jitIf2.SetThen(jitBlock2);
								jitBlock2.AddStatement(jitDownLocalDef);
								jitBlock2.AddStatement(jitCondition);
							}
							finally
							{
								PopScope();
							}
						}
						else
						{
							SolbevanJITStat jitCondition = TranslateCondition(objectValue,
								jitLocalRef,
								bindings,
								tests,
								null);
							jitIf.SetThen(jitCondition);
						}
					}
				}
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateIn(IlrSimpleClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size = bindings.Count;
			ArrayList tests = condition.tests;
			IlrReflectClass ruleClass = condition.clazz;
			// Names come from the generator that Translate clears at the start of each rule.
			string name = GetNextName();
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			// The collection is evaluated once into a local, and the foreach runs only when that
			// local is non-null.
			SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
			SolbevanJITLocalStat jitLocalStat = jitFactory.MakeLocal(0,
				name,
				jitExpression);
			SolbevanJITLocal jitLocalVar = jitLocalStat.GetLocal();
			SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocalVar);
			SolbevanJITExpr jitConditionPart1 = jitFactory.MakeNENull(jitLocalRef);
			SolbevanJITForeachStat jitForeach = jitFactory.MakeForeach();
			SolbevanJITStat jitIf = jitFactory.MakeIf(jitConditionPart1, jitForeach);
			SolbevanJITType jitObjectType = jitReflect.GetObjectType();
			string name2 = GetNextName();
			// The loop variable is typed object. Each non-null element that passes the instance-of
			// test is cast into a local of the rule class.
			SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, jitObjectType, name2);
			SolbevanJITLocalExpr jitLocalRef2 = jitFactory.MakeRef(jitLocal);
			SolbevanJITLocal jitLocal2 = MakeLocal(0, ruleClass);
			SolbevanJITLocalExpr jitLocalRef3 = jitFactory.MakeRef(jitLocal2);
			SolbevanJITExpr jitCast = MakeCastExpr(jitLocalRef2, ruleClass);
			SolbevanJITLocalStat jitLocalStat2 = jitFactory.MakeLocal(jitLocal2, jitCast);
			SolbevanJITExpr jitConditionPart2 = MakeInstanceOfTest(jitLocalRef2, ruleClass);
			SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
			SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
				jitConditionPart2,
				jitBlock2,
				null);
			SolbevanJITExpr jitConditionPart0 = jitFactory.MakeNENull(jitLocalRef2);
			SolbevanJITIfStat jitIf1 = jitFactory.MakeIf(
				jitConditionPart0,
				jitIf2,
				null);
			SolbevanJITStat jitCondition = null;
			jitBlock.AddStatement(jitLocalStat);
			jitBlock.AddStatement(jitIf);
			PushScope();
			try
			{
				// The remaining conditions and the actions are built inside the loop body, so they
				// run once for each matching element.
				jitForeach.SetLocal(jitLocal);
				jitForeach.SetCollection(jitLocalRef);
				jitForeach.SetBody(jitIf1);
				PushScope();
				try
				{
					jitBlock2.AddStatement(jitLocalStat2);
					// Here the element is always instance-checked and cast, whatever the
					// collection's element type.
					if (size == 0)
					{
						jitCondition = TranslateCondition(objectValue,
							jitLocalRef3,
							bindings,
							tests,
							null);
					}
					else
					{
						IlrVariableBinding binding = (IlrVariableBinding) bindings[0];
						IlrRtValue value = binding.value_ren;
						if (value == objectValue)
						{
							// When the first binding is the condition's object, the cast local
							// takes the binding's name, and the binding is removed from a cloned
							// list.
							string name3 = binding.name;
							jitLocal2.SetName(name3);
							AddVariable(binding, jitLocalRef3);
							bindings = (ArrayList) bindings.Clone();
							bindings.RemoveAt(0);
							jitCondition = TranslateCondition(objectValue,
								jitLocalRef3,
								bindings,
								tests,
								null);
						}
						else
						{
							jitCondition = TranslateCondition(objectValue,
								jitLocalRef3,
								bindings,
								tests,
								null);
						}
					}
					// TranslateCondition records the cast local as the tuple element and puts the
					// nested statements after the cast.
					jitBlock2.AddStatement(jitCondition);
				}
				finally
				{
					PopScope();
				}
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateFrom(IlrNotClassCondition condition)
		{
			// Builds a flag that the rest of the rule depends on. The single enumerated value sets
			// it to true when it is null, and to the negated tests when it matches. The rest is
			// translated once, so it runs at most once per enclosing match.
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass objectClass = enumerator.type;
			IlrReflectClass ruleClass = condition.clazz;
			bool downCast = !((IlrType) ruleClass).IsAssignableFrom(objectClass);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			// A null placeholder keeps the tuple aligned, since a not condition binds no object.
			AddTupleObject(null);
			PushScope();
			try
			{
				SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
				SolbevanJITLocal jitLocal = MakeLocal(0, objectClass);
				SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
				SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
					jitExpression);
				string not_foundVar = GetNextName();
				SolbevanJITLocalStat jitNotFoundDef = jitFactory.MakeBooleanLocal(
					0,
					not_foundVar);
				SolbevanJITLocalExpr jitNotFoundRef = jitFactory.MakeRef(
					jitNotFoundDef.GetLocal());
				SolbevanJITNullExpr jitNull = jitFactory.MakeNull();
				// A null value sets the flag to true; non-null values are handled in the else
				// branch built below.
				SolbevanJITBinaryExpr jitNullTest = jitFactory.MakeEQ(jitLocalRef, jitNull);
				SolbevanJITBinaryExpr jitNotFoundAssign = jitFactory.MakeASSIGN(
					jitNotFoundRef,
					true);
				SolbevanJITExprStat jitNotFoundExprStat = jitFactory.MakeStat(
					jitNotFoundAssign);
				SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(
					jitNullTest,
					jitNotFoundExprStat,
					null);
				SolbevanJITIfStat jitNotFoundIf = jitFactory.MakeIf(
					jitNotFoundRef,
					null,
					null);
				jitBlock.AddStatement(jitLocalDef);
				jitBlock.AddStatement(jitNotFoundDef);
				jitBlock.AddStatement(jitIf0);
				jitBlock.AddStatement(jitNotFoundIf);
				// With a downcast, a value of another type sets the flag to true through jitIf1's
				// else. A matching value with no bindings or tests has an empty then branch and
				// leaves the flag as declared.
				if (downCast)
				{
					SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
						ruleClass);
					SolbevanJITIfStat jitIf1 = jitFactory.MakeIf(
						jitInstanceOf,
						null,
						jitNotFoundExprStat);
					if (size_bindings != 0 || size_tests != 0)
					{
						SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
						PushScope();
						try
						{
							// Bindings and tests then work on the cast local rather than on the
							// enumerator's local.
							SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
							SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
								jitDownLocal);
							SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
								ruleClass);
							SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
								jitDownLocal,
								jitObjectCast);
							jitBlock2.AddStatement(jitDownLocalDef);
							TranslateConditionBindings(objectValue,
								jitDownLocalRef,
								bindings,
								jitBlock2);
							if (size_tests != 0)
							{
								SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
									jitDownLocalRef,
									tests);
								// flag = !(tests), so the value counts as absent whenever its
								// tests fail.
								SolbevanJITUnaryExpr jitNotTest = jitFactory.MakeNOT(jitTest);
								SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(
									jitNotFoundRef,
									jitNotTest);
								SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(
									jitAssign);
								jitBlock2.AddStatement(jitExprStat);
							}
						}
						finally
						{
							PopScope();
						}
						jitIf1.SetThen(jitBlock2);
					}
					jitIf0.SetElse(jitIf1);
				}
				else if (size_bindings != 0 || size_tests != 0)
				{
					// Without a downcast, the bindings and the negated tests run directly on the
					// enumerator's local for any non-null value.
					SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
					PushScope();
					try
					{
						TranslateConditionBindings(objectValue,
							jitLocalRef,
							bindings,
							jitBlock2);
						if (size_tests != 0)
						{
							SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
								jitLocalRef,
								tests);
							SolbevanJITUnaryExpr jitNotTest = jitFactory.MakeNOT(jitTest);
							SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(
								jitNotFoundRef,
								jitNotTest);
							SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(
								jitAssign);
							jitBlock2.AddStatement(jitExprStat);
						}
					}
					finally
					{
						PopScope();
					}
					jitIf0.SetElse(jitBlock2);
				}
				// The rest of the rule is translated once, after this condition's scopes, and is
				// placed under if (flag).
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitNotFoundIf.SetThen(jitCondition);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateIn(IlrNotClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass ruleClass = condition.clazz;
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			AddTupleObject(null);
			PushScope();
			try
			{
				string name = GetNextName();
				// For the in form, the flag starts true. The loop sets it to false and breaks at
				// the first non-null element of the rule class whose bindings and tests succeed.
				SolbevanJITLocalStat jitNotFoundDef = jitFactory.MakeBooleanLocal(
					0,
					name,
					true);
				SolbevanJITLocalExpr jitNotFoundRef = jitFactory.MakeRef(
					jitNotFoundDef.GetLocal());
				SolbevanJITType jitObjectType = jitReflect.GetObjectType();
				string name2 = GetNextName();
				SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, jitObjectType, name2);
				SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
				string name3 = GetNextName();
				SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
				SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(0,
					name3,
					jitExpression);
				SolbevanJITLocal jitLocalVar = jitLocalDef.GetLocal();
				SolbevanJITLocalExpr jitLocalRef2 = jitFactory.MakeRef(jitLocalVar);
				SolbevanJITExpr jitConditionPart0 = jitFactory.MakeNENull(jitLocalRef2);
				SolbevanJITForeachStat jitForeach = jitFactory.MakeForeach();
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitConditionPart0, jitForeach);
				// The flag check is created here but is appended only after the loop statement, so
				// it runs after the scan has finished.
				SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(jitNotFoundRef, null, null);
				jitBlock.AddStatement(jitNotFoundDef);
				jitBlock.AddStatement(jitLocalDef);
				jitBlock.AddStatement(jitIf);
				jitForeach.SetLocal(jitLocal);
				jitForeach.SetCollection(jitLocalRef2);
				PushScope();
				try
				{
					SolbevanJITBinaryExpr jitConditionParti = jitFactory.MakeNENull(jitLocalRef);
					SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
						jitConditionParti,
						null,
						null);
					SolbevanJITExpr jitConditionPartii = MakeInstanceOfTest(jitLocalRef,
						ruleClass);
					SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
					SolbevanJITIfStat jitIf3 = jitFactory.MakeIf(jitConditionPartii,
						jitBlock2,
						null);
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitNotFoundRef,
						false);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					// The break targets the foreach, so the scan stops at the first matching
					// element.
					SolbevanJITBreakStat jitBreak = jitFactory.MakeBreak(jitForeach);
					jitIf2.SetThen(jitIf3);
					if (size_bindings == 0 && size_tests == 0)
					{
						// The same assignment and break statement objects are used, but only one
						// of the three branches is ever built.
						jitBlock2.AddStatement(jitExprStat);
						jitBlock2.AddStatement(jitBreak);
					}
					else
					{
						// Bindings and tests need a typed object, so the element is cast into a
						// local of the rule class first.
						SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
						SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
							jitDownLocal);
						SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
							ruleClass);
						SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
							jitDownLocal,
							jitObjectCast);
						jitBlock2.AddStatement(jitDownLocalDef);
						TranslateConditionBindings(objectValue,
							jitDownLocalRef,
							bindings,
							jitBlock2);
						if (size_tests == 0)
						{
							jitBlock2.AddStatement(jitExprStat);
							jitBlock2.AddStatement(jitBreak);
						}
						else
						{
							SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
								jitDownLocalRef,
								tests);
							SolbevanJITIfStat jitIf4 = jitFactory.MakeIf();
							SolbevanJITBlockStat jitBlock3 = jitFactory.MakeBlock();
							jitIf4.SetTest(jitTest);
							jitIf4.SetThen(jitBlock3);
							jitBlock3.AddStatement(jitExprStat);
							jitBlock3.AddStatement(jitBreak);
							jitBlock2.AddStatement(jitIf4);
						}
					}
					jitForeach.SetBody(jitIf2);
				}
				finally
				{
					PopScope();
				}
				jitBlock.AddStatement(jitIf0);
				// The rest of the rule runs at most once, only when no element matched.
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitIf0.SetThen(jitCondition);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateFrom(IlrExistsClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass objectClass = enumerator.type;
			IlrReflectClass ruleClass = condition.clazz;
			bool downCast = !((IlrType) ruleClass).IsAssignableFrom(objectClass);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			// As with not conditions, exists binds no object, so a null placeholder is recorded in
			// the tuple.
			AddTupleObject(null);
			PushScope();
			try
			{
				SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
				SolbevanJITLocal jitLocal = MakeLocal(0, objectClass);
				SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
				SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
					jitExpression);
				string foundVar = GetNextName();
				// The found flag starts false; a null value leaves it false because jitIf0 has no
				// then branch.
				SolbevanJITLocalStat jitFoundDef = jitFactory.MakeBooleanLocal(
					0,
					foundVar,
					false);
				SolbevanJITLocalExpr jitFoundRef = jitFactory.MakeRef(jitFoundDef.GetLocal());
				SolbevanJITNullExpr jitNull = jitFactory.MakeNull();
				SolbevanJITBinaryExpr jitNullTest = jitFactory.MakeEQ(jitLocalRef, jitNull);
				SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(
					jitNullTest,
					null,
					null);
				SolbevanJITIfStat jitFoundIf = jitFactory.MakeIf(
					jitFoundRef,
					null,
					null);
				SolbevanJITBinaryExpr jitFoundAssign = jitFactory.MakeASSIGN(
					jitFoundRef,
					true);
				SolbevanJITExprStat jitFoundExprStat = jitFactory.MakeStat(
					jitFoundAssign);
				jitBlock.AddStatement(jitLocalDef);
				jitBlock.AddStatement(jitFoundDef);
				jitBlock.AddStatement(jitIf0);
				jitBlock.AddStatement(jitFoundIf);
				if (downCast)
				{
					SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
						ruleClass);
					SolbevanJITIfStat jitIf1 = jitFactory.MakeIf(
						jitInstanceOf,
						null,
						null);
					// With a downcast, a value of the rule class sets found directly when there
					// are no bindings or tests. A value of another type leaves found false.
					if (size_bindings == 0 && size_tests == 0)
					{
						jitIf1.SetThen(jitFoundExprStat);
					}
					else
					{
						SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
						PushScope();
						try
						{
							SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
							SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
								jitDownLocal);
							SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
								ruleClass);
							SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
								jitDownLocal,
								jitObjectCast);
							jitBlock2.AddStatement(jitDownLocalDef);
							TranslateConditionBindings(objectValue,
								jitDownLocalRef,
								bindings,
								jitBlock2);
							if (size_tests == 0)
							{
								jitBlock2.AddStatement(jitFoundExprStat);
							}
							else
							{
								SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
									jitDownLocalRef,
									tests);
								// found = tests, so the value only counts as existing when every
								// test holds.
								SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(
									jitFoundRef,
									jitTest);
								SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(
									jitAssign);
								jitBlock2.AddStatement(jitExprStat);
							}
						}
						finally
						{
							PopScope();
						}
						jitIf1.SetThen(jitBlock2);
					}
					jitIf0.SetElse(jitIf1);
				}
				else if (size_bindings == 0 && size_tests == 0)
				{
					// Without a downcast and with neither bindings nor tests, any non-null value
					// sets found.
					jitIf0.SetElse(jitFoundExprStat);
				}
				else
				{
					SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
					PushScope();
					try
					{
						TranslateConditionBindings(objectValue,
							jitLocalRef,
							bindings,
							jitBlock2);
						if (size_tests == 0)
						{
							jitBlock2.AddStatement(jitFoundExprStat);
						}
						else
						{
							SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
								jitLocalRef,
								tests);
							SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef,
								jitTest);
							SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
							jitBlock2.AddStatement(jitExprStat);
						}
					}
					finally
					{
						PopScope();
					}
					jitIf0.SetElse(jitBlock2);
				}
				// The rest is translated once and runs under if (found).
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitFoundIf.SetThen(jitCondition);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateIn(IlrExistsClassCondition condition)
		{
			IlrRtValue enumerator = condition.enumerator;
			IlrRtValue objectValue = condition.currentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass ruleClass = condition.clazz;
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			AddTupleObject(null);
			PushScope();
			try
			{
				string name = GetNextName();
				// For the in form, found starts false, and the loop sets it to true and breaks at
				// the first non-null element of the rule class whose bindings and tests succeed.
				SolbevanJITLocalStat jitFoundDef = jitFactory.MakeBooleanLocal(0,
					name,
					false);
				SolbevanJITLocalExpr jitFoundRef = jitFactory.MakeRef(jitFoundDef.GetLocal());
				SolbevanJITType jitObjectType = jitReflect.GetObjectType();
				string name2 = GetNextName();
				SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, jitObjectType, name2);
				SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
				string name3 = GetNextName();
				SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
				SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(0,
					name3,
					jitExpression);
				SolbevanJITLocal jitLocalVar = jitLocalDef.GetLocal();
				SolbevanJITLocalExpr jitLocalRef2 = jitFactory.MakeRef(jitLocalVar);
				SolbevanJITExpr jitConditionPart0 = jitFactory.MakeNENull(jitLocalRef2);
				SolbevanJITForeachStat jitForeach = jitFactory.MakeForeach();
				SolbevanJITStat jitIf = jitFactory.MakeIf(jitConditionPart0, jitForeach);
				SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(jitFoundRef, null, null);
				jitBlock.AddStatement(jitFoundDef);
				jitBlock.AddStatement(jitLocalDef);
				jitBlock.AddStatement(jitIf);
				jitForeach.SetLocal(jitLocal);
				jitForeach.SetCollection(jitLocalRef2);
				PushScope();
				try
				{
					SolbevanJITBinaryExpr jitConditionParti = jitFactory.MakeNENull(jitLocalRef);
					SolbevanJITIfStat jitIf2 = jitFactory.MakeIf(
						jitConditionParti,
						null,
						null);
					SolbevanJITExpr jitConditionPartii = MakeInstanceOfTest(jitLocalRef,
						ruleClass);
					SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();
					SolbevanJITIfStat jitIf3 = jitFactory.MakeIf(jitConditionPartii,
						jitBlock2,
						null);
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef,
						true);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					SolbevanJITBreakStat jitBreak = jitFactory.MakeBreak(jitForeach);
					jitIf2.SetThen(jitIf3);
					if (size_bindings == 0 && size_tests == 0)
					{
						jitBlock2.AddStatement(jitExprStat);
						jitBlock2.AddStatement(jitBreak);
					}
					else
					{
						SolbevanJITLocal jitDownLocal = MakeLocal(0, ruleClass);
						SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
							jitDownLocal);
						SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
							ruleClass);
						SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
							jitDownLocal,
							jitObjectCast);
						jitBlock2.AddStatement(jitDownLocalDef);
						TranslateConditionBindings(objectValue,
							jitDownLocalRef,
							bindings,
							jitBlock2);
						if (size_tests == 0)
						{
							jitBlock2.AddStatement(jitExprStat);
							jitBlock2.AddStatement(jitBreak);
						}
						else
						{
							SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
								jitDownLocalRef,
								tests);
							SolbevanJITIfStat jitIf4 = jitFactory.MakeIf();
							SolbevanJITBlockStat jitBlock3 = jitFactory.MakeBlock();
							jitIf4.SetTest(jitTest);
							jitIf4.SetThen(jitBlock3);
							jitBlock3.AddStatement(jitExprStat);
							jitBlock3.AddStatement(jitBreak);
							jitBlock2.AddStatement(jitIf4);
						}
					}
					jitForeach.SetBody(jitIf2);
				}
				finally
				{
					PopScope();
				}
				// The found check follows the loop statement, so the rest runs at most once, after
				// the scan.
				jitBlock.AddStatement(jitIf0);
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitIf0.SetThen(jitCondition);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateFrom(IlrCollectClassCondition condition)
		{
			// The collector expression is evaluated once; matching enumerated values are added to
			// it. The collect bindings and tests are then checked on the filled collector, and the
			// rest of the rule runs under if (found).
			IlrRtValue collector = condition.collector;
			IlrReflectClass collectorClass = collector.type;
			IlrRtValue objectValue = condition.currentObject;
			IlrRtValue collectorObjectValue = condition.collectorCurrentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass collectClass = condition.clazz;
			ArrayList cbindings = condition.initialCollectBindings;
			int size_cbindings = cbindings.Count;
			ArrayList ctests = condition.initialCollectTests;
			int size_ctests = ctests.Count;
			IlrRtValue enumerator = condition.enumerator;
			IlrReflectClass objectClass = enumerator.type;
			bool downCast = !((IlrType) collectClass).IsAssignableFrom(objectClass);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			PushScope();
			try
			{
				// The collector value is stored in a local of its declared type, and that local is
				// also the tuple element recorded for this condition.
				SolbevanJITExpr jitCollector = MakeExpr(collector);
				SolbevanJITLocal jitCollectLocal = MakeLocal(0, collectorClass);
				SolbevanJITLocalExpr jitCollectLocalRef = jitFactory.MakeRef(
					jitCollectLocal);
				SolbevanJITLocalStat jitCollectLocalDef = jitFactory.MakeLocal(jitCollectLocal,
					jitCollector);
				string foundVar = GetNextName();
				SolbevanJITLocalStat jitFoundDef = jitFactory.MakeBooleanLocal(
					0,
					foundVar,
					false);
				SolbevanJITLocalExpr jitFoundRef = jitFactory.MakeRef(jitFoundDef.GetLocal());
				SolbevanJITIfStat jitFoundIf = jitFactory.MakeIf(
					jitFoundRef,
					null,
					null);
				SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();

				// Add a dummy object to record the current else rule
				// at the time of the collect condition.
				AddTupleObject(jitCollectLocalRef);

				// Handle the common case where the first collect condition
				// is exactly the collect element aka variable.
				if (size_cbindings != 0)
				{
					// Reference comparison. When it holds, the collector local takes the binding's
					// name, and the binding is removed from a cloned list so the condition's own
					// list stays intact.
					IlrVariableBinding cbinding = (IlrVariableBinding) cbindings[0];
					IlrRtValue cvalue = cbinding.value_ren;
					if (cvalue == collectorObjectValue)
					{
						string bindingName = cbinding.name;
						jitCollectLocal.SetName(bindingName);
						AddVariable(cbinding, jitCollectLocalRef);
						cbindings = (ArrayList) cbindings.Clone();
						cbindings.RemoveAt(0);
					}
				}
				// Order of the generated statements: collector local, found flag, element block,
				// collect bindings, found assignment, then if (found).
				jitBlock.AddStatement(jitCollectLocalDef);
				jitBlock.AddStatement(jitFoundDef);
				jitBlock.AddStatement(jitBlock2);
				PushScope();
				try
				{
					// The enumerator is a single value here. A null value adds nothing, and a
					// non-null one is handled in jitIf0's else.
					SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
					SolbevanJITLocal jitLocal = MakeLocal(0, objectClass);
					SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
					SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
						jitExpression);
					SolbevanJITNullExpr jitNull = jitFactory.MakeNull();
					SolbevanJITBinaryExpr jitNullTest = jitFactory.MakeEQ(
						jitLocalRef,
						jitNull);
					SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(
						jitNullTest,
						null,
						null);
					SolbevanJITType[] jitParameters =
						new SolbevanJITType[]{
							jitReflect.GetObjectType()
						};
					// AddElement is looked up on the collector's type with a single object
					// parameter, so that type must provide it in that form.
					SolbevanJITMethod jitAddElement = jitReflect.GetMethod(
							MakeType(collectorClass),
						"AddElement", jitParameters);
					jitBlock2.AddStatement(jitLocalDef);
					jitBlock2.AddStatement(jitIf0);
					// With a downcast, only a value that passes the instance-of test is
					// considered, and it is cast to the collect class when bindings or tests must
					// see a typed local.
					if (downCast)
					{
						SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocalRef,
							collectClass);
						SolbevanJITIfStat jitIf1 = jitFactory.MakeIf(
							jitInstanceOf,
							null,
							null);
						if (size_bindings == 0 && size_tests == 0)
						{
							// With neither bindings nor tests, a value of the right type is added
							// uncast.
							SolbevanJITInvokeExpr jitAdd = jitFactory.MakeInvoke(
								jitCollectLocalRef,
								jitAddElement,
								jitLocalRef);
							SolbevanJITStat jitStat0 = jitFactory.MakeStat(jitAdd);
							jitIf1.SetThen(jitStat0);
						}
						else
						{
							SolbevanJITBlockStat jitBlock3 = jitFactory.MakeBlock();
							PushScope();
							try
							{
								SolbevanJITLocal jitCastLocal = MakeLocal(0, collectClass);
								SolbevanJITLocalExpr jitCastLocalRef = jitFactory.MakeRef(
									jitCastLocal);
								SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocalRef,
									collectClass);
								SolbevanJITLocalStat jitCastLocalDef = jitFactory.MakeLocal(
									jitCastLocal,
									jitObjectCast);
								SolbevanJITInvokeExpr jitAdd = jitFactory.MakeInvoke(
									jitCollectLocalRef,
									jitAddElement,
									jitCastLocalRef);
								SolbevanJITStat jitStat0 = jitFactory.MakeStat(jitAdd);
								jitBlock3.AddStatement(jitCastLocalDef);
								TranslateConditionBindings(objectValue,
									jitCastLocalRef,
									bindings,
									jitBlock3);
								if (size_tests == 0)
								{
									jitBlock3.AddStatement(jitStat0);
								}
								else
								{
									SolbevanJITExpr jitTest =
											TranslateConditionTests(objectValue,
											jitCastLocalRef,
											tests);
									// The value is added only when all element tests hold.
									SolbevanJITIfStat jitIfi = jitFactory.MakeIf(jitTest,
										jitStat0,
										null);
									jitBlock3.AddStatement(jitIfi);
								}
							}
							finally
							{
								PopScope();
							}
							jitIf1.SetThen(jitBlock3);
						}
						jitIf0.SetElse(jitIf1);
					}
					else
					{
						SolbevanJITInvokeExpr jitAdd = jitFactory.MakeInvoke(
							jitCollectLocalRef,
							jitAddElement,
							jitLocalRef);
						SolbevanJITStat jitStat0 = jitFactory.MakeStat(jitAdd);
						if (size_bindings == 0 && size_tests == 0)
						{
							// Without a downcast and with no bindings or tests, every non-null
							// value is added.
							jitIf0.SetElse(jitStat0);
						}
						else
						{
							SolbevanJITBlockStat jitBlock3 = jitFactory.MakeBlock();
							PushScope();
							try
							{
								TranslateConditionBindings(objectValue,
									jitLocalRef,
									bindings,
									jitBlock3);
								if (size_tests == 0)
								{
									jitBlock3.AddStatement(jitStat0);
								}
								else
								{
									SolbevanJITExpr jitTest =
											TranslateConditionTests(objectValue,
											jitLocalRef,
											tests);
									SolbevanJITIfStat jitIfi = jitFactory.MakeIf(jitTest,
										jitStat0,
										null);
									jitBlock3.AddStatement(jitIfi);
								}
							}
							finally
							{
								PopScope();
							}
							jitIf0.SetElse(jitBlock3);
						}
					}
				}
				finally
				{
					PopScope();
				}
				// The collect bindings run after the element block, with the collector's current
				// object bound to the collector local.
				TranslateConditionBindings(collectorObjectValue,
					jitCollectLocalRef,
					cbindings,
					jitBlock);
				// Without collect tests, found is set unconditionally, so the rest runs even when
				// nothing was added.
				if (size_ctests == 0)
				{
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef, true);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					jitBlock.AddStatement(jitExprStat);
				}
				else
				{
					SolbevanJITExpr jitTest = TranslateConditionTests(collectorObjectValue,
						jitCollectLocalRef,
						ctests);
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef,
						jitTest);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					jitBlock.AddStatement(jitExprStat);
				}
				// The rest is translated once and appended last, after the found assignment.
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitFoundIf.SetThen(jitCondition);
				jitBlock.AddStatement(jitFoundIf);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat TranslateIn(IlrCollectClassCondition condition)
		{
			IlrRtValue collector = condition.collector;
			IlrReflectClass collectorClass = collector.type;
			IlrRtValue objectValue = condition.currentObject;
			IlrRtValue collectorObjectValue = condition.collectorCurrentObject;
			ArrayList bindings = condition.bindings;
			int size_bindings = bindings.Count;
			ArrayList tests = condition.tests;
			int size_tests = tests.Count;
			IlrReflectClass collectClass = condition.clazz;
			ArrayList cbindings = condition.initialCollectBindings;
			int size_cbindings = cbindings.Count;
			ArrayList ctests = condition.initialCollectTests;
			int size_ctests = ctests.Count;
			IlrRtValue enumerator = condition.enumerator;
			IlrReflectClass objectClass = enumerator.type;
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
			PushScope();
			try
			{
				// Set up like the from form, but the enumerator here is a collection that the
				// generated code loops over.
				SolbevanJITExpr jitCollector = MakeExpr(collector);
				SolbevanJITLocal jitCollectLocal = MakeLocal(0, collectorClass);
				SolbevanJITLocalExpr jitCollectLocalRef = jitFactory.MakeRef(
					jitCollectLocal);
				SolbevanJITLocalStat jitCollectLocalDef = jitFactory.MakeLocal(jitCollectLocal,
					jitCollector);
				string foundVar = GetNextName();
				SolbevanJITLocalStat jitFoundDef = jitFactory.MakeBooleanLocal(
					0,
					foundVar,
					false);
				SolbevanJITLocalExpr jitFoundRef = jitFactory.MakeRef(jitFoundDef.GetLocal());
				SolbevanJITIfStat jitFoundIf = jitFactory.MakeIf(
					jitFoundRef,
					null,
					null);
				SolbevanJITBlockStat jitBlock2 = jitFactory.MakeBlock();

				// Add a dummy object to record the current else rule
				// at the time of the collect condition.
				AddTupleObject(jitCollectLocalRef);

				// Handle the common case where the first collect condition
				// is exactly the collect element aka variable.
				if (size_cbindings != 0)
				{
					IlrVariableBinding cbinding = (IlrVariableBinding) cbindings[0];
					IlrRtValue cvalue = cbinding.value_ren;
					if (cvalue == collectorObjectValue)
					{
						string bindingName = cbinding.name;
						jitCollectLocal.SetName(bindingName);
						AddVariable(cbinding, jitCollectLocalRef);
						cbindings = (ArrayList) cbindings.Clone();
						cbindings.RemoveAt(0);
					}
				}
				jitBlock.AddStatement(jitCollectLocalDef);
				jitBlock.AddStatement(jitFoundDef);
				jitBlock.AddStatement(jitBlock2);
				PushScope();
				try
				{
					SolbevanJITExpr jitExpression = MakeCachedExpr(enumerator, true, true);
					SolbevanJITLocal jitLocal = MakeLocal(0, objectClass);
					SolbevanJITLocalExpr jitLocalRef = jitFactory.MakeRef(jitLocal);
					SolbevanJITLocalStat jitLocalDef = jitFactory.MakeLocal(jitLocal,
						jitExpression);
					// Each element is held in an object-typed loop local. It is always
					// instance-checked against the collect class, without the assignability test
					// of the from form.
					SolbevanJITType jitObjectType = jitReflect.GetObjectType();
					string name = GetNextName();
					SolbevanJITLocal jitLocal2 = jitFactory.MakeLocal(0, jitObjectType, name);
					SolbevanJITLocalExpr jitLocal2Ref = jitFactory.MakeRef(jitLocal2);
					SolbevanJITExpr jitInstanceOf = MakeInstanceOfTest(jitLocal2Ref,
						collectClass);
					SolbevanJITIfStat jitIf = jitFactory.MakeIf(
						jitInstanceOf,
						null,
						null);
					SolbevanJITBinaryExpr jitNotNull = jitFactory.MakeNENull(jitLocal2Ref);
					SolbevanJITIfStat jitIf0 = jitFactory.MakeIf(
						jitNotNull,
						jitIf,
						null);
					SolbevanJITForeachStat jitForeach = jitFactory.MakeForeach(
						jitLocal2,
						jitLocalRef,
						jitIf0);
					// When the collection is null, nothing is added; otherwise the foreach runs.
					SolbevanJITBinaryExpr jitNoNull = jitFactory.MakeEQNull(jitLocalRef);
					SolbevanJITIfStat jitIf1 = jitFactory.MakeIf(jitNoNull, null, jitForeach);
					SolbevanJITType[] jitParameters =
						new SolbevanJITType[]{
							jitObjectType
						};
					SolbevanJITMethod jitAddElement = jitReflect.GetMethod(
							MakeType(collectorClass),
						"AddElement", jitParameters);
					jitBlock2.AddStatement(jitLocalDef);
					jitBlock2.AddStatement(jitIf1);
					// With neither bindings nor tests, the element is added uncast. Otherwise it
					// is cast into a local of the collect class, which the bindings, the tests and
					// the add call all use.
					if (size_bindings == 0 && size_tests == 0)
					{
						SolbevanJITInvokeExpr jitAdd = jitFactory.MakeInvoke(
							jitCollectLocalRef,
							jitAddElement,
							jitLocal2Ref);
						SolbevanJITStat jitStat0 = jitFactory.MakeStat(jitAdd);
						jitIf.SetThen(jitStat0);
					}
					else
					{
						SolbevanJITBlockStat jitBlock3 = jitFactory.MakeBlock();
						PushScope();
						try
						{
							SolbevanJITLocal jitDownLocal = MakeLocal(0, collectClass);
							SolbevanJITLocalExpr jitDownLocalRef = jitFactory.MakeRef(
								jitDownLocal);
							SolbevanJITExpr jitObjectCast = MakeCastExpr(jitLocal2Ref,
								collectClass);
							SolbevanJITLocalStat jitDownLocalDef = jitFactory.MakeLocal(
								jitDownLocal,
								jitObjectCast);
							SolbevanJITInvokeExpr jitAdd = jitFactory.MakeInvoke(
								jitCollectLocalRef,
								jitAddElement,
								jitDownLocalRef);
							SolbevanJITStat jitStat0 = jitFactory.MakeStat(jitAdd);
							jitBlock3.AddStatement(jitDownLocalDef);
							TranslateConditionBindings(objectValue,
								jitDownLocalRef,
								bindings,
								jitBlock3);
							if (size_tests == 0)
							{
								jitBlock3.AddStatement(jitStat0);
							}
							else
							{
								SolbevanJITExpr jitTest = TranslateConditionTests(objectValue,
									jitDownLocalRef,
									tests);
								SolbevanJITIfStat jitIfi = jitFactory.MakeIf(jitTest,
									jitStat0,
									null);
								jitBlock3.AddStatement(jitIfi);
							}
						}
						finally
						{
							PopScope();
						}
						jitIf.SetThen(jitBlock3);
					}
				}
				finally
				{
					PopScope();
				}
				// Collect bindings and tests are applied to the collector after the loop, exactly
				// as in the from form.
				TranslateConditionBindings(collectorObjectValue,
					jitCollectLocalRef,
					cbindings,
					jitBlock);
				if (size_ctests == 0)
				{
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef,
						true);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					jitBlock.AddStatement(jitExprStat);
				}
				else
				{
					SolbevanJITExpr jitTest = TranslateConditionTests(collectorObjectValue,
						jitCollectLocalRef,
						ctests);
					SolbevanJITBinaryExpr jitAssign = jitFactory.MakeASSIGN(jitFoundRef,
						jitTest);
					SolbevanJITExprStat jitExprStat = jitFactory.MakeStat(jitAssign);
					jitBlock.AddStatement(jitExprStat);
				}
				// The rest runs at most once per enclosing match, under if (found).
				SolbevanJITStat jitCondition = TranslateRuleRest();
				jitFoundIf.SetThen(jitCondition);
				jitBlock.AddStatement(jitFoundIf);
			}
			finally
			{
				PopScope();
			}
			return jitBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreCondition(IlrRtEvaluateCondition condition)
		{
			// Reached from the condition's own ExploreCondition when TranslateRuleRest dispatches
			// an evaluate condition.
			return Translate(condition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public
		object ExploreCondition(IlrSimpleClassCondition condition)
		{
			// Event conditions are rejected in sequential mode, whatever their clause.
			bool isAnEvent = condition.eventCondition;
			if (isAnEvent)
			{
				string message = MakeError(
						"messages.SequentialMode.1");
				throw new IlrJitterException(message);
			}
			string clause = condition.clause;
			// With no clause, the object becomes a method parameter. "from" and "in" select the
			// enumerator forms, and any other clause throws an exception without a message.
			if (clause == null)
			{
				return Translate(condition);
			}
			if (clause.Equals("from"))
			{
				return TranslateFrom(condition);
			}
			else if (clause.Equals("in"))
			{
				return TranslateIn(condition);
			}
			throw new IlrJitterException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public
		object ExploreCondition(IlrNotClassCondition condition)
		{
			bool isAnEvent = condition.eventCondition;
			if (isAnEvent)
			{
				string message = MakeError(
						"messages.SequentialMode.1");
				throw new IlrJitterException(message);
			}
			string clause = condition.clause;
			// Not conditions have no parameter form, so a missing clause is an error.
			if (clause == null)
			{
				string message = MakeError(
						"messages.SequentialMode.2");
				throw new IlrJitterException(message);
			}
			if (clause.Equals("from"))
			{
				return TranslateFrom(condition);
			}
			else if (clause.Equals("in"))
			{
				return TranslateIn(condition);
			}
			throw new IlrJitterException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public
		object ExploreCondition(IlrExistsClassCondition condition)
		{
			bool isAnEvent = condition.eventCondition;
			if (isAnEvent)
			{
				string message = MakeError(
						"messages.SequentialMode.1");
				throw new IlrJitterException(message);
			}
			string clause = condition.clause;
			// Exists conditions also need a from or in clause.
			if (clause == null)
			{
				string message = MakeError(
						"messages.SequentialMode.3");
				throw new IlrJitterException(message);
			}
			if (clause.Equals("from"))
			{
				return TranslateFrom(condition);
			}
			else if (clause.Equals("in"))
			{
				return TranslateIn(condition);
			}
			throw new IlrJitterException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public
		object ExploreCondition(IlrCollectClassCondition condition)
		{
			bool isAnEvent = condition.eventCondition;
			if (isAnEvent)
			{
				string message = MakeError(
						"messages.SequentialMode.1");
				throw new IlrJitterException(message);
			}
			string clause = condition.clause;
			// Collect conditions also need a from or in clause.
			if (clause == null)
			{
				string message = MakeError(
						"messages.SequentialMode.4");
				throw new IlrJitterException(message);
			}
			if (clause.Equals("from"))
			{
				return TranslateFrom(condition);
			}
			else if (clause.Equals("in"))
			{
				return TranslateIn(condition);
			}
			throw new IlrJitterException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public
		object ExploreCondition(IlrRtTimeCondition condition)
		{
			// Time conditions are always rejected with an error in this translator.
			string message = MakeError(
					"messages.SequentialMode.5");
			throw new IlrJitterException(message);
		}
	}
}
