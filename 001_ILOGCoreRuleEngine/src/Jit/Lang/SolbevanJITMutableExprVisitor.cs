/*
 * The four expression forms reached through SolbevanJITMutableExpr.Accept; SolbevanJITExprVisitor
 * inherits them.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    public interface SolbevanJITMutableExprVisitor {
        void Visit(SolbevanJITLocalExpr expression);
        void Visit(SolbevanJITFieldExpr expression);
        void Visit(SolbevanJITPropertyExpr expression);
        void Visit(SolbevanJITIndexExpr expression);
	}
}
