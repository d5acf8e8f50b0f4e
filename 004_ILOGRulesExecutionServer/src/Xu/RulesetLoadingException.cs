/*
 * Exception for a ruleset that fails to load, whose message names the ruleset path and then the
 * cause.
 */
using System;
using System.Runtime.Serialization;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Ruleset loading exception class.
	/// </summary>
	[Serializable]
	class RulesetLoadingException : Exception
	{
		/// <summary>
		/// The message is the coded text for the path, a space, the caused-by text, then msg
		/// appended directly.
		/// </summary>
		internal RulesetLoadingException(String rulesetPath, String msg)
            : base(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0001", rulesetPath) + " " + ExecutionCodeMessage.GetCausedBy() + msg)
			{}
		internal RulesetLoadingException(SerializationInfo info, StreamingContext context): base(info, context)
		{}
	}
}
