/*
 * Shared scan behind the break and continue target finders. GetTarget walks the event list from
 * last to first, dispatches each event to the subclass's Visit overloads, and returns the first
 * non-null target they set, so the most recently pushed matching event wins. With no match it
 * returns null. statement and target are cleared in a finally block so the instance can be reused.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.Collections;
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class SolbevanJITGotoTargetFinder : SolbevanJITCodingEventVisitor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITGotoTargetFinder()
		{
			statement = null;
			target = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITStat statement;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITTarget target;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITTarget GetTarget(ArrayList events, SolbevanJITStat statement_0)
		{
			this.statement = statement_0;
			try
			{
				System.Int32 length = events.Count;
				for (System.Int32 i = length - 1; i >= 0; i--)
				{
					SolbevanJITCodingEvent event_ = (SolbevanJITCodingEvent) events[i];
					event_.Accept(this);
					// A non-null target is the stop signal; e.g. break events for S pushed with
					// targets T1 and then T2 give T2.
					if (target != null)
						return target;
				}
				return null;
			}
			finally
			{
				this.statement = null;
				this.target = null;
			}
		}

        public abstract void Visit(SolbevanJITBreakPushed evt0);
        public abstract void Visit(SolbevanJITContinuePushed evt0);
        public abstract void Visit(SolbevanJITFinallyPushed evt0);
        public abstract void Visit(SolbevanJITBreakChanged evt0);
        public abstract void Visit(SolbevanJITContinueChanged evt0);
	}
}
