// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The host's ribbon, handed to the add-in's onLoad callback.</summary>
	public interface IRibbonUI
	{
		void Invalidate();

		void InvalidateControl(string ControlID);
	}
}
