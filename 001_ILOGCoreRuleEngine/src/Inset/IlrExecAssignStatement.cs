/*
 * Abstract base for assignment statements: the internal constructor stores the assignable target,
 * the value expression and a unary converter once, and each subclass's Execute carries out the
 * assignment.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecAssignStatement : IlrExecStatement {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecAssignable assignable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue value_ren;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrUnaryOperator converter;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void Execute(IlrMatchContext env);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecAssignStatement(IlrExecAssignable ass, IlrExecValue value, IlrUnaryOperator eval) {
            this.assignable = ass;
            this.value_ren = value;
            this.converter = eval;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetStatementCount() {
			return 1;
		}
    }
}
