/*
 * Wraps a cause, putting the caused-by text before its message and taking the cause's inner
 * exception as its own.
 */
using System;

namespace ILOG.Rules.ExecutionServer.Session
{
    public class RuleSessionException : Exception
    {
        internal RuleSessionException( Exception cause )
            : base (ILOG.Rules.ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetCausedBy() + " " + cause.Message, cause.InnerException)
        {            
        }

        internal RuleSessionException()
        { }
    }
}
