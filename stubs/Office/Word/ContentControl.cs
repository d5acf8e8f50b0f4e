// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A content control of a document: a tagged, possibly locked and data-bound stretch of text.</summary>
	public class ContentControl
	{
		private static int _lastId = 1000;

		internal ContentControl(Document document, char marker, WdContentControlType type)
		{
			Document = document;
			Marker = marker;
			Type = type;
			ID = (++_lastId).ToString(System.Globalization.CultureInfo.InvariantCulture);
			XMLMapping = new XMLMapping(this);
		}

		internal Document Document { get; private set; }

		/// <summary>The character standing for the opening boundary (the closing one follows it).</summary>
		internal char Marker { get; private set; }

		public Application Application
		{
			get { return Document.Application; }
		}

		public string ID { get; private set; }

		public string Tag { get; set; }

		public string Title { get; set; }

		public WdContentControlType Type { get; set; }

		public bool Temporary { get; set; }

		public bool LockContents { get; set; }

		public bool LockContentControl { get; set; }

		public XMLMapping XMLMapping { get; private set; }

		/// <summary>The contents, between the boundaries.</summary>
		public Range Range
		{
			get { return new Range(Document, Open + 1, Document.IndexOf((char)(Marker + 1))); }
		}

		public ContentControl ParentContentControl
		{
			get { return Whole.ParentContentControl; }
		}

		/// <summary>Removes the control, and its contents when asked.</summary>
		public void Delete(bool DeleteContents = false)
		{
			if (LockContentControl)
			{
				throw new System.Runtime.InteropServices.COMException("The content control cannot be deleted.");
			}
			if (DeleteContents)
			{
				Document.Replace(Open, Document.IndexOf((char)(Marker + 1)) + 1, string.Empty);
				return;
			}
			Document.Edit(() =>
			{
				Document.Replace(Document.IndexOf((char)(Marker + 1)), Document.IndexOf((char)(Marker + 1)) + 1, string.Empty);
				Document.Replace(Open, Open + 1, string.Empty);
			});
		}

		/// <summary>Copies the control with its contents to the host's clipboard.</summary>
		public void Copy()
		{
			Application.ClipboardXml = Whole.WordOpenXML;
		}

		public void Cut()
		{
			Copy();
			Delete(true);
		}

		private int Open
		{
			get
			{
				int open = Document.IndexOf(Marker);
				if (open < 0)
				{
					throw new System.Runtime.InteropServices.COMException("The content control has been deleted.");
				}
				return open;
			}
		}

		private Range Whole
		{
			get { return new Range(Document, Open, Document.IndexOf((char)(Marker + 1)) + 1); }
		}
	}
}
