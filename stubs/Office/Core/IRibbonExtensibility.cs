// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
	/// <summary>What an add-in gives the host to build its ribbon: the ribbon XML. The host asks for it by this interface's id.</summary>
	[Guid("000C0396-0000-0000-C000-000000000046")]
	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}
}
