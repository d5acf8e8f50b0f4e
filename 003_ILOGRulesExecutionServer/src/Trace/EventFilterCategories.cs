using System;
using System.Linq;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Flags enum; values are combined with bitwise OR. The value 2 is never assigned.
    /// </summary>
    [Flags]
    public enum EventFilterCategories
    {
        /// <summary>
        /// No events are logged.
        /// </summary>
        None = 0x00,

        /// <summary>
        ///  Existing rules are executed and return results and additional information via out-together parameters
        ///  (including information about the number of times a rule is executed).
        /// </summary>
        TotalExecutedRules = 0x0001,      // 1

        /// <summary>
        ///  Existing Ruleflow tasks are executed and return results and additional information via out-together parameters
        ///  (including information about the number of times a task is executed).        
        /// </summary>
        TotalExecutedTasks=0x0004,        // 4

        /// <summary>
        ///  as TotalExecutedRules, but only the date and time of each rule execution is returned.
        /// </summary>
        ExecutedRules = TotalExecutedRules << 3, //8

        /// <summary>
        /// as TotalExecutedTasks, but only the date and time of each task execution is returned.
        /// </summary>
        ExecutedTasks = TotalExecutedTasks << 2,  //16

        /// <summary>
        ///  existing rules that are not executed due to the rule's current deactivation status 
        ///  (deactivation by user or by controlled deployment on the decision server).
        /// </summary>
        TotalNotExecutedRules = TotalExecutedRules << 5,   //32

        /// <summary>
        ///  existing asks that are not executed due to the task's current deactivation status (deactivation by user or by controlled deployment on the decision server)
        /// </summary>
        TotalNotExecutedTasks = TotalExecutedTasks << 4, //64

        /// <summary>
        /// as TotalNotExecutedRules, but only the date and time of each non-execution.
        /// </summary>
        NotExecutedRules = TotalNotExecutedRules << 2, //128

        /// <summary>
        /// as TotalNotExecutedTasks, but only the date and time of each non-execution.
        /// </summary>
        NotExecutedTasks = TotalNotExecutedTasks << 2, //256

        /// <summary>
        /// The duration of all task and rule executions. The duration is returned as milliseconds.
        /// </summary>
        ExecutionDuration = ExecutedTasks << 5, //512

        /// <summary>
        /// The contents of the working memory.
        /// </summary>
        WorkingMemory = ExecutionDuration << 1, //1024

        /// <summary>
        /// The input parameters.
        /// </summary>
        InputParameters = WorkingMemory << 1, //2048

        ///<summary>
        ///The output parameters produced from the execution.
        ///</summary>
        OutputParameters = InputParameters << 1, //4096

        /// <summary>
        /// The matched objects available during execution.
        /// </summary>
        MatchedObjects = (OutputParameters << 1) | ExecutedRules,  //8200

        /// <summary>
        ///  TotalExecutedRules + ExecutedRules + TotalNotExecutedRules + NotExecutedRules.
        /// </summary>
        Rules = OutputParameters << 2, //16384

        /// <summary>
        /// TotalExecutedTasks + ExecutedTasks + TotalNotExecutedTasks + NotExecutedTasks.
        /// </summary>
        Tasks = Rules << 1, //32768

        /// <summary>
        /// The Execution Server information (server type, version, platform...)
        /// </summary>
        ExecutionServerInfo = Tasks << 1, //65536

        /// <summary>
        /// The path of the rule set being executed (when available)
        /// </summary>
        RuleSetPath=ExecutionServerInfo << 1, //131072

        /// <summary>
        ///  All information is logged.
        /// </summary>
        All = (OutputString << 1) - 3,  //524285

        /// <summary>
        /// Declared after All yet used in it; enum members can refer to later members.
        /// </summary>
        OutputString = RuleSetPath << 1, //262144

        Parameters = InputParameters | OutputParameters,
        /// <summary>
        /// Convenience groups covering all rule-related or all task-related flags.
        /// </summary>
        RulesFlag = Rules | MatchedObjects | TotalExecutedRules | ExecutedRules | TotalNotExecutedRules | NotExecutedRules,
        TasksFlag = Tasks | TotalExecutedTasks | ExecutedTasks | TotalNotExecutedTasks | NotExecutedTasks
    }
}
