/*
 * An event holding the target of a finally block. Every finally finder here adds that target to
 * its list when it meets this event, while both target finders skip it.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Jit.Code;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal class SolbevanJITFinallyPushed : SolbevanJITCodingEvent
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITTarget target;
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITFinallyPushed()
		{
			target = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITFinallyPushed(SolbevanJITTarget target_0)
		{
			// The target is kept exactly as passed in and is handed back unchanged by GetTarget.
			this.target = target_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SolbevanJITTarget GetTarget()
		{
			return target;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  Accept(SolbevanJITCodingEventVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
