/*
 * Reads and replaces an expression's object subexpression in place.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    public interface SolbevanJITObjectExpr {
        SolbevanJITExpr GetObject();
        void SetObject(SolbevanJITExpr obj);
    }
}
