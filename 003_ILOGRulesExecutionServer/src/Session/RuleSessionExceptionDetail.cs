using System;

using ILOG.Rules.ExecutionServer.Execution.Properties;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Detail carried in service faults. Both the private fields and the properties are data
    /// members with explicit orders 0 to 4, so each value appears twice on the wire; renaming or
    /// reordering any member changes the contract.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RuleSessionExceptionDetail
    {
        [DataMember]
        private string errorCode;
        [DataMember(Order = 1)]
        private string errrorMsg;
        [DataMember(Order = 3)]
        private string causedBy;

        public RuleSessionExceptionDetail(String errorCode, String errorMessage)
        {
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
        }


        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [DataMember(Order = 0)]
        public String ErrorCode
        {
            get { return errorCode; }
            internal set { errorCode = value; }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [DataMember(Order = 2)]
        public String ErrorMessage
        {
            get { return errrorMsg; }
            internal set { errrorMsg = value; }
        }

        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>The cause.</value>
        [DataMember(Order=4)]
        public String Cause
        {
            get { return causedBy; }
            internal set { causedBy = value; }
        }
    }
}
