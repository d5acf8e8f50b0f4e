/*
 * Carries trace filter settings, the event categories and a working-memory filter string, both as
 * a data contract and as an XML root element; IsNullable lets a null filter be written as a nil
 * element.
 */
using System;
using System.Xml.Serialization;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Trace
{
    [Serializable]
    [DataContract]
    [XmlRoot(Namespace = "http://www.ilog.com/rules/Trace", ElementName = "ILOG.Rules.TraceFilter", IsNullable = true)]
    public class TraceFilter
    {
        [DataMember]
        public EventFilterCategories EventFilters { get; set; }

        [DataMember]
        public string WorkingMemoryFilter { get; set; }
    }
}
