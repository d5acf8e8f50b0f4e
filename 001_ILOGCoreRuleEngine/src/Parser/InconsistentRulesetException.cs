/*
 * Runtime exception that carries only a message, for a ruleset found to be inconsistent; it is
 * serializable and only passes the message to its base.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
    using System;

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class InconsistentRulesetException : ILOG.J2CsMapping.RuntimeException
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal InconsistentRulesetException(string msg)
            : base(msg)
        {
        }
    }
}

#pragma warning restore 1591
