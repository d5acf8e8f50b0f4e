/*
 * Describes a trace filter as a set of XML-serializable booleans, one per event category, and
 * turns it into a TraceFilter whose EventFilters combine the matching EventFilterCategories flags.
 * Callers deserialize or fill in an instance, then call ToTraceFilter. The two catch-all switches,
 * All and None, are applied last and replace whatever the other switches built; None wins when
 * both are set.
 */
using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Trace
{
    [Serializable]
    [DataContract]
    [System.Xml.Serialization.XmlRootAttribute("ILOG.Rules.TraceFilter", Namespace = "http://www.ilog.com/rules/Trace", IsNullable = true)]
    public class TraceFilterDecisionService
    {

        /// <summary>
        /// XmlSerializer creates instances through this constructor, so these five categories stay
        /// on whenever the XML leaves out their elements; every other switch defaults to false.
        /// </summary>
        public TraceFilterDecisionService()
        {

            TotalExecutedRules = true;
            TotalExecutedTasks = true;
            ExecutedRules = true;
            ExecutedTasks = true;
            RuleSetPath = true;
        }

        /// <summary>
        /// The Order values, 0 through 20, fix the sequence in which XmlSerializer writes the
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Order = 0)]
        public bool TotalExecutedRules { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 1)]
        public bool TotalExecutedTasks { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 2)]
        public bool ExecutedRules { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 3)]
        public bool ExecutedTasks { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 4)]
        public bool TotalNotExecutedRules { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 5)]
        public bool TotalNotExecutedTasks { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 6)]
        public bool NotExecutedRules { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 7)]
        public bool NotExecutedTasks { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 8)]
        public bool ExecutionDuration { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 9)]
        public bool WorkingMemory { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 10)]
        public bool InputParameters { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 11)]
        public bool OutputParameters { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 12)]
        public bool OutputString { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 13)]
        public bool MatchedObjects { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 14)]
        public bool Rules { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 15)]
        public bool Tasks { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 16)]
        public bool ExecutionServerInfo { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 17)]
        public bool RuleSetPath { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 18)]
        public bool All { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 19)]
        public bool None { get; set; }

        /// <summary>
        /// Copied unchanged to the resulting filter; no switch affects it.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Order = 20)]
        public String WorkingMemoryFilter { get; set; }

        /// <summary>
        /// With only the default switches on, the switches add 1 | 4 | 8 | 16 | 131072 = 131101:
        /// TotalExecutedRules, TotalExecutedTasks, ExecutedRules, ExecutedTasks and RuleSetPath.
        /// </summary>
        public TraceFilter ToTraceFilter() {

            TraceFilter filter = new TraceFilter();

            filter.WorkingMemoryFilter = WorkingMemoryFilter;

            // Each true switch ORs its category into EventFilters, so flags only accumulate and
            // the order of these checks does not matter.
            if (TotalExecutedRules)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.TotalExecutedRules;

            if (TotalExecutedTasks)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.TotalExecutedTasks;

            if (ExecutedRules)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.ExecutedRules;

            if (ExecutedTasks)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.ExecutedTasks;

            if (TotalNotExecutedRules)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.TotalNotExecutedRules;

            if (TotalNotExecutedTasks)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.TotalNotExecutedTasks;

            if (NotExecutedRules)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.NotExecutedRules;

            if (NotExecutedTasks)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.NotExecutedTasks;

            if (ExecutionDuration)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.ExecutionDuration;

            if (WorkingMemory)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.WorkingMemory;

            if (InputParameters)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.InputParameters;

            if (OutputString)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.OutputString;

            if (OutputParameters)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.OutputParameters;

            // MatchedObjects is 8200, which includes the ExecutedRules bit 8, so this switch turns
            // on ExecutedRules even when that switch is false.
            if (MatchedObjects)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.MatchedObjects;

            // Rules and Tasks add only their own bits, 16384 and 32768; the separate rule and task
            // categories come only from their own switches.
            if (Rules)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.Rules;

            if (Tasks)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.Tasks;

            if (ExecutionServerInfo)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.ExecutionServerInfo;

            if (RuleSetPath)
                filter.EventFilters = filter.EventFilters | EventFilterCategories.RuleSetPath;

            // This assigns rather than ORs, so All drops the flags built above and sets
            // EventFilterCategories.All, 524285.
            if (All)
                filter.EventFilters = EventFilterCategories.All;

            // This check comes after All, so None wins when both are true, and the result is 0
            // whatever the other switches say.
            if (None)
                filter.EventFilters = EventFilterCategories.None;

            return filter;

        }        

    }
}
