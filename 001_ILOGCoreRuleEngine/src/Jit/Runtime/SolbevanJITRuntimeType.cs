
/*
 * Runtime type with an integer kind and a subtype test against another.
 */
namespace ILOG.CoreRuleEngine.Jit.Runtime {
    public interface SolbevanJITRuntimeType {
        int GetKind();
        bool IsSubTypeOf(SolbevanJITRuntimeType other);
    }
}
