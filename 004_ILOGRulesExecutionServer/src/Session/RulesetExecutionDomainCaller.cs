/*
 * Runs a ruleset in another application domain by writing arguments into that domain's named data
 * slots and then invoking the matching method of RulesetExecutionDomainReceiver there through
 * DoCallBack. Each call stores its inputs, runs the callback synchronously and, for requests,
 * reads the result back from a slot, so to its caller it looks like an ordinary method call. The
 * constructor connects the target domain's logger to the current domain before any other call can
 * run.
 */
using System;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Threading;

using ILOG.Rules.ExecutionServer.Xu;
using ILOG.Rules.ExecutionServer.Xu.Util;
using ILOG.Rules.ExecutionServer.Model;
using ILOG.Rules.ExecutionServer.Session.Logging;
using ILOG.Rules.ExecutionServer.Session.Util;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Trace;


namespace ILOG.Rules.ExecutionServer.Session
{
    [Serializable]
    internal class RulesetExecutionDomainCaller : RulesetExecutionBase, IRulesetExecution, IRulesetExecutionBase
    {
        private AppDomain domainToCall;
        private RulesetExecutionDomainReceiver receiver;
        public RulesetExecutionDomainCaller(AppDomain domain)
        {
            this.domainToCall = domain;
            this.receiver = new RulesetExecutionDomainReceiver();
            CreateLogger();
        }

        /// <summary>
        /// The slot must be written before the callback, because the receiver reads the pool size
        /// from it.
        /// </summary>
        public void InitPool(int poolSize)
        {
            domainToCall.SetData("ContextPoolSize", poolSize);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.InitPool));
        }
        /// <summary>
        /// All five slots are filled first, because the receiver's InitRuleset reads and casts each
        /// one of them.
        /// </summary>
        public void InitRuleset(string path, byte[] brc, String displayName, String description, bool debugEnabled)
        {
            domainToCall.SetData("RulesetPath", path);
            domainToCall.SetData("BRC", brc);
            domainToCall.SetData("DisplayName", displayName);
            domainToCall.SetData("Description", description);
            domainToCall.SetData("DebugEnabled", debugEnabled);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.InitRuleset));
        }
        private void CreateLogger()
        {
            // Gives the target domain a reference to this domain so the logger created there can
            // reach back here. The level flags are then sent at once, so the new logger starts
            // with this domain's settings.
            domainToCall.SetData("RootDomain", AppDomain.CurrentDomain);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.CreateLogger));
            SetLoggerStatus();
        }

        /// <summary>
        /// Public so level changes in this domain can be pushed again after construction. Each flag
        /// travels in its own slot.
        /// </summary>
        public void SetLoggerStatus()
        {
            domainToCall.SetData("LogWriterError", LoggingUtil.IsErrorEnabled());
            domainToCall.SetData("LogWriterDebug", LoggingUtil.IsDebugEnabled());
            domainToCall.SetData("LogWriterInfo", LoggingUtil.IsInfoEnabled());
            domainToCall.SetData("LogWriterWarn", LoggingUtil.IsWarningEnabled());
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.UpdateLoggerStatus));
        }

        public ExecutionResponse Execute(ExecutionRequest request)
        {
            // The thread-id suffix keeps concurrent callers apart. DoCallBack runs the receiver on
            // this same thread, so thread 7 writes ExecutionRequest7 and reads ExecutionResponse7
            // while thread 9 uses its own slots. Neither side clears the slots; the next call from
            // the same thread overwrites them.
            domainToCall.SetData("ExecutionRequest" + Thread.CurrentThread.ManagedThreadId, request);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.Execute));
            return (ExecutionResponse)domainToCall.GetData("ExecutionResponse" + Thread.CurrentThread.ManagedThreadId);
        }

        public DecisionServiceResponse ExecuteDecisionService(DecisionServiceRequest request)
        {
            // Same per-thread slot scheme as Execute, using the decision-service slot names.
            domainToCall.SetData("DecisionServiceRequest" + Thread.CurrentThread.ManagedThreadId, request);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.ExecuteDecisionService));
            return (DecisionServiceResponse)domainToCall.GetData("DecisionServiceResponse" + Thread.CurrentThread.ManagedThreadId);
        }

        public WsdlResponse GetWsdl(WsdlRequest request)
        {
            domainToCall.SetData("WsdlRequest" + Thread.CurrentThread.ManagedThreadId, request);
            domainToCall.DoCallBack(new CrossAppDomainDelegate(this.receiver.GetWsdl));
            return (WsdlResponse)domainToCall.GetData("WsdlResponse" + Thread.CurrentThread.ManagedThreadId);
        }
    }
}
