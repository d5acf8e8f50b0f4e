/*
 * Visitor over coding events: three Pushed events, for break, continue and finally, and two
 * Changed events, for break and continue.
 */
using System.ComponentModel;



namespace ILOG.CoreRuleEngine.Jit.Coding {
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface SolbevanJITCodingEventVisitor {
        [EditorBrowsable(EditorBrowsableState.Never)]void Visit(SolbevanJITBreakPushed evt0);
        [EditorBrowsable(EditorBrowsableState.Never)]void Visit(SolbevanJITContinuePushed evt0);
        [EditorBrowsable(EditorBrowsableState.Never)]void Visit(SolbevanJITFinallyPushed evt0);
        [EditorBrowsable(EditorBrowsableState.Never)]void Visit(SolbevanJITBreakChanged evt0);
        [EditorBrowsable(EditorBrowsableState.Never)]void Visit(SolbevanJITContinueChanged evt0);
	}

}
