/*
 * Mirrors the break finder for continue statements: the base GetNewTarget scans coding events
 * newest first, and only continue-change events act here. It returns the new statement of the
 * first such event whose old statement equals the sought one. SolbevanJITCodingContext uses that
 * result, or null, before looking up continue targets and finally blocks.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITContinueChangeFinder : SolbevanJITGotoChangeFinder {

        /// <summary>
        /// Default constructor for internal use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITContinueChangeFinder(): base() {
        }

        /// <summary>
        /// Pushed targets do not redirect a continue, so the backward scan moves on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Visit(SolbevanJITBreakPushed evt0) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Visit(SolbevanJITContinuePushed evt0) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Visit(SolbevanJITFinallyPushed evt0) {
        }

        /// <summary>
        /// Break changes are ignored here and left to the break finder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Visit(SolbevanJITBreakChanged evt0) {
        }
        /// <summary>
        /// if continue in Change, change new target.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Visit(SolbevanJITContinueChanged evt0) {
            // We search Changed with old statement = newTarget
            SolbevanJITStat evt0_oldStatement;
            evt0_oldStatement = evt0.GetOldStatement();
            if (evt0_oldStatement.Equals(oldStatement)) {
                newStatement = evt0.GetNewStatement();
                // Stopping here makes the most recent matching change win; the returned statement
                // is not looked up again for further changes.
                doStop = true;
            }
        }
    }
}
