/*
 * Wraps a RuleSessionExceptionDetail in a typed WCF fault, so a service can raise it and a client
 * can catch it with the detail attached. Each constructor passes its arguments unchanged to the
 * matching FaultException<T> constructor and adds no state or logic of its own.
 */
using System;
using System.Runtime.Serialization;

using System.ServiceModel;

namespace ILOG.Rules.ExecutionServer.Session
{
    [Serializable]
    public class ServiceException : FaultException<RuleSessionExceptionDetail>
    {
        public ServiceException(RuleSessionExceptionDetail detail)
            :base(detail)
        {
        }

        public ServiceException(RuleSessionExceptionDetail detail, FaultReason reason, FaultCode code)
            :base(detail, reason, code)
        {
        }
        
        public ServiceException(RuleSessionExceptionDetail detail, string reason, FaultCode code)
            :base(detail, reason, code)
        {
        }

        public ServiceException(RuleSessionExceptionDetail detail, FaultReason reason)
            :base(detail, reason)
        {
        }

        public ServiceException(RuleSessionExceptionDetail detail, string reason, FaultCode code, string action)
            :base(detail, reason, code, action)
        {
        }       
        
        public ServiceException(RuleSessionExceptionDetail detail, FaultReason reason, FaultCode code, string action)
            :base(detail, reason, code, action)
        {
        }

        public ServiceException(RuleSessionExceptionDetail detail, string reason)
            :base(detail, reason)
        {
        }

        /// <summary>
        /// Lets the [Serializable] type be rebuilt from serialized data; the base class restores
        /// all stored state because this class declares no fields.
        /// </summary>
        public ServiceException(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
        }
    }
}
