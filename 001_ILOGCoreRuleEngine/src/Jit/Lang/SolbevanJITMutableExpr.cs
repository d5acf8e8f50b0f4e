/*
 * Expressions accepting a visitor limited to local, field, property and index forms.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    public interface SolbevanJITMutableExpr {
        void Accept(SolbevanJITMutableExprVisitor visitor);
	}
}
