/*
 * A break event recording its statement and the target to jump to. Only the break target and break
 * finally finders act on it, matching by statement, while the continue finders and the return
 * finder pass over it.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITBreakPushed : SolbevanJITGotoPushed
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITBreakPushed()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITBreakPushed(SolbevanJITStat statement_0, SolbevanJITTarget target_1):base(statement_0, target_1)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  Accept(SolbevanJITCodingEventVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
