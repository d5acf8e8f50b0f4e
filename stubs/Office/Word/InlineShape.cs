// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A picture in the text, one position long, kept as its WordprocessingML.</summary>
	public class InlineShape
	{
		internal InlineShape(Document document, char marker, string xml)
		{
			Document = document;
			Marker = marker;
			Xml = xml;
		}

		internal Document Document { get; private set; }

		internal char Marker { get; private set; }

		internal string Xml { get; private set; }

		public Range Range
		{
			get
			{
				int position = Document.IndexOf(Marker);
				return new Range(Document, position, position + 1);
			}
		}

		public void Select()
		{
			Range.Select();
		}
	}
}
