using System;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Session.Logging;
using ILOG.Rules.ExecutionServer.Util;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Defines an execution unit responsible to handle a pool of exected ruleset.
    /// </summary>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ExecutionUnit
    {
        internal delegate IOutputData ExecutionCallback(IInputData inputMessage);
        /// <summary>
        /// Kept per thread, so concurrent requests each run the callback that they set.
        /// </summary>
        [ThreadStatic]
        private static ExecutionCallback callback;

        /// <summary>
        /// Guards the pool lookup and the PendingExecution counts of ruleset executions.
        /// </summary>
        private readonly SynchroObject xuLock = new SynchroObject("XuLock");
        /// <summary>
        /// The execution of the request running on this thread, so concurrent requests do not see
        /// each other's.
        /// </summary>
        [ThreadStatic]
        private static IRulesetExecution currentRulesetExecution;
        private RulesetPool rulesetPool;

	    /// <summary>
        ///  Creates an Execution Unit.
        /// </summary>
        public ExecutionUnit(bool useLocalAppDomain)
		{
            rulesetPool = new RulesetPool(useLocalAppDomain);
		}

        /// <summary>
        /// The callback to be called to execute xu
        /// </summary>
        internal ExecutionCallback Callback
        {
            set { callback = value;  }
        }


        /// <summary>
        /// Execute RuleSet
        /// </summary>
        /// <param name="inputMessage">inputMessage input message of RuleSet</param>
        /// <returns>response execution information</returns>
        internal IOutputData ExecuteRulesetExecution(IInputData inputMessage)
        {
            // The cast throws InvalidCastException if the input is not an ExecutionRequest.
            return currentRulesetExecution.Execute((ExecutionRequest) inputMessage);

        }

        /// <summary>
        ///  <c>GetWsdl</c> methods.
        /// </summary>
        /// <param name="inputMessage">inputMessage input message of RuleSet</param>
        /// <returns>response execution information</returns>
        internal IOutputData GetWsdlCallback(IInputData inputMessage)
        {
            return currentRulesetExecution.GetWsdl((WsdlRequest) inputMessage);
        }

       /// <summary>
       /// Execute decision service.
       /// </summary>
       /// <param name="inputMessage">inputMessage input message of RuleSet</param>
       /// <returns>response execution information</returns>
        internal IOutputData ExecuteDecisionServiceCallback(IInputData inputMessage)
        {
            return currentRulesetExecution.ExecuteDecisionService((DecisionServiceRequest)inputMessage);
        }

        /// <summary>
        /// The execution unit pool.
        /// </summary>
        internal RulesetPool Pool
        {
            get { return rulesetPool; }
        }

        #region IExecutionUnit Members


	    /// <summary>
        /// Function for call from the session.
        /// </summary>
        /// <param name="inputMessage">inputMessage input message of RuleSet</param>
        /// <returns>response execution information</returns>
        public IOutputData ExecuteCallback(IInputData inputMessage)
        {
            // Counts the execution as pending under the lock, runs the callback outside it, then
            // decrements. An invalidated ruleset unloads only once its last pending execution
            // ends.
            string path = inputMessage.RuleSetPath;
            LoggingUtil.LogDebug(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0005", path));
            try
            {
                SynchroUtil.Lock("ExecutionUnit.Execute - Before execution", xuLock);
                currentRulesetExecution = rulesetPool.GetRulesetExecution(path);
                // A disabled ruleset throws before the count goes up, so the after-execution block
                // is never reached for it.
                if (currentRulesetExecution.Disabled)
                {
                    throw new DisabledRulesetException(path);
                }
                currentRulesetExecution.PendingExecution++;
            }
            finally
            {
                SynchroUtil.Unlock("ExecutionUnit.Execute - Before execution", xuLock);
            }

            IOutputData result = null;

            try
            {
                // Runs unlocked so that long executions do not block other requests. callback must
                // have been set first, or this throws.
                result = callback(inputMessage);
            }
            finally
            {
                try
                {
                    SynchroUtil.Lock("ExecutionUnit.Execute - After execution", xuLock);
                    // The execution that this request counted at the increment.
                    currentRulesetExecution.PendingExecution--;
                    // Test for invalidation.
                    if (currentRulesetExecution.Invalidated && currentRulesetExecution.PendingExecution == 0)
                    {
                        rulesetPool.UnLoad(currentRulesetExecution);
                    }
                }
                catch (Exception logerror)
                {
                    // Errors while unloading are printed to the console only. They never replace
                    // the result or the callback's exception.
                    Console.WriteLine("Finally !" + logerror);
                }
                finally
                {
                    SynchroUtil.Unlock("ExecutionUnit.Execute - After execution", xuLock);
                }
            }
            return result;
        }

        /// <summary>
        /// Notify the Execution Unit of the update of the pointed ruleset.
        /// This will start the update process.
        /// </summary>
        /// <param name="rulesetPath"> the path of the ruleset that executed</param>
        public void NotifyUpdate(String rulesetPath)
        {
            rulesetPool.NotifyUpdate(rulesetPath);
        }

        /// <summary>
        /// Add a ruleset in the Execution Unit.
        /// </summary>
        /// <param name="path"> path of the ruleset</param>
        public void AddRuleset(String path)
        {
            rulesetPool.AddRuleset(path);
        }

        /// <summary>
        /// Remove a ruleset from the Execution Unit according to his path.
        /// </summary>
        /// <param name="path"> path of the Ruleset</param>
        public void RemoveRuleset(String path)
        {
            rulesetPool.RemoveRuleset(path);
        }

        /// <summary>
        /// Notify the Execution Unit of the update of the properties of the ruleset.
        /// This will stop the previous ruleset execution if it has been activate
        /// at the start.
        /// </summary>
        /// <param name="path"> path of the ruleset</param>
        public void UpdateRulesetProperties(String path)
        {
            rulesetPool.UpdateRulesetProperties(path);
        }

        /// <summary>
        /// disable all the ruleset inside the pool
        /// </summary>
        public void InvalidateAllRulesets()
        {
            rulesetPool.InvalidateAllRulesets();
        }

        #endregion
    }
}
