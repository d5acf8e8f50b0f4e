// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The selection of a window. Moving it raises WindowSelectionChange, and the content control exit and enter events.</summary>
	public class Selection
	{
		private readonly Window _window;
		private int _start, _end;

		internal Selection(Window window)
		{
			_window = window;
		}

		public Document Document
		{
			get { return _window.Document; }
		}

		public Range Range
		{
			get { return new Range(Document, _start, _end); }
		}

		public int Start
		{
			get { return _start; }
			set { Set(value, System.Math.Max(value, _end)); }
		}

		public int End
		{
			get { return _end; }
			set { Set(System.Math.Min(_start, value), value); }
		}

		public WdSelectionType Type
		{
			get { return _start == _end ? WdSelectionType.wdSelectionIP : InlineShapes.Count == 1 && _end - _start == 1 ? WdSelectionType.wdSelectionInlineShape : WdSelectionType.wdSelectionNormal; }
		}

		public string Text
		{
			get { return Range.Text; }
		}

		public ContentControls ContentControls
		{
			get { return Range.ContentControls; }
		}

		public InlineShapes InlineShapes
		{
			get { return Range.InlineShapes; }
		}

		public Tables Tables
		{
			get { return Range.Tables; }
		}

		public ContentControl ParentContentControl
		{
			get { return Range.ParentContentControl; }
		}

		/// <summary>Puts what was last copied or cut in place of the selection.</summary>
		public void Paste()
		{
			if (Document.Application.ClipboardXml != null)
			{
				Range range = Range;
				object missing = null;
				range.InsertXML(Document.Application.ClipboardXml, ref missing);
				Set(range.End, range.End);
			}
		}

		internal void Set(int start, int end)
		{
			ContentControl left = ParentContentControl;
			Range range = new Range(Document, start, end);
			ContentControl entered = range.ParentContentControl;
			if (left != entered && !Document.OnSelectionMoved(left, entered))
			{
				return;
			}
			_start = range.Start;
			_end = range.End;
			Document.Application.OnSelectionChanged(this);
		}
	}
}
