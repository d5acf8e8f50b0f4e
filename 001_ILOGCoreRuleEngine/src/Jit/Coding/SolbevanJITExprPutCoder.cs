/*
 * Generates code for plain and compound assignments to locals, fields, properties and array
 * elements. CodeExprPut and CodeStatPut reduce the target and put the operator, right side and
 * expression-or-statement mode in fields. They then call Accept, so the Visit overload for the
 * target kind switches on the operator and calls a private builder. The builders chain factory
 * code segments with Append and leave the head of the chain in the code field, which the entry
 * point reads and then clears. The two modes differ by a dup or pop segment around the store, or,
 * for properties, by a getter read-back.
 */
namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;
	using SolbevanJITNode = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNode;
	using SolbevanJITExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr;
	using SolbevanJITLocalExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalExpr;
	using SolbevanJITFieldExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITFieldExpr;
	using SolbevanJITIndexExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIndexExpr;
	using SolbevanJITPropertyExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITPropertyExpr;
	using SolbevanJITInvokeExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr;
	using SolbevanJITMutableExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExpr;
	using SolbevanJITNodeFactory = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory;
	using SolbevanJITBinaryExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBinaryExpr;
	using SolbevanJITBadNodeException = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBadNodeException;
	using SolbevanJITCode = ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode;
	using SolbevanJITCodeFactory = ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeFactory;
	using SolbevanJITMutableExprVisitor = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExprVisitor;

	/// <summary>
	/// Visitor over mutable expressions. Its state fields only mean something during a call to
	/// CodeExprPut or CodeStatPut, so one put must finish before the next starts on the same
	/// instance, apart from the nested calls that those entry points bracket themselves.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITExprPutCoder : SolbevanJITMutableExprVisitor
	{
		/// <summary>
		/// Operator codes accepted by CodeExprPut and CodeStatPut. PUT is plain assignment and the
		/// rest are the compound forms dispatched in the Visit overloads; any other value reaches a
		/// default branch that throws.
		/// </summary>
		private const int PUT = 19;
		private const int PUT_ADD = 20;
		private const int PUT_SUB = 21;
		private const int PUT_MUL = 22;
		private const int PUT_DIV = 23;
		private const int PUT_REM = 24;
		private const int PUT_SHL = 25;
		private const int PUT_SHR = 26;
		private const int PUT_USHR = 27;
		private const int PUT_AND = 28;
		private const int PUT_OR = 29;
		private const int PUT_XOR = 30;
		private const int PUT_COND_AND = 31;
		private const int PUT_COND_OR = 32;

		/// <summary>
		/// Operator codes passed to nodeFactory.MakeBinary when a multi-index conditional
		/// assignment is rewritten as a plain put of a binary node.
		/// </summary>
		private const int BINARY_COND_AND = 11;
		private const int BINARY_COND_OR = 12;

		/// <summary>
		/// Binary operator codes given to factory.MakeBinary. Each one equals its PUT_ counterpart
		/// minus 20, so PUT_MUL 22 pairs with CODE_BASE_MUL 2, and GetCodeBaseBinaryOperator makes
		/// this mapping case by case.
		/// </summary>
		private const int CODE_BASE_ADD = 0;
		private const int CODE_BASE_SUB = 1;
		private const int CODE_BASE_MUL = 2;
		private const int CODE_BASE_DIV = 3;
		private const int CODE_BASE_REM = 4;
		private const int CODE_BASE_SHL = 5;
		private const int CODE_BASE_SHR = 6;
		private const int CODE_BASE_USHR = 7;
		private const int CODE_BASE_AND = 8;
		private const int CODE_BASE_OR = 9;
		private const int CODE_BASE_XOR = 10;

		/// <summary>
		/// The owning coder; value code, statement code and increment code for sub-expressions are
		/// delegated back to it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCoder coder;
		/// <summary>
		/// Supplies reduction, type tests and the promotion rules that pick the working type of a
		/// compound operation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITReflect reflect;
		/// <summary>
		/// Builds the individual segments (loads, gets, stores, puts, casts, dups, binaries) that
		/// the builders chain together with Append.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCodeFactory factory;
		/// <summary>
		/// Builds the new nodes used when a put is rewritten, such as binary nodes and setter or
		/// getter invocations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITNodeFactory nodeFactory;
		/// <summary>
		/// True while coding a statement put. False for an expression put, where builders insert a
		/// dup segment or a getter call before finishing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool isStatement;
		/// <summary>
		/// Operator of the put in progress. It starts at -1, which no Visit case accepts, so a
		/// visit without an entry call throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int oper;
		/// <summary>
		/// Right-hand side of the put in progress; the entry points clear it after each call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr second;
		/// <summary>
		/// Result slot. The builder that Visit selects writes it, and the entry point reads it
		/// after Accept returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCode code;
		
		/// <summary>
		/// Leaves every collaborator null, so an instance built this way has no coder or factories
		/// to work with; the per-call fields get the same idle values as in the public constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExprPutCoder()
		{
			this.coder = null;
			this.reflect = null;
			this.factory = null;
			this.nodeFactory = null;
			this.isStatement = false;
			this.oper = -1;
			this.second = null;
			this.code = null;
		}
		
		/// <summary>
		/// Takes reflect, the code factory and the node factory from the coder once, so coder must
		/// not be null. The per-call fields start idle, with oper at -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExprPutCoder(SolbevanJITCoder coder)
		{
			this.coder = coder;
			this.reflect = coder.GetReflect();
			this.factory = coder.GetCodeFactory();
			this.nodeFactory = coder.GetNodeFactory();
			this.isStatement = false;
			this.oper = -1;
			this.second = null;
			this.code = null;
		}
		
		/// <summary>
		/// These accessors return the collaborators captured at construction. The forwarding
		/// methods after them pass straight through to reflect or the coder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCoder GetCoder() { return coder; }
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReflect GetReflect()
		{
			return reflect;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCodeFactory GetCodeFactory()
		{
			return factory;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNodeFactory GetNodeFactory()
		{
			return nodeFactory;
		}
		
		/// <summary>
		/// Reduction runs on the target before dispatch and on the right side before the
		/// short-increment shortcut. The result can be a different node from the input, which is
		/// why callers reassign their variable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr Reduce(SolbevanJITExpr expression)
		{
			return reflect.Reduce(expression);
		}
		
		/// <summary>
		/// Codes an expression for its value. The builders use it for right sides, objects, arrays
		/// and indexes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeExprGet(SolbevanJITExpr expression)
		{
			return coder.CodeExprGet(expression);
		}
		
		/// <summary>
		/// Codes an expression whose result is not needed; the property builders use it for setter
		/// invocations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatGet(SolbevanJITExpr expression)
		{
			return coder.CodeStatGet(expression);
		}
		
		/// <summary>
		/// Used by the local add and subtract shortcut in expression form, because a compound
		/// assignment yields the updated value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodePreIncr(SolbevanJITExpr expression, int value)
		{
			return coder.CodePreIncr(expression, value);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodePostIncr(SolbevanJITExpr expression, int value)
		{
			return coder.CodePostIncr(expression, value);
		}
		
		/// <summary>
		/// Used by the same shortcut in statement form, where no value is needed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatIncr(SolbevanJITExpr expression, int value)
		{
			return coder.CodeStatIncr(expression, value);
		}
		
		/// <summary>
		/// Expression entry point, where the put's code must produce the assigned value. After
		/// reduction the target must be a mutable expression; otherwise it throws with that node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeExprPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
		{
			// Reduction comes before the type test, so a target that reduces to a local, field,
			// property or index node is accepted even if the node given was not one.
			first = Reduce(first);
			if (first is SolbevanJITMutableExpr)
			{
				SolbevanJITCode res = null;
				SolbevanJITMutableExpr mutable = (SolbevanJITMutableExpr) first;
				// The previous mode is saved and restored because CodePutStringADD calls back into
				// these entry points from inside a Visit, and a nested call must not leave its own
				// mode behind for the outer put.
				bool wasStatement = this.isStatement;
				try
				{
					this.isStatement = false;
					this.oper = oper;
					this.second = second;
					// Accept selects the Visit overload for the target's kind, and that Visit
					// writes this.code or throws.
					mutable.Accept(this);
					res = this.code;
				}
				finally
				{
					// Runs even when a builder throws. code and second are cleared so no result
					// carries over into a later call, while oper keeps the last value set.
					this.isStatement = wasStatement;
					this.code = null;
					this.second = null;
				}
				return res;
			}
			else
			{
				throw new SolbevanJITBadNodeException((SolbevanJITNode) first);
			}
		}
		
		/// <summary>
		/// Statement entry point. It is the same as CodeExprPut except that isStatement is true
		/// during the visit, so builders leave out the dup segment and the getter read-back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode CodeStatPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second)
		{
			first = Reduce(first);
			if (first is SolbevanJITMutableExpr)
			{
				SolbevanJITCode res = null;
				SolbevanJITMutableExpr mutable = (SolbevanJITMutableExpr) first;
				bool wasStatement = this.isStatement;
				try
				{
					this.isStatement = true;
					this.oper = oper;
					this.second = second;
					mutable.Accept(this);
					res = this.code;
				}
				finally
				{
					this.isStatement = wasStatement;
					this.code = null;
					this.second = null;
				}
				return res;
			}
			else
			{
				throw new SolbevanJITBadNodeException((SolbevanJITNode) first);
			}
		}
		
		/// <summary>
		/// Routes each operator for a local target. Add and subtract have their own builders
		/// because integral locals get an increment shortcut. MUL, DIV and REM share the arithmetic
		/// builder, and AND, OR and XOR share the logical one, which receives oper to choose the
		/// binary code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITLocalExpr expression)
		{
			switch (oper)
			{
				
				case PUT: 
					CodePut(expression, second);
					break;
				
				case PUT_ADD: 
					CodePutADD(expression, second);
					break;
				
				case PUT_SUB: 
					CodePutSUB(expression, second);
					break;
				
				case PUT_MUL: 
				case PUT_DIV: 
				case PUT_REM: 
					CodePutArithmetic(expression, oper, second);
					break;
				
				case PUT_SHL: 
				case PUT_SHR: 
				case PUT_USHR: 
					CodePutShift(expression, oper, second);
					break;
				
				case PUT_AND: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_OR: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_XOR: 
					CodePutLogical(expression, oper, second);
					break;
				
				// The conditional forms use MakeConditionalAnd or MakeConditionalOr instead of a
				// binary segment, so they need no promotion and no casts.
				case PUT_COND_AND: 
					CodePutCOND_AND(expression, second);
					break;
				
				case PUT_COND_OR: 
					CodePutCOND_OR(expression, second);
					break;
				
				default: 
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				
			}
		}
		
		/// <summary>
		/// Same routing as for locals, except that SUB goes straight to the arithmetic builder,
		/// because fields have no increment shortcut.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITFieldExpr expression)
		{
			switch (oper)
			{
				
				case PUT: 
					CodePut(expression, second);
					break;
				
				case PUT_ADD: 
					CodePutADD(expression, second);
					break;
				
				case PUT_SUB: 
				case PUT_MUL: 
				case PUT_DIV: 
				case PUT_REM: 
					CodePutArithmetic(expression, oper, second);
					break;
				
				case PUT_SHL: 
				case PUT_SHR: 
				case PUT_USHR: 
					CodePutShift(expression, oper, second);
					break;
				
				case PUT_AND: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_OR: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_XOR: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_COND_AND: 
					CodePutCOND_AND(expression, second);
					break;
				
				case PUT_COND_OR: 
					CodePutCOND_OR(expression, second);
					break;
				
				default: 
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				
			}
		}
		
		/// <summary>
		/// Every compound operator on a property goes to one builder, which rewrites it as a setter
		/// call on getter-op-value. Only plain PUT uses the direct setter path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPropertyExpr expression)
		{
			switch (oper)
			{
				
				case PUT: 
					CodePut(expression, second);
					break;
				
				case PUT_ADD: 
				case PUT_SUB: 
				case PUT_MUL: 
				case PUT_DIV: 
				case PUT_REM: 
				case PUT_SHL: 
				case PUT_SHR: 
				case PUT_USHR: 
				case PUT_AND: 
				case PUT_OR: 
				case PUT_XOR: 
				case PUT_COND_AND: 
				case PUT_COND_OR: 
					CodePut(expression, oper, second);
					break;
				
				default: 
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				
			}
		}
		
		/// <summary>
		/// Same routing as for fields. Each builder codes single-index access directly and rewrites
		/// multi-index access as a plain put of a binary node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITIndexExpr expression)
		{
			switch (oper)
			{
				
				case PUT: 
					CodePut(expression, second);
					break;
				
				case PUT_ADD: 
					CodePutADD(expression, second);
					break;
				
				case PUT_SUB: 
				case PUT_MUL: 
				case PUT_DIV: 
				case PUT_REM: 
					CodePutArithmetic(expression, oper, second);
					break;
				
				case PUT_SHL: 
				case PUT_SHR: 
				case PUT_USHR: 
					CodePutShift(expression, oper, second);
					break;
				
				case PUT_AND: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_OR: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_XOR: 
					CodePutLogical(expression, oper, second);
					break;
				
				case PUT_COND_AND: 
					CodePutCOND_AND(expression, second);
					break;
				
				case PUT_COND_OR: 
					CodePutCOND_OR(expression, second);
					break;
				
				default: 
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				
			}
		}
		
		/// <summary>
		/// String concatenation assignment. It builds an ADD node of target and right side and
		/// assigns it with a plain PUT through the public entry points, which reduce and dispatch
		/// the target again; s += t becomes s = s + t. The node factory here comes from reflect,
		/// and the local variable hides the field of the same name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutStringADD(SolbevanJITExpr first, SolbevanJITExpr second)
		{
			SolbevanJITNodeFactory nodeFactory = reflect.GetNodeFactory();
			SolbevanJITBinaryExpr expr = nodeFactory.MakeADD(first, second);
			// Re-entering through CodeStatPut or CodeExprPut keeps the current mode for the
			// rewritten put. Those calls clear this.code in their finally block, so the assignment
			// to code has to come after the call returns, as it does here.
			if (isStatement)
			{
				code = CodeStatPut(first, PUT, expr);
			}
			else
			{
				code = CodeExprPut(first, PUT, expr);
			}
		}
		
		/// <summary>
		/// Plain assignment to a local: value code, then a cast from the value's type to the
		/// local's type, then a store. Expression form puts a dup of the local's type between the
		/// cast and the store. codeCast wraps codeValue and is the segment the rest is appended to,
		/// so it becomes the result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePut(SolbevanJITLocalExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITType localType = local.GetType();
            SolbevanJITCode codeValue = CodeExprGet(second);
            SolbevanJITType typeValue = second.GetType();
            SolbevanJITCode codeCast = this.factory.MakeCast(codeValue, typeValue, localType);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
			if (isStatement)
			{
				codeCast.Append(codeStore);
			}
			else
			{
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeCast.Append(codeDup);
                codeDup.Append(codeStore);
			}
			code = codeCast;
		}
		
		/// <summary>
		/// Compound arithmetic on a local. The chain is: load, cast to the type
		/// GetArithmeticPromotion picks from the local and right-side types, right side cast to
		/// that same type, binary, cast back to the local's type, then store. It also serves
		/// PUT_ADD and PUT_SUB when the increment shortcut does not apply.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutArithmetic(SolbevanJITLocalExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITType localType = local.GetType();
            SolbevanJITCode codeField1 = this.factory.MakeLoad(local);
            // This local named code hides the code field, which is why the result is written
            // through this.code at the end. For x *= y, PUT_MUL 22 gives binary code 2.
            int code = GetCodeBaseBinaryOperator(oper);
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType binaryType = reflect.GetArithmeticPromotion(localType, secondType);
            SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, localType, binaryType);
            SolbevanJITCode codeSecond = CodeExprGet(second);
            SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
            // The binary is typed by the promoted type, so the operation runs in that type and
            // only its result is cast back to the local's own type.
            SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
            SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, localType);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
            // Append order fixes evaluation order: current value first, then the right side, then
            // the operation and the cast back.
            codeCast.Append(codeCastSecond);
			codeCastSecond.Append(codeCast2);
			if (isStatement)
			{
				codeCast2.Append(codeStore);
			}
			else
			{
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeCast2.Append(codeDup);
                codeDup.Append(codeStore);
			}
			this.code = codeCast;
		}
		
		/// <summary>
		/// Compound shift on a local. Unlike arithmetic, the working type depends only on the left
		/// side, through GetShiftPromotion, and the shift count is cast to the int type. For x
		/// &lt;&lt;= n, PUT_SHL 25 gives binary code 5, typed by the promoted left type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutShift(SolbevanJITLocalExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITType localType = local.GetType();
            SolbevanJITType intType = reflect.GetIntType();
            SolbevanJITCode codeField1 = this.factory.MakeLoad(local);
			int code = GetCodeBaseBinaryOperator(oper);
            SolbevanJITType shiftType = reflect.GetShiftPromotion(localType);
            SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, localType, shiftType);
			SolbevanJITCode codeSecond = CodeExprGet(second);
            SolbevanJITType secondType = second.GetType();
            // The cast target of the count is the int type whatever secondType is, and it does not
            // depend on the left operand's type.
            SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, intType);
            SolbevanJITCode codeBinary = this.factory.MakeBinary(code, shiftType);
            SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, shiftType, localType);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
            codeCast.Append(codeCastSecond);
			codeCastSecond.Append(codeCast2);
			if (isStatement)
			{
				codeCast2.Append(codeStore);
			}
			else
			{
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeCast2.Append(codeDup);
                codeDup.Append(codeStore);
			}
			this.code = codeCast;
		}
		
		/// <summary>
		/// Compound AND, OR or XOR on a local. The chain is the same as in the arithmetic builder,
		/// but the working type comes from GetLogicalPromotion; PUT_XOR 30 gives binary code 10.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutLogical(SolbevanJITLocalExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITType localType = local.GetType();
            SolbevanJITCode codeField1 = this.factory.MakeLoad(local);
			int code = GetCodeBaseBinaryOperator(oper);
            SolbevanJITType secondType = second.GetType();
            SolbevanJITType binaryType = reflect.GetLogicalPromotion(localType, secondType);
            SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, localType, binaryType);
			SolbevanJITCode codeSecond = CodeExprGet(second);
            SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
            SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
            SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, localType);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
            codeCast.Append(codeCastSecond);
			codeCastSecond.Append(codeCast2);
			if (isStatement)
			{
				codeCast2.Append(codeStore);
			}
			else
			{
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeCast2.Append(codeDup);
                codeDup.Append(codeStore);
			}
			this.code = codeCast;
		}
		
		/// <summary>
		/// Picks one of three paths by the local's type. Integral types try the increment shortcut,
		/// strings become concatenation, and every other type uses the arithmetic builder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutADD(SolbevanJITLocalExpr expression, SolbevanJITExpr second)
		{
			SolbevanJITType exprType = expression.GetType();
			if (reflect.IsIntNumberType(exprType))
			{
				// The right side is reduced first so that one reducing to a short value is
				// recognized by IsShort.
				second = Reduce(second);
				if (second.IsShort())
				{
					// For i += 5, where the right side reports IsShort and GetShort returns 5,
					// this becomes CodeStatIncr(i, 5) as a statement and CodePreIncr(i, 5) as an
					// expression. No load, binary or store segments are built.
					short value = second.GetShort();
					if (isStatement)
					{
						code = CodeStatIncr(expression, value);
					}
					else
					{
						code = CodePreIncr(expression, value);
					}
					// Returning here keeps the arithmetic builder from overwriting code.
					return ;
				}
				// Right sides that are not short fall back to the general load, add and store
				// chain.
				CodePutArithmetic(expression, PUT_ADD, second);
			}
			else if (reflect.IsStringType(exprType))
			{
				CodePutStringADD(expression, second);
			}
			else
			{
				CodePutArithmetic(expression, PUT_ADD, second);
			}
		}
		
		/// <summary>
		/// Mirrors CodePutADD for subtraction, without the string case; subtracting a short becomes
		/// an increment by its negation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutSUB(SolbevanJITLocalExpr expression, SolbevanJITExpr second)
		{
			SolbevanJITType exprType = expression.GetType();
			if (reflect.IsIntNumberType(exprType))
			{
				second = Reduce(second);
				if (second.IsShort())
				{
					short value = second.GetShort();
					if (isStatement)
					{
						// Unary minus promotes the short to int, so negating -32768 gives 32768
						// and does not wrap; i -= 3 becomes an increment of -3.
						code = CodeStatIncr(expression, - value);
					}
					else
					{
						code = CodePreIncr(expression, - value);
					}
					return ;
				}
				CodePutArithmetic(expression, PUT_SUB, second);
			}
			else
			{
				CodePutArithmetic(expression, PUT_SUB, second);
			}
		}
		
		/// <summary>
		/// Conditional and-assignment on a local. MakeConditionalAnd receives the load of the local
		/// and the right side's value code, and the result is then stored. No casts or promotion
		/// surround either operand, and the local's type is fetched only in expression form, for
		/// the dup.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_AND(SolbevanJITLocalExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITCode codeField1 = this.factory.MakeLoad(local);
			SolbevanJITCode codeSecond = CodeExprGet(second);
            SolbevanJITCode codeAnd = this.factory.MakeConditionalAnd(codeField1, codeSecond);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
			if (isStatement)
			{
				codeAnd.Append(codeStore);
			}
			else
			{
                SolbevanJITType localType = local.GetType();
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeAnd.Append(codeDup);
                codeDup.Append(codeStore);
			}
			code = codeAnd;
		}
		
		/// <summary>
		/// Same as CodePutCOND_AND but with MakeConditionalOr; the variable keeps the name codeAnd.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_OR(SolbevanJITLocalExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITLocal local = expression.GetLocal();
            SolbevanJITCode codeField1 = this.factory.MakeLoad(local);
			SolbevanJITCode codeSecond = CodeExprGet(second);
            SolbevanJITCode codeAnd = this.factory.MakeConditionalOr(codeField1, codeSecond);
            SolbevanJITCode codeStore = this.factory.MakeStore(local);
			if (isStatement)
			{
				codeAnd.Append(codeStore);
			}
			else
			{
                SolbevanJITType localType = local.GetType();
                SolbevanJITCode codeDup = this.factory.MakeDup(localType);
                codeAnd.Append(codeDup);
                codeDup.Append(codeStore);
			}
			code = codeAnd;
		}
		
		/// <summary>
		/// Plain assignment to a field. A null object means no object code is generated: value,
		/// cast to the field type, then put. Otherwise the object is coded and cast to the field's
		/// declaring type ahead of the value, so the object code comes first in the chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePut(SolbevanJITFieldExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITType fieldType = field.GetType();
			SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeValue = CodeExprGet(second);
                SolbevanJITType typeValue = second.GetType();
                SolbevanJITCode codeCast = this.factory.MakeCast(codeValue, typeValue, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
				if (isStatement)
				{
					codeCast.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeCast.Append(codeDup);
                    codeDup.Append(codePut);
				}
				code = codeCast;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
				SolbevanJITCode codeValue = CodeExprGet(second);
                SolbevanJITType typeValue = second.GetType();
                SolbevanJITCode codeValueCast = this.factory.MakeCast(codeValue, typeValue, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeObjectCast.Append(codeValueCast);
				// With an object, the expression-form dup is MakeDupAt given both the field type
				// and the declaring type, while the path without an object uses plain MakeDup.
				if (isStatement)
				{
					codeValueCast.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeValueCast.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Compound arithmetic on a field, with the same promote, operate and cast-back chain as
		/// for locals but using MakeGet and MakePut. With an object, the object is coded once and
		/// followed by a dup of the declaring type before MakeGet, so that one object code serves
		/// both the get and the later put.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutArithmetic(SolbevanJITFieldExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITType fieldType = field.GetType();
			SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITType binaryType = reflect.GetArithmeticPromotion(fieldType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, binaryType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeCast2.Append(codeDup);
                    codeDup.Append(codePut);
				}
				this.code = codeCast;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
                SolbevanJITCode codeObjectDup = this.factory.MakeDup(declaringType);
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITType binaryType = reflect.GetArithmeticPromotion(fieldType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, binaryType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                // Chain order: object, its dup, field read with cast, right side with cast, binary
                // and cast back, then the put.
                codeObjectCast.Append(codeObjectDup);
				codeObjectDup.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeCast2.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				this.code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Field version of the shift builder. The left side is promoted by GetShiftPromotion of
		/// the field type alone and the count is cast to the int type; the chains with and without
		/// an object match the arithmetic builder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutShift(SolbevanJITFieldExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITType fieldType = field.GetType();
            SolbevanJITType intType = reflect.GetIntType();
			SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType shiftType = reflect.GetShiftPromotion(fieldType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, shiftType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITType secondType = second.GetType();
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, intType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, shiftType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, shiftType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeCast2.Append(codeDup);
                    codeDup.Append(codePut);
				}
				this.code = codeCast;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
                SolbevanJITCode codeObjectDup = this.factory.MakeDup(declaringType);
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType shiftType = reflect.GetShiftPromotion(fieldType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, shiftType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITType secondType = second.GetType();
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, intType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, shiftType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, shiftType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeObjectCast.Append(codeObjectDup);
				codeObjectDup.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeCast2.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				this.code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Field version of the logical builder. The working type comes from GetLogicalPromotion of
		/// the field and right-side types; PUT_AND 28 gives binary code 8.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutLogical(SolbevanJITFieldExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITType fieldType = field.GetType();
			SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITType binaryType = reflect.GetLogicalPromotion(fieldType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, binaryType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeCast2.Append(codeDup);
                    codeDup.Append(codePut);
				}
				this.code = codeCast;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
                SolbevanJITCode codeObjectDup = this.factory.MakeDup(declaringType);
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITType binaryType = reflect.GetLogicalPromotion(fieldType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, fieldType, binaryType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, fieldType);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeObjectCast.Append(codeObjectDup);
				codeObjectDup.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codePut);
				}
				else
				{
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeCast2.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				this.code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Fields have no increment shortcut: string fields become concatenation, and every other
		/// type goes to the arithmetic builder with PUT_ADD.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutADD(SolbevanJITFieldExpr expression, SolbevanJITExpr second)
		{
			SolbevanJITType exprType = expression.GetType();
			if (reflect.IsStringType(exprType))
			{
				CodePutStringADD(expression, second);
			}
			else
			{
				CodePutArithmetic(expression, PUT_ADD, second);
			}
		}
		
		/// <summary>
		/// Conditional and-assignment on a field. Without an object the chain is get, condition,
		/// put. With an object, the object is coded once and duplicated, so the same object is read
		/// and written; no casts surround the operands.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_AND(SolbevanJITFieldExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalAnd(codeField1, codeSecond);
                SolbevanJITCode codePut = this.factory.MakePut(field);
				if (isStatement)
				{
					codeAnd.Append(codePut);
				}
				else
				{
                    SolbevanJITType fieldType = field.GetType();
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeAnd.Append(codeDup);
                    codeDup.Append(codePut);
				}
				code = codeAnd;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
                SolbevanJITCode codeObjectDup = this.factory.MakeDup(declaringType);
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalAnd(codeField1, codeSecond);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeObjectCast.Append(codeObjectDup);
				codeObjectDup.Append(codeAnd);
				if (isStatement)
				{
					codeAnd.Append(codePut);
				}
				else
				{
                    SolbevanJITType fieldType = field.GetType();
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeAnd.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Same as the field conditional-and builder, but with MakeConditionalOr.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_OR(SolbevanJITFieldExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITField field = expression.GetField();
            SolbevanJITExpr first = expression.GetObject();
			if (first == null)
			{
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalOr(codeField1, codeSecond);
                SolbevanJITCode codePut = this.factory.MakePut(field);
				if (isStatement)
				{
					codeAnd.Append(codePut);
				}
				else
				{
                    SolbevanJITType fieldType = field.GetType();
                    SolbevanJITCode codeDup = this.factory.MakeDup(fieldType);
                    codeAnd.Append(codeDup);
                    codeDup.Append(codePut);
				}
				code = codeAnd;
			}
			else
			{
                SolbevanJITCode codeObject = CodeExprGet(first);
                SolbevanJITType typeObject = first.GetType();
                SolbevanJITType declaringType = field.GetDeclaringType();
                SolbevanJITCode codeObjectCast = this.factory.MakeCast(codeObject, typeObject, declaringType);
                SolbevanJITCode codeObjectDup = this.factory.MakeDup(declaringType);
                SolbevanJITCode codeField1 = this.factory.MakeGet(field);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalOr(codeField1, codeSecond);
                SolbevanJITCode codePut = this.factory.MakePut(field);
                codeObjectCast.Append(codeObjectDup);
				codeObjectDup.Append(codeAnd);
				if (isStatement)
				{
					codeAnd.Append(codePut);
				}
				else
				{
                    SolbevanJITType fieldType = field.GetType();
                    SolbevanJITCode codeDupAt = this.factory.MakeDupAt(fieldType, declaringType);
                    codeAnd.Append(codeDupAt);
                    codeDupAt.Append(codePut);
				}
				code = codeObjectCast;
			}
		}
		
		/// <summary>
		/// Plain assignment to an array element. With one index the chain is array, index cast to
		/// the int type, value cast to the component type, then MakeArrayStore, and in expression
		/// form MakeDupAt receives the component, index and array types. With several indexes, each
		/// index is coded without a cast and MakeRectangleStore receives every piece with its type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePut(SolbevanJITIndexExpr expression, SolbevanJITExpr second)
		{
			int indexCount = expression.GetIndexCount();
			// Exactly one index takes the direct path; any other count, including zero, takes the
			// rectangle store path.
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                // Single-index access always converts the index to the int type before use.
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                SolbevanJITType secondType = second.GetType();
                SolbevanJITCode codeCast = this.factory.MakeCast(codeSecond, secondType, componentType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCast);
				if (isStatement)
				{
					codeCast.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeCast.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				// The array code heads the chain, so evaluation order is array, index, value.
				code = codeArray;
			}
			else
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITType arrayType = array.GetType();
				// Index codes and types are collected in parallel arrays, where entry i of each
				// belongs to index i.
				SolbevanJITCode[] codeIndexes = new SolbevanJITCode [indexCount];
				SolbevanJITType[] indexTypes = new SolbevanJITType [indexCount];
				for (int i = 0; i < indexCount; i ++)
				{
                    SolbevanJITExpr index = expression.GetIndexAt(i);
                    SolbevanJITCode codeIndex = CodeExprGet(index);
                    SolbevanJITType indexType = index.GetType();
					codeIndexes[i] = codeIndex;
					indexTypes[i] = indexType;
				}
                SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITType secondType = second.GetType();
                SolbevanJITCode codeRectStore = this.factory.MakeRectangleStore(codeArray, arrayType, codeIndexes, indexTypes, codeSecond, secondType);
				// Here the statement form appends a pop of the component type after the rectangle
				// store and the expression form appends nothing, the opposite of the single-index
				// case, where the expression form is the one that adds a segment.
				if (isStatement)
				{
                    SolbevanJITType componentType = arrayType.GetComponentType();
                    SolbevanJITCode codePop = this.factory.MakePop(componentType);
                    codeRectStore.Append(codePop);
				}
				code = codeRectStore;
			}
		}
		
		/// <summary>
		/// Compound arithmetic on an array element. With one index, the array and the int-cast
		/// index are coded once, and MakeDup(intType, arrayType) comes before MakeArrayLoad, so one
		/// array and index code serve both the load and the final MakeArrayStore. The rest is the
		/// promote, operate and cast-back chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutArithmetic(SolbevanJITIndexExpr expression, int oper, SolbevanJITExpr second)
		{
			// Any index count other than one, including zero, uses the rewrite in the else branch.
			int indexCount = expression.GetIndexCount();
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                // Placed after the index and before the load; this is the only point where the
                // array and index are kept for the later store.
                SolbevanJITCode codeCloneIndex = this.factory.MakeDup(intType, arrayType);
                SolbevanJITCode codeField1 = this.factory.MakeArrayLoad(arrayType);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
				SolbevanJITType binaryType = reflect.GetArithmeticPromotion(componentType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, componentType, binaryType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, binaryType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, binaryType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, binaryType, componentType);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCloneIndex);
				codeCloneIndex.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeCast2.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				this.code = codeArray;
			}
			else
			{
				// With several indexes, a[i, j] op= v becomes a[i, j] = a[i, j] op v.
				// GetBaseOperator maps the put operator to a binary operator and the plain CodePut
				// codes the result, so the array and index expressions appear in both the target
				// and the value node.
				int iNode = SolbevanJITBinaryExpr.GetBaseOperator(oper);
				SolbevanJITExpr assignment = nodeFactory.MakeBinary(iNode, expression, second);
				CodePut(expression, assignment);
			}
		}
		
		/// <summary>
		/// Array element version of the shift builder. The count is cast to the int type and the
		/// left side is promoted by GetShiftPromotion of the component type; several indexes use
		/// the same rewrite as the arithmetic builder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutShift(SolbevanJITIndexExpr expression, int oper, SolbevanJITExpr second)
		{
			int indexCount = expression.GetIndexCount();
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                SolbevanJITCode codeCloneIndex = this.factory.MakeDup(intType, arrayType);
                SolbevanJITCode codeField1 = this.factory.MakeArrayLoad(arrayType);
				int code = GetCodeBaseBinaryOperator(oper);
                SolbevanJITType shiftType = reflect.GetShiftPromotion(componentType);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, componentType, shiftType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, intType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, shiftType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, shiftType, componentType);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCloneIndex);
				codeCloneIndex.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeCast2.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				this.code = codeArray;
			}
			else
			{
				int iNode = SolbevanJITBinaryExpr.GetBaseOperator(oper);
				SolbevanJITExpr assignment = nodeFactory.MakeBinary(iNode, expression, second);
				CodePut(expression, assignment);
			}
		}
		
		/// <summary>
		/// Array element version of the logical builder, using GetLogicalPromotion of the component
		/// and right-side types; several indexes are rewritten into a plain put.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutLogical(SolbevanJITIndexExpr expression, int oper, SolbevanJITExpr second)
		{
			int indexCount = expression.GetIndexCount();
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                SolbevanJITCode codeCloneIndex = this.factory.MakeDup(intType, arrayType);
                SolbevanJITCode codeField1 = this.factory.MakeArrayLoad(arrayType);
				int code = GetCodeBaseBinaryOperator(oper);
				SolbevanJITType secondType = second.GetType();
                SolbevanJITType logicalType = reflect.GetLogicalPromotion(componentType, secondType);
                SolbevanJITCode codeCast = this.factory.MakeCast(codeField1, componentType, logicalType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeCastSecond = this.factory.MakeCast(codeSecond, secondType, logicalType);
                SolbevanJITCode codeBinary = this.factory.MakeBinary(code, logicalType);
                SolbevanJITCode codeCast2 = this.factory.MakeCast(codeBinary, logicalType, componentType);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCloneIndex);
				codeCloneIndex.Append(codeCast);
				codeCast.Append(codeCastSecond);
				codeCastSecond.Append(codeCast2);
				if (isStatement)
				{
					codeCast2.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeCast2.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				this.code = codeArray;
			}
			else
			{
				int iNode = SolbevanJITBinaryExpr.GetBaseOperator(oper);
				SolbevanJITExpr assignment = nodeFactory.MakeBinary(iNode, expression, second);
				CodePut(expression, assignment);
			}
		}
		
		/// <summary>
		/// String elements become concatenation. Every other element type uses the arithmetic
		/// builder, which also handles the multi-index rewrite.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutADD(SolbevanJITIndexExpr expression, SolbevanJITExpr second)
		{
			SolbevanJITType exprType = expression.GetType();
			if (reflect.IsStringType(exprType))
			{
				CodePutStringADD(expression, second);
			}
			else
			{
				CodePutArithmetic(expression, PUT_ADD, second);
			}
		}
		
		/// <summary>
		/// Conditional and-assignment on an element. With one index, the array and index are reused
		/// through MakeDup(intType, arrayType) before MakeArrayLoad. Several indexes are rewritten
		/// with BINARY_COND_AND rather than through GetBaseOperator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_AND(SolbevanJITIndexExpr expression, SolbevanJITExpr second)
		{
			int indexCount = expression.GetIndexCount();
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                SolbevanJITCode codeCloneIndex = this.factory.MakeDup(intType, arrayType);
				SolbevanJITCode codeField1 = this.factory.MakeArrayLoad(arrayType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalAnd(codeField1, codeSecond);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCloneIndex);
				codeCloneIndex.Append(codeAnd);
				if (isStatement)
				{
					codeAnd.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeAnd.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				code = codeArray;
			}
			else
			{
				SolbevanJITExpr assignment = nodeFactory.MakeBinary(BINARY_COND_AND, expression, second);
				CodePut(expression, assignment);
			}
		}
		
		/// <summary>
		/// Same as the element conditional-and builder, but with MakeConditionalOr and
		/// BINARY_COND_OR.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePutCOND_OR(SolbevanJITIndexExpr expression, SolbevanJITExpr second)
		{
			int indexCount = expression.GetIndexCount();
			if (indexCount == 1)
			{
                SolbevanJITExpr array = expression.GetArray();
                SolbevanJITType arrayType = array.GetType();
                SolbevanJITType componentType = arrayType.GetComponentType();
                SolbevanJITExpr index = expression.GetIndexAt(0);
                SolbevanJITType indexType = index.GetType();
                SolbevanJITType intType = reflect.GetIntType();
                SolbevanJITCode codeArray = CodeExprGet(array);
                SolbevanJITCode codeIndex = CodeExprGet(index);
                SolbevanJITCode codeCastIndex = this.factory.MakeCast(codeIndex, indexType, intType);
                SolbevanJITCode codeCloneIndex = this.factory.MakeDup(intType, arrayType);
				SolbevanJITCode codeField1 = this.factory.MakeArrayLoad(arrayType);
				SolbevanJITCode codeSecond = CodeExprGet(second);
                SolbevanJITCode codeAnd = this.factory.MakeConditionalOr(codeField1, codeSecond);
                SolbevanJITCode codeStore = this.factory.MakeArrayStore(arrayType);
                codeArray.Append(codeCastIndex);
				codeCastIndex.Append(codeCloneIndex);
				codeCloneIndex.Append(codeAnd);
				if (isStatement)
				{
					codeAnd.Append(codeStore);
				}
				else
				{
                    SolbevanJITCode codeDup2 = this.factory.MakeDupAt(componentType, indexType, arrayType);
                    codeAnd.Append(codeDup2);
                    codeDup2.Append(codeStore);
				}
				code = codeArray;
			}
			else
			{
				SolbevanJITExpr assignment = nodeFactory.MakeBinary(BINARY_COND_OR, expression, second);
				CodePut(expression, assignment);
			}
		}
		
		/// <summary>
		/// Plain assignment to a property through its set method, invoked on the property's object.
		/// Statement form passes the property's arguments in order, then the value. Expression form
		/// accepts only properties without arguments: it codes the setter call as a statement and
		/// then a getter call as an expression, so the result is what the getter returns after the
		/// set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePut(SolbevanJITPropertyExpr expression, SolbevanJITExpr second)
		{
            SolbevanJITExpr first = expression.GetObject();
            SolbevanJITProperty property = expression.GetProperty();
            SolbevanJITMethod setMethod = property.GetSetMethod();
            // The setter invocation starts with no arguments; they are added below once the mode
            // is known.
            SolbevanJITInvokeExpr setInvokeExpr = nodeFactory.MakeInvoke(first, setMethod, new SolbevanJITExpr[0]);
			int argCount = expression.GetArgumentCount();
			if (isStatement)
			{
				for (int i = 0; i < argCount; i++)
				{
                    SolbevanJITExpr arg = expression.GetArgumentAt(i);
                    setInvokeExpr.AddArgument(arg);
				}
				// The value is always the last argument, after all index arguments.
				setInvokeExpr.AddArgument(second);
				code = CodeStatGet(setInvokeExpr);
			}
			else
			{
				// Only zero arguments are accepted in expression form; anything else throws with
				// this node.
				if (argCount == 0)
				{
                    SolbevanJITMethod getMethod = property.GetGetMethod();
                    SolbevanJITInvokeExpr getInvokeExpr = nodeFactory.MakeInvoke(first, getMethod, new SolbevanJITExpr[0]);
                    SolbevanJITCode codeField1 = null;
                    SolbevanJITCode codeField2 = null;
					setInvokeExpr.AddArgument(second);
					// The setter call is coded before the getter call, so the value read back
					// comes after the assignment.
					codeField2 = CodeStatGet(setInvokeExpr);
                    codeField1 = CodeExprGet(getInvokeExpr);
					codeField2.Append(codeField1);
					code = codeField2;
				}
				else
				{
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				}
			}
		}
		
		/// <summary>
		/// Compound assignment to a property, rewritten as a setter call whose value is a binary
		/// node over the getter invocation and the right side. p.X += 2 becomes a setter call with
		/// the value p.X + 2.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CodePut(SolbevanJITPropertyExpr expression, int oper, SolbevanJITExpr second)
		{
            SolbevanJITExpr first = expression.GetObject();
            SolbevanJITProperty property = expression.GetProperty();
            SolbevanJITMethod getMethod = property.GetGetMethod();
            SolbevanJITMethod setMethod = property.GetSetMethod();
            SolbevanJITInvokeExpr getInvokeExpr = nodeFactory.MakeInvoke(first, getMethod, new SolbevanJITExpr[0]);
			// For the conditional put operators the base operator also comes from GetBaseOperator
			// here, unlike the index builders, which pass BINARY_COND_AND or BINARY_COND_OR.
			int iNode = SolbevanJITBinaryExpr.GetBaseOperator(oper);
            SolbevanJITExpr assignment = nodeFactory.MakeBinary(iNode, getInvokeExpr, second);
            SolbevanJITInvokeExpr setInvokeExpr = nodeFactory.MakeInvoke(first, setMethod, new SolbevanJITExpr[0]);
			int argCount = expression.GetArgumentCount();
			if (isStatement)
			{
				// The value argument is added after the index arguments, as in the plain put.
				for (int i = 0; i < argCount; i++)
				{
                    // The getter and the setter receive the same argument nodes, in the same
                    // order.
                    SolbevanJITExpr arg = expression.GetArgumentAt(i);
                    getInvokeExpr.AddArgument(arg);
                    setInvokeExpr.AddArgument(arg);
				}
				setInvokeExpr.AddArgument(assignment);
				code = CodeStatGet(setInvokeExpr);
			}
			else
			{
				// In expression form the getter invocation is coded twice: once inside the
				// assigned value and once after the set, as the result.
				if (argCount == 0)
				{
                    SolbevanJITCode codeField1 = null;
                    SolbevanJITCode codeField2 = null;
					setInvokeExpr.AddArgument(assignment);
					codeField2 = CodeStatGet(setInvokeExpr);
                    codeField1 = CodeExprGet(getInvokeExpr);
					codeField2.Append(codeField1);
					code = codeField2;
				}
				else
				{
					// Indexed properties cannot be used as expression puts, so they are rejected
					// with this node.
					throw new SolbevanJITBadNodeException((SolbevanJITNode) expression);
				}
			}
		}
		
		/// <summary>
		/// Maps a compound put operator to the factory's binary code; PUT_SHR 26 maps to
		/// CODE_BASE_SHR 6. Every builder that calls this passes an operator from the mapped range,
		/// PUT_ADD through PUT_XOR.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private static int GetCodeBaseBinaryOperator(int code)
		{
			switch (code)
			{
				
				case PUT_ADD: 
					return CODE_BASE_ADD;

				case PUT_SUB: 
					return CODE_BASE_SUB;

				case PUT_MUL: 
					return CODE_BASE_MUL;

				case PUT_DIV: 
					return CODE_BASE_DIV;

				case PUT_REM: 
					return CODE_BASE_REM;

				case PUT_SHL: 
					return CODE_BASE_SHL;

				case PUT_SHR: 
					return CODE_BASE_SHR;

				case PUT_USHR: 
					return CODE_BASE_USHR;

				case PUT_AND: 
					return CODE_BASE_AND;

				case PUT_OR: 
					return CODE_BASE_OR;

				case PUT_XOR: 
					return CODE_BASE_XOR;
			}
			// PUT, PUT_COND_AND, PUT_COND_OR and unknown values have no binary code and end here
			// with -1.
			return -1;
		}
	}
}
