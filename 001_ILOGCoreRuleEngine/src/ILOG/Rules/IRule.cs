/*
 * Requires only a read-only string Name from any rule type.
 */
namespace ILOG.Rules {
    public interface IRule {
        string Name {
            get;
        }
    }
}
