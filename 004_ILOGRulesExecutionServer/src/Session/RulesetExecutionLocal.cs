/*
 * Runs a ruleset in the calling AppDomain by forwarding pool setup, ruleset loading, execution,
 * decision-service and WSDL calls to one private RulesetExecution created with the object. The
 * constructor gives that instance a new session logger first. RulesetPool then calls InitPool
 * before InitRuleset, and only after that are requests executed.
 */
using System;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Xu;
using ILOG.Rules.ExecutionServer.Persistence;
using ILOG.Rules.ExecutionServer.Session.Logging;

namespace ILOG.Rules.ExecutionServer.Session
{
    [Serializable]
    class RulesetExecutionLocal : RulesetExecutionBase, IRulesetExecution
    {
        private RulesetExecution rsexec = new RulesetExecution();

        public RulesetExecutionLocal()
        {
            CreateLogger();
        }

        private RulesetExecution Exec
        {
            get { return this.rsexec; }
        }

        public void InitPool(Int32 poolSize)
        {
            Exec.InitPool(poolSize);
        }

        public void InitRuleset(String path, Byte[] brc, String displayName,
            String description, bool debugEnabled)
        {
            Exec.InitRuleset(path, brc, displayName, description, debugEnabled);
        }

        public void CreateLogger()
        {
            Exec.Logger = new SessionLoggingUtil();
        }

        public ExecutionResponse Execute(ExecutionRequest request)
        {
            // Both execute paths pass false as the executionResponseWise flag to RulesetExecution.
            bool executionResponseWise = false;
            return Exec.Execute(request, executionResponseWise);
        }

        public void SetLoggerStatus()
        {
        }

        public DecisionServiceResponse ExecuteDecisionService(DecisionServiceRequest request)
        {
            bool executionResponseWise = false;
            return Exec.ExecuteDecisionService(request, executionResponseWise);
        }

        public WsdlResponse GetWsdl(WsdlRequest request)
        {
            return Exec.GetWsdl(request);
        }
    }
}
