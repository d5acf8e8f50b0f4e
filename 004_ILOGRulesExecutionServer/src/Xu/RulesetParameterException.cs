/*
 * Exception for invalid ruleset parameters, wrapping the given cause in a fixed coded message.
 */
using System;
using System.Runtime.Serialization;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Rule parameter exception
	/// </summary>
	[Serializable]
	class RulesetParameterException : Exception
	{
		/// <summary>
		/// The message is the fixed coded text, a space, the caused-by text, then msg appended
		/// directly.
		/// </summary>
		internal RulesetParameterException(String msg)
            : base(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0002") + " " + ExecutionCodeMessage.GetCausedBy() + msg) {}
		internal RulesetParameterException(SerializationInfo info, StreamingContext context): base(info, context){}
	}
}
