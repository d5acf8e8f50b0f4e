/*
 * Time handlers compute a deadline for a partial match at a given level. IsTimeSensitive reports
 * true only for the relative and absolute subclasses. The absolute handler binds the partial to
 * its match context, then evaluates its stored value in that context and converts the result to a
 * long.
 */
using System;
using ILOG.CoreRuleEngine.Inset;




namespace ILOG.CoreRuleEngine.Engine
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal abstract class IlrTimeHandler
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal abstract long GetDeadline(long currentTime, IlrPartial tail, int level);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrTimeHandler()
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool IsTimeSensitive()
		{
			// This is a runtime type check, so any other subclass counts as not time sensitive.
			return (this is IlrRelativeTimeHandler) || (this is IlrAbsoluteTimeHandler);
		}
	}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class IlrAbsoluteTimeHandler : IlrTimeHandler
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrMatchContext env;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecValue value_ren;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrAbsoluteTimeHandler(IlrMatchContext env_0, IlrExecValue value_ren)
		{
			env = env_0;
			this.value_ren = value_ren;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override long GetDeadline(long currentTime, IlrPartial tail, int level)
		{
			// The partial is initialised against this handler's context and level as part of
			// computing the deadline, before the value is read.
			tail.Init(env, level);
			// Convert.ToInt64 turns a null result into 0 and throws InvalidCastException for
			// values that cannot be converted.
			return Convert.ToInt64(value_ren.GetValue(env));
		}
	}
}
