/*
 * Collects the target of every finally event in a list. GetFinallys visits the events from last to
 * first with no stopping condition, and only the finally overload acts, so targets come out newest
 * first. The working list is cleared afterwards so the instance can be reused.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.Collections;
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITReturnFinallysFinder : SolbevanJITCodingEventVisitor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITReturnFinallysFinder()
		{
			finallys = new ArrayList();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList finallys;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITTarget[] GetFinallys(ArrayList events)
		{
			try
			{
				System.Int32 length = events.Count;
				// Unlike the goto finders there is no stop test, so every event is visited; e.g.
				// [finally A, break S, finally B] gives [B, A].
				for (System.Int32 i = length - 1; i >= 0; i--)
				{
					SolbevanJITCodingEvent event_ = (SolbevanJITCodingEvent) events[i];
					event_.Accept(this);
				}
                // An empty list, or one with no finally events, yields an empty array, never null,
                // unlike the goto finders' no-match case.
                System.Int32 size = finallys.Count;
                SolbevanJITTarget[] result = new SolbevanJITTarget[size];
                for (System.Int32 j = 0; j < size; j++)
                {
                    SolbevanJITTarget t = (SolbevanJITTarget)finallys[j];
                    result[j] = t;
                }
                return result;
			}
			finally
			{
				// Runs even if a cast or a visit throws, so a failed call leaves no targets behind
				// for the next one.
				ILOG.J2CsMapping.Collections.Collections.Clear(finallys);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITBreakPushed evt0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITContinuePushed evt0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITFinallyPushed evt0)
        {
            SolbevanJITTarget target = evt0.GetTarget();
            ILOG.J2CsMapping.Collections.Collections.Add(finallys, target);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITBreakChanged evt0)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Visit(SolbevanJITContinueChanged evt0)
        {
        }
	}
}
