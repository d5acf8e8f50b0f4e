/*
 * Translates the statements of a rule's action part into a tree of jitted statements and
 * expressions built through jitFactory. It works as a visitor: MakeStat points jitActions at a
 * target block and calls statement.ExploreStatement(this), which calls back the matching
 * ExploreStatement overload, and that overload appends its output to jitActions. Assignments and
 * increments go through MakeAssignable, which first stores the pending operator and value in
 * incrOperator, assignmentOperator and assignedValue. ExploreAssignable then picks a builder for a
 * global, a local, an array element, a field or a property, in a direct form or a class-driver
 * form. Shared state includes a stack of Scope objects mapping variable bindings to jitted
 * expressions, a GlobalScope for globals, stacks of break and continue targets, and a return type.
 * When debugging is activated, the builders wrap each operation in let expressions with
 * temporaries and add debugger notifications and action-index bookkeeping around it.
 */
using System;
using System.Collections;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential {
	/// <summary>
	/// Abstract visitor over action statements. As an IlrActionExplorer it receives callbacks from
	/// statements and assignables. From its IlrTestJitter base it takes expression jitting
	/// (MakeExpr), jitFactory, jitReflect, temporary naming through GetNextName, and the debugger
	/// and class-driver helpers. Subclasses supply global variable access and the rule-specific
	/// statements through the abstract members below.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrActionJitter : IlrTestJitter, IlrActionExplorer {

		/// <summary>
		/// Kind codes compared with IlrUnaryOperator.GetKind() in MakeIncrAssignment and
		/// MakeIncrValue when the operator has no custom method. Any other kind reaching those
		/// switches raises IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int PRE_INCR_KIND = 14;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int PRE_DECR_KIND = 15;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int POST_INCR_KIND = 16;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int POST_DECR_KIND = 17;
		/// <summary>
		/// Kind codes compared with IlrBinaryOperator.GetKind() in MakeAssignment and
		/// MakeAssignmentValue. The five arithmetic kinds map to factory nodes; INCR_ASSIGN_KIND
		/// and DECR_ASSIGN_KIND are rejected there as an illegal context, and unknown kinds as
		/// unexpected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int ADD_ASSIGN_KIND = 100;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int SUB_ASSIGN_KIND = 101;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int MUL_ASSIGN_KIND = 102;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int DIV_ASSIGN_KIND = 103;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int REM_ASSIGN_KIND = 104;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INCR_ASSIGN_KIND = 105;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int DECR_ASSIGN_KIND = 106;
		/// <summary>
		/// Compared with the kind of a generated SolbevanJITType. When a setter call or driver
		/// write has this kind, the compound-assignment builders return the write as is. Otherwise
		/// they add an extra temporary that receives the write's result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int VOID_TYPE_KIND = 8;

		/// <summary>
		/// Created only by the reflect constructor. It tells how many debugger actions a statement
		/// or block stands for, which sizes the action-index jumps emitted for if, while and for.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrDebugActionCounter debugActionCounter;
		/// <summary>
		/// Registry of bindings declared as globals. Unlike the local scopes it survives a shallow
		/// Clear and is emptied only when Clear is called with deep set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private GlobalScope globalScope;
		/// <summary>
		/// Stack of Scope objects with the innermost last. GetVariable and GetTopException search
		/// it from the end, so an inner declaration of a binding hides an outer one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList scopes;
		/// <summary>
		/// Stack of loop statements that a break jumps to, innermost last. The while and for
		/// builders push the loop before generating its body and pop it in a finally block.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList breakTargets;
		/// <summary>
		/// Continue targets, kept with the same push and pop discipline as breakTargets and also
		/// set to the enclosing loop statement.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList continueTargets;
		/// <summary>
		/// Held for subclasses through SetReturnType and GetReturnType; ClearActionJitter resets it
		/// to null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType returnType;
		/// <summary>
		/// Together with assignmentOperator and assignedValue this forms the context that
		/// ExploreAssignable reads. A non-null value here selects an increment or decrement.
		/// Otherwise a null assignmentOperator selects a plain assignment and a non-null one a
		/// compound assignment. Every writer saves the three previous values and restores them in a
		/// finally block, so an assignment built while another is in progress does not leave a
		/// stale mode behind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrUnaryOperator incrOperator;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrBinaryOperator assignmentOperator;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtValue assignedValue;
		/// <summary>
		/// Block that the ExploreStatement overloads append to. MakeStat points it at the target
		/// block for one statement and restores the previous block afterwards. MakeAssignable sets
		/// it to null while an assignable is explored, because assignable builders return
		/// expressions instead of appending statements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITBlockStat jitActions;

		/// <summary>
		/// Read access to a global binding. MakeExpr uses it when a variable is not found in any
		/// local scope but is registered in globalScope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SolbevanJITExpr MakeGetGlobal(IlrRhsBind binding);

		/// <summary>
		/// Plain store into a global binding. ExploreAssignable chooses it when neither an
		/// increment nor a compound operator is pending.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SolbevanJITExpr MakeSetGlobal(IlrRhsBind binding, IlrRtValue value_ren);

		/// <summary>
		/// Compound store into a global binding, for example x += y, with the pending
		/// assignmentOperator passed through unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SolbevanJITExpr MakeSetGlobal(IlrRhsBind binding, IlrBinaryOperator oper, IlrRtValue value_ren);

		/// <summary>
		/// Increment or decrement of a global binding, chosen by ExploreAssignable when
		/// incrOperator is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SolbevanJITExpr MakeIncrGlobal(IlrUnaryOperator oper, IlrRhsBind binding);

		/// <summary>
		/// Statement kinds whose code is left to subclasses. The matching ExploreStatement
		/// overloads forward to them with jitActions, and C# overload resolution on the argument's
		/// static type picks these abstract versions rather than MakeStat(IlrRtStatement, ...).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsForeach statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRtReturn statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsExecute statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsAssert statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsRetract statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsUpdate statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsApply statement, SolbevanJITBlockStat jitBlock);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract void MakeStat(IlrRhsModify statement, SolbevanJITBlockStat jitBlock);

		/// <summary>
		/// Leaves every field null, including the scope list and the two target lists. Only the
		/// reflect constructor allocates those collections.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrActionJitter() {
			this.debugActionCounter = null;
			this.globalScope = null;
			this.scopes = null;
			this.breakTargets = null;
			this.continueTargets = null;
			this.returnType = null;
			this.incrOperator = null;
			this.assignmentOperator = null;
			this.assignedValue = null;
			this.jitActions = null;
		}

		/// <summary>
		/// Allocates the action counter, the global scope and the three stacks. The assignment
		/// context and jitActions start null and are set per statement.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrActionJitter(SolbevanJITReflect reflect) : base(reflect) {
			this.debugActionCounter = new IlrDebugActionCounter();
			this.globalScope = new GlobalScope();
			this.scopes = new ArrayList();
			this.breakTargets = new ArrayList();
			this.continueTargets = new ArrayList();
			this.returnType = null;
			this.incrOperator = null;
			this.assignmentOperator = null;
			this.assignedValue = null;
			this.jitActions = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void Clear(bool deep) {
			ClearActionJitter(deep);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearActionJitter(bool deep) {
			ClearTestJitter(deep);
			ClearScopes();
			ClearBreakTargets();
			ClearContinueTargets();
			ClearReturnType();
			if (deep) {
				ClearGlobalScope();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetDebugActionCount(IlrRtStatement action) {
			return debugActionCounter.GetActionCount(action);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetDebugActionCount(IlrRtStatement[] actions) {
			return debugActionCounter.GetActionCount(actions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearGlobalScope() {
			globalScope.Clear();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddGlobalVariable(IlrRhsBind binding) {
			globalScope.AddGlobalVariable(binding);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrRhsBind GetGlobalVariableBinding(IlrVariableBinding variable) {
			return globalScope.GetGlobalVariableBinding(variable);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearScopes() {
			// Drops every scope, together with the bindings and exception locals recorded on them.
			ILOG.J2CsMapping.Collections.Collections.Clear(scopes);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void PushScope() {
			Scope scope = new Scope();
			ILOG.J2CsMapping.Collections.Collections.Add(scopes, scope);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Scope GetTopScope() {
			int size = scopes.Count;
			Scope scope = (Scope) scopes[size - 1];
			return scope;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void AddVariable(IlrVariableBinding binding,
				SolbevanJITExpr variable) {
			Scope scope = GetTopScope();
			scope.AddVariable(binding, variable);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr GetVariable(IlrVariableBinding binding) {
			int size = scopes.Count;
			for (int index = size - 1; index >= 0; index--) {
				Scope scope = (Scope) scopes[index];
				SolbevanJITExpr result = scope.GetVariable(binding);
				if (result != null) {
					return result;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrVariableBinding[] GetVariables() {
			ArrayList variables = new ArrayList();
			int size;
			int index;
			Scope scope;
			int length;
			int j;
			IlrVariableBinding binding;
			for (size = scopes.Count, index = 0; index < size; index++) {
				scope = (Scope) scopes[index];
				for (length = scope.GetVariableCount(), j = 0; j < length; j++) {
					binding = scope.GetVariable(j);
					ILOG.J2CsMapping.Collections.Collections.Add(variables, binding);
				}
			}
			int size1 = variables.Count;
			IlrVariableBinding[] result = new IlrVariableBinding[size1];
			return (IlrVariableBinding[]) ILOG.J2CsMapping.Collections.Collections.ToArray(variables, result);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetTopException(SolbevanJITLocal local) {
			Scope scope = GetTopScope();
			scope.SetException(local);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITLocal GetTopException() {
			int size = scopes.Count;
			for (int index = size - 1; index >= 0; index--) {
				Scope scope = (Scope) scopes[index];
				SolbevanJITLocal result = scope.GetException();
				if (result != null) {
					return result;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void PopScope() {
			int size = scopes.Count;
			ILOG.J2CsMapping.Collections.Collections.RemoveAt(scopes, size - 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearBreakTargets() {
			ILOG.J2CsMapping.Collections.Collections.Clear(breakTargets);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void PushBreakTarget(SolbevanJITStat target) {
			ILOG.J2CsMapping.Collections.Collections.Add(breakTargets, target);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITStat GetTopBreakTarget() {
			int size = breakTargets.Count;
			return (SolbevanJITStat) breakTargets[size - 1];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void PopBreakTarget() {
			int size = breakTargets.Count;
			ILOG.J2CsMapping.Collections.Collections.RemoveAt(breakTargets, size - 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearContinueTargets() {
			ILOG.J2CsMapping.Collections.Collections.Clear(continueTargets);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void PushContinueTarget(SolbevanJITStat target) {
			ILOG.J2CsMapping.Collections.Collections.Add(continueTargets, target);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITStat GetTopContinueTarget() {
			int size = continueTargets.Count;
			return (SolbevanJITStat) continueTargets[size - 1];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void PopContinueTarget() {
			int size = continueTargets.Count;
			ILOG.J2CsMapping.Collections.Collections.RemoveAt(continueTargets, size - 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearReturnType() {
			returnType = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetReturnType(SolbevanJITType type) {
			returnType = type;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITType GetReturnType() {
			return returnType;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeStat(IlrRtStatement statement,
				SolbevanJITBlockStat jitBlock) {
			SolbevanJITBlockStat saveJitActions = jitActions;
			try {
				jitActions = jitBlock;
				statement.ExploreStatement(this);
			} finally {
				jitActions = saveJitActions;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeStats(IlrRtStatement[] statements,
				SolbevanJITBlockStat jitBlock) {
			if (statements != null) {
				int length = statements.Length;
				PushScope();
				try {
					for (int index = 0; index < length; index++) {
						IlrRtStatement statement = statements[index];
						MakeStat(statement, jitBlock);
					}
				} finally {
					PopScope();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeDebugStats(IlrRtStatement[] statements,
				SolbevanJITBlockStat jitBlock) {
			if (statements != null) {
				int length = statements.Length;
				IlrJitterDebuggerJitter djit;
				SolbevanJITExpr djitExpr;
				SolbevanJITExpr incAT;
				SolbevanJITStat incATStat;
				SolbevanJITExpr decAT;
				SolbevanJITStat decATStat;
				djit = GetDebuggerJitter();
				djitExpr = MakeDebuggerExpr();
				incAT = djit.MakeIncrementActionLevel(djitExpr);
				incATStat = jitFactory.MakeStat(incAT);
				decAT = djit.MakeDecrementActionLevel(djitExpr);
				decATStat = jitFactory.MakeStat(decAT);
				PushScope();

				try {
					// The level increment goes before the first statement and the decrement after
					// the last. Both expressions were built before the scope was pushed, from the
					// same debugger expression.
					jitBlock.AddStatement(incATStat);
					for (int index = 0; index < length; index++) {
						IlrRtStatement statement = statements[index];
						MakeStat(statement, jitBlock);
					}
					jitBlock.AddStatement(decATStat);
				} finally {
					PopScope();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExprStat MakeExprStat(IlrRtValue value_ren) {
			SolbevanJITExpr jitExpr = MakeExpr(value_ren);
			SolbevanJITExprStat res = jitFactory.MakeStat(jitExpr);
			return res;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITBlockStat MakeBlockStat(IlrRtStatement[] statements) {
			if (statements == null) {
				return null;
			} else {
				SolbevanJITBlockStat block = jitFactory.MakeBlock();
				MakeStats(statements, block);
				return block;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITBlockStat MakeDebugBlockStat(IlrRtStatement[] statements) {
			if (statements == null) {
				return null;
			} else {
				SolbevanJITBlockStat block = jitFactory.MakeBlock();
				MakeDebugStats(statements, block);
				return block;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrVariableBinding value_ren) {
			SolbevanJITExpr result = GetVariable(value_ren);
			if (result == null) {
				IlrRhsBind rhsBind = GetGlobalVariableBinding(value_ren);
				if (rhsBind == null) {
					throw new IlrJitterException(); // NOT expected
				}
				result = MakeGetGlobal(rhsBind);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeIncr(IlrUnaryOperator oper, IlrRtAssignable assignable) {
			IlrUnaryOperator saveOperator = incrOperator;
			IlrBinaryOperator saveAssignmentOperator = assignmentOperator;
			IlrRtValue saveAssignedValue = assignedValue;
			incrOperator = oper;
			assignmentOperator = null;
			assignedValue = null;
			
			try {
				SolbevanJITExpr jitAssignable = MakeAssignable(assignable);
				return jitAssignable;
			} finally {
				incrOperator = saveOperator;
				assignmentOperator = saveAssignmentOperator;
				assignedValue = saveAssignedValue;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeAssignment(SolbevanJITExpr jitAssignable, IlrBinaryOperator oper, SolbevanJITExpr jitValue) {

			if (oper == null) {
				SolbevanJITExpr result = jitFactory.MakeASSIGN(jitAssignable, jitValue);
				return result;
			} else {
				IlrReflectMethod method = oper.GetCustomOperator();
				if (method != null) {
					if (method.IsStatic()) {
						SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitAssignable, jitValue};
						SolbevanJITExpr jitCall = MakeStaticMethodExpr(method, arguments);
						SolbevanJITExpr result = jitFactory.MakeASSIGN(jitAssignable, jitCall);
						return result;
					} else {
						SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitValue};
						SolbevanJITExpr jitCall = MakeMethodExpr(jitAssignable, method, arguments);
						SolbevanJITExpr result = jitFactory.MakeASSIGN(jitAssignable, jitCall);
						return result;
					}
				} else {
					int kind = oper.GetKind();
					SolbevanJITBinaryExpr result = null;

					switch (kind) {
						case ADD_ASSIGN_KIND:
							result = jitFactory.MakeADD_ASSIGN(jitAssignable, jitValue);
							break;
						case SUB_ASSIGN_KIND:
							result = jitFactory.MakeSUB_ASSIGN(jitAssignable, jitValue);
							break;
						case MUL_ASSIGN_KIND:
							result = jitFactory.MakeMUL_ASSIGN(jitAssignable, jitValue);
							break;
						case DIV_ASSIGN_KIND:
							result = jitFactory.MakeDIV_ASSIGN(jitAssignable, jitValue);
							break;
						case REM_ASSIGN_KIND:
							result = jitFactory.MakeREM_ASSIGN(jitAssignable, jitValue);
							break;
						case INCR_ASSIGN_KIND:
						case DECR_ASSIGN_KIND:
							throw new IlrJitterException(); // Illegal context.
						default:
							throw new IlrJitterException(); // NOT expected.
					}
					return result;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeAssignmentValue(SolbevanJITExpr jitFirst, IlrBinaryOperator oper, SolbevanJITExpr jitSecond) {

			if (oper == null) {
				return jitSecond;
			} else {
				IlrReflectMethod method = oper.GetCustomOperator();
				if (method != null) {
					if (method.IsStatic()) {
						SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitFirst, jitSecond};
						SolbevanJITExpr result = MakeStaticMethodExpr(method, arguments);
						return result;
					} else {
						SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitSecond};
						SolbevanJITExpr result = MakeMethodExpr(jitFirst, method, arguments);
						return result;
					}
				} else {
					int kind = oper.GetKind();
					SolbevanJITExpr result = null;

					switch (kind) {
						case ADD_ASSIGN_KIND:
							result = jitFactory.MakeADD(jitFirst, jitSecond);
							break;
						case SUB_ASSIGN_KIND:
							result = jitFactory.MakeSUB(jitFirst, jitSecond);
							break;
						case MUL_ASSIGN_KIND:
							result = jitFactory.MakeMUL(jitFirst, jitSecond);
							break;
						case DIV_ASSIGN_KIND:
							result = jitFactory.MakeDIV(jitFirst, jitSecond);
							break;
						case REM_ASSIGN_KIND:
							result = jitFactory.MakeREM(jitFirst, jitSecond);
							break;
						case INCR_ASSIGN_KIND:
						case DECR_ASSIGN_KIND:
							throw new IlrJitterException(); // Illegal context.
						default:
							throw new IlrJitterException(); // NOT expected.
					}
					return result;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeIncrAssignment(IlrUnaryOperator oper, SolbevanJITExpr jitAssignable) {
			
			IlrReflectMethod method = oper.GetCustomOperator();
			if (method != null) {
				if (method.IsStatic()) {
					SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitAssignable};
					return MakeStaticMethodExpr(method, arguments);
				} else {
					return MakeMethodExpr(jitAssignable, method
							, IlrValueJitter.NO_EXPRS);
				}
			} else {
				int kind = oper.GetKind();
				SolbevanJITExpr result = null;
				switch (kind) {
					case PRE_INCR_KIND:
						result = jitFactory.MakePRE_INCR(jitAssignable);
						break;
					case PRE_DECR_KIND:
						result = jitFactory.MakePRE_DECR(jitAssignable);
						break;
					case POST_INCR_KIND:
						result = jitFactory.MakePOST_INCR(jitAssignable);
						break;
					case POST_DECR_KIND:
						result = jitFactory.MakePOST_DECR(jitAssignable);
						break;
					default:
						throw new IlrJitterException(); // NOT expected.
				}
				return result;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITExpr MakeIncrValue(IlrUnaryOperator oper, SolbevanJITExpr jitValue) {

			IlrReflectMethod method = oper.GetCustomOperator();
			if (method != null) {
				if (method.IsStatic()) {
					SolbevanJITExpr[] arguments = new SolbevanJITExpr[]{jitValue};
					return MakeStaticMethodExpr(method, arguments);
				} else {
					return MakeMethodExpr(jitValue, method
							, IlrValueJitter.NO_EXPRS);
				}
			} else {
				int kind = oper.GetKind();
				SolbevanJITExpr result = null;
				switch (kind) {
					case PRE_INCR_KIND:
						result = jitFactory.MakePRE_INCR(jitValue);
						break;
					case PRE_DECR_KIND:
						result = jitFactory.MakePRE_DECR(jitValue);
						break;
					case POST_INCR_KIND:
						result = jitFactory.MakeADD(jitValue, 1);
						break;
					case POST_DECR_KIND:
						result = jitFactory.MakeSUB(jitValue, 1);
						break;
					default:
						throw new IlrJitterException(); // NOT expected.
				}
				return result;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrVariableBinding assignable
										, IlrRtValue value_ren) {

			return MakeStaticAssignment(assignable, null, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrVariableBinding assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			String name = assignable.name;
			if ((IsDebuggingActivated()) && (name != null)) {
				IlrReflectClass type = assignable.type;
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr jitValue = GetVariable(assignable);
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitValue, oper, jitRhs);
				// Protects the sub-expressions from modifications
				// during the assignment to enable MOVE/BACK evaluation.
				SolbevanJITType type_0 = jitAssignment.GetType();
				String valueName = GetNextName();
				SolbevanJITLocal tempVar = jitFactory.MakeLocal(0, type_0, valueName);
				SolbevanJITLetExpr letExpr = jitFactory.MakeLet(tempVar
							, jitAssignment);
				// Makes debugging expressions in the scope of the local
				// variable.				
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyAssignVariable(djitExpr
										, name
										, type
										, jitValue
										, true);
				// The notification is added to the let's body, after its initializer, so it
				// reports the variable only once the store has happened.
				letExpr.AddExpression(jitNotify2);
				return letExpr;
			} else {
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitValue, oper
															, jitRhs);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrVariableBinding assignable) {

			String name = assignable.name;
			if ((IsDebuggingActivated()) && (name != null)) {
				IlrReflectClass type = assignable.type;
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					SolbevanJITExpr jitValue = GetVariable(assignable);
					SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper
																, jitValue);
					// Protects the sub-expressions from modifications
					// during the assignement to enable MOVE/BACK evaluation.
					SolbevanJITType type_0 = jitAssignment.GetType();
					String valueName = GetNextName();
					SolbevanJITLocal tempVar = jitFactory.MakeLocal(0, type_0
								, valueName);
					SolbevanJITLetExpr letExpr = jitFactory.MakeLet(tempVar
								, jitAssignment);
					// Makes debugging expressions in the scope of the local
					// variable.
					SolbevanJITExpr jitNotify2 = djit.MakeNotifyAssignVariable(
							djitExpr
							, name
							, type
							, jitValue
							, true);
					letExpr.AddExpression(jitNotify2);
				return letExpr;
			} else {
					SolbevanJITExpr jitValue = MakeExpr(assignable);
					SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitValue);
					return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtArrayElement assignable
										, IlrRtValue value_ren) {

			return MakeStaticAssignment(assignable, null, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtArrayElement assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			if (IsDebuggingActivated()) {
				// OPTIM: Since the debugger works slowly, it is not very important
				// to have optimal code generation.
				// Currently, only the 1-dimension array element assignment is
				// optimized.
				IlrRtValue[] indexes = assignable.indexes;
				int nbIndexes = indexes.Length;
				if (nbIndexes != 1) {
					// Makes jit expressions on the original context, outside
					// the scope of the local variable.
					IlrRtValue rhsArray = assignable.array;
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					// Makes a local variable for the index during the assignment.
					SolbevanJITExpr jitArray = MakeExpr(rhsArray);
					SolbevanJITType javaType = jitArray.GetType();
					String varName = GetNextName();
					SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
					SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
					SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitArray);
					// One local variable for each index
					SolbevanJITLocalExpr[] jitRefs = new SolbevanJITLocalExpr[nbIndexes];
					SolbevanJITLetExpr indexLet1 = null;
					SolbevanJITLetExpr indexLet2 = null;
					// Chains each index let inside the previous one: indexLet1 stays the outermost
					// and indexLet2 moves to the newest. With two indexes, let i0 becomes
					// indexLet1, let i1 is added inside it and becomes indexLet2, and i1 is the
					// let that later receives the assignment.
					for (int i = 0; i < nbIndexes; i++) {
						IlrRtValue index = indexes[i];
						SolbevanJITExpr jitIndex = MakeExpr(index);
						SolbevanJITType javaType2 = jitIndex.GetType();
						String varName2 = GetNextName();
						SolbevanJITLocal jitVar2 = jitFactory.MakeLocal(0, javaType2, varName2);
						SolbevanJITLocalExpr jitRef2 = jitFactory.MakeRef(jitVar2);
						SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar2, jitIndex);
						jitRefs[i] = jitRef2;
						// Adds jitLet2 in chain
						if (indexLet1 == null) {
							indexLet1 = jitLet2;
						} else {
							indexLet2.AddExpression(jitLet2);
						}
						indexLet2 = jitLet2;
					}
					// The temporary variable for DJIT's stop in the middle of assignment
					SolbevanJITIndexExpr jitMainIndex = jitFactory.MakeIndex(jitRef, jitRefs);
					SolbevanJITType javaType3 = jitMainIndex.GetType();
					String varName3 = GetNextName();
					SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType3, varName3);
					SolbevanJITLocalExpr jitTmpVarRef = jitFactory.MakeRef(jitTmpVar);
					// The temporary starts from the element type's default value and receives the
					// element's value right after the store.
					SolbevanJITExpr jitDefValue = jitFactory.MakeDefaultValue(javaType3);
					SolbevanJITLetExpr jitTmpLet = jitFactory.MakeLet(jitTmpVar, jitDefValue);
					// Assignment
					SolbevanJITExpr jitRhs = MakeExpr(value_ren);
					SolbevanJITExpr jitAssignment = MakeAssignment(jitMainIndex, oper, jitRhs);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpVarRef, jitMainIndex);
					// Debugging notification
					SolbevanJITExpr jitNotifyAssign = djit.MakeNotifyAssignArrayElement(djitExpr
											   , jitRef
											   , jitRefs);
					// Assembly order matters here. The array let goes inside the temporary's let
					// and the first index let inside the array let. Inside the last index let, the
					// assignment, the copy and the notification run in that order, after the array
					// and all indexes are bound.
					jitTmpLet.AddExpression(jitLet);
					jitLet.AddExpression(indexLet1);
					indexLet2.AddExpression(jitAssignment);
					indexLet2.AddExpression(jitStore);
					indexLet2.AddExpression(jitNotifyAssign);
					return jitTmpLet;
				} else {
					// OPTIM: special case when there is only one index, which is the
					// case most of the time.
					// Makes jit expressions on the original context, outside
					// the scope of the local variable.
					// No IFs here.
					IlrRtValue rhsArray = assignable.array;
					// Single-index path: the same nesting, with one array local and one index
					// local instead of a chain of index lets.
					IlrRtValue rhsIndex = indexes[0];
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					// Makes a local variable for the index during the assignment.
					SolbevanJITExpr jitArray = MakeExpr(rhsArray);
					SolbevanJITType javaType = jitArray.GetType();
					String varName = GetNextName();
					SolbevanJITLocal jitArrayVar = jitFactory.MakeLocal(0, javaType, varName);
					SolbevanJITLocalExpr jitArrayVarRef = jitFactory.MakeRef(jitArrayVar);
					SolbevanJITLetExpr jitArrayVarLet = jitFactory.MakeLet(jitArrayVar, jitArray);
					SolbevanJITExpr jitIndex = MakeExpr(rhsIndex);
					SolbevanJITType javaType2 = jitIndex.GetType();
					String varName2 = GetNextName();
					SolbevanJITLocal jitIndexVar = jitFactory.MakeLocal(0, javaType2, varName2);
					SolbevanJITLocalExpr jitIndexVarRef = jitFactory.MakeRef(jitIndexVar);
					SolbevanJITLetExpr jitIndexVarLet = jitFactory.MakeLet(jitIndexVar, jitIndex);
					SolbevanJITIndexExpr jitMainIndex = jitFactory.MakeIndex(jitArrayVarRef
														, jitIndexVarRef);
					// The temporary variable for DJIT's stop in the middle of assignment
					SolbevanJITType javaType3 = jitMainIndex.GetType();
					String varName3 = GetNextName();
					SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType3, varName3);
					SolbevanJITLocalExpr jitTmpVarRef = jitFactory.MakeRef(jitTmpVar);
					SolbevanJITExpr jitDefValue = jitFactory.MakeDefaultValue(javaType3);
					SolbevanJITLetExpr jitTmpLet = jitFactory.MakeLet(jitTmpVar, jitDefValue);
					// Assignment
					SolbevanJITExpr jitRhs = MakeExpr(value_ren);
					SolbevanJITExpr jitAssignment = MakeAssignment(jitMainIndex, oper, jitRhs);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpVarRef
												, jitMainIndex);
					// Debugging notification
					SolbevanJITExpr jitNotifyAssign = djit.MakeNotifyAssignArrayElement(
												 djitExpr
												 , jitArrayVarRef
												 , jitIndexVarRef);
					// Here the temporary's let encloses the array let, which encloses the index
					// let. The assignment, the copy into the temporary and the notification follow
					// one another inside the index let.
					jitTmpLet.AddExpression(jitArrayVarLet);
					jitArrayVarLet.AddExpression(jitIndexVarLet);
					jitIndexVarLet.AddExpression(jitAssignment);
					jitIndexVarLet.AddExpression(jitStore);
					jitIndexVarLet.AddExpression(jitNotifyAssign);
					return jitTmpLet;
				}
			} else {
				// Without debugging the element expression is built directly, so the array and
				// index expressions are evaluated where the assignment uses them.
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitValue, oper
															, jitRhs);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrRtArrayElement assignable) {

			if (IsDebuggingActivated()) {
				// OPTIM: Since the debugger works slowly, it is not very important
				// to have optimal code generation.
				// Currently, only the 1-dimension array element assignment is
				// optimized.
				IlrRtValue[] indexes = assignable.indexes;
				int nbIndexes = indexes.Length;
				if (nbIndexes != 1) {
					// Makes jit expressions on the original context, outside
					// the scope of the local variable.
					IlrRtValue rhsArray = assignable.array;
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					// Makes a local variable for the index during the assignment.
					SolbevanJITExpr jitArray = MakeExpr(rhsArray);
					SolbevanJITType javaType = jitArray.GetType();
					String varName = GetNextName();
					SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
					SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
					SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitArray);
					// One local variable for each index
					SolbevanJITLocalExpr[] jitRefs = new SolbevanJITLocalExpr[nbIndexes];
					SolbevanJITLetExpr indexLet1 = null;
					SolbevanJITLetExpr indexLet2 = null;
					for (int i = 0; i < nbIndexes; i++) {
						IlrRtValue index = indexes[i];
						SolbevanJITExpr jitIndex = MakeExpr(index);
						SolbevanJITType javaType2 = jitIndex.GetType();
						String varName2 = GetNextName();
						SolbevanJITLocal jitVar2 = jitFactory.MakeLocal(0, javaType2, varName2);
						SolbevanJITLocalExpr jitRef2 = jitFactory.MakeRef(jitVar2);
						SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar2, jitIndex);
						jitRefs[i] = jitRef2;
						// Adds jitLet2 in chain
						if (indexLet1 == null) {
							indexLet1 = jitLet2;
						} else {
							indexLet2.AddExpression(jitLet2);
						}
						indexLet2 = jitLet2;
					}
					// The temporary variable for DJIT's stop in the middle of assignment
					SolbevanJITIndexExpr jitMainIndex = jitFactory.MakeIndex(jitRef, jitRefs);
					// The increment is built on the element indexed through the array and index
					// locals, so the increment and the later notification refer to the same
					// element.
					SolbevanJITExpr jitOperation = MakeIncrAssignment(oper, jitMainIndex);
					SolbevanJITType javaType3 = jitOperation.GetType();
					String varName3 = GetNextName();
					SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType3, varName3);
					SolbevanJITLocalExpr jitTmpVarRef = jitFactory.MakeRef(jitTmpVar);
					SolbevanJITExpr jitDefValue = jitFactory.MakeDefaultValue(javaType3);
					SolbevanJITLetExpr jitTmpLet = jitFactory.MakeLet(jitTmpVar, jitDefValue);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpVarRef
												, jitOperation);
					// Debugging notification
					SolbevanJITExpr jitNotifyAssign = djit.MakeNotifyAssignArrayElement(djitExpr
											   , jitRef
											   , jitRefs);
					jitTmpLet.AddExpression(jitLet);
					jitLet.AddExpression(indexLet1);
					// Only the store into the temporary and the notification are appended; the
					// increment runs inside the store.
					indexLet2.AddExpression(jitStore);
					indexLet2.AddExpression(jitNotifyAssign);
					return jitTmpLet;
				} else {
					// OPTIM: special case when there is only one index, which is the
					// case most of the time.
					// Makes jit expressions on the original context, outside
					// the scope of the local variable.
					IlrRtValue rhsArray = assignable.array;
					IlrRtValue rhsIndex = indexes[0];
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					// Makes a local variable for the index during the assignment.
					SolbevanJITExpr jitArray = MakeExpr(rhsArray);
					SolbevanJITType javaType = jitArray.GetType();
					String varName = GetNextName();
					SolbevanJITLocal jitArrayVar = jitFactory.MakeLocal(0, javaType, varName);
					SolbevanJITLocalExpr jitArrayVarRef = jitFactory.MakeRef(jitArrayVar);
					SolbevanJITLetExpr jitArrayVarLet = jitFactory.MakeLet(jitArrayVar, jitArray);
					SolbevanJITExpr jitIndex = MakeExpr(rhsIndex);
					SolbevanJITType javaType2 = jitIndex.GetType();
					String varName2 = GetNextName();
					SolbevanJITLocal jitIndexVar = jitFactory.MakeLocal(0, javaType2, varName2);
					SolbevanJITLocalExpr jitIndexVarRef = jitFactory.MakeRef(jitIndexVar);
					SolbevanJITLetExpr jitIndexVarLet = jitFactory.MakeLet(jitIndexVar, jitIndex);
					SolbevanJITIndexExpr jitMainIndex = jitFactory.MakeIndex(jitArrayVarRef
														, jitIndexVarRef);
					SolbevanJITExpr jitOperation = MakeIncrAssignment(oper, jitMainIndex);
					SolbevanJITType javaType3 = jitOperation.GetType();
					String varName3 = GetNextName();
					SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType3, varName3);
					SolbevanJITLocalExpr jitTmpVarRef = jitFactory.MakeRef(jitTmpVar);
					SolbevanJITExpr jitDefValue = jitFactory.MakeDefaultValue(javaType3);
					SolbevanJITLetExpr jitTmpLet = jitFactory.MakeLet(jitTmpVar, jitDefValue);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpVarRef
												, jitOperation);
					// Debugging notification
					SolbevanJITExpr jitNotifyAssign = djit.MakeNotifyAssignArrayElement(
												 djitExpr
												 , jitArrayVarRef
												 , jitIndexVarRef);
					// Same order as the multi-index branch: the bound array, then the bound index,
					// then the store of the increment result, then the notification.
					jitTmpLet.AddExpression(jitArrayVarLet);
					jitArrayVarLet.AddExpression(jitIndexVarLet);
					jitIndexVarLet.AddExpression(jitStore);
					jitIndexVarLet.AddExpression(jitNotifyAssign);
					return jitTmpLet;
				}
			} else {
				// Non-debug path: MakeExpr of the element gives the indexed access, which
				// MakeIncrAssignment increments in place.
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtFieldValue assignable
										, IlrRtValue value_ren) {

			return MakeStaticAssignment(assignable, null, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtFieldValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			if (IsDebuggingActivated()) {
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
				IlrRtValue rhsObject = assignable.objectValue;
				IlrReflectField rfield = assignable.field;
				System.Reflection.FieldInfo field = rfield.GetNativeField();
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				// Primary expression
				SolbevanJITExpr jitAssignable = MakeExpr(rhsObject);
				SolbevanJITType javaType = jitAssignable.GetType();
				String varName = GetNextName();
				SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitAssignable);
				// Assigned expression
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITType javaType_0 = jitRhs.GetType();
				String varName_0 = GetNextName();
				SolbevanJITLocal jitVar2 = jitFactory.MakeLocal(0, javaType_0, varName_0);
				SolbevanJITLocalExpr jitRef2 = jitFactory.MakeRef(jitVar2);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar2, jitRhs);
				// Reflective access
				SolbevanJITField javaField = jitReflect.GetField(field);
				SolbevanJITFieldExpr jitAccess = jitFactory.MakeField(jitRef, javaField);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitAccess, oper, jitRef2);
				SolbevanJITType javaType_1 = jitAssignment.GetType();
				String varName_1 = GetNextName();
				SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, javaType_1, varName_1);
				SolbevanJITLocalExpr tmpRef = jitFactory.MakeRef(tmpVar);
				SolbevanJITExpr tmpInitExpr = jitFactory.MakeDefaultValue(javaType_1);
				SolbevanJITLetExpr tmpLet = jitFactory.MakeLet(tmpVar, tmpInitExpr);
				// The start notification receives the local holding the new value, not the field,
				// so it can report the value before the field changes.
				SolbevanJITExpr jitNotify = djit.MakeNotifyAssignField(djitExpr
															, jitRef
															, assignable.field
															, jitRef2);
				SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(tmpRef
															, jitAccess);
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyEndAssignField(djitExpr
																, jitRef
																, assignable.field
																, jitRef2);
				// Inside the right-hand side's let, four steps run in order: announce the
				// assignment with the new value, assign, copy the field into the temporary, then
				// announce the end of the assignment. The object and value lets enclose all four.
				tmpLet.AddExpression(jitLet);
				jitLet.AddExpression(jitLet2);
				jitLet2.AddExpression(jitNotify);
				jitLet2.AddExpression(jitAssignment);
				jitLet2.AddExpression(jitStore);
				jitLet2.AddExpression(jitNotify2);
				return tmpLet;
			} else {
				// Non-debug path: MakeExpr of the field value gives the access expression
				// directly, and the object expression is evaluated where the assignment uses it.
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitValue, oper
															, jitRhs);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrRtFieldValue assignable) {

			if (IsDebuggingActivated()) {
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
				IlrRtValue rhsObject = assignable.objectValue;
				IlrReflectField rfield = assignable.field;
				System.Reflection.FieldInfo field = rfield.GetNativeField();
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				// Primary expression
				SolbevanJITExpr jitAssignable = MakeExpr(rhsObject);
				SolbevanJITType javaType = jitAssignable.GetType();
				String varName = GetNextName();
				SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitAssignable);
				// Reflective access
				SolbevanJITField javaField = jitReflect.GetField(field);
				SolbevanJITFieldExpr jitAccess = jitFactory.MakeField(jitRef, javaField);
				SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitAccess);
				SolbevanJITType javaType_0 = jitAssignment.GetType();
				String varName_0 = GetNextName();
				SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, javaType_0, varName_0);
				SolbevanJITLocalExpr tmpRef = jitFactory.MakeRef(tmpVar);
				SolbevanJITExpr tmpInitExpr = jitFactory.MakeDefaultValue(javaType_0);
				SolbevanJITLetExpr tmpLet = jitFactory.MakeLet(tmpVar, tmpInitExpr);
				SolbevanJITExpr jitNotify = djit.MakeNotifyAssignField(djitExpr
															, jitRef
															, assignable.field
															, jitAccess);
				SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(tmpRef
															, jitAssignment);
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyEndAssignField(djitExpr
																, jitRef
																, assignable.field
																, jitAccess);
				// The object let holds the three steps in order: start notification, increment
				// stored into the temporary, end notification.
				tmpLet.AddExpression(jitLet);
				jitLet.AddExpression(jitNotify);
				jitLet.AddExpression(jitStore);
				jitLet.AddExpression(jitNotify2);
				return tmpLet;
			} else {
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtFieldValue assignable
										, IlrRtValue value_ren) {

			IlrReflectField field = assignable.field;
			IlrRtValue objectValue = assignable.objectValue;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			SolbevanJITExpr jitObject = MakeExpr(objectValue);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver
							, jitObject, jitValue);
			return jitAssignment;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtFieldValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			// Primary object
			IlrRtValue objectValue = assignable.objectValue;
			SolbevanJITExpr jitLiteValue = MakeExpr(objectValue);
			SolbevanJITType javaType = jitLiteValue.GetType();
			String varName = GetNextName();
			SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
			// Field access
			IlrReflectField field = assignable.field;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = djit.MakeGet(field, jitDriver, jitRef);
			SolbevanJITExpr jitValue2 = MakeExpr(value_ren);
			SolbevanJITExpr jitRight = MakeAssignmentValue(jitValue, oper, jitValue2);
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver, jitRef
						, jitRight);
			SolbevanJITType javaType_0 = jitAssignment.GetType();
			int kind = javaType_0.GetKind();
			// A void Set is wrapped directly as let object = ... in set. Otherwise the Set result
			// is stored into an extra temporary whose let encloses the object let.
			if (kind == VOID_TYPE_KIND) {
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitLiteValue
															, jitAssignment);
				return jitLet;
			} else {
				String varName2 = GetNextName();
				SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType_0, varName2);
				SolbevanJITExpr jitDefValue = jitFactory.MakeDefaultValue(javaType_0);
				SolbevanJITLocalExpr jitTmpVarRef = jitFactory.MakeRef(jitTmpVar);
				SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpVarRef
															, jitAssignment);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar, jitLiteValue
															, jitStore);
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitTmpVar
															, jitDefValue, jitLet2);
				return jitLet;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicIncr(IlrUnaryOperator oper
								, IlrRtFieldValue assignable) {

			IlrReflectField field = assignable.field;
			IlrReflectClass class_ = field.GetReflectType();
			String varName = GetNextName();
			SolbevanJITType javaType = MakeType(class_);
			SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITExpr tmpVarRef = jitFactory.MakeRef(tmpVar);
			SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType);
			SolbevanJITLetExpr tmpLet = jitFactory.MakeLet(tmpVar, defValue);
			IlrRtValue objectValue = assignable.objectValue;
			SolbevanJITExpr lValue = MakeExpr(objectValue);
			String varName2 = GetNextName();
			SolbevanJITType javaType2 = lValue.GetType();
			SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType2, varName2);
			SolbevanJITExpr jitRef = jitFactory.MakeRef(jitVar);
			SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar, lValue);
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = djit.MakeGet(field, jitDriver, jitRef);
			SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(tmpVarRef, jitValue);
			SolbevanJITExpr jitValue2 = MakeIncrValue(oper, tmpVarRef);
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver, jitRef
						, jitValue2);
			// The object let sits inside the temporary's let. The read into the temporary comes
			// before the write, because the written value is computed from the temporary.
			tmpLet.AddExpression(jitLet2);
			jitLet2.AddExpression(jitStore);
			jitLet2.AddExpression(jitAssignment);
			return tmpLet;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtStaticFieldValue assignable
										, IlrRtValue value_ren) {

			return MakeStaticAssignment(assignable, null, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtStaticFieldValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {
			if (IsDebuggingActivated()) {
				IlrReflectField rfield = assignable.field;
				System.Reflection.FieldInfo field = rfield.GetNativeField();
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				// Assigned expression
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITType javaType = jitRhs.GetType();
				String varName = GetNextName();
				SolbevanJITLocal jitVar2 = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITLocalExpr jitRef2 = jitFactory.MakeRef(jitVar2);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar2, jitRhs);
				// Reflective access
				SolbevanJITField javaField = jitReflect.GetField(field);
				SolbevanJITFieldExpr jitAccess = jitFactory.MakeField(javaField);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitAccess, oper
															, jitRef2);
				SolbevanJITType javaType2 = jitAssignment.GetType();
				String varName2 = GetNextName();
				SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, javaType2, varName2);
				SolbevanJITLocalExpr tmpRef = jitFactory.MakeRef(tmpVar);
				SolbevanJITExpr tmpInitExpr = jitFactory.MakeDefaultValue(javaType2);
				SolbevanJITLetExpr tmpLet = jitFactory.MakeLet(tmpVar, tmpInitExpr);
				SolbevanJITExpr jitNotify = djit.MakeNotifyAssignStaticField(
							djitExpr
							, rfield
							, jitRef2);
				SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(tmpRef
															, jitAccess);
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyEndAssignStaticField(
							djitExpr
							, rfield
							, jitRef2);
				// Order inside the value's let: start notification, assignment, copy into the
				// temporary, end notification.
				tmpLet.AddExpression(jitLet2);
				jitLet2.AddExpression(jitNotify);
				jitLet2.AddExpression(jitAssignment);
				jitLet2.AddExpression(jitStore);
				jitLet2.AddExpression(jitNotify2);
				return tmpLet;
			} else {
				// Non-debug path: the static field access from MakeExpr is assigned directly.
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitRhs = MakeExpr(value_ren);
				SolbevanJITExpr jitAssignment = MakeAssignment(jitValue, oper, jitRhs);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrRtStaticFieldValue assignable) {

			if (IsDebuggingActivated()) {
				IlrReflectField rfield = assignable.field;
				System.Reflection.FieldInfo field = rfield.GetNativeField();
				// Makes jit expressions on the original context, outside
				// the scope of the local variable.
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				// Accesses are in the scope of the local variable.
				SolbevanJITField javaField = jitReflect.GetField(field);
				SolbevanJITFieldExpr jitAccess = jitFactory.MakeField(javaField);
				SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitAccess);
				SolbevanJITType javaType = jitAssignment.GetType();
				String varName = GetNextName();
				SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITLocalExpr tmpRef = jitFactory.MakeRef(tmpVar);
				SolbevanJITExpr tmpInitExpr = jitFactory.MakeDefaultValue(javaType);
				SolbevanJITLetExpr tmpLet = jitFactory.MakeLet(tmpVar, tmpInitExpr);
				SolbevanJITExpr jitNotify = djit.MakeNotifyAssignStaticField(
								djitExpr
								, rfield
								, jitAccess);
				SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(tmpRef, jitAssignment);
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyEndAssignStaticField(
								djitExpr
								, rfield
								, jitAccess);
				// With no object or value locals, all three steps sit directly in the temporary's
				// let.
				tmpLet.AddExpression(jitNotify);
				tmpLet.AddExpression(jitStore);
				tmpLet.AddExpression(jitNotify2);
				return tmpLet;
			} else {
				SolbevanJITExpr jitValue = MakeExpr(assignable);
				SolbevanJITExpr jitAssignment = MakeIncrAssignment(oper, jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtStaticFieldValue assignable
										, IlrRtValue value_ren) {

			IlrReflectField field = assignable.field;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver, jitValue);
			return jitAssignment;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtStaticFieldValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			IlrReflectField field = assignable.field;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = djit.MakeGet(field, jitDriver);
			SolbevanJITExpr jitValue2 = MakeExpr(value_ren);
			SolbevanJITExpr jitRight = MakeAssignmentValue(jitValue, oper, jitValue2);
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver, jitRight);
			return jitAssignment;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicIncr(IlrUnaryOperator oper
								, IlrRtStaticFieldValue assignable) {

			IlrReflectField field = assignable.field;
			IlrReflectClass class_ = field.GetReflectType();
			SolbevanJITType javaType = MakeType(class_);
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = djit.MakeGet(field, jitDriver);
			String varName = GetNextName();
			SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITExpr jitVarRef = jitFactory.MakeRef(jitVar);
			SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitVar, jitValue);
			SolbevanJITExpr jitValue2 = MakeIncrValue(oper, jitVarRef);
			SolbevanJITExpr jitAssignment = djit.MakeSet(field, jitDriver, jitValue2);
			jitLet.AddExpression(jitAssignment);
			return jitLet;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtComponentPropertyValue assignable
										, IlrRtValue value_ren) {

			IlrReflectComponentProperty property = assignable.property;
			System.Reflection.MethodInfo method = property.GetNativeWriteMethod();
			SolbevanJITMethod javaMethod = jitReflect.GetMethod(method);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitAssignment = jitFactory.MakeInvoke(javaMethod
										, new SolbevanJITExpr[]{jitValue});
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitValue2 = MakeExpr(objectValue);
				SolbevanJITExpr jitAssignment = jitFactory.MakeInvoke(jitValue2
										, javaMethod, new SolbevanJITExpr[]{jitValue});
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtComponentPropertyValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			IlrReflectComponentProperty property = assignable.property;
			System.Reflection.MethodInfo readMethod = property.GetNativeReadMethod();
			System.Reflection.MethodInfo writeMethod = property.GetNativeWriteMethod();
			SolbevanJITMethod javaReadMethod = jitReflect.GetMethod(readMethod);
			SolbevanJITMethod javaWriteMethod = jitReflect.GetMethod(writeMethod);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitPrimaryGet = jitFactory.MakeInvoke(javaReadMethod);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
										, jitValue);
				SolbevanJITExpr jitAssignment = jitFactory.MakeInvoke(javaWriteMethod
										, new SolbevanJITExpr[]{jitValue2});
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitPrimary = MakeExpr(objectValue);
				SolbevanJITType primaryType = jitPrimary.GetType();
				String tmpVarName = GetNextName();
				SolbevanJITLocal tmpVar = jitFactory.MakeLocal(0, primaryType
										, tmpVarName);
				SolbevanJITLocalExpr tmpVarRef = jitFactory.MakeRef(tmpVar);
				SolbevanJITExpr jitPrimaryGet = jitFactory.MakeInvoke(tmpVarRef
										, javaReadMethod);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
										, jitValue);
				SolbevanJITExpr jitAssignment = jitFactory.MakeInvoke(tmpVarRef
										, javaWriteMethod, new SolbevanJITExpr[]{
										jitValue2});
				SolbevanJITType javaType = jitAssignment.GetType();
				int kind = javaType.GetKind();
				// A void write method is wrapped as let object = ... in write(...). Otherwise an
				// outer temporary receives the write's result, around the object let.
				if (kind == VOID_TYPE_KIND) {
					SolbevanJITLetExpr result = jitFactory.MakeLet(tmpVar, jitPrimary
									, new SolbevanJITExpr[]{jitAssignment});
					return result;
				} else {
					String tmpVarName2 = GetNextName();
					SolbevanJITLocal valueVar = jitFactory.MakeLocal(0, javaType
										, tmpVarName2);
					SolbevanJITExpr valueInit = jitFactory.MakeDefaultValue(javaType);
					SolbevanJITLocalExpr valueVarRef = jitFactory.MakeRef(valueVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(valueVarRef
										, jitAssignment);
					SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(tmpVar, jitPrimary
										, new SolbevanJITExpr[]{jitStore});
					SolbevanJITLetExpr jitLet4 = jitFactory.MakeLet(valueVar
										, valueInit, new SolbevanJITExpr[]{jitLet2});
					return jitLet4;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrRtComponentPropertyValue assignable) {

			IlrReflectComponentProperty property = assignable.property;
			IlrReflectClass class_ = property.GetType();
			System.Reflection.MethodInfo readMethod = property.GetNativeReadMethod();
			System.Reflection.MethodInfo writeMethod = property.GetNativeWriteMethod();
			SolbevanJITMethod javaReadMethod = jitReflect.GetMethod(readMethod);
			SolbevanJITMethod javaWriteMethod = jitReflect.GetMethod(writeMethod);
			String varName = GetNextName();
			SolbevanJITType javaType = MakeType(class_);
			if (assignable.IsStatic()) {
				SolbevanJITLocal jitTmp = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITExpr jitValue = jitFactory.MakeRef(jitTmp);
				SolbevanJITInvokeExpr jitSet = jitFactory.MakeInvoke(javaWriteMethod
										, new SolbevanJITExpr[]{});
				SolbevanJITExpr jitGet = jitFactory.MakeInvoke(javaReadMethod
										, new SolbevanJITExpr[]{});
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitTmp, jitGet
										, new SolbevanJITExpr[]{jitSet});
				SolbevanJITExpr jitOperation = MakeIncrValue(oper, jitValue);
				jitSet.AddArgument(jitOperation);
				return jitLet;
			} else {
				SolbevanJITLocal jitTmp = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITExpr jitValue = jitFactory.MakeRef(jitTmp);
				SolbevanJITExpr tmpValue = jitFactory.MakeDefaultValue(javaType);
				SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitTmp, tmpValue);
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				String varName2 = GetNextName();
				SolbevanJITType javaType3 = jitObject.GetType();
				SolbevanJITLocal jitObjectTmp = jitFactory.MakeLocal(0, javaType3
											, varName2);
				SolbevanJITExpr jitObjectRef = jitFactory.MakeRef(jitObjectTmp);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitObjectTmp, jitObject);
				SolbevanJITExpr jitMethod1 = jitFactory.MakeInvoke(jitObjectRef
											, javaReadMethod);
				SolbevanJITExpr jitOperation1 = jitFactory.MakeASSIGN(jitValue
											, jitMethod1);
				SolbevanJITInvokeExpr jitMethod2 = jitFactory.MakeInvoke(jitObjectRef
											, javaWriteMethod);
				SolbevanJITExpr jitOperation2 = MakeIncrValue(oper, jitValue);
				// The object let sits inside the temporary's let and runs the read into the
				// temporary before the write; the write's argument is added last.
				jitLet.AddExpression(jitLet2);
				jitLet2.AddExpression(jitOperation1);
				jitLet2.AddExpression(jitMethod2);
				jitMethod2.AddArgument(jitOperation2);
				return jitLet;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtComponentPropertyValue assignable
										, IlrRtValue value_ren) {

			IlrReflectComponentProperty property = assignable.property;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
								, jitValue);
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
										, jitObject, jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtComponentPropertyValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			IlrReflectComponentProperty property = assignable.property;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitPrimaryGet = djit.MakeRead(property, jitDriver);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
										, jitValue);
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
										, jitValue2);
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				SolbevanJITType javaType = jitObject.GetType();
				String varName = GetNextName();
				SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType, varName);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
				SolbevanJITExpr jitPrimaryGet = djit.MakeRead(property, jitDriver
										, jitRef);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
										, jitValue);
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
										, jitRef, jitValue2);
				SolbevanJITType javaType_0 = jitAssignment.GetType();
				int kind = javaType_0.GetKind();
				if (kind == VOID_TYPE_KIND) {
					SolbevanJITLetExpr result = jitFactory.MakeLet(jitVar, jitObject
									, new SolbevanJITExpr[]{jitAssignment});
					return result;
				} else {
					String varName2 = GetNextName();
					SolbevanJITLocal jitTmpVar = jitFactory.MakeLocal(0, javaType_0
									, varName2);
					SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType_0);
					SolbevanJITLocalExpr jitTmpRef = jitFactory.MakeRef(jitTmpVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(jitTmpRef
											, jitAssignment);
					SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar, jitObject
									, new SolbevanJITExpr[]{jitStore});
					SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitTmpVar, defValue
									, new SolbevanJITExpr[]{jitLet2});
					return jitLet;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicIncr(IlrUnaryOperator oper
								, IlrRtComponentPropertyValue assignable) {

			IlrReflectComponentProperty property = assignable.property;
			IlrReflectClass primaryType = property.GetType();
			String varName = GetNextName();
			SolbevanJITType javaType = MakeType(primaryType);
			SolbevanJITLocal primaryVar = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITExpr primaryVarRef = jitFactory.MakeRef(primaryVar);
			SolbevanJITExpr tmpValue = jitFactory.MakeDefaultValue(javaType);
			SolbevanJITLetExpr jitLet3 = jitFactory.MakeLet(primaryVar, tmpValue);
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			if (assignable.IsStatic()) {
				SolbevanJITExpr getValue = djit.MakeRead(property, jitDriver);
				SolbevanJITExpr jitPrimaryVarAssignment = jitFactory.MakeASSIGN(primaryVarRef
										, getValue);
				SolbevanJITExpr jitValue = MakeIncrValue(oper, primaryVarRef);
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
										, jitValue);
				jitLet3.AddExpression(jitPrimaryVarAssignment);
				jitLet3.AddExpression(jitAssignment);
				return jitLet3;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				String varName2 = GetNextName();
				SolbevanJITType javaType_0 = jitObject.GetType();
				SolbevanJITLocal tmpVar2 = jitFactory.MakeLocal(0, javaType_0, varName2);
				SolbevanJITExpr tmpVar2Ref = jitFactory.MakeRef(tmpVar2);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(tmpVar2, jitObject);
				SolbevanJITExpr getValue = djit.MakeRead(property, jitDriver
										, tmpVar2Ref);
				SolbevanJITExpr jitPrimaryVarAssignment = jitFactory.MakeASSIGN(primaryVarRef
										, getValue);
				SolbevanJITExpr jitValue = MakeIncrValue(oper, primaryVarRef);
				SolbevanJITExpr jitAssignment = djit.MakeWrite(property, jitDriver
										, tmpVar2Ref, jitValue);
				jitLet3.AddExpression(jitLet2);
				jitLet2.AddExpression(jitPrimaryVarAssignment);
				jitLet2.AddExpression(jitAssignment);				
				return jitLet3;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtIndexedComponentPropertyValue assignable
										, IlrRtValue value_ren) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			System.Reflection.MethodInfo method = property.GetNativeWriteMethod();
			SolbevanJITMethod javaMethod = jitReflect.GetMethod(method);
			IlrRtValue[] indexes = assignable.arguments;
			SolbevanJITExpr[] jitIndexes = MakeExprs(indexes);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITInvokeExpr jitAssignment = jitFactory.MakeInvoke(javaMethod
						, jitIndexes);
				jitAssignment.AddArgument(jitValue);
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitValue2 = MakeExpr(objectValue);
				SolbevanJITInvokeExpr jitAssignment = jitFactory.MakeInvoke(jitValue2
						, javaMethod, jitIndexes);
				jitAssignment.AddArgument(jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticAssignment(IlrRtIndexedComponentPropertyValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			System.Reflection.MethodInfo readMethod = property.GetNativeReadMethod();
			System.Reflection.MethodInfo writeMethod = property.GetNativeWriteMethod();
			SolbevanJITMethod javaReadMethod = jitReflect.GetMethod(readMethod);
			SolbevanJITMethod javaWriteMethod = jitReflect.GetMethod(writeMethod);
			IlrRtValue[] indexes = assignable.arguments;
			int nbIndexes = indexes.Length;
			SolbevanJITExpr[] jitValues = MakeExprs(indexes);
			SolbevanJITLetExpr[] jitIndexes = MakeLetExprs(jitValues);
			SolbevanJITLetExpr first = jitIndexes[0];
			SolbevanJITLetExpr last = jitIndexes[nbIndexes - 1];
			SolbevanJITLocalExpr[] jitIndexVars = MakeLocalRefs(jitIndexes);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitPrimaryGet = jitFactory.MakeInvoke(javaReadMethod
													, jitIndexVars);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet
													, oper, jitValue);
				SolbevanJITInvokeExpr jitPrimarySet = jitFactory.MakeInvoke(
													javaWriteMethod
													, jitIndexVars);
				// The write call's type is read before the value argument is added, and its kind
				// decides whether the write is used directly or stored into a temporary declared
				// outside the index lets.
				SolbevanJITType javaType = jitPrimarySet.GetType();
				int kind = javaType.GetKind();
				jitPrimarySet.AddArgument(jitValue2);
				if (kind == VOID_TYPE_KIND) {
					last.AddExpression(jitPrimarySet);
					return first;
				} else {
					String varName = GetNextName();
					SolbevanJITLocal valueVar = jitFactory.MakeLocal(0, javaType
													, varName);
					SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType);
					SolbevanJITLocalExpr valueVarRef = jitFactory.MakeRef(valueVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(valueVarRef
													, jitPrimarySet);
					SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(valueVar, defValue
													, new SolbevanJITExpr[]{first});
					last.AddExpression(jitStore);
					return jitLet2;
				}
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				SolbevanJITType objectType = jitObject.GetType();
				String varName = GetNextName();
				SolbevanJITLocal objectVar = jitFactory.MakeLocal(0, objectType
													, varName);
				SolbevanJITLocalExpr objectVarRef = jitFactory.MakeRef(objectVar);
				SolbevanJITExpr jitPrimaryGet = jitFactory.MakeInvoke(objectVarRef
													, javaReadMethod
													, jitIndexVars);
				SolbevanJITExpr jitPrimaryValue = MakeAssignmentValue(jitPrimaryGet
													, oper, jitValue);
				SolbevanJITInvokeExpr jitPrimarySet = jitFactory.MakeInvoke(objectVarRef
													, javaWriteMethod
													, jitIndexVars);
				SolbevanJITType javaType = jitPrimarySet.GetType();
				int kind = javaType.GetKind();
				jitPrimarySet.AddArgument(jitPrimaryValue);
				// For an instance property the object let encloses the index lets, so the object
				// is evaluated before the indexes.
				if (kind == VOID_TYPE_KIND) {
					SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(objectVar, jitObject
													, new SolbevanJITExpr[]{first});
					last.AddExpression(jitPrimarySet);
					return jitLet2;
				} else {
					String varName2 = GetNextName();
					SolbevanJITLocal valueVar = jitFactory.MakeLocal(0, javaType
													, varName2);
					SolbevanJITExpr valueInit = jitFactory.MakeDefaultValue(javaType);
					SolbevanJITLocalExpr valueVarRef = jitFactory.MakeRef(valueVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(valueVarRef
													, jitPrimarySet);
					SolbevanJITLetExpr jitLet4 = jitFactory.MakeLet(objectVar
												, jitObject, new SolbevanJITExpr[]{first});
					SolbevanJITLetExpr jitLet5 = jitFactory.MakeLet(valueVar
												, valueInit, new SolbevanJITExpr[]{jitLet4});
					last.AddExpression(jitStore);
					return jitLet5;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeStaticIncr(IlrUnaryOperator oper
								, IlrRtIndexedComponentPropertyValue assignable) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			IlrReflectClass class_ = ((IlrReflectComponentProperty) property).GetType();
			System.Reflection.MethodInfo readMethod = property.GetNativeReadMethod();
			System.Reflection.MethodInfo writeMethod = property.GetNativeWriteMethod();
			SolbevanJITMethod javaReadMethod = jitReflect.GetMethod(readMethod);
			SolbevanJITMethod javaWriteMethod = jitReflect.GetMethod(writeMethod);
			String varName = GetNextName();
			SolbevanJITType javaType = MakeType(class_);
			SolbevanJITLocal jitTmp = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITExpr jitTmpRef = jitFactory.MakeRef(jitTmp);
			SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType);
			SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitTmp, defValue);
			IlrRtValue[] indexes = assignable.arguments;
			int nbIndexes = indexes.Length;
			SolbevanJITExpr[] jitIndexExprs = MakeExprs(indexes);
			SolbevanJITLetExpr[] jitIndexLets = MakeLetExprs(jitIndexExprs);
			SolbevanJITLetExpr first = jitIndexLets[0];
			SolbevanJITLetExpr last = jitIndexLets[nbIndexes - 1];
			SolbevanJITLocalExpr[] jitIndexes = MakeLocalRefs(jitIndexLets);
			if (assignable.IsStatic()) {
				SolbevanJITInvokeExpr jitValue = jitFactory.MakeInvoke(javaReadMethod
													, jitIndexes);
				SolbevanJITExpr jitAssignment = jitFactory.MakeASSIGN(jitTmpRef
													, jitValue);
				SolbevanJITInvokeExpr jitSet = jitFactory.MakeInvoke(javaWriteMethod
													, jitIndexes);
				SolbevanJITExpr jitOperation = MakeIncrValue(oper, jitTmpRef);
				// The write call gets its argument only after it has been placed in last.
				jitLet.AddExpression(first);
				last.AddExpression(jitAssignment);
				last.AddExpression(jitSet);
				jitSet.AddArgument(jitOperation);
				return jitLet;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				String varName2 = GetNextName();
				SolbevanJITType javaType_0 = jitObject.GetType();
				SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType_0, varName2);
				SolbevanJITExpr jitVarRef = jitFactory.MakeRef(jitVar);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(jitVar, jitObject
													, new SolbevanJITExpr[]{first});
				SolbevanJITInvokeExpr jitPrimaryGet = jitFactory.MakeInvoke(jitVarRef
													, javaReadMethod, jitIndexes);
				SolbevanJITExpr jitAssignment = jitFactory.MakeASSIGN(jitTmpRef
													, jitPrimaryGet);
				SolbevanJITInvokeExpr jitPrimarySet = jitFactory.MakeInvoke(jitVarRef
													, javaWriteMethod, jitIndexes);
				SolbevanJITExpr jitOperation = MakeIncrValue(oper, jitTmpRef);
				jitLet.AddExpression(jitLet2);
				last.AddExpression(jitAssignment);
				last.AddExpression(jitPrimarySet);
				jitPrimarySet.AddArgument(jitOperation);
				return jitLet;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtIndexedComponentPropertyValue assignable
										, IlrRtValue value_ren) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			IlrRtValue[] indexes = assignable.arguments;
			SolbevanJITExpr[] jitIndexes = MakeExprs(indexes);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitAssignment = djit.MakeWriteAt(property, jitDriver
								, jitIndexes, jitValue);
				return jitAssignment;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitValue2 = MakeExpr(objectValue);
				SolbevanJITExpr jitAssignment = djit.MakeWriteAt(property, jitDriver
								, jitValue2, jitIndexes, jitValue);
				return jitAssignment;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicAssignment(IlrRtIndexedComponentPropertyValue assignable
										, IlrBinaryOperator oper
										, IlrRtValue value_ren) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			IlrRtValue[] indexes = assignable.arguments;
			int nbIndexes = indexes.Length;
			SolbevanJITExpr[] jitExprs = MakeExprs(indexes);
			SolbevanJITLetExpr[] lets = MakeLetExprs(jitExprs);
			SolbevanJITLetExpr first = lets[0];
			SolbevanJITLetExpr last = lets[nbIndexes - 1];
			SolbevanJITLocalExpr[] jitIndexes = MakeLocalRefs(lets);
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			if (assignable.IsStatic()) {
				SolbevanJITExpr jitPrimaryGet = djit.MakeReadAt(property, jitDriver
								, jitIndexes);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
								, jitValue);
				SolbevanJITExpr jitAssignment = djit.MakeWriteAt(property, jitDriver
								, jitIndexes, jitValue2);
				SolbevanJITType javaType = jitAssignment.GetType();
				int kind = javaType.GetKind();
				if (kind == VOID_TYPE_KIND) {
					last.AddExpression(jitAssignment);
					return first;
				} else {
					String varName = GetNextName();
					SolbevanJITLocal valueVar = jitFactory.MakeLocal(0, javaType
											, varName);
					SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType);
					SolbevanJITLocalExpr valueVarRef = jitFactory.MakeRef(valueVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(valueVarRef
											, jitAssignment);
					SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(valueVar
											, defValue, new SolbevanJITExpr[]{first});
					last.AddExpression(jitStore);
					return jitLet2;
				}
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				SolbevanJITType javaType_0 = jitObject.GetType();
				String varName = GetNextName();
				SolbevanJITLocal jitVar = jitFactory.MakeLocal(0, javaType_0
											, varName);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitVar);
				SolbevanJITExpr jitPrimaryGet = djit.MakeReadAt(property, jitDriver
											, jitRef, jitIndexes);
				SolbevanJITExpr jitValue2 = MakeAssignmentValue(jitPrimaryGet, oper
											, jitValue);
				SolbevanJITExpr jitAssignment = djit.MakeWriteAt(property, jitDriver
											, jitRef, jitIndexes, jitValue2);
				SolbevanJITType javaType_1 = jitAssignment.GetType();
				int kind = javaType_1.GetKind();
				if (kind == VOID_TYPE_KIND) {
					SolbevanJITLetExpr jitLet5 = jitFactory.MakeLet(jitVar, jitObject
											, new SolbevanJITExpr[]{first});
					last.AddExpression(jitAssignment);
					return jitLet5;
				} else {
					String varName2 = GetNextName();
					SolbevanJITLocal valueVar = jitFactory.MakeLocal(0, javaType_1
										, varName2);
					SolbevanJITExpr defValue = jitFactory.MakeDefaultValue(javaType_1);
					SolbevanJITLocalExpr valueVarRef = jitFactory.MakeRef(valueVar);
					SolbevanJITExpr jitStore = jitFactory.MakeASSIGN(valueVarRef
										, jitAssignment);
					SolbevanJITLetExpr jitLet4 = jitFactory.MakeLet(jitVar, jitObject
										, new SolbevanJITExpr[]{first});
					SolbevanJITLetExpr jitLet5 = jitFactory.MakeLet(valueVar
										, defValue, new SolbevanJITExpr[]{jitLet4});
					last.AddExpression(jitStore);
					return jitLet5;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeDynamicIncr(IlrUnaryOperator oper
								, IlrRtIndexedComponentPropertyValue assignable) {

			IlrReflectIndexedComponentProperty property = assignable.index;
			IlrReflectClass class_ = ((IlrReflectComponentProperty) property).GetType();
			String varName = GetNextName();
			SolbevanJITType javaType = MakeType(class_);
			SolbevanJITLocal primaryVar = jitFactory.MakeLocal(0, javaType, varName);
			SolbevanJITExpr primaryVarRef = jitFactory.MakeRef(primaryVar);
			SolbevanJITExpr tmpValue = jitFactory.MakeDefaultValue(javaType);
			SolbevanJITLetExpr jitLet3 = jitFactory.MakeLet(primaryVar, tmpValue);
			IlrRtValue[] indexes = assignable.arguments;
			int nbIndexes = indexes.Length;
			SolbevanJITExpr[] jitExprs = MakeExprs(indexes);
			SolbevanJITLetExpr[] jitLets = MakeLetExprs(jitExprs);
			SolbevanJITLetExpr first = jitLets[0];
			SolbevanJITLetExpr last = jitLets[nbIndexes - 1];
			SolbevanJITLocalExpr[] jitIndexes = MakeLocalRefs(jitLets);
			SolbevanJITExpr jitDriver = MakeClassDriverExpr();
			IlrJitterClassDriverJitter djit = GetClassDriverJitter();
			SolbevanJITExpr jitGet;
			SolbevanJITExpr jitAssignment;
			SolbevanJITExpr jitOperation;
			SolbevanJITExpr jitSet;
			if (assignable.IsStatic()) {
				jitGet = djit.MakeReadAt(property, jitDriver, jitIndexes);
				jitAssignment = jitFactory.MakeASSIGN(primaryVarRef, jitGet);
				jitOperation = MakeIncrValue(oper, primaryVarRef);
				jitSet = djit.MakeWriteAt(property, jitDriver, jitIndexes
									, jitOperation);
				jitLet3.AddExpression(first);
				last.AddExpression(jitAssignment);
				last.AddExpression(jitSet);
				return jitLet3;
			} else {
				IlrRtValue objectValue = assignable.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(objectValue);
				String varName2 = GetNextName();
				SolbevanJITType javaType_0 = jitObject.GetType();
				SolbevanJITLocal varObject = jitFactory.MakeLocal(0, javaType_0
											, varName2);
				SolbevanJITExpr varObjectRef = jitFactory.MakeRef(varObject);
				SolbevanJITLetExpr jitLet2 = jitFactory.MakeLet(varObject, jitObject
											, new SolbevanJITExpr[]{first});
				jitGet = djit.MakeReadAt(property, jitDriver, varObjectRef
									, jitIndexes);
				jitAssignment = jitFactory.MakeASSIGN(primaryVarRef, jitGet);
				jitOperation = MakeIncrValue(oper, primaryVarRef);
				jitSet = djit.MakeWriteAt(property, jitDriver, varObjectRef
									, jitIndexes, jitOperation);
				jitLet3.AddExpression(jitLet2);
				last.AddExpression(jitAssignment);
				last.AddExpression(jitSet);
				return jitLet3;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		SolbevanJITExpr MakeAssignable(IlrRtAssignable assignable) {
			SolbevanJITBlockStat saveJitActions = this.jitActions;
			this.jitActions = null;
			try {
				SolbevanJITExpr result = (SolbevanJITExpr) assignable.ExploreAssignable(this);
				return result;
			} finally {
				this.jitActions = saveJitActions;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void MakeAssignable(IlrRtAssignable assignable, SolbevanJITBlockStat jitBlock) {
			SolbevanJITExpr jitAssignable = MakeAssignable(assignable);
			SolbevanJITStat stat = jitFactory.MakeStat(jitAssignable);
			jitBlock.AddStatement(stat);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeInvoke(IlrStaticMethodValue statement, SolbevanJITBlockStat jitBlock) {
			//debug "StaticMethodCall"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "StaticMethodCall");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				SolbevanJITExpr notifyCall = djit.MakeNotifyStaticMethodCall(djitExpr, statement.method);
				SolbevanJITStat notifyCallStat = jitFactory.MakeStat(notifyCall);
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitBlock.AddStatement(nextActionStat);
				jitBlock.AddStatement(notifyCallStat);
				jitBlock.AddStatement(jstat);
			} else {
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitBlock.AddStatement(jstat);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeInvoke(IlrMethodValue statement, SolbevanJITBlockStat jitBlock) {
			//debug "MethodCall"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "MethodCall");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				SolbevanJITExpr notifyCall = djit.MakeNotifyMethodCall(djitExpr, statement.method);
				SolbevanJITStat notifyCallStat = jitFactory.MakeStat(notifyCall);
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitBlock.AddStatement(nextActionStat);
				jitBlock.AddStatement(notifyCallStat);
				jitBlock.AddStatement(jstat);
			} else {
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitBlock.AddStatement(jstat);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrVariableBinding assignable) {
			IlrVariableBinding variable = assignable;
			IlrRhsBind rhsBind = GetGlobalVariableBinding(variable);
			
			if (rhsBind != null) {
				if (incrOperator != null) {
					return MakeIncrGlobal(incrOperator, rhsBind);
				} else if (assignmentOperator == null) {
					return MakeSetGlobal(rhsBind, assignedValue);
				} else {
					return MakeSetGlobal(rhsBind, assignmentOperator
									, assignedValue);
				}
			} else {
				if (incrOperator != null) {
					return MakeStaticIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeStaticAssignment(assignable, assignedValue);
				} else {
					return MakeStaticAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtArrayElement assignable) {
			if (incrOperator != null) {
				return MakeStaticIncr(incrOperator, assignable);
			} else if (assignmentOperator == null) {
				return MakeStaticAssignment(assignable, assignedValue);
			} else {
				return MakeStaticAssignment(assignable, assignmentOperator
								, assignedValue);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtStaticFieldValue assignable) {
			IlrReflectField field = assignable.field;
			if (field.IsDynamic()) {
				if (incrOperator != null) {
					return MakeDynamicIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeDynamicAssignment(assignable, assignedValue);
				} else {
					return MakeDynamicAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			} else {
				if (incrOperator != null) {
					return MakeStaticIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeStaticAssignment(assignable, assignedValue);
				} else {
					return MakeStaticAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtFieldValue assignable) {
			IlrReflectField field = assignable.field;
			if (field.IsDynamic()) {
				if (incrOperator != null) {
					return MakeDynamicIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeDynamicAssignment(assignable, assignedValue);
				} else {
					return MakeDynamicAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			} else {
				if (incrOperator != null) {
					return MakeStaticIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeStaticAssignment(assignable, assignedValue);
				} else {
					return MakeStaticAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtComponentPropertyValue assignable) {
			IlrReflectComponentProperty property = assignable.property;
			if (property.IsDynamic()) {
				if (incrOperator != null) {
					return MakeDynamicIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeDynamicAssignment(assignable, assignedValue);
				} else {
					return MakeDynamicAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			} else {
				if (incrOperator != null) {
					return MakeStaticIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeStaticAssignment(assignable, assignedValue);
				} else {
					return MakeStaticAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrRtIndexedComponentPropertyValue assignable) {
			IlrReflectIndexedComponentProperty property = assignable.index;
			if (property.IsDynamic()) {
				if (incrOperator != null) {
					return MakeDynamicIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeDynamicAssignment(assignable, assignedValue);
				} else {
					return MakeDynamicAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			} else {
				if (incrOperator != null) {
					return MakeStaticIncr(incrOperator, assignable);
				} else if (assignmentOperator == null) {
					return MakeStaticAssignment(assignable, assignedValue);
				} else {
					return MakeStaticAssignment(assignable
										, assignmentOperator, assignedValue);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsBind statement) {
			IlrReflectClass type = statement.type;
			IlrVariableBinding binding = statement.binding;
			SolbevanJITLocal jitLocal = MakeLocal(binding);
			SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitLocal);
			AddTypedRhsBindAction(type, binding, jitLocal, jitRef
										, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddTypedRhsBindAction(IlrReflectClass type, IlrVariableBinding binding
										, SolbevanJITLocal jitLocal
										, SolbevanJITLocalExpr jitRef
										, SolbevanJITBlockStat jitBlock) {
			//debug "ActionVariable"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr jitNextAction = djit.MakeNotifyNextAction(djitExpr, "ActionVariable");
				SolbevanJITStat jitNextActionStat = jitFactory.MakeStat(jitNextAction);
				String name = binding.name;
				SolbevanJITExpr jitNotify2 = djit.MakeNotifyAssignVariable(djitExpr
											, name
											, type
											, jitRef
											, true);
				SolbevanJITStat jitNotify2Stat = jitFactory.MakeStat(jitNotify2);
				jitBlock.AddStatement(jitNextActionStat);
				AddRhsBindAction(binding, jitLocal, jitRef, jitBlock);
				jitBlock.AddStatement(jitNotify2Stat);
			} else {
				AddRhsBindAction(binding, jitLocal, jitRef, jitBlock);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void AddRhsBindAction(IlrVariableBinding binding, SolbevanJITLocal jitLocal
						, SolbevanJITLocalExpr jitRef, SolbevanJITBlockStat jitBlock) {
			IlrRtValue value_ren = binding.value_ren;
			if (value_ren == null) {
				SolbevanJITLocalStat jitVarDecl = jitFactory.MakeLocal(jitLocal);
				AddVariable(binding, jitRef);
				jitBlock.AddStatement(jitVarDecl);
			} else {
				SolbevanJITExpr jitValue = MakeExpr(value_ren);
				SolbevanJITLocalStat jitVarDecl = jitFactory.MakeLocal(jitLocal
													, jitValue);
				AddVariable(binding, jitRef);
				jitBlock.AddStatement(jitVarDecl);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrSimpleAssign statement) {
			IlrRtAssignable assignable = statement.assignable;
			IlrUnaryOperator saveOperator = incrOperator;
			IlrBinaryOperator saveAssignmentOperator = assignmentOperator;
			IlrRtValue saveAssignedValue = assignedValue;
			incrOperator = null;
			assignmentOperator = null;
			assignedValue = statement.value_ren;
			
			try {
				//debug "SimpleAssign"
				if (IsDebuggingActivated()) {
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "SimpleAssign");
					SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
					jitActions.AddStatement(nextActionStat);
				}
				MakeAssignable(assignable, jitActions);
			} finally {
				incrOperator = saveOperator;
				assignmentOperator = saveAssignmentOperator;
				assignedValue = saveAssignedValue;
			}
		return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrOperatorAssign statement) {
			IlrRtAssignable assignable = statement.assignable;
			IlrUnaryOperator saveOperator = incrOperator;
			IlrBinaryOperator saveAssignmentOperator = assignmentOperator;
			IlrRtValue saveAssignedValue = assignedValue;
			incrOperator = null;
			assignmentOperator = statement.operat;
			assignedValue = statement.value_ren;
			try {
				//debug "OperatorAssign"
				if (IsDebuggingActivated()) {
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "OperatorAssign");
					SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
					jitActions.AddStatement(nextActionStat);
				}
				MakeAssignable(assignable, jitActions);
			} finally {
				incrOperator = saveOperator;
				assignmentOperator = saveAssignmentOperator;
				assignedValue = saveAssignedValue;
			}
		return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrStaticMethodValue statement) {
			MakeInvoke(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrMethodValue statement) {
			MakeInvoke(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrFunctionValue statement) {

			if (IsDebuggingActivated()) {
				//debug "FunctionCall"
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "FunctionCall");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitActions.AddStatement(nextActionStat);
				jitActions.AddStatement(jstat);
			} else {
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitActions.AddStatement(jstat);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsExecute statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsIf statement) {
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				//debug "TestEvaluation"
				SolbevanJITExpr jitNextAction = djit.MakeNotifyNextAction(djitExpr, "TestEvaluation");
				SolbevanJITStat jitNextActionStat = jitFactory.MakeStat(jitNextAction);
				IlrRtTest ifTest = statement.test;
				SolbevanJITExpr jitIfTest = ((IlrValueJitter) this).MakeExpr(ifTest);
				IlrRtStatement[] thenBlock = statement.statements;
				int numThenBlock = GetDebugActionCount(thenBlock);
				SolbevanJITExpr jitThenBlockSize = jitFactory.MakeInt(numThenBlock);
				IlrRtStatement[] elseBlock = statement.elseBlock;
				int numElseBlock = GetDebugActionCount(elseBlock);
				SolbevanJITExpr jitElseBlockSize = jitFactory.MakeInt(numElseBlock);
				SolbevanJITBlockStat jitThenBlock = jitFactory.MakeBlock();
				SolbevanJITExpr jitSkipElse = djit.MakeMoveActionIndex(djitExpr, jitElseBlockSize);
				SolbevanJITStat jitSkipElseStat = jitFactory.MakeStat(jitSkipElse);
				// MakeDebugStats brackets each branch with level changes. The skip statement is
				// appended after the then statements and inserted before the else statements.
				MakeDebugStats(thenBlock, jitThenBlock);
				jitThenBlock.AddStatement(jitSkipElseStat);
				SolbevanJITBlockStat jitElseBlock = jitFactory.MakeBlock();
				SolbevanJITExpr jitSkipThen = djit.MakeMoveActionIndex(djitExpr, jitThenBlockSize);
				SolbevanJITStat jitSkipThenStat = jitFactory.MakeStat(jitSkipThen);
				jitElseBlock.AddStatement(jitSkipThenStat);
				MakeDebugStats(elseBlock, jitElseBlock);
				SolbevanJITIfStat jitStat = jitFactory.MakeIf(jitIfTest
						, jitThenBlock, jitElseBlock);
				jitActions.AddStatement(jitNextActionStat);
				jitActions.AddStatement(jitStat);
			} else {
				IlrRtTest ifTest = statement.test;
				SolbevanJITExpr jitIfTest = ((IlrValueJitter) this).MakeExpr(ifTest);
				// Without debugging, both branches go through MakeBlockStat, which gives null for
				// a missing branch.
				IlrRtStatement[] thenBlock = statement.statements;
				SolbevanJITBlockStat jitThenBlock = MakeBlockStat(thenBlock);
				IlrRtStatement[] elseBlock = statement.elseBlock;
				SolbevanJITBlockStat jitElseBlock = MakeBlockStat(elseBlock);
				SolbevanJITIfStat jitStat = jitFactory.MakeIf(jitIfTest
						, jitThenBlock, jitElseBlock);
				jitActions.AddStatement(jitStat);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsTryCatchFinally statement) {
			IlrRtStatement[] bodyBlock = statement.statements;
			SolbevanJITBlockStat jitTryBlock = MakeBlockStat(bodyBlock);
			System.Collections.IList catchBlocks = statement.catchBlocks;
			IlrRhsTryCatchFinally.RhsFinallyBlock finallyBlock = statement.finallyBlock;
			SolbevanJITTryStat jitTry = jitFactory.MakeTry();
			jitTry.SetBody(jitTryBlock);
			if (catchBlocks != null) {
				int nbCatch = catchBlocks.Count;
				for (int i = 0; i < nbCatch; i++) {
					IlrRhsTryCatchFinally.RhsCatchBlock block = (IlrRhsTryCatchFinally.RhsCatchBlock) catchBlocks[i];
					IlrVariableBinding variable = block.exceptionDeclaration;
					SolbevanJITLocal var = MakeLocal(variable);
					SolbevanJITLocalExpr varRef = jitFactory.MakeRef(var);
					IlrRtStatement[] bodyCatch = block.statements;
					PushScope();
					try {
						SetTopException(var);
						AddVariable(variable, varRef);
						SolbevanJITTryStat.Catch jitCatch = jitFactory.MakeCatch();
						// The catch body is generated inside the catch's scope, and MakeBlockStat
						// pushes one more scope beneath it for the body's own bindings.
						SolbevanJITBlockStat jitCatchBlock = MakeBlockStat(bodyCatch);
						jitCatch.SetException(var);
						jitCatch.SetBody(jitCatchBlock);
						jitTry.AddCatch(jitCatch);
					} finally {
						PopScope();
					}
				}
			}
			// A finally block is attached only when present; its body is generated like the try
			// body, in a scope of its own.
			if (finallyBlock != null) {
				IlrRtStatement[] finallyBlock_0 = finallyBlock.statements;
				SolbevanJITBlockStat jitFinallyBlock = MakeBlockStat(finallyBlock_0);
				jitTry.SetFinally(jitFinallyBlock);
			}
			jitActions.AddStatement(jitTry);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsWhile statement) {
			IlrRtTest test = statement.test;
			IlrRtStatement[] body = statement.statements;
			SolbevanJITWhileStat jitWhile = jitFactory.MakeWhile();
			//debug "TestEvaluation"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr oldIndex = djit.MakeGetActionIndex(djitExpr);
				String nAT1VarName = GetNextName();
				SolbevanJITLocalStat nAT1Var = jitFactory.MakeLocal(0, nAT1VarName, oldIndex);
				SolbevanJITLocalExpr nAT1VarRef = jitFactory.MakeRef(nAT1Var);
				SolbevanJITExpr oldActionLevel = djit.MakeGetActionLevel(djitExpr);
				String nAT2VarName = GetNextName();
				SolbevanJITLocalStat nAT2Var = jitFactory.MakeLocal(0, nAT2VarName, oldActionLevel);
				SolbevanJITLocalExpr nAT2VarRef = jitFactory.MakeRef(nAT2Var);
				jitActions.AddStatement(nAT1Var);
				jitActions.AddStatement(nAT2Var);
				String boolVarName = GetNextName();
				SolbevanJITType boolType = jitReflect.GetBooleanType();
				SolbevanJITLocal boolVar = jitFactory.MakeLocal(0, boolType, boolVarName);
				SolbevanJITLocalExpr boolVarRef = jitFactory.MakeRef(boolVar);
				SolbevanJITExpr falseValue = jitFactory.MakeFalse();
				SolbevanJITLetExpr boolNewVar = jitFactory.MakeLet(boolVar
						, falseValue);
				SolbevanJITExpr updateJitIndex = djit.MakeSetActionIndex(djitExpr
						, nAT1VarRef);
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr
						, "TestEvaluation");
				SolbevanJITExpr jitExprNewIfTest = ((IlrValueJitter) this).MakeExpr(test);
				SolbevanJITExpr updateBooleanVar = jitFactory.MakeASSIGN(boolVarRef
						, jitExprNewIfTest);
				boolNewVar.AddExpression(updateJitIndex);
				boolNewVar.AddExpression(nextAction);
				boolNewVar.AddExpression(updateBooleanVar);
				jitWhile.SetTest(boolNewVar);
				// The loop becomes the break and continue target only while its body is generated;
				// pops in finally blocks keep the stacks balanced if generation throws.
				PushBreakTarget(jitWhile);
				SolbevanJITBlockStat jitBody;
				try {
					PushContinueTarget(jitWhile);
					try {
						jitBody = MakeDebugBlockStat(body);
						jitWhile.SetBody(jitBody);
					} finally {
						PopContinueTarget();
					}
				} finally {
					PopBreakTarget();
				}
				jitActions.AddStatement(jitWhile);
				//debug "TestEvaluation"
				int numTest = 1 + GetDebugActionCount(body);
				SolbevanJITExpr jitNumTest = jitFactory.MakeInt(numTest);
				SolbevanJITExpr restoredJitIndex = jitFactory.MakeADD(nAT1VarRef
						, jitNumTest);
				SolbevanJITExpr IsetActionIndex = djit.MakeSetActionIndex(djitExpr
						, restoredJitIndex);
				SolbevanJITStat setIATStat2 = jitFactory.MakeStat(IsetActionIndex);
				SolbevanJITExpr ISetActionLevel = djit.MakeSetActionLevel(djitExpr , nAT2VarRef);
				SolbevanJITStat setIATLevelStat2 = jitFactory.MakeStat(ISetActionLevel);
				jitActions.AddStatement(setIATStat2);
				jitActions.AddStatement(setIATLevelStat2);
			} else {
				// Non-debug while: the test expression is used directly and the body is built with
				// MakeBlockStat.
				SolbevanJITExpr jitTest = ((IlrValueJitter) this).MakeExpr(test);
				jitWhile.SetTest(jitTest);
				PushBreakTarget(jitWhile);
				try {
					PushContinueTarget(jitWhile);
					try {
						SolbevanJITBlockStat jitBody = MakeBlockStat(body);
						jitWhile.SetBody(jitBody);
					} finally {
						PopContinueTarget();
					}
				} finally {
					PopBreakTarget();
				}
				jitActions.AddStatement(jitWhile);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsForeach statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsFor statement) {
			IlrRtTest test = statement.test;
			IlrRtStatement[] init = statement.initBlock;
			IlrRtStatement[] iter = statement.stepBlock;
			IlrRtStatement[] body = statement.statements;
			// Missing init or step lists count as zero statements, so the loops over them do
			// nothing.
			int initSize = init == null ? 0 : init.Length;
			int iterSize = iter == null ? 0 : iter.Length;
			SolbevanJITBlockStat jitInit = jitFactory.MakeBlock();
			SolbevanJITForStat jitFor = jitFactory.MakeFor();
			//debug "ExecuteFor"
			//debug "BeforeForInit"
			//debug "AfterForInit"
			//debug "BeforeForIter"
			//debug "AfterForIter"
			//debug "TestEvaluation"
			if (IsDebuggingActivated()) {
				// Debug path: the action index and level are saved into locals and the level is
				// raised before the init statements are generated.
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr oldIndex = djit.MakeGetActionIndex(djitExpr);
				String varNameIndex = GetNextName();
				SolbevanJITLocalStat nAT1Var = jitFactory.MakeLocal(0
						, varNameIndex, oldIndex);
				SolbevanJITLocalExpr nAT1VarRef = jitFactory.MakeRef(nAT1Var);
				SolbevanJITExpr oldActionLevel = djit.MakeGetActionLevel(djitExpr);
				String varNameLevel = GetNextName();
				SolbevanJITLocalStat nAT2Var = jitFactory.MakeLocal(0
						, varNameLevel, oldActionLevel);
				SolbevanJITLocalExpr nAT2VarRef = jitFactory.MakeRef(nAT2Var);
				SolbevanJITExpr incLevel = djit.MakeIncrementActionLevel(djitExpr);
				SolbevanJITStat incLevelStat = jitFactory.MakeStat(incLevel);
				SolbevanJITExpr decLevel = djit.MakeDecrementActionLevel(djitExpr);
				SolbevanJITStat decLevelStat = jitFactory.MakeStat(decLevel);
				jitInit.AddStatement(nAT1Var);
				jitInit.AddStatement(nAT2Var);
				jitInit.AddStatement(incLevelStat);
				PushScope();
				try {
					for (int i = 0; i < initSize; i++) {
						IlrRtStatement initStatement = init[i];
						MakeStat(initStatement, jitInit);
					}
					// This local re-reads the action index at run time, after the init statements
					// have executed, and the body and test positions are computed from it.
					String jitCountVarName = GetNextName();
					SolbevanJITLocalStat jitCountVar = jitFactory.MakeLocal(0
							, jitCountVarName, oldIndex);
					SolbevanJITLocalExpr jitCountVarRef = jitFactory.MakeRef(jitCountVar);
					
					String jitDebugActionVarName = GetNextName();
					SolbevanJITExpr jitDebugActionIndex = null;
					// When a test exists it counts as one action, so the body's first action index
					// is count + 1; without a test it is count. Example: count 20 with a test
					// gives 21, and a body of 3 actions puts the skip index at 24.
					if (test == null) {
						jitDebugActionIndex = jitCountVarRef;
					} else {
						jitDebugActionIndex = jitFactory.MakeADD(jitCountVarRef, 1);
					}
					SolbevanJITLocalStat jitDebugActionVar = jitFactory.MakeLocal(0
							, jitDebugActionVarName, jitDebugActionIndex);
					SolbevanJITLocalExpr jitDebugActionVarRef = jitFactory.MakeRef(jitDebugActionVar);
					
					String jitSkipBodyVarName = GetNextName();
					int jitSkipBodyValue = GetDebugActionCount(body);
					SolbevanJITExpr jitSkipBodyIndex = jitFactory.MakeADD(jitDebugActionVarRef
														, jitSkipBodyValue);
					SolbevanJITLocalStat jitSkipBodyVar = jitFactory.MakeLocal(0
														, jitSkipBodyVarName
														, jitSkipBodyIndex);
					SolbevanJITLocalExpr jitSkipBodyVarRef = jitFactory.MakeRef(jitSkipBodyVar);
					jitInit.AddStatement(jitCountVar);
					jitInit.AddStatement(jitDebugActionVar);
					jitInit.AddStatement(jitSkipBodyVar);
					
					// The test let resets the index to the count on every iteration, notifies the
					// test evaluation, then stores the test's result in a boolean temporary, as in
					// the while loop.
					if (test != null) {
						String boolVarName = GetNextName();
						SolbevanJITType boolType = jitReflect.GetBooleanType();
						SolbevanJITLocal boolVar = jitFactory.MakeLocal(0, boolType,	boolVarName);
						SolbevanJITLocalExpr boolVarRef = jitFactory.MakeRef(boolVar);
						SolbevanJITExpr falseValue = jitFactory.MakeFalse();
						SolbevanJITLetExpr boolNewVar = jitFactory.MakeLet(boolVar, falseValue);
						SolbevanJITExpr updateJitIndex = djit.MakeSetActionIndex(djitExpr, jitCountVarRef);
						SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "TestEvaluation");
						SolbevanJITExpr jitExprNewIfTest = ((IlrValueJitter) this).MakeExpr(test);
						SolbevanJITExpr updateBooleanVar = jitFactory.MakeASSIGN(boolVarRef, jitExprNewIfTest);
						boolNewVar.AddExpression(updateJitIndex);
						boolNewVar.AddExpression(nextAction);
						boolNewVar.AddExpression(updateBooleanVar);
						jitFor.SetTest(boolNewVar);
					}
					PushBreakTarget(jitFor);
					
					try {
						PushContinueTarget(jitFor);
						try {
							// The body starts by setting the index to the body's first action. The
							// step part starts by moving the index past the body and setting the
							// level to the saved level + 1, before the user's step expressions
							// run.
							SolbevanJITExpr updateJitIndex = djit.MakeSetActionIndex(djitExpr, jitDebugActionVarRef);
							SolbevanJITStat updateJitIndexStat = jitFactory.MakeStat(updateJitIndex);
							SolbevanJITExpr updateJitIndex2 = djit.MakeSetActionIndex(djitExpr, jitSkipBodyVarRef);
							SolbevanJITExpr nAT2VarRef2 = jitFactory.MakeADD(nAT2VarRef, 1);
							SolbevanJITExpr incLevel2 = djit.MakeSetActionLevel(djitExpr , nAT2VarRef2);
							SolbevanJITBlockStat jitBody = jitFactory.MakeBlock();
							jitBody.AddStatement(updateJitIndexStat);
							MakeStats(body, jitBody);
							jitFor.SetBody(jitBody);
							jitFor.AddIterator(updateJitIndex2);
							jitFor.AddIterator(incLevel2);
							// Each step statement is generated into a scratch block. Every
							// statement it yields must be an expression statement, whose
							// expression becomes a for iterator; anything else raises
							// IlrJitterException.
							for (int i = 0; i < iterSize; i++) {
								IlrRtStatement iterStatement = iter[i];
								SolbevanJITBlockStat jitIter = jitFactory.MakeBlock();
								MakeStat(iterStatement, jitIter);
								int jitIterSize = jitIter.GetStatementCount();
								for (int j = 0; j < jitIterSize; j++) {
									SolbevanJITStat jitStat = jitIter.GetStatementAt(j);
									if (jitStat is SolbevanJITExprStat) {
										SolbevanJITExprStat jitExprStat = (SolbevanJITExprStat) jitStat;
										SolbevanJITExpr jitExpr = jitExprStat.GetExpression();
										jitFor.AddIterator(jitExpr);
									} else {
										throw new IlrJitterException(); // NOT expected
									}
								}
							}
						} finally {
							PopContinueTarget();
						}
					} finally {
						PopBreakTarget();
					}
					// The loop goes into the init block, followed by the level decrement that
					// matches the increment made before the init statements.
					jitInit.AddStatement(jitFor);
					jitInit.AddStatement(decLevelStat);
				} finally {
					PopScope();
				}
				// The cast selects the single-statement overload, which counts the whole for.
				// After the loop the index becomes the saved index plus that count, and the level
				// returns to its saved value.
				int statementValue = GetDebugActionCount((IlrRtStatement) statement);
				SolbevanJITExpr numberFor = jitFactory.MakeInt(statementValue);
				SolbevanJITExpr updateJitIndex3 = jitFactory.MakeADD(nAT1VarRef, numberFor);
				SolbevanJITExpr IsetActionIndex2 = djit.MakeSetActionIndex(djitExpr, updateJitIndex3);
				SolbevanJITStat setActionIndexStat2 = jitFactory.MakeStat(IsetActionIndex2);
				SolbevanJITExpr setActionLevel3 = djit.MakeSetActionLevel(djitExpr, nAT2VarRef);
				SolbevanJITStat setActionLevel = jitFactory.MakeStat(setActionLevel3);
				jitInit.AddStatement(setActionIndexStat2);
				jitInit.AddStatement(setActionLevel);
				jitActions.AddStatement(jitInit);
			} else {
				// Non-debug for: the init statements, the test, the body built by MakeBlockStat,
				// and the step expressions as iterators, all within one scope.
				PushScope();
				try {
					for (int i = 0; i < initSize; i++) {
						IlrRtStatement initStatement = init[i];
						MakeStat(initStatement, jitInit);
					}
					if (test != null) {
						SolbevanJITExpr jitTest = ((IlrValueJitter) this).MakeExpr(test);
						jitFor.SetTest(jitTest);
					}
					PushBreakTarget(jitFor);
					try {
						PushContinueTarget(jitFor);
						try {
							SolbevanJITBlockStat jitBody = MakeBlockStat(body);
							jitFor.SetBody(jitBody);
							for (int i = 0; i < iterSize; i++) {
								IlrRtStatement iterStatement = iter[i];
								SolbevanJITBlockStat jitIter = jitFactory.MakeBlock();
								MakeStat(iterStatement, jitIter);
								int jitIterSize = jitIter.GetStatementCount();
								for (int j = 0; j < jitIterSize; j++) {
									SolbevanJITStat jitStat = jitIter.GetStatementAt(j);
									if (jitStat is SolbevanJITExprStat) {
										SolbevanJITExprStat jitExprStat = (SolbevanJITExprStat) jitStat;
										SolbevanJITExpr jitExpr = jitExprStat.GetExpression();
										jitFor.AddIterator(jitExpr);
									} else {
										throw new IlrJitterException(); // NOT expected
									}
								}
							}
						} finally {
							PopContinueTarget();
						}
					} finally {
						PopBreakTarget();
					}
				} finally {
					PopScope();
				}
				jitInit.AddStatement(jitFor);
				jitActions.AddStatement(jitInit);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtUnaryValue statement) {
			if (IsDebuggingActivated()) {
				IlrRtValue assignableValue = statement.value_ren;
				//debug "IncrDecr"
				if (assignableValue is IlrRtAssignable) {
					IlrRtAssignable assignable = (IlrRtAssignable) assignableValue;
					IlrUnaryOperator operat = statement.operat;
					IlrJitterDebuggerJitter djit = GetDebuggerJitter();
					SolbevanJITExpr djitExpr = MakeDebuggerExpr();
					SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr
								, "IncrDecr operator");
					SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
					SolbevanJITExpr jstatValue = MakeIncr(operat, assignable);
					SolbevanJITStat jstat = jitFactory.MakeStat(jstatValue);
					jitActions.AddStatement(nextActionStat);
					jitActions.AddStatement(jstat);
				} else {
					throw new IlrJitterException(); // NOT expected
				}
			} else {
				SolbevanJITStat jstat = MakeExprStat(statement);
				jitActions.AddStatement(jstat);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtReturn statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtThrow statement) {
			SolbevanJITThrowStat jitThrowStat = null;
			IlrRtValue exceptionV = statement.value_ren;
			//debug "Throw"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "Throw");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				jitActions.AddStatement(nextActionStat);
			}
			// A throw with no value rethrows the exception local recorded on the nearest
			// enclosing scope by a catch block.
			if (exceptionV == null) {
				SolbevanJITLocal jitVar = GetTopException();
				SolbevanJITLocalExpr jitVarRef = jitFactory.MakeRef(jitVar);
				jitThrowStat = jitFactory.MakeThrow(jitVarRef);
			} else {
				SolbevanJITExpr jitException = MakeExpr(exceptionV);
				jitThrowStat = jitFactory.MakeThrow(jitException);
			}
			jitActions.AddStatement(jitThrowStat);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsBreak statement) {
			SolbevanJITStat jumpTarget = GetTopBreakTarget();
			SolbevanJITBreakStat jitBreakStat = jitFactory.MakeBreak(jumpTarget);
			//debug "break"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "break");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				jitActions.AddStatement(nextActionStat);
			}
			jitActions.AddStatement(jitBreakStat);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsContinue statement) {
			SolbevanJITStat jumpTarget = GetTopContinueTarget();
			SolbevanJITContinueStat jitContinueStat = jitFactory.MakeContinue(jumpTarget);
			//debug "continue"
			if (IsDebuggingActivated()) {
				IlrJitterDebuggerJitter djit = GetDebuggerJitter();
				SolbevanJITExpr djitExpr = MakeDebuggerExpr();
				SolbevanJITExpr nextAction = djit.MakeNotifyNextAction(djitExpr, "continue");
				SolbevanJITStat nextActionStat = jitFactory.MakeStat(nextAction);
				jitActions.AddStatement(nextActionStat);
			}
			jitActions.AddStatement(jitContinueStat);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsAssert statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsRetract statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsUpdate statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsApply statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRhsModify statement) {
			MakeStat(statement, jitActions);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskInstance statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskIfNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskSwitchNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskForkNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskGotoNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskJoinNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreStatement(IlrRtTaskWhileNode statement) {
			throw new IlrJitterException(); // NOT expected
		}

		/// <summary>
		/// Registry of global bindings, allocated lazily. A list keeps declaration order, and a
		/// Hashtable maps each variable binding to its IlrRhsBind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class GlobalScope {
			[EditorBrowsable(EditorBrowsableState.Never)]
			private ArrayList variables;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private Hashtable variableMap;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GlobalScope() {
				this.variables = null;
				this.variableMap = null;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void Clear() {
				if (variables != null) {
					ILOG.J2CsMapping.Collections.Collections.Clear(variables);
				}
				if (variableMap != null) {
					
						variableMap.Clear();
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int GetGlobalVariableCount() {
				if (variables != null) {
					return variables.Count;
				} else {
					return 0;
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrVariableBinding GetGlobalVariable(int index) {
				return (IlrVariableBinding)variables[index];
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void AddGlobalVariable(IlrRhsBind binding) {
				IlrVariableBinding variable = binding.binding;
				if (variables == null) {
					variables = new ArrayList();
				}
				if (variableMap == null) {
					variableMap = new Hashtable();
				}
				ILOG.J2CsMapping.Collections.Collections.Add(variables, variable);
				
					ILOG.J2CsMapping.Collections.Collections.Put(variableMap, variable, binding);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRhsBind GetGlobalVariableBinding(IlrVariableBinding variable) {
				if (variableMap != null) {
						return (IlrRhsBind) ILOG.J2CsMapping.Collections.Collections.Get(variableMap, variable);
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// One level of local declarations: bindings in declaration order, a Hashtable from binding
		/// to its jitted expression, and the exception local when the scope belongs to a catch.
		/// Collections are created on the first AddVariable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Scope {
			[EditorBrowsable(EditorBrowsableState.Never)]
			private ArrayList variables;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private Hashtable localMap;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private SolbevanJITLocal exception;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Scope() {
				this.variables = null;
				this.localMap = null;
				this.exception = null;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void Clear() {
				if (variables != null) {
					ILOG.J2CsMapping.Collections.Collections.Clear(variables);
				}
				if (localMap != null) {
					
						localMap.Clear();
				}
				exception = null;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int GetVariableCount() {
				if (variables != null) {
					return variables.Count;
				} else {
					return 0;
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrVariableBinding GetVariable(int index) {
				return (IlrVariableBinding)variables[index];
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void AddVariable(IlrVariableBinding binding
									, SolbevanJITExpr variable) {
				if (variables == null) {
					variables = new ArrayList();
				}
				if (localMap == null) {
					localMap = new Hashtable();
				}
				ILOG.J2CsMapping.Collections.Collections.Add(variables, binding);
				
					ILOG.J2CsMapping.Collections.Collections.Put(localMap, binding, variable);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SolbevanJITExpr GetVariable(IlrVariableBinding binding) {
				if (localMap != null) {
						return (SolbevanJITExpr)ILOG.J2CsMapping.Collections.Collections.Get(localMap, binding);
				} else {
					return null;
				}
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SolbevanJITLocal GetException() {
				return exception;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void SetException(SolbevanJITLocal exception_0) {
				this.exception = exception_0;
			}
		}
	}
}
