/*
 * A continue event recording its statement and the target to jump to. Only the continue target and
 * continue finally finders act on it, matching by statement, while the break finders and the
 * return finder pass over it.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITContinuePushed : SolbevanJITGotoPushed
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITContinuePushed()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITContinuePushed(SolbevanJITStat statement_0, SolbevanJITTarget target_1):base(statement_0, target_1)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  Accept(SolbevanJITCodingEventVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
