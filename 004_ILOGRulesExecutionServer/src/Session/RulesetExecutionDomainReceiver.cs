/*
 * Runs inside the ruleset's application domain as the target of the caller's callbacks. Every
 * method takes no arguments, because a CrossAppDomainDelegate carries none. Instead it reads its
 * inputs from named data slots of the current domain and forwards them to that domain's single
 * RulesetExecution. It then writes any result to a slot named with the same thread id the caller
 * used. The RulesetExecution lives in a domain slot rather than in a field, so it outlives any one
 * receiver instance.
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
    internal class RulesetExecutionDomainReceiver
    {

        /// <summary>
        /// Created on first access and stored in the RulesetExecution slot. Later accesses in this
        /// domain, from any receiver instance, get that same object.
        /// </summary>
        private ILOG.Rules.ExecutionServer.Xu.RulesetExecution XU
        {
            get
            {
                ILOG.Rules.ExecutionServer.Xu.RulesetExecution xu = (ILOG.Rules.ExecutionServer.Xu.RulesetExecution)AppDomain.CurrentDomain.GetData("RulesetExecution");
                if (xu == null)
                {
                    lock (this)
                    {
                        xu = new ILOG.Rules.ExecutionServer.Xu.RulesetExecution();
                    }
                    AppDomain.CurrentDomain.SetData("RulesetExecution", xu);
                }
                return xu;
            }
        }
        internal void CreateLogger()
        {
            // The caller sets RootDomain just before this callback; the new logger is handed that
            // domain.
            AppDomain rootDomain = (AppDomain)AppDomain.CurrentDomain.GetData("RootDomain");
            XU.Logger = new CrossAppDomainLogger(rootDomain);
        }
        public void UpdateLoggerStatus()
        {
            // Each flag is unboxed from its slot, so the caller must have set all four first. The
            // logger must also be the CrossAppDomainLogger made by CreateLogger, or the casts
            // below fail.
            bool error = (bool)AppDomain.CurrentDomain.GetData("LogWriterError");
            bool debug = (bool)AppDomain.CurrentDomain.GetData("LogWriterDebug");
            bool info = (bool)AppDomain.CurrentDomain.GetData("LogWriterInfo");
            bool warn = (bool)AppDomain.CurrentDomain.GetData("LogWriterWarn");
            ((ILOG.Rules.ExecutionServer.Session.Logging.CrossAppDomainLogger)XU.Logger).ErrorEnabled = error;
            ((ILOG.Rules.ExecutionServer.Session.Logging.CrossAppDomainLogger)XU.Logger).DebugEnabled = debug;
            ((ILOG.Rules.ExecutionServer.Session.Logging.CrossAppDomainLogger)XU.Logger).InfoEnabled = info;
            ((ILOG.Rules.ExecutionServer.Session.Logging.CrossAppDomainLogger)XU.Logger).WarningEnabled = warn;
        }


        internal void InitPool()
        {
            // The cast needs an int in ContextPoolSize, which InitPool on the caller side stores.
            this.XU.InitPool((int)AppDomain.CurrentDomain.GetData("ContextPoolSize"));
        }
        internal void InitRuleset()
        {
            String path = (string)AppDomain.CurrentDomain.GetData("RulesetPath");
            byte[] brc = (byte[])AppDomain.CurrentDomain.GetData("BRC");
            String displayName = (String)AppDomain.CurrentDomain.GetData("DisplayName");
            String description = (String)AppDomain.CurrentDomain.GetData("Description");
            bool debugEnabled = (bool)AppDomain.CurrentDomain.GetData("DebugEnabled");
            this.XU.InitRuleset(path, brc, displayName, description, debugEnabled);
        }

        public void Execute()
        {
            // This id matches the caller's because the callback runs on the calling thread, so
            // ExecutionRequest plus this id names the slot the caller just filled.
            int threadId = Thread.CurrentThread.ManagedThreadId;
            bool inProcess = true; // in all cases requests are received through session service
            ExecutionResponse response = XU.Execute((ExecutionRequest)AppDomain.CurrentDomain.GetData("ExecutionRequest" + threadId), inProcess);
            AppDomain.CurrentDomain.SetData("ExecutionResponse" + Thread.CurrentThread.ManagedThreadId, response);
        }
        public void ExecuteDecisionService()
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            bool inProcess = true; // in all cases requests are received through session service
            DecisionServiceResponse response = XU.ExecuteDecisionService((DecisionServiceRequest)AppDomain.CurrentDomain.GetData("DecisionServiceRequest" + threadId), inProcess);
            AppDomain.CurrentDomain.SetData("DecisionServiceResponse" + Thread.CurrentThread.ManagedThreadId, response);
        }

        public void GetWsdl()
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            // Unlike the two execution methods, the WSDL request is forwarded without an
            // in-process flag.
            WsdlResponse response = XU.GetWsdl((WsdlRequest)AppDomain.CurrentDomain.GetData("WsdlRequest" + threadId));
            AppDomain.CurrentDomain.SetData("WsdlResponse" + Thread.CurrentThread.ManagedThreadId, response);
        }

    }
}
