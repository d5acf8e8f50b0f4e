using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Encapsulates exceptions that are related 
    /// to decision table parsing, i.e., creating a decision table instance from a <code>IlrDTDocument</code>.
    /// </summary>
    [Serializable]
    public class DTDocumentException : Exception
    {
        /// <summary>
        /// Creates an exception.
        /// </summary>
        public DTDocumentException()
            : base()
        {
        }

        /// <summary>
        /// Creates an exception.
        /// </summary>
        /// <param name="message">A message.</param>
        public DTDocumentException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception.
        /// </summary>
        /// <param name="message">A message.</param>
        /// <param name="innerException">A cause.</param>
        public DTDocumentException(String message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        /// Deserializes an exception in a serialization stream..
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The context in the serialization stream.</param>
        protected DTDocumentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
