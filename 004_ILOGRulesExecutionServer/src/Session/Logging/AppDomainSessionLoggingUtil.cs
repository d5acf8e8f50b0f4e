using System;

namespace ILOG.Rules.ExecutionServer.Session.Logging
{
    /// <summary>
    /// Class allowing to help proper uses of logger between AppDomains, seems to be required even if Logger is [Serializable] 
    /// for traces to be correctly wrote.
    /// </summary>
    [Serializable]
    internal class AppDomainSessionLoggingUtil : MarshalByRefObject, ISessionLogger
    {
        /// <summary>
        /// Gives the remoted instance an unlimited lifetime.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Returning null means no lease, so the proxy held in the other domain never expires.
            return null;
        }
        #region ISessionLogger Members

        /// <summary>
        /// Logging an audit message of WARNING level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogWarning(string message)
        {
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
