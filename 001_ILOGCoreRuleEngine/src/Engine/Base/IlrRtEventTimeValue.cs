/*
 * Wraps an event value so that the time of that event can be used as a value. The wrapper shares
 * the event's reflect and is typed as that reflect's long type. Equivalence and exploration pass
 * through to the wrapped event.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtEventTimeValue : IlrRtValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue evt0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtEventTimeValue(IlrRtValue evt0) : base(evt0.reflect, evt0.reflect.LongType())
		{
			this.evt0 = evt0;
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			if(!(arg is IlrRtEventTimeValue)) {
				return false;
			}
			IlrRtEventTimeValue v0 = (IlrRtEventTimeValue) arg;
			// Two event-time values are equivalent when their wrapped events are equivalent at the
			// same level.
			return evt0.IsEquivalentTo(v0.evt0, level);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
