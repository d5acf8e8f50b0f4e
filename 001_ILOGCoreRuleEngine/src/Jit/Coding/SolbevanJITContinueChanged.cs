/*
 * A continue-flavoured change event: it stores an old and a new statement through its base and,
 * when visited, dispatches to the visitor overload for its own type, and none of the finders here
 * act on it.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITContinueChanged : SolbevanJITGotoChanged
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITContinueChanged()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITContinueChanged(SolbevanJITStat oldStatement_0, SolbevanJITStat newStatement_1):base(oldStatement_0, newStatement_1)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  Accept(SolbevanJITCodingEventVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
