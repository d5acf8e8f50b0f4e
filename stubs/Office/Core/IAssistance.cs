// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The host's help viewer.</summary>
	public interface IAssistance
	{
		void ShowHelp(string HelpId = "", string Scope = "");

		void SetDefaultContext(string HelpId);

		void ClearDefaultContext(string HelpId);
	}
}
