using System;

namespace ILOG.Rules.ExecutionServer.Session.Logging
{
    /// <summary>
    /// Same behaviour than LoggingUtil, for use by serializable classes which require a logger in non serializable.
    /// </summary>
    /// <remarks>
    /// Only this version of the loggingUtil should be used by serializable object that have to be executed in an other
    /// app domain : not serializable static property is reset after appDomain call.
    /// </remarks>
    [Serializable]
    internal class SessionLoggingUtil : ISessionLogger
    {
        #region ISessionLogger Members

        /// <summary>
        /// Logging an audit message of WARNING level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogWarning(string message)
        {
            // Calls go to the static LoggingUtil of whichever domain this object runs in, because
            // it is serializable and is copied rather than proxied.
            LoggingUtil.LogWarning(message);
        }

        /// <summary>
        /// Logging an audit message of ERROR level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogError(string message)
        {
            LoggingUtil.LogError(message);
        }

        /// <summary>
        /// Logging an audit message of DEBUG level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogDebug(string message)
        {
            LoggingUtil.LogDebug(message);
        }

        /// <summary>
        /// Logging an audit message of INFO level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogInfo(string message)
        {
            LoggingUtil.LogInfo(message);
        }
        #endregion
    }
}
