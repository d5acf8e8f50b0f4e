// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A paragraph: its text with the closing paragraph mark.</summary>
	public class Paragraph
	{
		internal Paragraph(Range range)
		{
			Range = range;
		}

		public Range Range { get; private set; }
	}
}
