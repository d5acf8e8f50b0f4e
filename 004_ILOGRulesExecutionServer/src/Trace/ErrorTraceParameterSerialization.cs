using System;


namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Error serialization
    /// </summary>
    public class ErrorTraceParameterSerialization : ITraceParameterSerialization
    {
        /// <summary>
        /// Serializes every parameter to this fixed message, used in place of a value that could
        /// not be serialized.
        /// </summary>
        readonly string errorMessage;

        public ErrorTraceParameterSerialization(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Serialize the object
        /// </summary>
        /// <param name="parameter">Object to serialize</param>
        /// <returns>serialized object, never null</returns>
        public string SerializeObject(object parameter)
        {
            return errorMessage;
        }
    }
}
