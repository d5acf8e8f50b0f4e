/*
 * Turns an error code or an exception into a WCF FaultException and throws it, logging first
 * unless told not to. The overloads call one another in a chain. Those that take an error code
 * look up the message text with ExecutionCodeMessage.GetMessage and its parameters. The next step
 * builds a detail string from that message and any inner exception, and the last step logs and
 * throws. Every path ends in a throw, so none of these methods returns normally.
 */
using ILOG.Rules.ExecutionServer.Session.Logging;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

namespace ILOG.Rules.ExecutionServer.Session
{
    abstract class DecisionServiceHandlerException
    {
        internal static void ThrowNewServiceException(String errorCode)
        {
            ThrowNewServiceException(errorCode, (object[])null);
        }

        internal static void ThrowNewServiceException(String errorCode, Exception ex)
        {
            ThrowNewServiceException(errorCode, (object[])null, ex);
        }

        /// <summary>
        /// A single parameter is wrapped in a one-element array before the message lookup.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object messageParam)
        {
            ThrowNewServiceException(errorCode, new object[] { messageParam });
        }

        internal static void ThrowNewServiceException(String errorCode, Object messageParam, Exception ex)
        {
            ThrowNewServiceException(errorCode, new object[] { messageParam }, ex);
        }

        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams)
        {
            ThrowNewServiceException(errorCode, messageParams, null);
        }
        

        /// <summary>
        /// Every overload without a log flag reaches this one and logs.
        /// </summary>
        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams, Exception ex)
        {
            ThrowNewServiceException(errorCode, messageParams, ex, true);
        }

        /// <summary>
        /// Skips the code lookup: the exception's full text is both the fault reason and the
        /// detail.
        /// </summary>
        internal static void ThrowNewServiceException(Exception ex, bool log)
        {
            ThrowNewServiceException(ex.ToString(), ex.ToString(), log);
        }

        internal static void ThrowNewServiceException(String errorCode, Object[] messageParams, Exception ex, bool log)
        {
            String msg = ILOG.Rules.ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetMessage(errorCode, messageParams);


            ThrowNewServiceException(msg, ex, log);
        }

        internal static void ThrowNewServiceException(String stringMessage, Exception ex, bool log)
        {
            StringBuilder details = new StringBuilder();
            // The message is always the detail; an inner exception is appended after it.
            details.Append(stringMessage);
            // For example, message M with exception E gives a detail of M, then the caused-by
            // text, a space, and E's ToString output.
            if (ex != null)
            {
                details.Append(ILOG.Rules.ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetCausedBy());
                details.Append(" ");
                details.Append(ex);
            }
            

            ThrowNewServiceException(stringMessage, details.ToString(), log);
        }

        internal static void ThrowNewServiceException(String reason, String detailMessage, bool log)
        {
            if (log)
            {
                LoggingUtil.LogError(detailMessage);
            }
            DecisionServiceException ex = new DecisionServiceException();
            ex.exception = detailMessage.ToString();
            // Clients get the short message as the fault reason, under code Server, and the full
            // detail text in the DecisionServiceException fault body.
            throw new FaultException(MessageFault.CreateFault(new FaultCode("Server"), new FaultReason(reason), ex));
        }
    }
}
