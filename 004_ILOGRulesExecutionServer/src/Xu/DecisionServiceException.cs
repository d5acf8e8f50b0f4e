/*
 * Exception types for ruleset execution and persistence. The not-found and disabled-ruleset
 * exceptions derive from PersistenceException, so one catch of that type covers both; their
 * messages come from coded texts in ExecutionCodeMessage.
 */
using System;
using ILOG.Rules.ExecutionServer.Execution.Properties;
namespace ILOG.Rules.ExecutionServer.Xu
{
    class ExecutionException : System.Exception
    {
    
        public ExecutionException()
        {
        }
    }

    class PersistenceException : System.Exception
    {
        internal PersistenceException(String msg) : base(msg)
        {          
        }
    }

    class RulesetNotFoundException : PersistenceException
    {
        internal RulesetNotFoundException(String rulesetName)
            : base(ExecutionCodeMessage.GetMessage("RESES_PERSISTENCE_0002", rulesetName))
        {
        }
      
        /// <summary>
        /// The cause is kept only as text, its message appended after the "caused by" wording. It
        /// is not passed on as InnerException, so its stack trace is lost.
        /// </summary>
        internal RulesetNotFoundException(String rulesetName, System.Exception ex)
            : base(ExecutionCodeMessage.GetMessage("RESES_PERSISTENCE_0002", rulesetName) + ": " + ExecutionCodeMessage.GetCausedBy() + " " + ex.Message)
        {
        }        
    }

    class DisabledRulesetException : PersistenceException
    {
        internal DisabledRulesetException(String rulesetName)
            : base(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0011", rulesetName))
        {
        }
    }
}
