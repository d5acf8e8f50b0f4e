
/*
 * Extends an annotated element with access to its SolbevanJITReflect.
 */
namespace ILOG.CoreRuleEngine.Jit {
    public interface SolbevanJITReflectElement : SolbevanJITAnnotatedElement {
        SolbevanJITReflect GetReflect();
    }
}
