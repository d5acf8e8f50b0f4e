/*
 * Shared scan behind the break and continue finally finders. GetFinallys walks the event list from
 * last to first, letting each event dispatch to the subclass's Visit overloads, which collect
 * finally targets and set doStop on reaching the requested statement. On a stop it returns the
 * targets collected so far, newest first; if the list runs out it returns null. The per-call
 * fields are reset in a finally block, so the instance can be reused.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.Collections;
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class SolbevanJITGotoFinallysFinder : SolbevanJITCodingEventVisitor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITGotoFinallysFinder()
		{
			statement = null;
			finallys = new ArrayList();
			doStop = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITStat statement;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ArrayList finallys;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal System.Boolean doStop;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITTarget[] GetFinallys(ArrayList events, SolbevanJITStat statement_0)
		{
			this.statement = statement_0;
			try
			{
				System.Int32 length = events.Count;
				// Walking backwards sees finally events pushed after the goto first; e.g. events
				// [break S, finally A, finally B] searched for S yield [B, A].
				for (System.Int32 i = length - 1; i >= 0; i--)
				{
					SolbevanJITCodingEvent event_ = (SolbevanJITCodingEvent) events[i];
					event_.Accept(this);
					if (doStop)
					{
                        System.Int32 size = finallys.Count;
                        // Copying into an array before the finally block clears finallys keeps the
                        // returned result intact.
                        SolbevanJITTarget[] result = new SolbevanJITTarget[size];
                        for (System.Int32 j = 0; j < size; j++)
                        {
                            SolbevanJITTarget t = (SolbevanJITTarget)finallys[j];
                            result[j] = t;
                        }
                        return result;
                    }
				}
				return null;
			}
			finally
			{
				this.statement = null;
				ILOG.J2CsMapping.Collections.Collections.Clear(finallys);
				this.doStop = false;
			}
		}

        public abstract void Visit(SolbevanJITBreakPushed evt0);
        public abstract void Visit(SolbevanJITContinuePushed evt0);
        public abstract void Visit(SolbevanJITFinallyPushed evt0);
        public abstract void Visit(SolbevanJITBreakChanged evt0);
        public abstract void Visit(SolbevanJITContinueChanged evt0);
    }
}
