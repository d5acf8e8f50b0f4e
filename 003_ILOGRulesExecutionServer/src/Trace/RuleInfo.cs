using System;
using System.Xml;

using ILOG.Rules.ExecutionServer.Trace;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Describes one rule listed in the trace: its name, package, uuid and whether it is a decision
    /// table.
    /// </summary>
    public class RuleInfo
    {

        /// <summary>
        /// Builds a rule description directly from known values, without XML.
        /// </summary>
        internal RuleInfo(String uuid, String package, String name, bool decisionTable)
        {
            this.Uuid = uuid;
            this.Package = package;
            this.Name = name;
            this.DecisionTable = decisionTable;
        }

        /// <summary>
        /// The reader must be positioned on a single rule element. It is consumed to its end.
        /// </summary>
        internal RuleInfo(XmlReader reader)
        {
            Init(reader);
        }

        /// <summary>
        /// The first Read moves onto the rule element itself at depth 0. The loop then reads its
        /// children at depth 1. Fields whose element is missing keep their default of null or
        /// false.
        /// </summary>
        void Init(XmlReader reader)
        {
            reader.Read();
            while (reader.Read())
            {
                reader.MoveToElement();
                if (reader.Depth == 1)
                {
                    if (reader.IsStartElement(TraceConstant.ALL_RULES_RULE_NAME_ELEMENT_NAME))
                    {
                        Name = reader.ReadString();
                    }
                    else if (reader.IsStartElement(TraceConstant.ALL_RULES_RULE_PACKAGE_ELEMENT_NAME))
                    {
                        Package = reader.ReadString();
                    }
                    else if (reader.IsStartElement(TraceConstant.ALL_RULES_RULE_UUID_ELEMENT_NAME))
                    {
                        Uuid = reader.ReadString();
                    }
                    else if (reader.IsStartElement(TraceConstant.ALL_RULES_RULE_DECISION_TABLE_ELEMENT_NAME))
                    {
                        // Boolean.Parse accepts "true" or "false" in any case and throws
                        // FormatException on anything else.
                        DecisionTable = Boolean.Parse(reader.ReadString());
                    }
                }
            }
        }


        /// <summary>
        /// Determines if this rule is a decision table.
        /// </summary>
        /// <returns>true if it is a decision table.</returns>
        public bool DecisionTable
        {
            get;
            internal set;
        }

        /// <summary>
        /// Determines the short name of this rule. This value can be expected to contain all characters that are in [0-9A-Za-z-]. It is guaranteed to only contain XML valid string characters.
        /// </summary>
        /// <returns> A short name that uniquely identifies a rule among the set of rules that have the same import sequence as that given by the rule.getPackage() string.</returns>
        /// <see cref="RuleInfo.Package"/>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// Determines the dot-separated import sequence that is needed to uniquely identify this rule.
        /// </summary>
        /// <returns> A dot-separated import sequence that uniquely identifies this rule. For example a pair of rules defined as below both belong to the same import sequence of "test".
        ///  <code> 
        ///   ruleset test {
        ///     rule "foo" {...}
        ///     rule "bar" {...}
        /// }
        ///</code>
        /// <seealso cref="RuleInfo.Name"/>
        /// </returns>
        public string Package
        {
            get;
            internal set;
        }

        /// <summary>
        /// Represents an GUID-style unique id associated with each rule found in a rule session. This Uuid identifies uniquely a rule.
        /// </summary>
        /// <returns> A GUID-type string.</returns>
        public string Uuid
        {
            get;
            internal set;
        }
    }
}
