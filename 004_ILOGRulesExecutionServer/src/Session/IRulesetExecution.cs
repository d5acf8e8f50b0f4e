using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Model;
using ILOG.Rules.ExecutionServer.Xu;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Interface for interacting with a ruleset execution object.
    /// </summary>
    interface IRulesetExecution : IRulesetExecutionBase
    {
        /// <summary>
        /// Initialize the pool.
        /// </summary>
        /// <param name="poolSize">The pool size.</param>
        void InitPool(int poolSize);

        IRulesetArchiveProperties ArchiveProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize the ruleset object.
        /// </summary>
        void InitRuleset(String path, byte[] brc, String displayName, String description, Boolean debugEnabled);

        /// <summary>
        /// Send a request to a ruleset object.
        /// </summary>
        /// <param name="request">The execution request.</param>
        ExecutionResponse Execute(ExecutionRequest request);

        /// <summary>
        /// Runs a request built from a ruleset path, a rule flow name and parameter names.
        /// </summary>
        DecisionServiceResponse ExecuteDecisionService(DecisionServiceRequest request);

        WsdlResponse GetWsdl(WsdlRequest request);

        void UpdateRulesetProperty(String property, String oldValue, String newValue);

        void UpdateProperties(IRulesetArchiveProperties archivePpties);

        /// <summary>
        /// Set the logger status.
        /// </summary>
        void SetLoggerStatus();
    }

    interface IRulesetExecutionBase
    {
        /// <summary>
        /// To call when the rule set is no more used.
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Settable count of executions still running on this ruleset object.
        /// </summary>
        int PendingExecution { get; set; }

        Boolean Invalidated { get;}

        Boolean Disabled { get;}
          
    }
}
