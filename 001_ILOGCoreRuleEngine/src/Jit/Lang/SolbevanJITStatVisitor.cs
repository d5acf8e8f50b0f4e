
/*
 * Statement visitor for the Jit.Lang tree, with one overload per statement node, from blocks and
 * locals through loops, switch, try, throw and return.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    /// <summary>
    /// It extends no other visitor, so a pass that also walks expressions must implement
    /// SolbevanJITExprVisitor separately.
    /// </summary>
    public interface SolbevanJITStatVisitor {
        void Visit(SolbevanJITCodeStat statement);
        void Visit(SolbevanJITExprStat statement);
        void Visit(SolbevanJITBlockStat statement);
        void Visit(SolbevanJITLocalStat statement);
        void Visit(SolbevanJITBreakStat statement);
        void Visit(SolbevanJITContinueStat statement);
        void Visit(SolbevanJITTargetStat statement);
        void Visit(SolbevanJITIfStat statement);
        void Visit(SolbevanJITWhileStat statement);
        void Visit(SolbevanJITForStat statement);
        /// <summary>
        /// Foreach statements can be lowered through SolbevanJITForeachRewriter before emission.
        /// </summary>
        void Visit(SolbevanJITForeachStat statement);
        void Visit(SolbevanJITSwitchStat statement);
        void Visit(SolbevanJITTryStat statement);
        void Visit(SolbevanJITThrowStat statement);
        void Visit(SolbevanJITReturnStat statement);
	}
}
