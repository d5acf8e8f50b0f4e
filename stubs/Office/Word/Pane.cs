// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A pane of a window, with its zoom per view.</summary>
	public class Pane
	{
		internal Pane()
		{
			Zooms = new Zooms();
		}

		public Zooms Zooms { get; private set; }
	}
}
