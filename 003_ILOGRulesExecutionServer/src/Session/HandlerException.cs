using System;
using System.Xml.Serialization;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using ILOG.Rules.ExecutionServer.Session.Logging;


namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Static helpers that always throw; every overload funnels into the four-argument form, which
    /// logs by default.
    /// </summary>
    internal abstract class HandlerException
    {
        /// <summary>
        /// Creates a new ServiceException with the specified error code and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode)
        {
            ThrowNewServiceException(errorCode, (Object[])null);
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code and cause, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Exception ex)
        {
            ThrowNewServiceException(errorCode, null, ex);
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code and message parameter, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object messageParam)
        {
            ThrowNewServiceException(errorCode, new object[] { messageParam });
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code, message parameter, and cause, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object messageParam, Exception ex)
        {
            ThrowNewServiceException(errorCode, new object[] { messageParam }, ex);
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code and message parameters, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams)
        {
            ThrowNewServiceException(errorCode, messageParams, null);
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code, message parameters, and cause, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams, Exception ex)
        {
            ThrowNewServiceException(errorCode, messageParams, ex, true);
        }

        /// <summary>
        /// Creates a new ServiceException with the specified error code, message parameter, and cause, and initializes its fault code with 'ILOG Rule Execution Session Service'.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams, Exception ex, bool log)
        {
            // Message text is looked up from the error code and formatted with the parameters; a
            // single null parameter is passed as a one-element array, unlike the no-parameter
            // overload which passes null.
            String message = Execution.Properties.ExecutionCodeMessage.GetMessage(errorCode, messageParams);

            RuleSessionExceptionDetail detail = new RuleSessionExceptionDetail(errorCode, message);
            if (ex != null)
            {
                detail.Cause = ex.ToString();

                // With a cause, the full exception text is appended to both the logged message and
                // the fault reason, and also stored in detail.Cause.
                String causeMessage = Execution.Properties.ExecutionCodeMessage.GetCausedBy() + " " + detail.Cause;

                if (log)
                    LoggingUtil.LogError(message + causeMessage);

                message += causeMessage;
            }
            else if (log)
                LoggingUtil.LogError(message);

            // The fault code is LoggingUtil.EXECUTION_SERVICE_CATEGORY encoded as an XML name (a fault code
            // is written as a qualified name, which cannot hold spaces); keep the two in step if either changes.
            throw new ServiceException(detail, new FaultReason(message), new FaultCode(System.Xml.XmlConvert.EncodeLocalName("ILOG Rule Execution Session Service")));
        }
    }
}
