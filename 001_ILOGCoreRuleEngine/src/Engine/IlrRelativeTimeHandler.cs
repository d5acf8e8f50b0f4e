/*
 * Computes a deadline as the current time plus an offset expression evaluated against a partial
 * match.
 */
using ILOG.CoreRuleEngine.Inset;
using System;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class IlrRelativeTimeHandler : IlrTimeHandler
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrMatchContext env;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue value_ren;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrRelativeTimeHandler(IlrMatchContext env_0, IlrExecValue value_ren)
        {
            env = env_0;
            this.value_ren = value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override System.Int64 GetDeadline(System.Int64 currentTime, IlrPartial tail, System.Int32 level)
        {
            // The offset expression is evaluated in env, so the tail is bound at this level first
            // and the expression can read the partial match's objects.
            tail.Init(env, level);
            // Convert.ToInt64 rounds a fractional value to the nearest integer, with ties going to
            // even. For example, currentTime 1000 and an offset of 250 give 1250.
            return currentTime + Convert.ToInt64(value_ren.GetValue(env));
        }
    }
}
