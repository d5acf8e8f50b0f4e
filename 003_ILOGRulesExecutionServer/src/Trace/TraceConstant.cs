/*
 * Collects the string names that make up the execution trace XML, plus the ruleset property that
 * turns static trace data on. Names are grouped by the section they belong to: the lists of all
 * rules and all tasks, rules not fired and tasks not executed, counts and duration, server
 * information, parameters, and the execution events tree that the event classes read. Many groups
 * reuse short names such as name, package, uuid and rule, so an element's meaning comes from its
 * parent; the event readers therefore check depth before matching a name. A separate region holds
 * a capitalised set of non-versioned names.
 */
using System;

namespace ILOG.Rules.ExecutionServer.Trace
{
    public class TraceConstant
    {
        public const string TRACE_ROOT_NAME = "ExecutionTrace";

        /// <summary>
        /// Ruleset property that turns on the static trace data (all rules, all tasks, server info) at load time.
        /// </summary>
        public const string DEBUG_TRACE_ENABLED = "ruleset.debug.enabled";
        /// <summary>
        /// String values meaning true for the debug property and for a decision-table flag.
        /// </summary>
        public const string DEBUG_TRACE_ENABLED_TRUE = "true";
        public const string DECISION_TABLE_TRUE_VALUE = "true";

        /// <summary>
        /// Element names of the allRules section and of each rule entry inside it.
        /// </summary>
        public const string ALL_RULES_ELEMENT_NAME = "allRules";
        public const string ALL_RULES_RULE_ELEMENT_NAME = "rule";
        public const string ALL_RULES_RULE_NAME_ELEMENT_NAME = "name";
        public const string ALL_RULES_RULE_PACKAGE_ELEMENT_NAME = "package";
        public const string ALL_RULES_RULE_UUID_ELEMENT_NAME = "uuid";
        public const string ALL_RULES_RULE_DECISION_TABLE_ELEMENT_NAME = "isDecisionTable";

        /// <summary>
        /// Element names of the allTasks section: ruleflow entries, each with its name, package,
        /// uuid and a tasks wrapper of task elements.
        /// </summary>
        public const string ALL_TASKS_ELEMENT_NAME = "allTasks";
        public const string ALL_TASKS_RULEFLOW_ELEMENT_NAME = "ruleflow";
        public const string ALL_TASKS_RULEFLOW_NAME_ELEMENT_NAME = "name";
        public const string ALL_TASKS_RULEFLOW_PACKAGE_ELEMENT_NAME = "package";
        public const string ALL_TASKS_RULEFLOW_UUID_ELEMENT_NAME = "uuid";
        public const string ALL_TASKS_RULEFLOW_TASKS_ELEMENT_NAME = "tasks";
        public const string ALL_TASKS_RULEFLOW_TASK_ELEMENT_NAME = "task";
        public const string ALL_TASKS_RULEFLOW_TASK_NAME_ELEMENT_NAME = "name";

        /// <summary>
        /// Not-fired rules are read back with the same reader as ALL_RULES, so the child names are the same.
        /// </summary>
        public const string RULES_NOT_FIRED_ELEMENT_NAME = "rulesNotFired";
        public const string RULES_NOT_FIRED_RULE_ELEMENT_NAME = "rule";
        public const string RULES_NOT_FIRED_NAME_ELEMENT_NAME = "name";
        public const string RULES_NOT_FIRED_PACKAGE_NAME_ELEMENT_NAME = "package";
        public const string RULES_NOT_FIRED_UUID_ELEMENT_NAME = "uuid";
        public const string RULES_NOT_FIRED_RULE_DECISION_TABLE_ELEMENT_NAME = "isDecisionTable";

        /// <summary>
        /// Element names of the list of tasks that did not run, each entry a task with a name.
        /// </summary>
        public const string TASKS_NOT_EXECUTED_ELEMENT_NAME = "tasksNotExecuted";
        public const string TASKS_NOT_EXECUTED_TASK_ELEMENT_NAME = "task";
        public const string TASKS_NOT_EXECUTED_NAME_ELEMENT_NAME = "name";

        /// <summary>
        /// Element names of the four counters for rules fired and not fired and tasks executed and
        /// not executed.
        /// </summary>
        public const string NUM_RULES_FIRED_ELEMENT_NAME = "nbRulesFired";
        public const string NUM_RULES_NOT_FIRED_ELEMENT_NAME = "nbRulesNotFired";
        public const string NUM_TASKS_EXECUTED_ELEMENT_NAME = "nbTasksExecuted";
        public const string NUM_TASKS_NOT_EXECUTED_ELEMENT_NAME = "nbTasksNotExecuted";

