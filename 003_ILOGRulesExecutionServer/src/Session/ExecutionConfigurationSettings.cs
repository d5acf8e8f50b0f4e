/*
 * Holds the configuration key names for the execution server's base directory, engine pool size
 * and pool timeout, TCP persistence endpoint, performance counters and parameter-serialization
 * tracing, plus On and Off string values.
 */
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;


namespace ILOG.Rules.ExecutionServer.Session
{
    public class ExecutionConfigurationSettings
    {
        public const string BASE_DIRECTORY_SETTING = "ILOG.Rules.ExecutionServer.Execution.BaseDirectory";
        public const string ENGINE_POOL_SIZE = "ILOG.Rules.ExecutionServer.Execution.Pool";
        public const string POOL_TIMEOUT = "ILOG.Rules.ExecutionServer.Execution.PoolTimeout";

        /// <summary>
        /// Unlike the other keys here, this one has no dotted namespace prefix.
        /// </summary>
        public const string TCP_PERSISTENCE_ENDPOINT = "TCPPersistenceEndPoint";
        public const string PROFILING = "ILOG.Rules.ExecutionServer.Execution.PerformanceCounters";
        public const string TRACE_PARAMETERS_SERIALIZATION = "ILOG.Rules.ExecutionServer.Trace.ParametersSerialization";
        public const string ON = "On";
        public const string OFF = "Off";
    }
}
