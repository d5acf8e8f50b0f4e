using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// A BomException thrown when an exception occurs while processing a BOM object.
    /// </summary>
    /// @since 5.0
    [Serializable]
    public class BomSerializationException : BomException
    {
        /// <summary>
        /// Creates a BomSerioalizationException instance.
        /// </summary>
        public BomSerializationException() { }
        
        /// <summary>
        /// Creates a BomSerioalizationException instance with the specified
        /// message.
        /// </summary>
        public BomSerializationException(string message) : base(message) { }
        
        /// <summary>
        /// Creates a BomSerioalizationException instance with the specified
        /// message and inner exception.
        /// </summary>
        public BomSerializationException(string message, Exception innerException) : base(message, innerException) { }
        
        /// <summary>
        /// Creates a BomSerioalizationException instance with the specified
        /// serialization info and context.
        /// </summary>
        protected BomSerializationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
