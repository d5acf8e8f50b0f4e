/*
 * Exception raised for engine execution failures, carrying the given message unchanged.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Engine execution exception.
	/// </summary>
	[Serializable]
	class EngineExecutionException : Exception
	{
		internal EngineExecutionException(String msg) : base(msg)
		{
			
		}

        /// <summary>
        /// Rebuilds the exception when it is deserialized, for example after crossing an AppDomain.
        /// </summary>
        internal EngineExecutionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
        }
	}
}
