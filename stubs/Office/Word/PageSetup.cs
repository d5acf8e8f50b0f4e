// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The page setup, in points: US Letter with one-inch margins unless set.</summary>
	public class PageSetup
	{
		public PageSetup()
		{
			PageWidth = 612;
			PageHeight = 792;
			LeftMargin = RightMargin = TopMargin = BottomMargin = 72;
		}

		public float PageWidth { get; set; }

		public float PageHeight { get; set; }

		public float LeftMargin { get; set; }

		public float RightMargin { get; set; }

		public float TopMargin { get; set; }

		public float BottomMargin { get; set; }
	}
}
