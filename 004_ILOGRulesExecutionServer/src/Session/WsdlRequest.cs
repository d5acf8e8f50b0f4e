using System;
using System.Collections.Generic;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Request of the WSDL of a decision service: the ruleset, the address the service answers at, and the decision
    /// service options of the request.
    /// </summary>
    [Serializable]
    internal class WsdlRequest : IInputData
    {
        private readonly String ruleSetPath;
        private readonly String endPointUrl;
        private readonly Dictionary<String, String> options;

        internal WsdlRequest(String ruleSetPath, String endPointUrl, Dictionary<String, String> options)
        {
            this.ruleSetPath = ruleSetPath;
            this.endPointUrl = endPointUrl;
            this.options = options;
        }

        public String RuleSetPath
        {
            get { return ruleSetPath; }
        }

        internal String EndPointUrl
        {
            get { return endPointUrl; }
        }

        internal Dictionary<String, String> Options
        {
            get { return options; }
        }
    }
}
