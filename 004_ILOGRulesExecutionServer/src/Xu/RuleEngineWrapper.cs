/*
 * Runs a rule engine for one request and, when trace filters ask for it, builds an XML execution
 * trace alongside the response. Execute picks the ruleflow and subscribes handler methods to
 * engine, agenda and note events according to the filter flags. It then sets parameters, asserts
 * working-memory objects, runs the engine, and appends output parameters, working memory and
 * computed totals before closing the trace. The handlers and the append methods share instance
 * state: the writer and trace stream, the active filters, copied lists of rules not yet fired and
 * tasks not yet run, the task counter and the note buffer.
 */
using ILOG.Rules.ExecutionServer.Session;
using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.ExecutionServer.Session.Logging;
using System.Text;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Xu.Util;
using ILOG.Rules.ExecutionServer.Trace;
using System.IO;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.Configuration;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Holds one engine together with the trace state for the Execute call in progress; the event
    /// handlers reach that state only through these fields.
    /// </summary>
    class RuleEngineWrapper
    {
        private readonly RuleEngine ruleEngine;
        private readonly String canonicalRuleSetPath;
        private readonly ISessionLogger logger;
        // Smart XML writer used for the execution trace
        private SmartXmlWriter writer;	
        // Trace stream
        private MemoryStream traceStream;	
        // Filters
        private TraceFilter filters;	
        // Ruleset metadata
        private readonly RuleSetMetaData metaData;	

        // tasks not executed
        private IList<string> mTaskList;

        // rules not fired
        private IDictionary<string, NamePackage> mRuleList;

        // CONSOLE_OUTPUT_EXECUTION - values printed in the console
        private StringBuilder outputString;

        // count the number of tasks
        private int numTaskExecuted = -1;

        // the serializer
        private ITraceParameterSerialization serializer;

        /// <summary>
        /// Stores the engine, paths, metadata and logger, and resolves the serializer at once, so
        /// the trace append methods find a serializer already set.
        /// </summary>
        public RuleEngineWrapper(RuleEngine ruleEngine, String canonicalRuleSetPath, RuleSetMetaData metaData,
            ISessionLogger logger)
        {
            this.ruleEngine = ruleEngine;
            this.canonicalRuleSetPath = canonicalRuleSetPath;
            this.logger = logger;
	this.metaData = metaData;
            this.InitSerializer();
        }

        /// <summary>
        /// Synchronized locks on this instance, so two callers cannot both see a null serializer
        /// and each construct one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	internal void InitSerializer()
        {
		
            // Only the first call does any work; later calls keep the serializer already chosen.
            if (serializer == null)
            {
                // The setting holds a type name for the serializer; when it is absent the SOA
                // serializer is used.
                string parameterValue = ConfigurationManager.AppSettings.Get("ILOG.Rules.ExecutionServer.Trace.ParametersSerialization");
                if (parameterValue == null)
                {
                    serializer = new SOATraceParameterSerialization();
                }
                else
                {
                    // An unresolvable name does not throw here; instead an error serializer built
                    // with the RESES_TRACE_0001 message and the bad value is installed.
                    System.Type parameterType = SerializerHelper.GetParameterType(parameterValue);
                    if (parameterType == null)
                    {
                        // invalid value
                        serializer = new ErrorTraceParameterSerialization(ExecutionCodeMessage.GetMessage("RESES_TRACE_0001", parameterValue));
                    }
                    else
                    {
                        // A resolved type is created through its public parameterless constructor
                        // and cast to ITraceParameterSerialization.
                        System.Reflection.ConstructorInfo ctor = parameterType.GetConstructor(new Type[0]);
                        serializer = (ITraceParameterSerialization)ctor.Invoke(new object[0]);
                    }
                }
            }
        }

        /// <summary>
        /// True only when every bit of checkagainst is also set in combined. With illustrative bits
        /// combined = 0110 and checkagainst = 0010, the AND gives 0010 and the result is true; with
        /// checkagainst = 0011 the AND still gives 0010, which differs, so false. A zero
        /// checkagainst always yields true.
        /// </summary>
        public static bool ContainsTraceFilterEventTypes(EventFilterCategories combined, EventFilterCategories checkagainst)
        {
            return ((combined & checkagainst) == checkagainst);
        }

        /// <summary>
        /// Runs the engine once and fills an ExecutionResponse with duration, rule-instance count,
        /// parameters and, when filters are non-zero, the serialized trace. Trace subscriptions are
        /// made before execution so the handlers see its events, and they are removed either after
        /// the trace is closed or in the catch block.
        /// </summary>
        public ExecutionResponse Execute(string ruleSetPath, IDictionary parameters, String ruleflowName, TraceFilter filters,
            List<object> workingMemory, bool serializeRulesetParametersInResponse)
        {
            ExecutionResponse response = new ExecutionResponse(serializeRulesetParametersInResponse);

            // A named ruleflow must exist in the ruleset or a service exception listing the known
            // names is thrown; with no name, the metadata default is used if present, otherwise
            // the engine keeps the ruleflow it already had.
            if (ruleflowName != null)
            {
                Ruleflow ruleflowFound = ruleEngine.RuleSet.Ruleflows[ruleflowName];
                if (ruleflowFound == null)
                    HandlerException.ThrowNewServiceException("RESES_SESSION_0004", new object[] { ruleflowName, metaData.RuleflowNameDisplayList });

                ruleEngine.Ruleflow = ruleflowFound;
            }
            else if (metaData.DefaultRuleFlow != null)
            {
                ruleEngine.Ruleflow = metaData.DefaultRuleFlow;
            }

            // Stored in the field so ExecutionNodeNeeded, AppendContextData, AppendComputedData
            // and NotifyRuleFireStarted read the same flags as this method.
            this.filters = filters;

            // A null filter, or one with no event bits, turns tracing off: no stream, writer or
            // handler is created and the response carries no trace.
            if (filters != null && filters.EventFilters != 0)
            {
                // update the trace according to the  trace settings
                traceStream = new MemoryStream();
                writer = new SmartXmlWriter(traceStream, "http://www.ilog.com/rules/Trace");
                // The root element opens here and stays open across execution; it is closed only
                // after the computed data is appended.
                writer.StartNode(TraceConstant.TRACE_ROOT_NAME);

                AppendContextData(writer, ruleSetPath, ruleEngine.Ruleflow);

                // Input parameters are written from the caller's dictionary before they are pushed
                // into the engine.
                if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.InputParameters))
                    AppendParameters(writer, parameters, true);

                if (ContainsTraceFilterEventTypes(filters.EventFilters, (EventFilterCategories.ExecutedRules)))
                {
                    // These two handlers write each rule's start and end elements; the started
                    // element stays open between them so matched objects can nest inside it.
                    ruleEngine.Agenda.RuleInstanceExecuting += new AgendaEventHandler(NotifyRuleFireStarted);
                    ruleEngine.Agenda.RuleInstanceExecuted += new AgendaEventHandler(NotifyRuleFireEnded);
                }

                if (ContainsTraceFilterEventTypes(filters.EventFilters, (EventFilterCategories.ExecutedTasks)))
                {
                    ruleEngine.RuleflowStarted += new RuleflowEventHandler(NotifyRuleflowStarted);
                    ruleEngine.RuleflowEnded += new RuleflowEventHandler(NotifyRuleflowEnded);
                    ruleEngine.TaskStarted += new RuleflowEventHandler(NotifyTaskStarted);
                    ruleEngine.TaskEnded += new RuleflowEventHandler(NotifyTaskEnded);
                }

                // The not-fired map is a copy of the metadata's UUID-to-rule map, so the handler
                // can remove fired rules without changing the shared metadata. Without a mapping
                // nothing is subscribed and the totals report zero.
                if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalNotExecutedRules) ||
                    ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.NotExecutedRules))
                {
                    if (metaData.Uuid2RuleNameMapping != null)
                    {
                        mRuleList = new Dictionary<string, NamePackage>(metaData.Uuid2RuleNameMapping);
                        ruleEngine.Agenda.RuleInstanceExecuting += new AgendaEventHandler(NotifyRuleFireForRulesNotFired);
                    }
                }

                // A copy of the task name list is kept when any task total or the not-executed
                // list is wanted; the counter starts at zero only when TotalExecutedTasks is
                // requested, which is also the only case in which it is written.
                if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalNotExecutedTasks) ||
                    ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalExecutedTasks) ||
                    ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.NotExecutedTasks))
                {
                    if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalExecutedTasks))
                    {
                        numTaskExecuted = 0;
                    }
                    if (metaData.TaskNameList != null)
                    {
                        mTaskList = new List<string>(metaData.TaskNameList);
                        // A second TaskStarted subscription, separate from the one that writes
                        // task elements, used only for counting and removal.
                        ruleEngine.TaskStarted += new RuleflowEventHandler(NotifyTaskExecuted);
                    }
                }

                if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.OutputString))
                {
                    // The buffer is created together with the subscription and read by
                    // AppendComputedData under the same flag.
                    ruleEngine.NoteWritten += new EventHandler<NoteEventArgs>(NotifyNoteWritten);
                    outputString = new StringBuilder();
                }
            }

            // Any exception from here on detaches the trace listeners before being rethrown, so
            // handlers from a failed run are not still attached on the next call.
            try
            {
            //Set the given parameters
            if (parameters != null)
            {
                ICollection keys = parameters.Keys;
                // Keys are cast to String by the foreach, so every key must be a string.
                foreach (String key in keys)
                {
                    ruleEngine.SetParameterValue(key, parameters[key]);
                }

                ruleEngine.Update();
            }
          
            // The events container opens only when rule or task handlers are subscribed, because
            // those are the handlers that write between here and its closing at the matching check
            // below.
            if (ExecutionNodeNeeded())
                writer.StartNode(TraceConstant.EXECUTION_EVENTS_ELEMENT_NAME);

            // Timing starts after parameters are set, so it covers asserting working memory and
            // executing the rules.
            DateTime start = System.DateTime.Now;
            long before = start.Ticks;

            // Check if working memory is defined, and assert all objects inside
            if (workingMemory != null)
            {
                // Each object in the caller's list is asserted before Execute, so rules can match
                // against them in this run.
                for (int i = 0; i < workingMemory.Count; i++)
                {
                    ruleEngine.Assert(workingMemory.ToArray()[i]);
                }
            }

            // The returned count goes into the response as RuleInstanceCount, into the debug log
            // and into the trace totals.
            int nbRules = ruleEngine.Execute();

            DateTime end = System.DateTime.Now;
            long after = end.Ticks;
            long duration = (after - before);
            logger.LogInfo(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0004", canonicalRuleSetPath));

            // Ticks are 100 ns, so dividing by TicksPerMillisecond (10,000) gives milliseconds:
            // 25,000,000 ticks become 2,500. Integer division drops the remainder, so a run under
            // one millisecond reports 0.
            long bySec = duration / TimeSpan.TicksPerMillisecond;
            logger.LogDebug(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0014", ruleSetPath, bySec, nbRules));
            response.ExecutionDuration = bySec;
            response.RuleInstanceCount = nbRules;
            // Read after execution, so these are the values the rules left in the parameters.
            response.RulesetParameters = ruleEngine.GetParameterValues();

            if (ExecutionNodeNeeded())
                writer.EndNode();	// End EXECUTION_EVENTS_ELEMENT_NAME

            // Same condition as the trace setup above, so the writer and stream exist whenever
            // this block runs.
            if (filters != null && filters.EventFilters != 0)
            {
                // Ask OBR to append output parameters to execution trace
                if (ContainsTraceFilterEventTypes(this.filters.EventFilters, EventFilterCategories.OutputParameters))
                    this.AppendParameters(this.writer, this.ruleEngine.GetParameterValues(), false);
                // Ask OBR to append working memory to execution trace
                if (ContainsTraceFilterEventTypes(this.filters.EventFilters, EventFilterCategories.WorkingMemory))
                    this.AppendWorkingMemory(this.writer, this.ruleEngine.WorkingMemory);

                // Ask OBR to append runtime data to execution trace
                this.AppendComputedData(this.writer, bySec, nbRules);
                // The root closes and the writer is flushed before the stream is read, so the
                // written XML is in the bytes taken next.
                writer.EndNode();	// End TRACE_ROOT_NAME
                writer.Flush();

                // The stream bytes are decoded as UTF-8 into the trace string placed on the
                // response.
                byte[] serializedTrace = traceStream.ToArray();
                string traceXml = new System.Text.UTF8Encoding().GetString(serializedTrace);

                response.TraceNotNull.SerializedExecutionTrace = traceXml;
                // Listeners come off only after the trace is complete, since the append calls
                // above still use the writer and lists that detaching clears.
                DetachTraceListeners();
                filters = null;
            }
            }
            catch
            {
                // Cleanup on failure mirrors the success path; the bare throw keeps the original
                // exception and its stack trace.
                DetachTraceListeners();
                throw;
            }

            return response;
        }

        /// <summary>
        /// Each note becomes one line of the output buffer; this handler is subscribed only when
        /// OutputString is requested, which is also when the buffer exists.
        /// </summary>
        void NotifyNoteWritten(object sender, NoteEventArgs e)
        {
            outputString.AppendLine(e.Note);
        }

        /// <summary>
        /// Removes every trace listener and releases the trace stream. Handlers are removed with
        /// new delegates for the same methods, which works because delegate equality compares
        /// target and method; removing one that was never added does nothing.
        /// </summary>
        private void DetachTraceListeners()
        {
            ruleEngine.Agenda.RuleInstanceExecuting -= new AgendaEventHandler(NotifyRuleFireStarted);
            ruleEngine.Agenda.RuleInstanceExecuted -= new AgendaEventHandler(NotifyRuleFireEnded);
            ruleEngine.RuleflowStarted -= new RuleflowEventHandler(NotifyRuleflowStarted);
            ruleEngine.RuleflowEnded -= new RuleflowEventHandler(NotifyRuleflowEnded);
            ruleEngine.TaskStarted -= new RuleflowEventHandler(NotifyTaskStarted);
            ruleEngine.TaskEnded -= new RuleflowEventHandler(NotifyTaskEnded);
            ruleEngine.Agenda.RuleInstanceExecuting -= new AgendaEventHandler(NotifyRuleFireForRulesNotFired);
            ruleEngine.TaskStarted -= new RuleflowEventHandler(NotifyTaskExecuted);
            ruleEngine.NoteWritten -= new EventHandler<NoteEventArgs>(NotifyNoteWritten);
            if (traceStream != null)
            {
                traceStream.Dispose();
                traceStream = null;
            }
            // Clearing these makes the next traced Execute start from a new writer and fresh
            // copies of the metadata lists.
            writer = null;
            this.mTaskList = null;
            this.mRuleList = null;
        }


        /// <summary>
        /// True only when tracing is on and rule or task events are recorded; Execute calls it both
        /// to open and to close the execution events element, so both calls must give the same
        /// answer.
        /// </summary>
        private bool ExecutionNodeNeeded()
        {
            return (filters != null) && (filters.EventFilters != 0) && 
                (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.ExecutedRules) ||
                (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.ExecutedTasks)));
        }

        /// <summary>
        /// Writes the context sections the filters ask for, each delegated to the metadata object;
        /// it runs right after the root element opens.
        /// </summary>
        private void AppendContextData(SmartXmlWriter writer, String rulesetPath, Ruleflow ruleflow)
        {
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.RuleSetPath))
            {
                this.metaData.appendRuleSetPathInfo(writer, rulesetPath);
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.Rules))
            {
                this.metaData.appendAllRules(writer);
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.Tasks))
            {
                // Tasks are listed for the ruleflow's UUID as a string, or with null when no
                // ruleflow is set on the engine.
                String selectedRuleFlow;
                if (ruleflow == null)
                    selectedRuleFlow = null;
                else
                    selectedRuleFlow = ruleflow.Uuid.ToString();

                this.metaData.appendAllTasks(writer, selectedRuleFlow);
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.ExecutionServerInfo))
            {
                this.metaData.appendExecutionPointInfo(writer);
            }
        }

        /// <summary>
        /// Writes one parameter element per dictionary entry, each holding a name element and a
        /// value element, under an input or output container chosen by the flag. A null dictionary
        /// still produces an empty container.
        /// </summary>
        private void AppendParameters(SmartXmlWriter writer, IDictionary parameters, bool input)
        {
            writer.StartNode(input ? TraceConstant.INPUT_PARAMETERS_ELEMENT_NAME : TraceConstant.OUTPUT_PARAMETERS_ELEMENT_NAME);
            if (parameters != null)
            {
                IDictionaryEnumerator enumeration = parameters.GetEnumerator();
                while (enumeration.MoveNext())
                {
                    // A non-string key gives a null name here rather than an error.
                    string paramName = enumeration.Key as string;

                    object paramValue = enumeration.Value;

                    writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_ELEMENT_NAME);
                    writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_NAME_ELEMENT_NAME);

                    writer.SetValue(paramName);

                    writer.EndNode();	// End PARAMETERS_PARAMETER_NAME_ELEMENT_NAME

                    writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME);

                    // A failure while serializing one value is written as that value's text, so
                    // the remaining parameters and the rest of the trace are still produced. A
                    // null serialization leaves the value element empty.
                    try
                    {
                        string serializedParameterValue = this.serializer.SerializeObject(paramValue);

                        if (serializedParameterValue != null)
                        {
                            writer.SetCDATAValue(serializedParameterValue);
                        }
                    }
                    catch (System.Exception th)
                    {
                        writer.SetValue(ExceptionUtil.ToString(th));
                    }

                    writer.EndNode();	// End PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME
                    writer.EndNode();	// End PARAMETERS_PARAMETER_ELEMENT_NAME
                }
            }
            // Closes whichever container was opened at the top, input or output.
            writer.EndNode();	// End INPUT_PARAMETERS_ELEMENT_NAME
        }


        /// <summary>
        /// Collects the working-memory objects that pass the type filter, names them by their
        /// position among accepted objects, and writes them in the same name and value layout as
        /// parameters.
        /// </summary>
        private void AppendWorkingMemory(SmartXmlWriter writer, WorkingMemory wm)
        {
            IDictionary parameters = new Dictionary<string, object>();
            IEnumerator iterator = wm.GetEnumerator();
            IList<string> acceptedTypes = null;
            // The filter is a semicolon-separated list of full type names; "A.B; C.D" becomes A.B
            // and C.D after trimming. With no filter every object is accepted.
            if (filters.WorkingMemoryFilter != null)
            {
                acceptedTypes = new List<string>();
                String[] strTypes = filters.WorkingMemoryFilter.Split(';');
                foreach (String str in strTypes)
                {
                    acceptedTypes.Add(str.Trim());
                }
            }
            int parameterIndex = 0;
            while (iterator.MoveNext())
            {
                object parameterValue = iterator.Current;
                string parameterType = parameterValue.GetType().FullName;
                if (!IsTypeCompatible(acceptedTypes, parameterValue.GetType()))                
                {                    
                    continue;
                }
                // The index advances only for accepted objects: with memory holding a rejected
                // object and then two accepted ones, the keys are "0" and "1".
                parameters[parameterIndex++.ToString()] = parameterValue;
            }
            writer.StartNode(TraceConstant.WORKING_MEMORY_ELEMENT_NAME);
            IDictionaryEnumerator enumeration = parameters.GetEnumerator();
            while (enumeration.MoveNext())
            {
                string paramName = enumeration.Key as string;

                object paramValue = enumeration.Value;

                writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_ELEMENT_NAME);
                writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_NAME_ELEMENT_NAME);

                writer.SetValue(paramName);

                writer.EndNode();	// End PARAMETERS_PARAMETER_NAME_ELEMENT_NAME

                writer.StartNode(TraceConstant.PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME);

                try
                {
                    string serializedParameterValue = this.serializer.SerializeObject(paramValue);

                    if (serializedParameterValue != null)
                    {
                        writer.SetCDATAValue(serializedParameterValue);
                    }
                }
                catch (System.Exception th)
                {
                    writer.SetValue(ExceptionUtil.ToString(th));
                }

                writer.EndNode();	// End PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME
                writer.EndNode();	// End PARAMETERS_PARAMETER_ELEMENT_NAME
            }
            writer.EndNode();	// End WORKING_MEMORY_ELEMENT_NAME
        }

        /// <summary>
        /// Accepts a type when no list is given, when System.Object is listed, when the type or any
        /// base class is listed, or when any interface it implements is listed, all by full name.
        /// For example, a list holding only System.IDisposable accepts a MemoryStream through its
        /// interfaces.
        /// </summary>
        private static bool IsTypeCompatible(IList<string> acceptedTypeNames, System.Type refType)
        {
            if (acceptedTypeNames == null)
            {
                return true;
            }
            // For the concrete types passed from AppendWorkingMemory the class chain ends at
            // System.Object, so this check gives the same answer as the loop below, only sooner.
            if (acceptedTypeNames.Contains(typeof(object).FullName))
            {
                return true;
            }
            System.Type currType = refType;
            while (currType != null)
            {
                if (acceptedTypeNames.Contains(currType.FullName))
                {
                    return true;
                }
                currType = currType.BaseType;
            }
            foreach (System.Type currInterface in refType.GetInterfaces())
            {
                if (acceptedTypeNames.Contains(currInterface.FullName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends the totals and lists chosen by the filter after execution, reading the counts
        /// and lists the handlers updated during the run.
        /// </summary>
        private void AppendComputedData(SmartXmlWriter writer, long duration, int nbRules)
        {
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.ExecutionDuration))
            {
                writer.StartNode(TraceConstant.EXECUTION_DURATION_ELEMENT_NAME);
                // Duration is the millisecond value computed in Execute.
                writer.SetValue((duration).ToString());
                writer.EndNode(); // End EXECUTION_DURATION_ELEMENT_NAME
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalExecutedRules))
            {
                writer.StartNode(TraceConstant.NUM_RULES_FIRED_ELEMENT_NAME);
                writer.SetValue(nbRules.ToString());
                writer.EndNode();	// End NUM_RULES_FIRED_ELEMENT_NAME
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalNotExecutedRules))
            {
                writer.StartNode(TraceConstant.NUM_RULES_NOT_FIRED_ELEMENT_NAME);
                // A null map means the not-fired flags were not set or the metadata had no rule
                // mapping, and zero is written.
                if (mRuleList == null)
                {
                    writer.SetValue((0).ToString());
                }
                else
                {
                    // The entries left in the copy are the rules for which no instance started
                    // executing in this run.
                    writer.SetValue(mRuleList.Count.ToString());
                }
                writer.EndNode();	// End NUM_RULES_NOT_FIRED_ELEMENT_NAME
            }
            if(ContainsTraceFilterEventTypes( filters.EventFilters, EventFilterCategories.TotalExecutedTasks))
            {
                writer.StartNode( TraceConstant.NUM_TASKS_EXECUTED_ELEMENT_NAME );
                // Written as counted by NotifyTaskExecuted from its start value of zero.
                writer.SetValue( numTaskExecuted.ToString() );
                writer.EndNode();	// End NUM_TASKS_EXECUTED_ELEMENT_NAME
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.TotalNotExecutedTasks))
            {
                writer.StartNode(TraceConstant.NUM_TASKS_NOT_EXECUTED_ELEMENT_NAME);
                if (mTaskList == null)
                {
                    writer.SetValue((0).ToString());
                }
                else
                {
                    writer.SetValue(mTaskList.Count.ToString());
                }
                writer.EndNode();	// End NUM_TASKS_NOT_EXECUTED_ELEMENT_NAME
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.NotExecutedRules))
            {
                writer.StartNode(TraceConstant.RULES_NOT_FIRED_ELEMENT_NAME);
                if (mRuleList != null)
                {
                    // Each remaining entry is written with its UUID, package and name; the
                    // decision table element appears only when the flag is true and is absent
                    // otherwise.
                    foreach (KeyValuePair<string, NamePackage> nameP in mRuleList)
                    {
                        writer.StartNode(TraceConstant.RULES_NOT_FIRED_RULE_ELEMENT_NAME);
                        writer.StartNode(TraceConstant.RULES_NOT_FIRED_UUID_ELEMENT_NAME);
                        writer.SetValue(nameP.Key);
                        writer.EndNode();
                        writer.StartNode(TraceConstant.RULES_NOT_FIRED_PACKAGE_NAME_ELEMENT_NAME);
                        writer.SetValue(nameP.Value.Package);
                        writer.EndNode();
                        writer.StartNode(TraceConstant.RULES_NOT_FIRED_NAME_ELEMENT_NAME);
                        writer.SetValue(nameP.Value.Name);
                        writer.EndNode();
                        if (nameP.Value.DecisionTable == true)
                        {
                            writer.StartNode(TraceConstant.RULES_NOT_FIRED_RULE_DECISION_TABLE_ELEMENT_NAME);
                            writer.SetValue(TraceConstant.DECISION_TABLE_TRUE_VALUE);
                            writer.EndNode();  // end DECISION_TABLE
                        }
                        writer.EndNode();  // end RULES_NOT_FIRED_RULE_ELEMENT_NAME
                    }
                }
                writer.EndNode();  // end RULES_NOT_FIRED_ELEMENT_NAME
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.NotExecutedTasks))
            {
                writer.StartNode(TraceConstant.TASKS_NOT_EXECUTED_ELEMENT_NAME);
                if (mTaskList != null)
                {
                    // Names still in the copied list are those that no TaskStarted event removed.
                    foreach (String taskName in mTaskList)
                    {
                        writer.StartNode(TraceConstant.TASKS_NOT_EXECUTED_TASK_ELEMENT_NAME);
                        writer.StartNode(TraceConstant.TASKS_NOT_EXECUTED_NAME_ELEMENT_NAME);
                        writer.SetValue(taskName);
                        writer.EndNode();
                        writer.EndNode();   // end TASKS_NOT_EXECUTED_TASK_ELEMENT_NAME
                    }
                }
                writer.EndNode();  // end TASKS_NOT_EXECUTED_ELEMENT_NAME

            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.OutputString))
            {
                writer.StartNode(TraceConstant.OUTPUT_STRING_ELEMENT_NAME);
                // The buffer holds every note, one per line, written as CDATA.
                writer.SetCDATAValue(outputString.ToString());
                writer.EndNode();     // end OUTPUT_STRING_ELEMENT_NAME
            }
        }

        /// <summary>
        /// Resets the ruleflow state before the engine itself.
        /// </summary>
        public void Reset()
        {
            ruleEngine.ResetRuleflow();
            ruleEngine.Reset();
        }

        /// <summary>
        /// Opens an event element of the given type and writes its start time plus whichever of
        /// UUID, package and name are non-null. The event element is left open for nested content
        /// and closed by appendEndEventElements.
        /// </summary>
        internal static void appendStartEventElements(SmartXmlWriter writer, String type, String uuid, String package, String name)
        {
            writer.StartNode(type);
            writer.StartNode(TraceConstant.EXECUTION_EVENTS_START_NAME);
            writer.SetValue(DateTimeUtil.GetCurrentTime());
            writer.EndNode();
            if (uuid != null)
            {
                writer.StartNode(TraceConstant.EXECUTION_EVENTS_UUID_NAME);
                writer.SetValue(uuid);
                writer.EndNode();
            }
            if (package != null)
            {
                writer.StartNode(TraceConstant.EXECUTION_EVENTS_PACKAGE_NAME);
                writer.SetValue(package);
                writer.EndNode();
            }
            if (name != null)
            {
                writer.StartNode(TraceConstant.EXECUTION_EVENTS_NAME_NAME);
                writer.SetValue(name);
                writer.EndNode();
            }
        }

        /// <summary>
        /// Writes the end time and closes the event element opened by appendStartEventElements,
        /// after first passing the event type to ConditionalEndNodeIfNot; the first EndNode closes
        /// the end-time element and the second the event element.
        /// </summary>
        internal static void appendEndEventElements(SmartXmlWriter writer, String type)
        {
            writer.ConditionalEndNodeIfNot(type);
            writer.StartNode(TraceConstant.EXECUTION_EVENTS_END_NAME);
            writer.SetValue(DateTimeUtil.GetCurrentTime());
            writer.EndNode();
            writer.EndNode();
        }

        /// <summary>
        /// Counts each task start and removes the task's name from the not-run list. List.Remove
        /// drops only the first match and ignores a missing name, so a task that starts twice is
        /// counted twice but removed once.
        /// </summary>
        void NotifyTaskExecuted(object sender, RuleflowEventArgs args)
        {
            numTaskExecuted++;
            mTaskList.Remove(args.Task.Name);
        }

        /// <summary>
        /// Removes the rule's UUID from the not-fired map when any instance of it starts; for a
        /// repeated rule the key is already gone and Remove simply returns false.
        /// </summary>
        void NotifyRuleFireForRulesNotFired(object sender, AgendaEventArgs args)
        {
            RuleInstance ril = args.Instance;
            Rule r = Rule.GetRule(ril);
            mRuleList.Remove(r.Uuid.ToString());
        }

        /// <summary>
        /// Writes the rule's start element with UUID, package and name; it shares the
        /// RuleInstanceExecuting event with NotifyRuleFireForRulesNotFired when both are
        /// subscribed.
        /// </summary>
        void NotifyRuleFireStarted(object sender, AgendaEventArgs args)
        {
            RuleInstance ril = args.Instance;
            Rule r = Rule.GetRule(ril);
            appendStartEventElements(writer, TraceConstant.EXECUTION_EVENTS_RULE_NAME, r.Uuid.ToString(), r.Package, r.Name);
            // A rule with a decision table gets a marker element holding the constant true value.
            if (r.DecisionTable != null)
            {
                writer.StartNode(TraceConstant.EXECUTION_EVENTS_RULE_DECISION_TABLE_ELEMENT_NAME);
                writer.SetValue(TraceConstant.DECISION_TABLE_TRUE_VALUE);
                writer.EndNode();  // end DECISION_TABLE
            }
            if (ContainsTraceFilterEventTypes(filters.EventFilters, EventFilterCategories.MatchedObjects))
            {

                //get fired objects
                IEnumerable matchedObject = ril.GetMatchedObjects();

                // Each matched object is written as its ToString text, one element per object.
                foreach (object o in matchedObject)
                {
                    writer.StartNode(TraceConstant.EXECUTION_EVENTS_MATCHED_OBJECT_NAME);
                    writer.SetValue(o.ToString());
                    writer.EndNode();
                }
            }
        }
        /// <summary>
        /// Closes the rule element left open by NotifyRuleFireStarted.
        /// </summary>
        void NotifyRuleFireEnded(object sender, AgendaEventArgs args)
        {
            appendEndEventElements(writer, TraceConstant.EXECUTION_EVENTS_RULE_NAME);
        }
        /// <summary>
        /// Opens a ruleflow element that stays open until NotifyRuleflowEnded; events written in
        /// between nest inside it.
        /// </summary>
        void NotifyRuleflowStarted(object sender, RuleflowEventArgs args)
        {
            appendStartEventElements(writer, TraceConstant.EXECUTION_EVENTS_RULEFLOW_NAME, args.Ruleflow.Uuid.ToString(), args.Ruleflow.Package, args.Ruleflow.Name);
        }
        void NotifyRuleflowEnded(object sender, RuleflowEventArgs args)
        {
            appendEndEventElements(writer, TraceConstant.EXECUTION_EVENTS_RULEFLOW_NAME);
        }
        /// <summary>
        /// ConditionStartNodeIfFirst is called with the tasks container and task names before each
        /// task element. Task events carry only a name, so UUID and package are passed as null and
        /// omitted.
        /// </summary>
        void NotifyTaskStarted(object sender, RuleflowEventArgs args)
        {
            writer.ConditionStartNodeIfFirst(TraceConstant.EXECUTION_EVENTS_TASKS_NAME, TraceConstant.EXECUTION_EVENTS_TASK_NAME);
            appendStartEventElements(writer, TraceConstant.EXECUTION_EVENTS_TASK_NAME, null, null, args.Task.Name);
        }
        /// <summary>
        /// Closes the task element opened by NotifyTaskStarted.
        /// </summary>
        void NotifyTaskEnded(object sender, RuleflowEventArgs args)
        {
            appendEndEventElements(writer, TraceConstant.EXECUTION_EVENTS_TASK_NAME);
        }
    }
}
