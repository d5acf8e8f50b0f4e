// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>What an add-in gives the host to build its ribbon: the ribbon XML.</summary>
	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}
}
