// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The host's help viewer: it keeps the topic last shown and the default context.</summary>
	public class Assistance : IAssistance
	{
		public string ShownHelpId { get; private set; }

		public string DefaultContext { get; private set; }

		public void ShowHelp(string HelpId = "", string Scope = "")
		{
			ShownHelpId = string.IsNullOrEmpty(HelpId) ? DefaultContext : HelpId;
		}

		public void SetDefaultContext(string HelpId)
		{
			DefaultContext = HelpId;
		}

		public void ClearDefaultContext(string HelpId)
		{
			if (DefaultContext == HelpId)
			{
				DefaultContext = null;
			}
		}
	}
}
