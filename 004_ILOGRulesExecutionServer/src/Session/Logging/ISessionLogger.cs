using System;

namespace ILOG.Rules.ExecutionServer.Session.Logging
{
    /// <summary>
    /// Interface to manage session logging.
    /// </summary>
    interface ISessionLogger
    {
        /// <summary>
        /// Log a warning message related to this session object.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void LogWarning(String message);

        /// <summary>
        /// Log an error message related to this session object.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void LogError(String message);

        /// <summary>
        /// Log a debug message related to this session object.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void LogDebug(String message);

        /// <summary>
        /// Log an info message related to this session object.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void LogInfo(String message);
    }
}
