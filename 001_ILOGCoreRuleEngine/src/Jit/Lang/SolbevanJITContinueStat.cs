/*
 * A goto-style jump toward a target statement that the base class stores; it differs only by its
 * own visitor dispatch.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITContinueStat : SolbevanJITGotoStat
    {
        /// <summary>
        /// The target is left as the base class sets it by default.
        /// </summary>
        public SolbevanJITContinueStat()
        {
        }

        public SolbevanJITContinueStat(SolbevanJITStat target)
            : base(target)
        {
        }

        public sealed override void Accept(SolbevanJITStatVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
