/*
 * Defines the base for loop statements, where each subclass must store and return its own body
 * statement.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public abstract class SolbevanJITLoopStat : SolbevanJITStat
    {
        public abstract void SetBody(SolbevanJITStat body);
        public abstract SolbevanJITStat GetBody();
    }
}
