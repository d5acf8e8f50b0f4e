// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// The window of a document. Text is laid out on a fixed grid (7 by 15 pixels a character, 80
	/// characters a line, from the window's corner plus a 10-pixel margin) to map positions and points.
	/// </summary>
	public class Window
	{
		private const int CharWidth = 7, LineHeight = 15, LineLength = 80, Margin = 10;

		internal Window(Document document)
		{
			Document = document;
			Selection = new Selection(this);
			ActivePane = new Pane();
			View = new View();
			Width = 800;
			Height = 600;
		}

		public Document Document { get; private set; }

		public Application Application
		{
			get { return Document.Application; }
		}

		public Selection Selection { get; private set; }

		public Pane ActivePane { get; private set; }

		public View View { get; private set; }

		public int Left { get; set; }

		public int Top { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public string Caption
		{
			get { return Document.Name; }
		}

		/// <summary>The screen rectangle of a range's first character.</summary>
		public void GetPoint(out int ScreenPixelsLeft, out int ScreenPixelsTop, out int ScreenPixelsWidth, out int ScreenPixelsHeight, object obj)
		{
			Range range = (Range)obj;
			int column, line;
			Locate(range.Start, out column, out line);
			ScreenPixelsLeft = Left + Margin + column * CharWidth;
			ScreenPixelsTop = Top + Margin + line * LineHeight;
			ScreenPixelsWidth = System.Math.Max(1, System.Math.Min(range.End - range.Start, LineLength - column)) * CharWidth;
			ScreenPixelsHeight = LineHeight;
		}

		/// <summary>The empty range at the character under a screen point (the end of the document past the text).</summary>
		public Range RangeFromPoint(int x, int y)
		{
			for (int position = 0; position < Document.Length; position++)
			{
				if (Document.IsMarker(Document.CharAt(position)) && Document.ShapeAt(Document.CharAt(position)) == null)
				{
					continue;
				}
				int column, line;
				Locate(position, out column, out line);
				int left = Left + Margin + column * CharWidth, top = Top + Margin + line * LineHeight;
				if (y >= top && y < top + LineHeight && (x < left + CharWidth || Document.CharAt(position) == '\r'))
				{
					return new Range(Document, position, position);
				}
			}
			return new Range(Document, Document.Length, Document.Length);
		}

		/// <summary>Gives the window the keyboard focus (the stand-in has no screen: it records it).</summary>
		public void SetFocus()
		{
			HasFocus = true;
		}

		public bool HasFocus { get; private set; }

		/// <summary>Scrolls a range into view: the whole text is always in view here.</summary>
		public void ScrollIntoView(object obj, ref object Start)
		{
		}

		private void Locate(int position, out int column, out int line)
		{
			column = line = 0;
			for (int i = 0; i < position && i < Document.Length; i++)
			{
				char c = Document.CharAt(i);
				if (c == '\r' || c == '\v' || column == LineLength - 1)
				{
					line++;
					column = 0;
				}
				else if (!Document.IsMarker(c) || Document.ShapeAt(c) != null)
				{
					column++;
				}
			}
		}
	}
}
