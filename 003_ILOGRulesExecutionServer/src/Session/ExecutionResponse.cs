using System;
using System.Collections;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Result of a typed execution: the out and in/out parameter values, the number of fired rules, the duration and
    /// the trace, when one was asked for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExecutionResponse : IOutputData
    {
        private readonly bool serializeRulesetParameters;
        private IDictionary rulesetParameters;
        private Trace.Trace trace;

        /// <summary>
        /// With serializeRulesetParameters, the parameter values are copied into a serializable table, so the response
        /// can cross an application domain or the wire; otherwise the engine's own dictionary is kept.
        /// </summary>
        public ExecutionResponse(bool serializeRulesetParameters)
        {
            this.serializeRulesetParameters = serializeRulesetParameters;
        }

        /// <summary>
        /// The execution duration in milliseconds.
        /// </summary>
        [DataMember]
        public long ExecutionDuration { get; set; }

        /// <summary>
        /// The number of rule instances fired.
        /// </summary>
        [DataMember]
        public int RuleInstanceCount { get; set; }

        [DataMember]
        public IDictionary RulesetParameters
        {
            get { return rulesetParameters; }
            set { rulesetParameters = (serializeRulesetParameters && value != null) ? new Hashtable(value) : value; }
        }

        /// <summary>
        /// The execution trace, or null when no trace was asked for.
        /// </summary>
        [DataMember]
        public Trace.Trace Trace
        {
            get { return trace; }
            set { trace = value; }
        }

        /// <summary>
        /// The execution trace, created empty on first use.
        /// </summary>
        internal Trace.Trace TraceNotNull
        {
            get
            {
                if (trace == null)
                {
                    trace = new Trace.Trace();
                }
                return trace;
            }
        }
    }
}
