/*
 * Base for goto events that pair a statement with the target its jump goes to. The finders compare
 * the stored statement with Equals to pick an event and then take its target. Subclasses add only
 * Accept.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class SolbevanJITGotoPushed : SolbevanJITCodingEvent
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITStat statement;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget target;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITGotoPushed()
		{
			statement = null;
			target = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITGotoPushed(SolbevanJITStat statement_0, SolbevanJITTarget target_1)
		{
			// Both are stored as given; a matching event with a null target would not stop a
			// target finder's scan.
			this.statement = statement_0;
			this.target = target_1;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITStat GetStatement()
		{
			return statement;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITTarget GetTarget()
		{
			return target;
		}
	}
}
