/*
 * Finds the finally targets a break must pass through. During the base class's newest-first scan,
 * each finally event adds its target, and continue events are ignored. The scan stops at the break
 * event whose statement equals the one requested.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITBreakFinallysFinder : SolbevanJITGotoFinallysFinder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITBreakFinallysFinder()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITBreakPushed evt0)
		{
			SolbevanJITStat evtStat = evt0.GetStatement();
			// Plain assignment is enough because the base scan returns as soon as doStop becomes
			// true, so a later false can never overwrite a match.
			doStop = evtStat.Equals(statement);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITContinuePushed evt0)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Visit(SolbevanJITFinallyPushed evt0)
		{
			SolbevanJITTarget target = evt0.GetTarget();
			ILOG.J2CsMapping.Collections.Collections.Add(finallys, target);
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
