/*
 * Turns parsed statement and assignment-target objects into runtime statement objects, one
 * ExploreStatement or ExploreAssignable overload per source kind. Each overload builds its parts
 * through MakeValue, MakeTest, MakeBlock or MakeAssignable. On failure it reports a localized
 * message through AddError and returns null, which callers treat as a failed translation. Shared
 * parser state ties the overloads together. actionLoopLevel counts the enclosing loop bodies so
 * that break and continue can be validated. EnterBlock/ExitBlock and the variable stack scope
 * local bindings, and AddRuntimeValue/RemoveRuntimeValue expose an action's target object only
 * while its body is being built.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	using System;
	using System.ComponentModel;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Engine.Base;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.J2CsMapping.Collections;
	using ILOG.Rules;
	
	public partial class IlrFactoryParser : IlrFactoryExplorer
	{
		/// <summary>
		/// Reports an assignment to a final field and returns true, so the caller stops and returns
		/// null instead of building the assignment.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckFinal(IlrFieldValue value_ren)
		{
			if (value_ren.IsFinal())
			{
				System.String name = value_ren.GetName();
				System.String s = IlrMessages.Format("messages.Assign.3", new System.Object[]{name});
				AddError(s);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Picks the check by runtime type. For an array element it checks the array expression
		/// itself, so a nested element such as a[i][j] is followed down to its base value. Any
		/// other value kind has no final restriction and yields false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckFinal(IlrValue value_ren)
		{
			if (value_ren is IlrStaticFieldValue)
			{
				return CheckFinal((IlrStaticFieldValue) value_ren);
			}
			if (value_ren is IlrFieldValue)
			{
				return CheckFinal((IlrFieldValue) value_ren);
			}
			if (!(value_ren is IlrArrayElement))
			{
				return false;
			}
			return CheckFinal(((IlrArrayElement) value_ren).GetArray());
		}
		
		/// <summary>
		/// A plain variable goes straight to MakeValue with no final check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrVariable assignable)
		{
			return MakeValue(assignable);
		}
		
		/// <summary>
		/// The cast to IlrValue selects the dispatching overload, which checks the finality of the
		/// array the element belongs to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrArrayElement assignable)
		{
			if (CheckFinal((IlrValue) assignable))
			{
				return null;
			}
			return MakeValue(assignable);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrStaticFieldValue assignable)
		{
			if (CheckFinal(assignable))
			{
				return null;
			}
			return MakeValue(assignable);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrFieldValue assignable)
		{
			if (CheckFinal(assignable))
			{
				return null;
			}
			return MakeValue(assignable);
		}
		
		/// <summary>
		/// A property without a setter cannot be a target. The error names the property, and null
		/// tells the caller the assignment failed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrComponentPropertyValue assignable)
		{
			if (assignable.CanWrite())
			{
				return MakeValue(assignable);
			}
			System.String name = assignable.GetName();
			System.String s = IlrMessages.Format("messages.Assign.8", new System.Object[]{name});
			AddError(s);
			return null;
		}
		
		/// <summary>
		/// Same rule as the non-indexed property, but reported with its own indexed-property
		/// message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
		{
			if (assignable.CanWrite())
			{
				return MakeValue(assignable);
			}
			System.String name = assignable.GetName();
			System.String s = IlrMessages.Format("messages.Assign.9", new System.Object[]{name});
			AddError(s);
			return null;
		}
		
		/// <summary>
		/// Declares a new variable. Its scope is picked from bit 1 of the modifier: when the bit is
		/// clear the name is checked against local bindings, and when it is set against ruleset
		/// bindings. Reusing a name already bound in that scope is an error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrBindStatement factory)
		{
			System.String name = factory.GetName();
			IlrVariableBinding existingBind;
			if ((factory.GetModifier() & 1) == 0)
			{
				existingBind = GetLocalBinding(name);
			}
			else
			{
				existingBind = GetRulesetBinding(name);
			}
			if (existingBind != null)
			{
				System.String s = IlrMessages.Format("messages.Variable.1", new System.Object[]{name});
				AddError(s);
				return null;
			}
			// When a ruleset variable is being explored, the dependents collection is emptied
			// before the initializer is explored, so it starts fresh for this declaration.
			if (exploringRulesetVariable)
			{
				Collections.Clear((System.Collections.ICollection) rulesetBindingDependents);
			}
			IlrRtValue value_ren = MakeValue(factory.GetValue());
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Assign.0");
				AddError(s);
				return null;
			}
			// A void expression supplies no value, so it cannot initialize a variable.
			if (System.Object.ReferenceEquals(value_ren.type, reflect.VoidType()))
			{
				System.String s = IlrMessages.GetMessage("messages.Assign.1");
				AddError(s);
				return null;
			}
			// With strong typing the binding carries the declared type; otherwise the type is
			// inferred from the initializer's value.
			if (!factory.GetStrongTyping())
			{
				existingBind = new IlrVariableBinding(name, value_ren);
			}
			else
			{
				existingBind = new IlrVariableBinding(name, value_ren, factory.GetType());
			}
			// The binding is registered before the statement object is returned, so later
			// statements in the same block can resolve the name.
			AddRhsBinding(existingBind);
			IlrRhsBind retour;
			if (!factory.GetStrongTyping())
			{
				retour = new IlrRhsBind(existingBind, factory.IsBind(), factory.HasDefaultValue());
				retour.type = value_ren.type;
			}
			else
			{
				retour = new IlrRhsBind(existingBind, factory.GetType());
			}
			retour.SetSourceZone(factory.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrAssignment factory)
		{
			// A target that fails to translate, such as a final field or a read-only property,
			// gets an extra generic message here on top of any raised while the target was
			// checked.
			IlrRtAssignable left = MakeAssignable(factory.GetAssignable());
			if (left == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Assign.4");
				AddError(s);
				return null;
			}
			IlrRtValue right = MakeValue(factory.GetValue());
			// A failed right-hand side returns null without adding a message at this level.
			if (right == null)
			{
				return null;
			}
			// Kind 1 is a plain assignment. Every other kind is a compound assignment that goes
			// through the statement's binary operator.
			if (factory.GetKind() == 1)
			{
				if (!((IlrRtValue) left).IsAssignable(right))
				{
					System.String s = IlrMessages.GetMessage("messages.Expr.22");
					AddError(s);
					return null;
				}
				IlrUnaryOperator cast = null;
				IlrReflectClass type1 = Map(((IlrRtValue) left).type);
				IlrReflectClass type2 = Map(right.type);
				// A cast is attached only when the mapped types differ and the target is
				// primitive. For example, with an int target and a short value, the cast evaluator
				// is requested for (int, short). For non-primitive or identical types, cast stays
				// null.
				if (!System.Object.ReferenceEquals(type1, type2) && type1 != null && type1.IsPrimitive())
				{
					cast = IlrUnaryEvaluator.GetCastEvaluator(type1, type2);
				}
				IlrSimpleAssign retour = new IlrSimpleAssign(left, right, cast);
				retour.SetSourceZone(factory.GetSourceZone());
				return retour;
			}
			else
			{
				// A compound assignment without a resolved operator is rejected with the same
				// message as an incompatible plain assignment.
				IlrBinaryOperator op = factory.GetOperator();
				if (op == null)
				{
					System.String s = IlrMessages.GetMessage("messages.Expr.22");
					AddError(s);
					return null;
				}
				IlrUnaryOperator cast = null;
				IlrReflectClass type1 = Map(((IlrRtValue) left).type);
				// The stored value is the operator's result, not the right operand, so the cast is
				// chosen from the operator's result type.
				IlrReflectClass type2 = op.GetResultType(reflect);
				if (!System.Object.ReferenceEquals(type1, type2) && type1 != null && type1.IsPrimitive())
				{
					cast = IlrUnaryEvaluator.GetCastEvaluator(type1, type2);
				}
				IlrOperatorAssign retour = new IlrOperatorAssign(left, right, op, cast);
				retour.SetSourceZone(factory.GetSourceZone());
				return retour;
			}
		}
		
		/// <summary>
		/// Used for a static method call written as a statement. A null value is reported. Any
		/// other non-static-method result is dropped silently with null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrStaticMethodInvocation factory)
		{
			IlrRtValue value_ren = MakeValue(factory);
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Names.70");
				AddError(s);
				return null;
			}
			if (!(value_ren is IlrStaticMethodValue))
			{
				return null;
			}
			value_ren.SetSourceZone(factory.GetSourceZone());
			return value_ren;
		}
		
		/// <summary>
		/// Same pattern as the static call, for function invocations, keeping only IlrFunctionValue
		/// results.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrFunctionInvocation factory)
		{
			IlrRtValue value_ren = MakeValue(factory);
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Names.72");
				AddError(s);
				return null;
			}
			if (!(value_ren is IlrFunctionValue))
			{
				return null;
			}
			value_ren.SetSourceZone(factory.GetSourceZone());
			return value_ren;
		}
		
		/// <summary>
		/// A return without a value builds an empty IlrRtReturn. A value that fails to translate is
		/// reported and stops the statement.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrReturnStatement statement)
		{
			IlrRtReturn retour;
			IlrValue value_ren = statement.GetValue();
			if (value_ren != null)
			{
				IlrRtValue rvalue;
				rvalue = MakeValue(value_ren);
				if (rvalue == null)
				{
					System.String s = IlrMessages.GetMessage("messages.Expr.30");
					AddError(s);
					return null;
				}
				retour = new IlrRtReturn(rvalue);
			}
			else
			{
				retour = new IlrRtReturn();
			}
			retour.SetSourceZone(statement.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrThrowStatement statement)
		{
			// Starts as a throw with no value and is replaced only when the statement carries an
			// expression that translates.
			IlrRtThrow retour = new IlrRtThrow(null);
			IlrValue value_ren = statement.GetValue();
			if (value_ren != null)
			{
				IlrRtValue rvalue;
				rvalue = MakeValue(value_ren);
				if (rvalue == null)
				{
					System.String s = IlrMessages.GetMessage("messages.Expr.31");
					AddError(s);
					return null;
				}
				retour = new IlrRtThrow(rvalue);
			}
			retour.SetSourceZone(statement.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Break is valid only while actionLoopLevel is positive. That counter is raised by the
		/// foreach, for and while overloads only around their bodies.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrBreakStatement statement)
		{
			IlrRhsBreak retour;
			if (actionLoopLevel > 0)
			{
				retour = new IlrRhsBreak();
			}
			else
			{
				System.String s = IlrMessages.GetMessage("messages.Lang.10");
				AddError(s);
				return null;
			}
			retour.SetSourceZone(statement.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Same loop-level rule as break, with its own message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrContinueStatement statement)
		{
			IlrRhsContinue retour;
			if (actionLoopLevel > 0)
			{
				retour = new IlrRhsContinue();
			}
			else
			{
				System.String s = IlrMessages.GetMessage("messages.Lang.11");
				AddError(s);
				return null;
			}
			retour.SetSourceZone(statement.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Instance method call as a statement. Only IlrMethodValue results are kept, and other
		/// successful results yield null without an error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrMethodInvocation factory)
		{
			IlrRtValue value_ren = MakeValue(factory);
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Names.71");
				AddError(s);
				return null;
			}
			if (!(value_ren is IlrMethodValue))
			{
				return null;
			}
			value_ren.SetSourceZone(factory.GetSourceZone());
			return value_ren;
		}
		
		/// <summary>
		/// Unary expression as a statement, such as an increment. Only IlrRtUnaryValue results are
		/// kept.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrUnaryValue factory)
		{
			IlrRtValue value_ren = MakeValue(factory);
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Lang.30");
				AddError(s);
				return null;
			}
			if (!(value_ren is IlrRtUnaryValue))
			{
				return null;
			}
			value_ren.SetSourceZone(factory.GetSourceZone());
			return value_ren;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrForeachStatement factory)
		{
			// Opens a scope so the loop variable is visible to the body and leaves the enclosing
			// scope with ExitBlock.
			EnterBlock();
			bool array = factory.AsArray();
			System.String name = factory.GetName();
			IlrReflectClass type = factory.GetType();
			IlrVariableBinding localBind = GetLocalBinding(name);
			if (localBind != null)
			{
				System.String s = IlrMessages.Format("messages.Variable.1", new System.Object[]{name});
				AddError(s);
				return null;
			}
			// Empties the dependents collection before the collection expression is explored, as
			// the bind statement does.
			if (exploringRulesetVariable)
			{
				Collections.Clear((System.Collections.ICollection) rulesetBindingDependents);
			}
			IlrRtValue var = MakeValue(factory.GetCollection());
			if (var == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Variable.0");
				AddError(s);
				return null;
			}
			IlrRtValue value_ren = MakeValue(factory.GetValue());
			// The loop variable is bound with its declared type before the body is built, so the
			// body can refer to it.
			localBind = new IlrVariableBinding(name, value_ren, type);
			AddRhsBinding(localBind);
			// Only the body counts as inside the loop, so break and continue are accepted there.
			actionLoopLevel++;
			IlrRtStatement[] statements = MakeBlock(factory.GetStatements());
			actionLoopLevel--;
			ExitBlock();
			if (statements == null)
			{
				return null;
			}
			// The AsArray flag is passed through to the runtime foreach unchanged.
			IlrRhsForeach retour = new IlrRhsForeach(localBind, var, array, statements);
			retour.SetSourceZone(factory.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrForStatement factory)
		{
			// The scope opened here covers the init statements, so variables declared there are
			// visible in the test, step and body.
			EnterBlock();
			// Init uses MakeStatements rather than MakeBlock, so its declarations land in the
			// scope just opened instead of a nested one.
			IlrRtStatement[] init = MakeStatements(factory.GetInitBlock().GetStatements());
			IlrRtTest test = MakeTest(factory.GetContinueTest());
			// The step is built before the loop level is raised, so a break or continue in the
			// step is rejected. The test result is not null-checked.
			IlrRtStatement[] step = MakeBlock(factory.GetStepBlock().GetStatements());
			actionLoopLevel++;
			IlrRtStatement[] statements = MakeBlock(factory.GetStatements());
			actionLoopLevel--;
			ExitBlock();
			if (init == null || step == null || statements == null)
			{
				return null;
			}
			IlrRhsFor retour = new IlrRhsFor(init, test, step, statements);
			retour.SetSourceZone(factory.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Wraps a block of statements in a runtime execute action; a failed block yields null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrExecuteStatement action)
		{
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			if (statements == null)
			{
				return null;
			}
			IlrRhsExecute retour = new IlrRhsExecute(statements);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrIfStatement action)
		{
			IlrRtTest test = MakeTest(action.GetTest());
			if (test == null)
			{
				return null;
			}
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			if (statements == null)
			{
				return null;
			}
			// A missing else clause leaves elsePart null, which the runtime if receives as is.
			IlrIfStatement.ElseBlock elseBlock = action.GetElseBlock();
			IlrRtStatement[] elsePart = null;
			if (elseBlock != null)
			{
				elsePart = MakeBlock(elseBlock.GetStatements());
			}
			IlrRhsIf retour = new IlrRhsIf(test, statements, elsePart);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrTryCatchFinallyStatement action)
		{
			// The protected block must translate. Catch and finally blocks are passed on without a
			// null check.
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			if (statements == null)
			{
				return null;
			}
			System.Collections.ArrayList catchParts = null;
			if (action.HasCatchClause())
			{
				System.Collections.ArrayList blocks = action.GetCatchBlocks();
				catchParts = new System.Collections.ArrayList(blocks.Count);
				int i;
				for (i = 0; i < blocks.Count; i++)
				{
					IlrTryCatchFinallyStatement.CatchBlock block = action.GetCatchBlockAt(i);
					// Each catch clause gets its own scope. Its exception variable is registered
					// as a function argument, typed from the variable's declared type, so only
					// that clause's statements see it.
					EnterBlock();
					IlrVariable rtvariable = block.GetVariable();
					IlrVariableBinding variable = new IlrVariableBinding(rtvariable.GetShortName(), Map(((IlrVariableElement) rtvariable).GetReflectType()));
					AddFunctionArgument(variable);
					IlrRtStatement[] catchStatements = MakeBlock(block.GetStatements());
					ExitBlock();
					IlrRhsTryCatchFinally.RhsCatchBlock rtblock = new IlrRhsTryCatchFinally.RhsCatchBlock(variable, catchStatements);
					catchParts.Add(rtblock);
				}
			}
			IlrRhsTryCatchFinally.RhsFinallyBlock finallyPart = null;
			// The finally block is optional; without it finallyPart stays null.
			if (action.HasFinallyClause())
			{
				IlrRtStatement[] finallyStatements = MakeBlock(action.GetFinallyBlock().GetStatements());
				finallyPart = new IlrRhsTryCatchFinally.RhsFinallyBlock(finallyStatements);
			}
			IlrRhsTryCatchFinally retour = new IlrRhsTryCatchFinally(statements, catchParts, finallyPart);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrWhileStatement action)
		{
			// The test is built before the loop level is raised, so only the body accepts break
			// and continue.
			IlrRtTest test = MakeTest(action.GetTest());
			if (test == null)
			{
				return null;
			}
			actionLoopLevel++;
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			actionLoopLevel--;
			if (statements == null)
			{
				return null;
			}
			IlrRhsWhile retour = new IlrRhsWhile(test, statements);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Attaches a timeout block to the time condition of the current rule that has the same
		/// label, and emits no statement of its own. It always returns null, even on success.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrTimeOutBlock action)
		{
			System.String name = action.GetLabel();
			IlrRtTimeCondition rghsCondition = null;
			System.Collections.IList rhsConditions = rule.conditions;
			int nbConditions = rhsConditions.Count;
			int nbConditionFound = 0;
			int i;
			// Counts matching time conditions so that duplicate labels can be reported.
			// rghsCondition ends up as the last match.
			for (i = 0; i < nbConditions; i++)
			{
				System.Object rhsCondition = rhsConditions[i];
				if (rhsCondition is IlrRtTimeCondition)
				{
					if (name.Equals(((IlrRtTimeCondition) rhsCondition).name))
					{
						rghsCondition = (IlrRtTimeCondition) rhsCondition;
						nbConditionFound++;
					}
				}
			}
			// Errors are checked in order: no match, then a match without a time value or with no
			// conditions, then more than one match. For example, two conditions labelled t give a
			// count of 2 and the third error.
			if (rghsCondition == null)
			{
				System.String s = IlrMessages.Format("messages.Time.31", new System.Object[]{name});
				AddError(s);
				return null;
			}
			if (rghsCondition.timeValue == null || rghsCondition.conditions.Count == 0)
			{
				System.String s = IlrMessages.Format("messages.Time.30", new System.Object[]{name});
				AddError(s);
				return null;
			}
			if (nbConditionFound > 1)
			{
				System.String s = IlrMessages.Format("messages.Time.32", new System.Object[]{name});
				AddError(s);
				return null;
			}
			// The mark bounds any variables pushed while the block is built, and EndMark releases
			// them afterwards.
			IlrObjectStack.Mark mark = variableStack.BeginMark("timeout " + name);
			IlrRtStatement[] timeOutStatements = MakeBlock(action.GetStatements());
			variableStack.EndMark(mark);
			if (timeOutStatements == null)
			{
				return null;
			}
			// The translated statements become the condition's actions rather than part of the
			// enclosing action list.
			rghsCondition.actions = timeOutStatements;
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrApplyAction action)
		{
			// The extended value is built before the object is checked, so it is translated even
			// when the statement then fails.
			IlrRtExtendedValue extendedValue = MakeExtendedValue(action.GetExtendedValue());
			IlrRtValue expression = MakeValue(action.GetObject());
			if (expression == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Expr.54");
				AddError(s);
				return null;
			}
			// The object expression is registered only while the body is built, so statements
			// inside can refer to the applied object. It is removed right after.
			AddRuntimeValue(action.GetObject(), expression);
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			RemoveRuntimeValue(action.GetObject());
			if (statements == null)
			{
				return null;
			}
			IlrRhsApply retour = new IlrRhsApply(expression, statements);
			retour.SetExtendedValue(extendedValue);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrAssertAction action)
		{
			// Unlike the other actions, this overload keeps going after an error so that several
			// problems can be reported in one pass. The combined check further down decides
			// whether anything is built.
			IlrRtExtendedValue extendedValue = MakeExtendedValue(action.GetExtendedValue());
			IlrValue objectExpression = action.GetObject();
			IlrValue timeExpression = action.GetTimeExpression();
			IlrRtValue timeValue = null;
			// A time expression is rejected for objects whose type implements the event interface.
			// Otherwise it must have a numeric type before it is translated.
			if (timeExpression != null)
			{
				IlrReflectClass type1 = Map(objectExpression.GetReflectType());
				if (reflect.ImplementsIlrEvent(type1))
				{
					AddError(IlrMessages.GetMessage("messages.Time.40"));
				}
				else
				{
					IlrReflectClass type2 = Map(timeExpression.GetReflectType());
					if (type2 == null || !type2.IsNumber())
					{
						AddError(IlrMessages.GetMessage("messages.Time.20"));
					}
					else
					{
						timeValue = MakeValue(timeExpression);
					}
				}
			}
			IlrRtValue expression = MakeValue(objectExpression);
			if (expression == null)
			{
				AddError(IlrMessages.GetMessage("messages.Expr.50"));
			}
			IlrRtStatement[] statements = null;
			// The body is built only when the object translated, with the object visible to it as
			// in apply.
			if (expression != null)
			{
				AddRuntimeValue(objectExpression, expression);
				statements = MakeBlock(action.GetStatements());
				RemoveRuntimeValue(objectExpression);
			}
			// Any failed part gives null. For example, a time expression of string type reports
			// the numeric-type error and leaves timeValue null, so null is returned even if the
			// body translated.
			if (expression == null || timeExpression != null && timeValue == null || statements == null)
			{
				return null;
			}
			// The logical and event flags and the optional time value are passed through to the
			// runtime assert.
			IlrRhsAssert retour = new IlrRhsAssert(expression, statements, action.IsLogical(), action.IsAssertEvent(), timeValue);
			retour.SetExtendedValue(extendedValue);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Follows the apply pattern: the object is visible to the body while it is built, and the
		/// flushing flag is passed to the runtime modify.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrModifyAction action)
		{
			IlrRtExtendedValue extendedValue = MakeExtendedValue(action.GetExtendedValue());
			IlrRtValue expression = MakeValue(action.GetObject());
			if (expression == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Expr.52");
				AddError(s);
				return null;
			}
			AddRuntimeValue(action.GetObject(), expression);
			IlrRtStatement[] statements = MakeBlock(action.GetStatements());
			RemoveRuntimeValue(action.GetObject());
			if (statements == null)
			{
				return null;
			}
			IlrRhsModify retour = new IlrRhsModify(expression, statements, action.IsFlushing());
			retour.SetExtendedValue(extendedValue);
			retour.SetSourceZone(action.GetSourceZone());
			return retour;
		}
		
		/// <summary>
		/// Retract has no body, so only the object expression and the extended value are
		/// translated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrRetractAction factory)
		{
			IlrRtExtendedValue extendedValue = MakeExtendedValue(factory.GetExtendedValue());
			IlrRtValue value_ren = MakeValue(factory.GetObject());
			if (value_ren == null)
			{
				System.String s = IlrMessages.GetMessage("messages.Expr.51");
				AddError(s);
				return null;
			}
			IlrRhsRetract retour = new IlrRhsRetract(value_ren);
			retour.SetExtendedValue(extendedValue);
			retour.SetSourceZone(factory.GetSourceZone());
			return retour;
		}
	}
}
