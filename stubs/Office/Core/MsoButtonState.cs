// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoButtonState
	{
		msoButtonUp = 0,
		msoButtonDown = -1,
	}
}
