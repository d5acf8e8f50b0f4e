// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A zoom, in percent.</summary>
	public class Zoom
	{
		public int Percentage { get; set; }
	}
}
