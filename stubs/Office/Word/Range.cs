// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>A stretch of a document between two positions; text written through it is kept by the document.</summary>
	public class Range
	{
		private int _start, _end;

		internal Range(Document document, int start, int end)
		{
			Document = document;
			SetRange(start, end);
		}

		public Document Document { get; private set; }

		public Application Application
		{
			get { return Document.Application; }
		}

		public int Start
		{
			get { return _start; }
			set { SetRange(value, Math.Max(value, _end)); }
		}

		public int End
		{
			get { return _end; }
			set { SetRange(Math.Min(_start, value), value); }
		}

		public void SetRange(int Start, int End)
		{
			_start = Math.Max(0, Math.Min(Start, Document.Length));
			_end = Math.Max(_start, Math.Min(End, Document.Length));
		}

		/// <summary>The text (without control boundaries); writing replaces the range, which then spans the new text.</summary>
		public string Text
		{
			get { return Document.GetText(_start, _end); }
			set
			{
				ContentControl parent = ParentContentControl;
				if (parent != null && parent.LockContents)
				{
					throw new System.Runtime.InteropServices.COMException("The content control's contents are locked.");
				}
				string text = value ?? string.Empty;
				Document.Replace(_start, _end, text);
				_end = _start + text.Replace("\r\n", "\r").Length;
				for (ContentControl control = parent; control != null; control = control.ParentContentControl)
				{
					control.XMLMapping.Push();
				}
			}
		}

		/// <summary>The innermost content control whose contents hold the range.</summary>
		public ContentControl ParentContentControl
		{
			get
			{
				Stack<ContentControl> open = new Stack<ContentControl>();
				for (int i = 0; i < _start; i++)
				{
					ContentControl control = Document.ControlAt(Document.CharAt(i));
					if (control != null) open.Push(control);
					else if (open.Count > 0 && Document.CharAt(i) == open.Peek().Marker + 1) open.Pop();
				}
				foreach (ContentControl control in open)
				{
					if (Document.IndexOf((char)(control.Marker + 1)) >= _end)
					{
						return control;
					}
				}
				return null;
			}
		}

		public ContentControls ContentControls
		{
			get { return new ContentControls(this); }
		}

		public InlineShapes InlineShapes
		{
			get { return new InlineShapes(this); }
		}

		public Paragraphs Paragraphs
		{
			get { return new Paragraphs(this); }
		}

		/// <summary>Tables: the stand-in's documents hold none.</summary>
		public Tables Tables
		{
			get { return new Tables(); }
		}

		/// <summary>The font of the range's characters (its first one's when they differ).</summary>
		public Font Font
		{
			get { return Document.FontAt(_start).Copy(this); }
		}

		public ParagraphFormat ParagraphFormat
		{
			get { return Document.ParagraphFormat; }
		}

		public PageSetup PageSetup
		{
			get { return Document.PageSetup; }
		}

		public string WordOpenXML
		{
			get { return WordML.ToPackage(Document, _start, _end); }
		}

		/// <summary>Replaces the range by WordprocessingML; the range then spans what was inserted.</summary>
		public void InsertXML(string XML, ref object Transform)
		{
			Document.Edit(() =>
			{
				Document.Replace(_start, _end, string.Empty);
				_end = WordML.Insert(Document, _start, XML);
			});
		}

		public void InsertParagraphAfter()
		{
			Document.Replace(_end, _end, "\r");
			_end++;
		}

		public bool InRange(Range Range)
		{
			return Range.Document == Document && Range.Start <= _start && _end <= Range.End;
		}

		/// <summary>Selects the range in the document's window.</summary>
		public void Select()
		{
			Document.ActiveWindow.Selection.Set(_start, _end);
		}
	}
}
