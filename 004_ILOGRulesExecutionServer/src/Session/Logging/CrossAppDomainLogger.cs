using System;
using System.Reflection;

namespace ILOG.Rules.ExecutionServer.Session.Logging
{

    /// <summary>
    /// Class allowing to help proper uses of logger between AppDomains, seems to be required even if Logger is [Serializable] 
    /// for traces to be correctly wrote.
    /// </summary>
    internal class CrossAppDomainLogger : ISessionLogger
    {
        private AppDomainSessionLoggingUtil logger;

        private bool mIsDebugEnabled;
        private bool mIsInfoEnabled;
        private bool mIsWarningEnabled;
        private bool mIsErrorEnabled;

        /// <summary>
        /// Determine if debug is enabled in its own AppDomain,
        /// </summary>
        public bool DebugEnabled
        {
            set { mIsDebugEnabled = value; }
        }

        /// <summary>
        /// Determine if Info is enabled in its own AppDomain,
        /// </summary>
        public bool InfoEnabled
        {
            set { mIsInfoEnabled = value; }
        }

        /// <summary>
        /// Determine if Warning is enabled in its own AppDomain,
        /// </summary>
        public bool WarningEnabled
        {
            set { mIsWarningEnabled = value; }
        }

        /// <summary>
        /// Determine if Error is enabled in its own AppDomain,
        /// </summary>
        public bool ErrorEnabled
        {
            set { mIsErrorEnabled = value; }
        }

        /// <summary>
        /// Constructor, to be used in rulesetAppDomain.
        /// </summary>
        public CrossAppDomainLogger()
        {
            // Captures the log levels of the domain where this runs. Use the setters to copy
            // another domain's levels.
            mIsDebugEnabled = LoggingUtil.IsDebugEnabled();
            mIsInfoEnabled = LoggingUtil.IsInfoEnabled();
            mIsWarningEnabled = LoggingUtil.IsWarningEnabled();
            mIsErrorEnabled = LoggingUtil.IsErrorEnabled();
            logger = new AppDomainSessionLoggingUtil();
        }

        /// <summary>
        /// Constructor to be used in another AppDomain.
        /// </summary>
        /// <param name="rootAppDomain"></param>
        internal CrossAppDomainLogger(AppDomain rootAppDomain)
        {
            // Creates the logger inside the root domain and returns a proxy to it. That is why
            // messages reach the root domain's LoggingUtil.
            Assembly asm = Assembly.GetAssembly(GetType());
            string loggerAssemblyName = asm.FullName;

            logger = (AppDomainSessionLoggingUtil) rootAppDomain.CreateInstanceAndUnwrap(loggerAssemblyName, typeof (AppDomainSessionLoggingUtil).FullName);
        }

        #region ISessionLogger Members

        /// <summary>
        /// Logging an audit message of WARNING level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogWarning(string message)
        {
            // The flag is checked locally to avoid a cross-domain call for a disabled level. With
            // the parameterless constructor, logger writes within the current domain.
            if(mIsWarningEnabled)
            {
                logger.LogWarning(message);   
            }
        }

        /// <summary>
        /// Logging an audit message of DEBUG level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogDebug(string message)
        {   
            if(mIsDebugEnabled)
            {
                logger.LogDebug(message);   
            }
        }

        /// <summary>
        /// Logging an audit message of ERROR level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogError(string message)
        {      
            if(mIsErrorEnabled)
            {
                logger.LogError(message);    
            }
        }

        /// <summary>
        /// Logging an audit message of INFO level, passed as a message text.
        /// </summary>
        /// <param name="message"> The message which will be logged.</param>
        public void LogInfo(string message)
        {
            if(mIsInfoEnabled)
            {
                logger.LogInfo(message);    
            }
        }

        #endregion
    }
}
