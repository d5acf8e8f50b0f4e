using System;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Element names used by the trace XML readers. Names are case-sensitive: start, end, name,
    /// uuid and package are shared by rule, ruleflow and task elements.
    /// </summary>
    public class TraceConstant
    {
        public const string EXECUTION_EVENTS_START_NAME = "start";
        public const string EXECUTION_EVENTS_END_NAME = "end";
        public const string EXECUTION_EVENTS_RULEFLOW_NAME = "ruleflow";
        public const string EXECUTION_EVENTS_TASK_NAME = "task";
        public const string EXECUTION_EVENTS_TASKS_NAME = "tasks";
        public const string EXECUTION_EVENTS_NAME_NAME = "name";
        public const string EXECUTION_EVENTS_UUID_NAME = "uuid";

        /// <summary>
        /// EXECUTION_EVENTS_TASK_PARAM_NAME has the same value as EXECUTION_EVENTS_NAME_NAME, so a
        /// reader cannot tell them apart by name alone.
        /// </summary>
        public const string EXECUTION_EVENTS_TASK_PARAM_IN = "IN";
        public const string EXECUTION_EVENTS_TASK_PARAM_NAME = "name";
        public const string EXECUTION_EVENTS_TASK_PARAM_TYPE = "type";
        public const string EXECUTION_EVENTS_TASK_PARAM_VALUE = "value";

        public const string EXECUTION_EVENTS_RULE_NAME = "rule";
        public const string EXECUTION_EVENTS_RULE_DECISION_TABLE_ELEMENT_NAME = "isDecisionTable";
        public const string EXECUTION_EVENTS_RULE_TABLE_ROW_NUMBER_ELEMENT_NAME = "tableRowNumber";
        public const string EXECUTION_EVENTS_MATCHED_OBJECTS_NAME = "objects";
        public const string EXECUTION_EVENTS_MATCHED_OBJECT_NAME = "object";

        public const string EXECUTION_EVENTS_PACKAGE_NAME = "package";
        /// <summary>
        /// Same value as EXECUTION_EVENTS_PACKAGE_NAME.
        /// </summary>
        public const string EXECUTION_EVENTS_PACKAGE_DECISION_TABLE_ELEMENT_NAME = "package";

        public const string EXECUTION_EVENTS_TASK_RULEFLOW_PARAMETER = "Parameter";
        public const string EXECUTION_EVENTS_TASK_PARAMETERS = "parameters";

        public const string RULESESSION_EXCEPTION_ELEMENT_NAME = "RuleSessionException";

        #region Non-versioned names

        public const string LEGACY_RULE_NAME = "Rule";

        public const string LEGACY_MATCH_INFO_NAME = "Matches";

        public const string LEGACY_DECISION_INFO_NAME = "Decision";

        public const string LEGACY_WORKSPACE_INFO_NAME = "Workspace";

        public const string LEGACY_TRACE_NAME = "Trace";

        public const string LEGACY_RULEFLOW_NAME = "Ruleflow";

        public const string LEGACY_RULEFLOW_TASK_NAME = "Task";

        public const string LEGACY_RULEFLOW_TASKS_NAME = "Tasks";

        public const string LEGACY_RULEFLOW_TASK_PARAMETER_NAME = "Parameter";

        public const string LEGACY_EXCEPTION_INFO_NAME = "Exception";

        public const string LEGACY_XU_MATCH_PROPERTY_INFO_NAME = "Property";

        public const string LEGACY_XU_MATCH_INFO_NAME = "XUMatch";

        #endregion
    }
}
