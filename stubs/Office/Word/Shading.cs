// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The shading behind text: white unless set (an OLE colour).</summary>
	public class Shading
	{
		public Shading()
		{
			ForegroundPatternColor = 0xFFFFFF;
		}

		public int ForegroundPatternColor { get; set; }
	}
}
