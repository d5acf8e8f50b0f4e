/*
 * Resolves where a break for a given statement jumps. During the base class's newest-first scan
 * only break events are examined, and the first whose statement equals the requested one supplies
 * the target that ends the scan.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITBreakTargetFinder : SolbevanJITGotoTargetFinder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITBreakTargetFinder()
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITBreakPushed evt0)
		{
			SolbevanJITStat evtStat = evt0.GetStatement();
			// Equals decides the match; a break for another statement leaves target null, so the
			// scan moves on to older events.
			if (evtStat.Equals(statement))
				target = evt0.GetTarget();
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITContinuePushed evt0)
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITFinallyPushed evt0)
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITBreakChanged evt0)
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITContinueChanged evt0)
		{
		}
	}
}
