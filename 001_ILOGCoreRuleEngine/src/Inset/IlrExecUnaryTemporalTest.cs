/*
 * Temporal condition that passes when an event time falls inside an inclusive window. The event
 * time and both bounds are converted to longs with IlrTimestamp.DateValue. The bounds come from
 * IlrExecTimestampValue nodes, which supply defaults for null and may cache per context.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecUnaryTemporalTest : IlrExecTest
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecValue eventTime;
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecTimestampValue lowerBound;
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecTimestampValue upperBound;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecUnaryTemporalTest(IlrExecValue eventTime_0, IlrExecTimestampValue lowerBound_1, IlrExecTimestampValue upperBound_2)
		{
			this.eventTime = eventTime_0;
			this.lowerBound = lowerBound_1;
			this.upperBound = upperBound_2;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
		
		/// <summary>
		/// The upper bound is evaluated only when the lower check passes. Both ends are inclusive:
		/// time 10 with bounds 10 and 20 passes, and 21 fails. Sentinel longs compare as plain
		/// numbers, so a long.MaxValue upper bound admits every time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override bool Evaluate(IlrMatchContext env)
		{
			long time = IlrTimestamp.DateValue(this.eventTime.GetValue(env));
			long bound = IlrTimestamp.DateValue(this.lowerBound.GetValue(env));
			if (time < bound)
			{
				return false;
			}
			bound = IlrTimestamp.DateValue(this.upperBound.GetValue(env));
			if (time > bound)
			{
				return false;
			}
			return true;
		}
	}
}
