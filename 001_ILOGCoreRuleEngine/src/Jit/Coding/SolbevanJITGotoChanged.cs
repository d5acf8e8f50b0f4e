/*
 * Base for events that pair an old statement with a new one. It only stores the pair and returns
 * it through two getters, while the break and continue subclasses supply Accept.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class SolbevanJITGotoChanged : SolbevanJITCodingEvent
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat oldStatement;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat newStatement;
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITGotoChanged()
		{
			oldStatement = null;
			newStatement = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITGotoChanged(SolbevanJITStat oldStatement_0, SolbevanJITStat newStatement_1)
		{
			// Both references are stored as given with no null check, so either getter may return
			// null.
			this.oldStatement = oldStatement_0;
			this.newStatement = newStatement_1;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITStat GetOldStatement()
		{
			return oldStatement;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITStat GetNewStatement()
		{
			return newStatement;
		}
	}
}
