using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ILOG.Rules.ExecutionServer.Trace;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Request of a typed execution: the ruleset to run, its parameter values by name, and optionally the ruleflow to
    /// run, the trace to produce and objects to insert in working memory.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExecutionRequest : IInputData
    {
        /// <summary>
        /// The ruleset path, /ruleapp[/version]/ruleset[/version].
        /// </summary>
        [DataMember]
        public String RuleSetPath { get; set; }

        /// <summary>
        /// The values of the in and in/out parameters of the ruleset, by parameter name.
        /// </summary>
        [DataMember]
        public IDictionary RulesetParameters { get; set; }

        /// <summary>
        /// The full name of the ruleflow to run; null runs the ruleset's only ruleflow, if it has one.
        /// </summary>
        [DataMember]
        public String RuleflowFullName { get; set; }

        /// <summary>
        /// The trace to produce; null or no event filter produces none.
        /// </summary>
        [DataMember]
        public TraceFilter InternalTraceFilter { get; set; }

        /// <summary>
        /// Objects inserted in working memory before the execution, in list order.
        /// </summary>
        [DataMember]
        public List<object> InternalWorkingMemory { get; set; }
    }
}
