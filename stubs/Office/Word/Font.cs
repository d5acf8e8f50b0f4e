// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A font: Calibri 11 black unless set. Flags are 0 (off) or -1 (on).</summary>
	public class Font
	{
		public Font()
		{
			Name = "Calibri";
			Size = 11;
			Shading = new Shading();
		}

		public string Name { get; set; }

		public float Size { get; set; }

		public int Bold { get; set; }

		public int BoldBi { get; set; }

		public int Italic { get; set; }

		public int ItalicBi { get; set; }

		public WdUnderline Underline { get; set; }

		/// <summary>An OLE colour (0x00BBGGRR).</summary>
		public int Color { get; set; }

		public Shading Shading { get; private set; }
	}
}
