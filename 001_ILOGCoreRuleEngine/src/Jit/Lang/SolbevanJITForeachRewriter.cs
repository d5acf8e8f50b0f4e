/*
 * Turns a foreach statement into a SolbevanJITForeachRewriting result object.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    public interface SolbevanJITForeachRewriter {
        SolbevanJITForeachRewriting Rewrite(SolbevanJITForeachStat statement);
    }
}