        public const string EXECUTION_DURATION_ELEMENT_NAME = "executionDuration";
        public const string EXECUTION_EVENTS_ELEMENT_NAME = "executionEvents";

        /// <summary>
        /// Element names for the three values held by ExecutionServerInfo.
        /// </summary>
        public const string EXECUTION_SERVER_INFO_ELEMENT_NAME = "executionServerInfo";
        public const string EXECUTION_SERVER_INFO_HOSTNAME_ELEMENT_NAME = "hostName";
        public const string EXECUTION_SERVER_INFO_IP_ADDRESS_ELEMENT_NAME = "ipAddress";
        public const string EXECUTION_SERVER_INFO_USERNAME_ELEMENT_NAME = "userName";

        /// <summary>
        /// Input and output parameter sections share the parameter, name and value child names.
        /// </summary>
        public const string INPUT_PARAMETERS_ELEMENT_NAME = "inputParameters";
        public const string OUTPUT_PARAMETERS_ELEMENT_NAME = "outputParameters";
        public const string PARAMETERS_PARAMETER_ELEMENT_NAME = "parameter";
        public const string PARAMETERS_PARAMETER_NAME_ELEMENT_NAME = "name";
        public const string PARAMETERS_PARAMETER_VALUE_ELEMENT_NAME = "value";
        public const string WORKING_MEMORY_ELEMENT_NAME = "workingMemory";
        public const string OUTPUT_STRING_ELEMENT_NAME = "outputString";
        public const string RULESET_PATH_ELEMENT_NAME = "rulesetPath";
        public const string CANONICAL_RULESET_PATH_ELEMENT_NAME = "canonicalRulesetPath";

        /// <summary>
        /// Names matched by the TaskEvent, RuleEvent and RuleflowEvent readers; start and end text
        /// is parsed with DateTimeUtil.ParseDate into TimeCreated and TimeFinished.
        /// </summary>
        public const string EXECUTION_EVENTS_START_NAME = "start";
        public const string EXECUTION_EVENTS_END_NAME = "end";
        /// <summary>
        /// Same text as ALL_TASKS_RULEFLOW_ELEMENT_NAME; the sections are told apart by their
        /// parent elements.
        /// </summary>
        public const string EXECUTION_EVENTS_RULEFLOW_NAME = "ruleflow";
        public const string EXECUTION_EVENTS_TASK_NAME = "task";
        /// <summary>
        /// RuleflowEvent finds task elements only inside a tasks element directly under its
        /// ruleflow.
        /// </summary>
        public const string EXECUTION_EVENTS_TASKS_NAME = "tasks";
        public const string EXECUTION_EVENTS_NAME_NAME = "name";
        public const string EXECUTION_EVENTS_UUID_NAME = "uuid";

        public const string EXECUTION_EVENTS_TASK_PARAM_IN = "IN";
        public const string EXECUTION_EVENTS_TASK_PARAM_NAME = "name";
        public const string EXECUTION_EVENTS_TASK_PARAM_TYPE = "type";
        public const string EXECUTION_EVENTS_TASK_PARAM_VALUE = "value";

        /// <summary>
        /// Same text as the rule entries of allRules and rulesNotFired; inside a task, only rule
        /// elements directly under it become RuleEvents.
        /// </summary>
        public const string EXECUTION_EVENTS_RULE_NAME = "rule";
        public const string EXECUTION_EVENTS_RULE_DECISION_TABLE_ELEMENT_NAME = "isDecisionTable";
        public const string EXECUTION_EVENTS_RULE_TABLE_ROW_NUMBER_ELEMENT_NAME = "tableRowNumber";
        public const string EXECUTION_EVENTS_MATCHED_OBJECTS_NAME = "objects";
        /// <summary>
        /// RuleEvent collects object elements that sit directly under its rule element, one entry
        /// each.
        /// </summary>
        public const string EXECUTION_EVENTS_MATCHED_OBJECT_NAME = "object";

        public const string EXECUTION_EVENTS_PACKAGE_NAME = "package";
        /// <summary>
        /// Both package constants hold the same text.
        /// </summary>
        public const string EXECUTION_EVENTS_PACKAGE_DECISION_TABLE_ELEMENT_NAME = "package";

        /// <summary>
        /// Same text as LEGACY_RULEFLOW_TASK_PARAMETER_NAME below.
        /// </summary>
        public const string EXECUTION_EVENTS_TASK_RULEFLOW_PARAMETER = "Parameter";
        public const string EXECUTION_EVENTS_TASK_PARAMETERS = "parameters";

        public const string RULESESSION_EXCEPTION_ELEMENT_NAME = "RuleSessionException";

        #region Non-versioned names

        /// <summary>
        /// Capitalised names kept apart from the lower-case names above.
        /// </summary>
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
