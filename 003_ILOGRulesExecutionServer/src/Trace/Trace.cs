using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.Runtime.Serialization;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace ILOG.Rules.ExecutionServer.Trace
{

    /// <summary>
    /// Represents the execution trace that can be obtained from a rule session
    /// when execution trace is requested.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Trace
    {
        /// <summary>
        /// Parsed views of the trace. They are filled lazily by CheckReadOk from the serialized
        /// XML, and each stays null when its element is absent from the trace.
        /// </summary>
        IList<String> workingMemory;
        IList<RuleInfo> allRules;
        IList<RuleflowInfo> allTasks;
        IList<RuleInfo> notExecutedRules;
        IList<TaskInfo> notExecutedTasks;
        IList<ExecutionEvent> executionEvents;
        ExecutionServerInfo executionServerInfo;
        IDictionary<string, string> inputParameters;
        IDictionary<string, string> outputParameters;
        string canonicalRuleSetPath;
        string ruleSetPath;
        string outputString;
        bool readOk;

        /// <summary>
        /// -1 marks a value missing from the trace. The matching getters throw
        /// InvalidOperationException while the value is still negative.
        /// </summary>
        int totalExecutedRules = -1;
        int totalExecutedTasks = -1;
        int totalNotExecutedRules = -1;
        int totalNotExecutedTasks = -1;
        int executionDuration = -1;
        string serializedExecutionTrace;

        /// <summary>
        /// Initializes a new instance of the <see cref="Trace" /> class.
        /// </summary>
        public Trace()
        {
        }

        /// <summary>
        /// Only this raw XML is a data member. Every parsed field is rebuilt on demand from it
        /// after deserialization, so the XML alone must hold the whole trace.
        /// </summary>
        [DataMember]
        public String SerializedExecutionTrace
        {
            get { return serializedExecutionTrace; }
            set { serializedExecutionTrace = value; }
        }
      

        /// <summary>
        /// Parses the serialized trace at most once and fills the fields. When the XML is null
        /// nothing is read and every getter throws. readOk is set only after a full pass, so an
        /// exception partway through leaves it false and the next access parses again.
        /// </summary>
        void CheckReadOk()
        {
             if (!readOk && serializedExecutionTrace != null)
             {
                 // The string is encoded as UTF-8 bytes so the reader gets a byte stream.
                 MemoryStream input = new
                     MemoryStream(new UTF8Encoding().GetBytes(serializedExecutionTrace));
                 XmlTextReader mainReader = new XmlTextReader(input);
                 mainReader.WhitespaceHandling = WhitespaceHandling.None;
                 // With no resolver, external DTDs and entities named in the XML are not fetched.
                 mainReader.XmlResolver = null;

                 // Counters return to the -1 sentinel before parsing, so any count missing from
                 // this trace stays absent rather than holding an earlier value.
                 totalExecutedRules = -1;
                 totalExecutedTasks = -1;
                 totalNotExecutedRules = -1;
                 totalNotExecutedTasks = -1;
                 executionDuration = -1;
                 // These flags record which depth-1 section the reader is inside, so that depth-2
                 // children are routed to the right list.
                 bool isAllRules = false;
                 bool isAllTasks = false;
                 bool isNotExecutedRules = false;
                 bool isNotExecutedTasks = false;
                 bool isExecutionEvents = false;
                 bool isExecutionServerInfo = false;


                 while (mainReader.Read())
                {
                    // If the reader sits on an attribute, this moves it back to the owning
                    // element. Otherwise it has no effect.
                    mainReader.MoveToElement();
                    // ReadOuterXml consumes the whole element and leaves the reader on the
                    // following node, which may be another parameters block. A loop is needed
                    // rather than an if, and the depth checks below then apply to whatever node
                    // follows.
                    while (mainReader.IsStartElement(TraceConstant.INPUT_PARAMETERS_ELEMENT_NAME)
                        || mainReader.IsStartElement(TraceConstant.OUTPUT_PARAMETERS_ELEMENT_NAME)
                        || mainReader.IsStartElement(TraceConstant.WORKING_MEMORY_ELEMENT_NAME))
                    {
                        if (mainReader.IsStartElement(TraceConstant.INPUT_PARAMETERS_ELEMENT_NAME))
                        {
                            String parametersXML = mainReader.ReadOuterXml();
                            inputParameters = ReadParameters(parametersXML);
                        }
                        else if (mainReader.IsStartElement(TraceConstant.OUTPUT_PARAMETERS_ELEMENT_NAME))
                        {
                            String parametersXML = mainReader.ReadOuterXml();
                            outputParameters = ReadParameters(parametersXML);
                        }
                        else if (mainReader.IsStartElement(TraceConstant.WORKING_MEMORY_ELEMENT_NAME))
                        {
                            // Working memory is stored as a parameter map keyed "0", "1", ... and
                            // read back in index order. For example, three entries are read as
                            // keys "0", "1" and "2". A gap in the keys throws
                            // KeyNotFoundException.
                            workingMemory = new List<String>();
                            String workingMemoryXML = mainReader.ReadOuterXml();
                            IDictionary<string, string> workingMemoryMap = ReadParameters(workingMemoryXML);
                            for (int i = 0; i < workingMemoryMap.Count; i++)
                            {
                                workingMemory.Add(workingMemoryMap[i.ToString()]);
                            }
                        }
                    }
                    // Depth-1 elements are the sections directly under the trace root. Depth-2
                    // elements are the entries inside them.
                    if (mainReader.Depth == 1)
                    {
                        // Flags are cleared only along this else chain. A match on an earlier
                        // section leaves the flags of the later sections as they were.
                        if (mainReader.IsStartElement(TraceConstant.ALL_RULES_ELEMENT_NAME))
                        {
                            isAllRules = true;
                            allRules = new List<RuleInfo>();
                        }
                        else
                        {
                            isAllRules = false;
                            if (mainReader.IsStartElement(TraceConstant.ALL_TASKS_ELEMENT_NAME))
                            {
                                isAllTasks = true;
                                allTasks = new List<RuleflowInfo>();
                            }
                            else
                            {
                                isAllTasks = false;
                                if (mainReader.IsStartElement(TraceConstant.RULES_NOT_FIRED_ELEMENT_NAME))
                                {
                                    isNotExecutedRules = true;
                                    notExecutedRules = new List<RuleInfo>();
                                }
                                else
                                {
                                    isNotExecutedRules = false;
                                    if (mainReader.IsStartElement(TraceConstant.TASKS_NOT_EXECUTED_ELEMENT_NAME))
                                    {
                                        isNotExecutedTasks = true;
                                        notExecutedTasks = new List<TaskInfo>();
                                    }
                                    else
                                    {
                                        isNotExecutedTasks = false;
                                        if (mainReader.IsStartElement(TraceConstant.EXECUTION_EVENTS_ELEMENT_NAME))
                                        {
                                            isExecutionEvents = true;
                                            executionEvents = new List<ExecutionEvent>();
                                        }
                                        else
                                        {
                                            isExecutionEvents = false;
                                            if (mainReader.IsStartElement(TraceConstant.EXECUTION_SERVER_INFO_ELEMENT_NAME))
                                            {
                                                isExecutionServerInfo = true;
                                            }
                                            else
                                            {
                                                isExecutionServerInfo = false;
                                                if (mainReader.IsStartElement(TraceConstant.EXECUTION_DURATION_ELEMENT_NAME))
                                                {
                                                    // ReadString takes the text content of the element.
                                                    // int.Parse throws FormatException on non-numeric
                                                    // text and OverflowException on values beyond Int32.
                                                    executionDuration = int.Parse(mainReader.ReadString());
                                                }
                                                else
                                                {
                                                    // These checks are plain ifs, so each is tested in
                                                    // turn against the reader's current node.
                                                    if (mainReader.IsStartElement(TraceConstant.OUTPUT_STRING_ELEMENT_NAME))
                                                    {
                                                        outputString = mainReader.ReadString();
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.NUM_RULES_FIRED_ELEMENT_NAME))
                                                    {
                                                        totalExecutedRules = int.Parse(mainReader.ReadString());
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.NUM_RULES_NOT_FIRED_ELEMENT_NAME))
                                                    {
                                                        totalNotExecutedRules = int.Parse(mainReader.ReadString());
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.NUM_TASKS_EXECUTED_ELEMENT_NAME))
                                                    {
                                                        totalExecutedTasks = int.Parse(mainReader.ReadString());
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.NUM_TASKS_NOT_EXECUTED_ELEMENT_NAME))
                                                    {
                                                        totalNotExecutedTasks = int.Parse(mainReader.ReadString());
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.RULESET_PATH_ELEMENT_NAME))
                                                    {
                                                        ruleSetPath = mainReader.ReadString();
                                                    }
                                                    if (mainReader.IsStartElement(TraceConstant.CANONICAL_RULESET_PATH_ELEMENT_NAME))
                                                    {
                                                        canonicalRuleSetPath = mainReader.ReadString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (mainReader.Depth == 2)
                    {
                        // A depth-2 entry is taken only when the flag of its enclosing section is
                        // set. Unknown entries are skipped.
                        if (isAllRules && mainReader.IsStartElement(TraceConstant.ALL_RULES_RULE_ELEMENT_NAME))
                        {
                            // The sub-reader is limited to this element, so the info constructor
                            // cannot read past its end.
                            XmlReader reader = mainReader.ReadSubtree();
                            RuleInfo ruleInfo = new RuleInfo(reader);
                            allRules.Add(ruleInfo);
                        }
                        else if (isAllTasks && mainReader.IsStartElement(TraceConstant.ALL_TASKS_RULEFLOW_ELEMENT_NAME))
                        {
                            XmlReader reader = mainReader.ReadSubtree();
                            RuleflowInfo ruleflowInfo = new RuleflowInfo(reader);
                            allTasks.Add(ruleflowInfo);
                        }
                        else if (isNotExecutedRules && mainReader.IsStartElement(TraceConstant.RULES_NOT_FIRED_RULE_ELEMENT_NAME))
                        {
                            XmlReader reader = mainReader.ReadSubtree();
                            RuleInfo ruleInfo = new RuleInfo(reader);
                            notExecutedRules.Add(ruleInfo);

                        }
                        else if (isNotExecutedTasks
                            && mainReader.IsStartElement(TraceConstant.TASKS_NOT_EXECUTED_TASK_ELEMENT_NAME))
                        {
                            XmlReader reader = mainReader.ReadSubtree();
                            TaskInfo taskInfo = new TaskInfo(reader);
                            notExecutedTasks.Add(taskInfo);
                        }
                        else if (isExecutionEvents)
                        {
                            if (mainReader.IsStartElement(TraceConstant.EXECUTION_EVENTS_RULEFLOW_NAME))
                            {
                                XmlReader reader = mainReader.ReadSubtree();
                                ExecutionEvent ruleflowEvent = new RuleflowEvent(reader);
                                executionEvents.Add(ruleflowEvent);
                            }
                            else if (mainReader.IsStartElement(TraceConstant.EXECUTION_EVENTS_TASK_NAME))
                            {
                                XmlReader reader = mainReader.ReadSubtree();
                                ExecutionEvent taskEvent = new TaskEvent(reader);
                                executionEvents.Add(taskEvent);
                            }
                            else if (mainReader.IsStartElement(TraceConstant.EXECUTION_EVENTS_RULE_NAME))
                            {
                                XmlReader reader = mainReader.ReadSubtree();
                                ExecutionEvent ruleEvent = new RuleEvent(reader);
                                executionEvents.Add(ruleEvent);
                            }
                        }
                        else if (isExecutionServerInfo)
                        {
                            // Server info is created on the first field seen. If the section holds
                            // none of the three fields it stays null, and the getter throws.
                            if (mainReader.IsStartElement(TraceConstant.EXECUTION_SERVER_INFO_HOSTNAME_ELEMENT_NAME))
                            {
                                if (executionServerInfo == null)
                                {
                                    executionServerInfo = new ExecutionServerInfo();
                                }
                                executionServerInfo.HostName = mainReader.ReadString();
                            }
                            else if (mainReader.IsStartElement(TraceConstant.EXECUTION_SERVER_INFO_IP_ADDRESS_ELEMENT_NAME))
                            {
                                if (executionServerInfo == null)
                                {
                                    executionServerInfo = new ExecutionServerInfo();
                                }
                                executionServerInfo.IPAddress = mainReader.ReadString();
                            }
                            else if (mainReader.IsStartElement(TraceConstant.EXECUTION_SERVER_INFO_USERNAME_ELEMENT_NAME))
                            {
                                if (executionServerInfo == null)
                                {
                                    executionServerInfo = new ExecutionServerInfo();
                                }
                                executionServerInfo.UserName = mainReader.ReadString();
                            }
                        }
                    }
                }
                // Marks parsing as done. After this, later getters do not parse again, even if
                // SerializedExecutionTrace is assigned a new value.
                readOk = true;
            }
        }

        /// <summary>
        /// Turns a parameters element into a name-to-value map. A pair is stored only when both its
        /// name and its value were read; entries missing either are dropped. A duplicate name makes
        /// Dictionary.Add throw ArgumentException. Empty input gives an empty map.
        /// </summary>
        IDictionary<string, string> ReadParameters(String xml)
        {
            IDictionary<string, string> parametersMap = new Dictionary<string, string>();
            using (MemoryStream input = new MemoryStream(new UTF8Encoding().GetBytes(xml)))
            {
                using (XmlTextReader reader = new XmlTextReader(input))
                {
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.XmlResolver = null;
                    bool isParameter = false;
                    String name = null;
                    String value = null;
                    while (reader.Read())
                    {
                        reader.MoveToElement();
                        if (reader.Depth == 1)
                        {
                            // Reaching any depth-1 node, including the end tag of the previous
                            // parameter, flushes the pair collected so far and starts a new one.
                            if (name != null && value != null)
                            {
                                parametersMap.Add(name, value);
                            }
                            name = null;
                            value = null;
                            if (reader.IsStartElement(TraceConstant.PARAMETERS_PARAMETER_ELEMENT_NAME))
                            {
                                isParameter = true;
                            }
                            else
                            {
                                isParameter = false;
                            }
                        }
                        else if (reader.Depth == 2)
                        {
                            // Name and value are accepted only inside a parameter element. Other
                            // depth-2 nodes are ignored.
                            if (isParameter)
                            {
                                if (reader.IsStartElement(TraceConstant.PARAMETERS_PARAMETER_NAME_ELEMENT_NAME))
                                {
                                    name = reader.ReadString();
                                }
                                else if (reader.IsStartElement(TraceConstant.PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME))
                                {
                                    value = reader.ReadString();
                                }
                            }
                        }
                    }
                    // Flushes the last pair in case no further depth-1 node followed it.
                    if (name != null && value != null)
                    {
                        parametersMap.Add(name, value);
                    }
                }
            }
            return parametersMap;
        }



        /// <summary>
        /// Returns a string corresponding to the text executions IO contained in this trace.
        /// </summary>
        /// <returns> The output string.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public string OutputString
        {
            // Every getter follows the same pattern: parse lazily, then throw
            // InvalidOperationException if the element was absent from the trace.
            get { CheckReadOk();
            if (outputString == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return outputString; }
        }

        /// <summary>
        /// Return the number of finally fired rules during the execution.
        /// </summary>
        /// <returns>Number of executed rules.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public int TotalExecutedRules
        {
            get { CheckReadOk();
            // A negative value is the -1 sentinel, meaning the count element was not in the trace.
            if (totalExecutedRules < 0)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return totalExecutedRules; }
        }

        /// <summary>
        /// Return the number of finally executed tasks during the execution.
        /// </summary>
        /// <returns>Number of executed tasks.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public int TotalExecutedTasks
        {
            get { CheckReadOk();
            if (totalExecutedTasks < 0)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return totalExecutedTasks; }
        }

        /// <summary>
        /// Return the number of rules net activated during the execution but never executed.
        /// </summary>
        /// <returns>Number of rules net activated during the execution but never executed.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public int TotalNotExecutedRules
        {
            get { CheckReadOk();
            if (totalNotExecutedRules < 0)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return totalNotExecutedRules; }
        }

        /// <summary>
        /// Return the number of tasks net activated during the execution but never executed.
        /// </summary>
        /// <returns>Number of tasks net activated during the execution but never executed.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public int TotalNotExecutedTasks
        {
            get { CheckReadOk();
            if (totalNotExecutedTasks < 0)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return totalNotExecutedTasks; }
        }

        /// <summary>
        /// Represents the file that was sent by the client for executing the rule session.
        /// </summary>
        /// <returns> The ruleset path.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public string RuleSetPath
        {
            get { CheckReadOk();
            if (ruleSetPath == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return ruleSetPath; }
        }

        /// <summary>
        /// Represents the actual RuleApp when versioned ruleset parameters are used.
        /// </summary>
        /// <returns> The ruleset path that corresponds to the version actually used for the execution.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public string CanonicalRuleSetPath
        {
            get { CheckReadOk();
            if (canonicalRuleSetPath == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return canonicalRuleSetPath; }
        }

        /// <summary>
        /// Returns the content of the working memory in terms of Java native string objects.
        /// </summary>
        /// <returns> The working memory.</returns>
        /// /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<String> WorkingMemory
        {
            get { CheckReadOk();
            if (workingMemory == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return workingMemory; }
        }

        /// <summary>
        /// Return the list of rules present in the source decision service.
        /// </summary>
        /// <returns>The collection of all rules.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<RuleInfo> Rules
        {
            get { CheckReadOk();
            if (allRules == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return allRules; }
        }

        /// <summary>
        /// Return the list of ruleflows present in the source decision service.
        /// </summary>
        /// <returns>The list of ruleflows.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<RuleflowInfo> Tasks
        {
            get { CheckReadOk();
            if (allTasks == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return allTasks; }
        }

        /// <summary>
        /// Return the list of rules present net activated in the working memory
        /// during the rule execution but never executed, or the list of all rules if there
        /// was no client trace filter.
        /// </summary>
        /// <returns> The list of rules.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<RuleInfo> NotExecutedRules
        {
            get { CheckReadOk();
            if (notExecutedRules == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return notExecutedRules; }
        }

        /// <summary>
        /// Return the list of tasks present net activated in the working memory
        /// during the rule execution but never executed, or the list of all rules if there
        /// was no client trace filter.
        /// </summary>
        /// <returns> The list of tasks.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<TaskInfo> NotExecutedTasks
        {
            get { CheckReadOk();
            if (notExecutedTasks == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return notExecutedTasks; }
        }

        /// <summary>
        ///Return the execution duration in milliseconds.
        /// </summary>
        /// <returns>Execution duration.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public int ExecutionDuration
        {
            get { CheckReadOk();
            if (executionDuration < 0)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return executionDuration; }
        }

        /// <summary>
        /// Return the list of execution events.
        /// </summary>
        /// <returns> The list of execution events.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IEnumerable<ExecutionEvent> ExecutionEvents
        {
            get { CheckReadOk();
            if (executionEvents == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return executionEvents; }
        }

        /// <summary>
        /// Return the flattened list of execution events. 
        /// this method returns the execution events sequentially as if events where
        /// not hierarchical anymore. the returned list can be readen with regard to the time
        /// of execution.
        /// </summary>
        /// <returns>The list of execution events.</returns>
        public IEnumerable<ExecutionEvent> ExecutionEventSequence
        {
            // Because this is an iterator, parsing and any exception from ExecutionEvents are
            // deferred until the first MoveNext, not raised at property access.
            get {
                foreach (ExecutionEvent evt in ExecutionEvents)
                {
                    foreach (ExecutionEvent e in FlattenExecutionEvents(evt))
                    {
                        yield return e;
                    }
                }}
        }

        /// <summary>
        /// Yields a depth-first pre-order walk: each parent comes before its children. For example,
        /// A with children B (which has child C) and D yields A, B, C, D.
        /// </summary>
        IEnumerable<ExecutionEvent> FlattenExecutionEvents(ExecutionEvent evt)
        {
            yield return evt;
            foreach (ExecutionEvent e in evt.ChildExecutionEvents)
            {
                foreach (ExecutionEvent subEvt in FlattenExecutionEvents(e))
                {
                    yield return subEvt;
                }
            }
        }

        /// <summary>
        /// Represent the description of the server that executed the request.
        /// </summary>
        /// <returns> Server execution info. </returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public ExecutionServerInfo ExecutionServerInfo
        {
            get { CheckReadOk();
            if (executionServerInfo == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return executionServerInfo; }
        }


        /// <summary>
        /// Returns the map map of all input parameters.
        /// </summary>
        /// <returns>The input parameters.</returns>
        /// /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IDictionary<String, String> InputParameters
        {
            get { CheckReadOk();
            if (inputParameters == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            // The map is wrapped read-only so callers cannot change the parsed parameters.
            return new ReadOnlyDictionary<string, string> (inputParameters); }
        }

        /// <summary>
        /// Returns the map map of all output parameters.
        /// </summary>
        /// <returns> The output parameters.</returns>
        /// <exception cref="System.InvalidOperationException"> If the trace is reported to be not populated by
        /// the method <see cref="IsPopulated"/></exception>
        public IDictionary<String, String> OutputParameters
        {
            get { CheckReadOk();
            if (outputParameters == null)
            {
                throw new InvalidOperationException(ExecutionCodeMessage.GetMessage("RESES_TRACE_0002"));
            }
            return new ReadOnlyDictionary<string, string>(outputParameters); }
        }
    }

}
