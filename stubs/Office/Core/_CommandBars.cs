// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The command bars of the host.</summary>
	public interface _CommandBars
	{
		stdole.IPictureDisp GetImageMso(string idMso, int Width, int Height);
	}
}
