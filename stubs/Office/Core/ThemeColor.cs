// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A theme colour as an OLE colour (0x00BBGGRR).</summary>
	public class ThemeColor
	{
		public int RGB { get; set; }
	}
}
