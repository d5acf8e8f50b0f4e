using System;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// This managed class defines the ITraceParameterSerialization interface. 
    /// Developers can implement this interface to define their own strategies of serializing 
    /// Parameters belonging to zero or more ExecutionEvents of the trace message.
    /// </summary>
    public interface ITraceParameterSerialization
    {
        /// <summary>
        /// Returns the serialized text of the given parameters.
        /// </summary>
        string SerializeObject(Object parameters);
    }
}
