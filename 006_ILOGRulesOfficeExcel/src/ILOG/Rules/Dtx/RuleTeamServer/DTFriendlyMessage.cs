using System.Reflection;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Replaces a message of the decision-table checks by its wording for business users, when
	/// the resources have one (key "DTFriendlyMessage." + the message).
	/// </summary>
	public static class DTFriendlyMessage
	{
		private static readonly ResourceProvider Resources = new ResourceProvider("ILOG.Rules.Dtx.Forms.Resources", Assembly.GetExecutingAssembly());

		public static string TryReplaceMessage(string message)
		{
			if (string.IsNullOrEmpty(message))
			{
				return message;
			}
			return Resources.GetString("DTFriendlyMessage." + message) ?? message;
		}
	}
}
