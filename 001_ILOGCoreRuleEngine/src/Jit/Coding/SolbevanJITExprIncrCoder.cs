/*
 * Generates code for adding a constant int amount to an assignable expression, in three forms: as
 * a statement, as a prefix expression whose value is taken after the change, or as a postfix
 * expression whose value is taken before it. CodePreIncr, CodePostIncr and CodeStatIncr reduce the
 * expression, store the mode flags and amount in fields, and dispatch through Accept to one of the
 * Visit overloads, which leaves its result in the code field. The entry method reads that result,
 * then restores the previous flags and clears the field in a finally block. Integer-typed locals
 * with an amount that fits in a short get a direct increment from the code factory. Every other
 * case is expressed as a get or put delegated to the owning coder, with the amount wrapped as an
 * int node and operator code 20.
 */
namespace ILOG.CoreRuleEngine.Jit.Coding {
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Reflect;
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITExprIncrCoder : ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExprVisitor {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private SolbevanJITCoder coder;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private SolbevanJITReflect reflect;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory nodeFactory;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeFactory factory;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private bool isStatement;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private bool isPrefix;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private int value_ren;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	private SolbevanJITExprIncrCoder() {
		coder = null;
		reflect = null;
		nodeFactory = null;
		factory = null;
		isStatement = false;
		isPrefix = false;
		value_ren = 0;
		code = null;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public SolbevanJITExprIncrCoder(SolbevanJITCoder coder_0) {
		coder = coder_0;
		reflect = coder_0.GetReflect();
		nodeFactory = coder_0.GetNodeFactory();
		factory = coder_0.GetCodeFactory();
		isStatement = false;
		isPrefix = false;
		value_ren = 0;
		code = null;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public SolbevanJITCoder GetCoder() {
		return coder;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public SolbevanJITReflect GetReflect() {
		return reflect;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory GetNodeFactory() {
		return nodeFactory;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeFactory GetCodeFactory() {
		return factory;
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr Reduce(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression) {
		// Entry methods reduce first, so the mutable-expression test and the Visit dispatch see
		// the reduced node, not the one the caller passed.
		return reflect.Reduce(expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodeExprGet(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression) {
		return coder.CodeExprGet(expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodeStatGet(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression) {
		return coder.CodeStatGet(expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodePreIncr(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression, int value_ren) {
		expression = Reduce(expression);
		// A node that does not reduce to a mutable expression cannot be assigned, so it is
		// rejected with a bad-node exception carrying that node.
		if (expression is ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) {
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_1 = null;
			ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr expression_2 = (ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) expression;
			// Saves the current flags, so a nested increment coded while this visit is running
			// gets its own mode and the outer mode returns afterwards.
			bool isStatement_3 = isStatement;
			bool isPrefix_4 = isPrefix;
			try {
				isStatement = false;
				isPrefix = true;
				this.value_ren = value_ren;
				expression_2.Accept(this);
				// Read before the finally block runs, since that block clears the field.
				code_1 = code;
			} finally {
				isPrefix = isPrefix_4;
				isStatement = isStatement_3;
				// Clearing here means a later call whose Visit sets nothing returns null rather
				// than this call's result.
				code = null;
			}
			return code_1;
		}
		else throw new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBadNodeException((ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNode) expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodePostIncr(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression, int value_ren) {
		expression = Reduce(expression);
		if (expression is ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) {
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_5 = null;
			ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr expression_6 = (ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) expression;
			bool isStatement_7 = isStatement;
			bool isPrefix_8 = isPrefix;
			try {
				isStatement = false;
				isPrefix = false;
				this.value_ren = value_ren;
				expression_6.Accept(this);
				code_5 = code;
			} finally {
				isPrefix = isPrefix_8;
				isStatement = isStatement_7;
				code = null;
			}
			return code_5;
		}
		else throw new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBadNodeException((ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNode) expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodeStatIncr(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr expression, int value_ren) {
		expression = Reduce(expression);
		if (expression is ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) {
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_9 = null;
			ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr expression_10 = (ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr) expression;
			bool isStatement_11 = isStatement;
			bool isPrefix_12 = isPrefix;
			try {
				isStatement = true;
				isPrefix = false;
				this.value_ren = value_ren;
				expression_10.Accept(this);
				code_9 = code;
			} finally {
				isPrefix = isPrefix_12;
				isStatement = isStatement_11;
				code = null;
			}
			return code_9;
		}
		else throw new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBadNodeException((ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNode) expression);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodeExprPut(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr first, int oper, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr second) {
		return coder.CodeExprPut(first, oper, second);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode CodeStatPut(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr first, int oper, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr second) {
		return coder.CodeStatPut(first, oper, second);
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public virtual void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalExpr expression) {
		SolbevanJITLocal local_13 = expression.GetLocal();
		SolbevanJITType type_14 = local_13.GetType();
		// Unchecked narrowing tests whether the amount fits in a short: 1 stays 1 and passes,
		// while 70000 wraps to 4464, differs, and falls through to the put path.
		short value_14 = unchecked((short) value_ren);
		// The direct increment is used only when the amount fits and the local has an integer
		// number type; any other local, such as a non-integer one, goes through a put.
		if (value_14 == value_ren && reflect.IsIntNumberType(type_14)) {
			// Statement: the increment alone, with no load.
			if (isStatement) code = factory.MakeIncr(local_13, value_ren);
			 else if (isPrefix) {
				// Prefix: increment first, then load the local, so the loaded value already
				// includes the amount.
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_16 = factory.MakeIncr(local_13, value_ren);
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode load_17 = factory.MakeLoad(local_13);
				code_16.Append(load_17);
				code = code_16;
			}
			 else {
				// Postfix: load the local first, then increment it, so the loaded value is the one
				// from before the change.
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_18 = factory.MakeLoad(local_13);
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode incr_19 = factory.MakeIncr(local_13, value_ren);
				code_18.Append(incr_19);
				code = code_18;
			}
		}
		else {
			// Fallback: the amount becomes an int literal node and is combined with the local
			// through the coder's put with operator code 20.
			ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr rval_20 = nodeFactory.MakeInt(value_ren);
			if (isStatement) code = CodeStatPut(expression, 20, rval_20);
			 else if (isPrefix) code = CodeExprPut(expression, 20, rval_20);
			 else {
				// Postfix fallback: a load of the old value is followed by the statement form of
				// the put rather than the expression form.
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_21 = factory.MakeLoad(local_13);
				ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode put_22 = CodeStatPut(expression, 20, rval_20);
				code_21.Append(put_22);
				code = code_21;
			}
		}
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public virtual void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITFieldExpr expression) {
		// Fields never take a direct-increment path; every mode builds a put with operator code 20
		// through the coder.
		ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr rval_23 = nodeFactory.MakeInt(value_ren);
		if (isStatement) code = CodeStatPut(expression, 20, rval_23);
		 else if (isPrefix) code = CodeExprPut(expression, 20, rval_23);
		 else {
			// Postfix has no local to load, so the old value comes from the coder's get of the
			// same expression, followed by the statement form of the put.
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_24 = CodeExprGet(expression);
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode put_25 = CodeStatPut(expression, 20, rval_23);
			code_24.Append(put_25);
			code = code_24;
		}
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public virtual void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITPropertyExpr expression) {
		// Properties follow the same three-way choice as fields: statement put, expression put, or
		// get followed by statement put.
		ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr rval_26 = nodeFactory.MakeInt(value_ren);
		if (isStatement) code = CodeStatPut(expression, 20, rval_26);
		 else if (isPrefix) code = CodeExprPut(expression, 20, rval_26);
		 else {
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_27 = CodeExprGet(expression);
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode put_28 = CodeStatPut(expression, 20, rval_26);
			code_27.Append(put_28);
			code = code_27;
		}
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public virtual void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIndexExpr expression) {
		// Indexed elements follow the same three-way choice as fields and properties; the postfix
		// form codes the same index expression once for the get and once for the put.
		ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr rval_29 = nodeFactory.MakeInt(value_ren);
		if (isStatement) code = CodeStatPut(expression, 20, rval_29);
		 else if (isPrefix) code = CodeExprPut(expression, 20, rval_29);
		 else {
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode code_30 = CodeExprGet(expression);
			ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode put_31 = CodeStatPut(expression, 20, rval_29);
			code_30.Append(put_31);
			code = code_30;
		}
	}
}
}
