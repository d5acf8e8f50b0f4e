/*
 * Routes the session service's log messages through one Enterprise Library LogWriter, built from
 * the application's system configuration when the class is first used. Each message is written
 * under the single EXECUTION_SERVICE_CATEGORY with priority 4 and the severity chosen by the LogX
 * method called. Four static flags cache whether the writer would accept each severity; they are
 * computed whenever a writer is built and again by UpdateLogger, and the IsXEnabled methods only
 * read them. Reset disposes the current writer and builds a new one, which also replaces the
 * shared configuration source and refreshes the flags.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Diagnostics;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.Configuration;
using ILOG.Rules.ExecutionServer.Util;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace ILOG.Rules.ExecutionServer.Session.Logging
{
    public class LoggingUtil
    {
        public const string EXECUTION_SERVICE_CATEGORY = "ILOG Rule Execution Session Service";

        public static Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource ExecutionConfigurationSource;
        /// <summary>
        /// Built by the static initializer, which also assigns ExecutionConfigurationSource and the
        /// four flags below; those fields have no initializers of their own, so the values set here
        /// are not overwritten afterwards.
        /// </summary>
        public static LogWriter ExecutionLogWriter = InitializeLogWriter();
        static private bool debugEnabled;
        static private bool infoEnabled;
        static private bool warningEnabled;
        static private bool errorEnabled;

        /// <summary>
        /// The old writer is disposed before the replacement is built.
        /// </summary>
        public static void Reset()
        {

            LoggingUtil.ExecutionLogWriter.Dispose();
            ExecutionLogWriter = InitializeLogWriter();
        }

        /// <summary>
        /// Probes the writer's filters with an entry that sets only the severity, without a
        /// message.
        /// </summary>
        static private bool SeverityStatus(LogWriter logWriter, TraceEventType level)
        {
            LogEntry logEntry = new LogEntry();
            logEntry.Severity = level;
            return logWriter.ShouldLog(logEntry);
        }

        /// <summary>
        /// Recomputes the four flags from the current writer without replacing it, unlike Reset.
        /// </summary>
        public static void UpdateLogger()
        {
            UpdateLoggerStatus(LoggingUtil.ExecutionLogWriter);
        }

        static private void UpdateLoggerStatus(LogWriter logWritter)
        {
            infoEnabled = SeverityStatus(logWritter, TraceEventType.Information);
            warningEnabled = SeverityStatus(logWritter, TraceEventType.Warning);
            errorEnabled = SeverityStatus(logWritter, TraceEventType.Error);
            debugEnabled = SeverityStatus(logWritter, TraceEventType.Verbose);
        }

        static private LogWriter InitializeLogWriter()
        {
            ExecutionConfigurationSource = new Microsoft.Practices.EnterpriseLibrary.Common.Configuration.SystemConfigurationSource();

#pragma warning disable CS0618 // Type or member is obsolete
            LogWriterFactory factory = new LogWriterFactory(ExecutionConfigurationSource);
#pragma warning restore CS0618 // Type or member is obsolete
            LogWriter writer = factory.Create();
            UpdateLoggerStatus(writer);
            return writer;
        }

        /// <summary>
        /// The IsXEnabled flags are not consulted here; only the writer's own enabled switch gates
        /// the write. Categories is cleared first so the entry carries exactly one category, and a
        /// failing Write is caught and its stack trace printed to the console instead of reaching
        /// the caller.
        /// </summary>
        internal static void Log(String message, TraceEventType severity)
        {
            if (LoggingUtil.ExecutionLogWriter.IsLoggingEnabled())
            {
                LogEntry logEntry = new LogEntry();
                logEntry.Message = message;
                logEntry.Priority = 4;
                logEntry.Severity = severity;
                logEntry.Categories.Clear();
                logEntry.Categories.Add(EXECUTION_SERVICE_CATEGORY);
                try
                {
                    LoggingUtil.ExecutionLogWriter.Write(logEntry);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.StackTrace);
                }
            }
        }

        internal static bool IsDebugEnabled()
        {
            return debugEnabled;
        }

        internal static void LogDebug(String message)
        {
            Log(message, TraceEventType.Verbose);
        }

        internal static bool IsWarningEnabled()
        {
            return warningEnabled;
        }

        internal static void LogWarning(String message)
        {
            Log(message, TraceEventType.Warning);
        }

        internal static bool IsErrorEnabled()
        {
            return errorEnabled;
        }

        internal static void LogError(String message)
        {
            Log(message, TraceEventType.Error);
        }

        internal static bool IsInfoEnabled()
        {
            return infoEnabled;
        }

        internal static void LogInfo(String message)
        {
            Log(message, TraceEventType.Information);
        }
    }
}
