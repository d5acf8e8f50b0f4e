// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A document: its text and the font of each character, content controls, inline shapes and
	/// custom XML parts. Positions count characters, the two boundaries of each content control and
	/// each inline shape, as in the host.
	/// Saving writes the body (as WordprocessingML) and the custom XML parts to one XML file, which
	/// Documents.Open reads back.
	/// </summary>
	public class Document : _Document
	{
		private StringBuilder _text = new StringBuilder("\r");
		private List<Font> _fonts = new List<Font> { new Font() };
		private readonly Dictionary<char, ContentControl> _controls = new Dictionary<char, ContentControl>();
		private readonly Dictionary<char, InlineShape> _shapes = new Dictionary<char, InlineShape>();
		private readonly Stack<KeyValuePair<string, List<Font>>> _undo = new Stack<KeyValuePair<string, List<Font>>>();
		private readonly Stack<KeyValuePair<string, List<Font>>> _redo = new Stack<KeyValuePair<string, List<Font>>>();
		private char _nextMarker = '\uE000';
		private int _editDepth;

		internal Document(Application application, string fullName, string name, bool readOnly)
		{
			Application = application;
			FullName = fullName ?? name;
			Name = name;
			ReadOnly = readOnly;
			CustomXMLParts = new CustomXMLParts();
			XMLSchemaReferences = new List<XMLSchemaReference>();
			Variables = new Variables();
			DocumentTheme = new OfficeTheme();
			ActiveWindow = new Window(this);
			ParagraphFormat = new ParagraphFormat();
			PageSetup = new PageSetup();
			Saved = true;
		}

		public event DocumentEvents2_ContentControlOnEnterEventHandler ContentControlOnEnter;
		public event DocumentEvents2_ContentControlOnExitEventHandler ContentControlOnExit;
		public event DocumentEvents2_ContentControlAfterAddEventHandler ContentControlAfterAdd;
		public event DocumentEvents2_ContentControlBeforeDeleteEventHandler ContentControlBeforeDelete;
		public event DocumentEvents2_ContentControlBeforeStoreUpdateEventHandler ContentControlBeforeStoreUpdate;
		public event DocumentEvents2_ContentControlBeforeContentUpdateEventHandler ContentControlBeforeContentUpdate;

		public Application Application { get; private set; }

		public string Name { get; private set; }

		public string FullName { get; private set; }

		public bool Saved { get; set; }

		public bool ReadOnly { get; private set; }

		public CustomXMLParts CustomXMLParts { get; private set; }

		public List<XMLSchemaReference> XMLSchemaReferences { get; private set; }

		public Variables Variables { get; private set; }

		public OfficeTheme DocumentTheme { get; private set; }

		public Window ActiveWindow { get; private set; }

		/// <summary>The document's one paragraph format and page setup (the stand-in lays out all paragraphs alike).</summary>
		internal ParagraphFormat ParagraphFormat { get; private set; }

		internal PageSetup PageSetup { get; private set; }

		public IEnumerable<Window> Windows
		{
			get { yield return ActiveWindow; }
		}

		public Range Content
		{
			get { return new Range(this, 0, _text.Length); }
		}

		public ContentControls ContentControls
		{
			get { return new ContentControls(Content); }
		}

		public Paragraphs Paragraphs
		{
			get { return new Paragraphs(Content); }
		}

		public Range Range(ref object Start, ref object End)
		{
			int start = Start is int ? (int)Start : 0;
			return new Range(this, start, End is int ? (int)End : _text.Length);
		}

		public void Activate()
		{
			Application.Activate(this);
		}

		/// <summary>Saves to the document's file (into the current folder when never saved), after DocumentBeforeSave.</summary>
		public void Save()
		{
			if (Application.BeforeSave(this, FullName == Name))
			{
				Write(Path.GetFullPath(FullName));
			}
		}

		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword,
			ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter,
			ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
		{
			if (Application.BeforeSave(this, true))
			{
				Write(Path.GetFullPath((string)FileName));
			}
		}

		/// <summary>Closes the document after DocumentBeforeClose, saving it first when SaveChanges is true.</summary>
		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			if (!Application.BeforeClose(this))
			{
				return;
			}
			if (SaveChanges is bool && (bool)SaveChanges)
			{
				Save();
			}
			Application.Documents.Remove(this);
		}

		public bool Undo(ref object Times)
		{
			return Step(_undo, _redo, Times);
		}

		public bool Redo(ref object Times)
		{
			return Step(_redo, _undo, Times);
		}

		public void UndoClear()
		{
			_undo.Clear();
			_redo.Clear();
		}

		internal int Length
		{
			get { return _text.Length; }
		}

		/// <summary>The text between two positions, without the boundaries of controls and shapes.</summary>
		internal string GetText(int start, int end)
		{
			StringBuilder text = new StringBuilder();
			for (int i = start; i < end && i < _text.Length; i++)
			{
				if (!IsMarker(_text[i])) text.Append(_text[i]);
			}
			return text.ToString();
		}

		internal char CharAt(int position)
		{
			return _text[position];
		}

		internal int IndexOf(char marker)
		{
			for (int i = 0; i < _text.Length; i++)
			{
				if (_text[i] == marker) return i;
			}
			return -1;
		}

		internal bool IsMarker(char c)
		{
			return c >= '\uE000' && c < _nextMarker;
		}

		internal ContentControl ControlAt(char c)
		{
			ContentControl control;
			return _controls.TryGetValue(c, out control) ? control : null;
		}

		internal InlineShape ShapeAt(char c)
		{
			InlineShape shape;
			return _shapes.TryGetValue(c, out shape) ? shape : null;
		}

		/// <summary>
		/// Replaces the characters between two positions; controls and shapes whose boundaries go are
		/// deleted. The final paragraph mark stays, as in the host.
		/// </summary>
		internal void Replace(int start, int end, string text)
		{
			if (end == _text.Length && end > start)
			{
				end--;
			}
			if (ReadOnly)
			{
				throw new System.Runtime.InteropServices.COMException("The document is read-only.");
			}
			for (int i = start; i < end; i++)
			{
				ContentControl control = ControlAt(_text[i]);
				if (control != null && ContentControlBeforeDelete != null)
				{
					ContentControlBeforeDelete(control, false);
				}
			}
			if (_editDepth == 0)
			{
				_undo.Push(Snapshot());
				_redo.Clear();
			}
			// New text takes the font of the first character it replaces, else of the one before it.
			Font font = FontAt(end > start || start == 0 ? start : start - 1);
			text = text.Replace("\r\n", "\r").Replace('\n', '\r');
			_text.Remove(start, end - start);
			_text.Insert(start, text);
			_fonts.RemoveRange(start, end - start);
			_fonts.InsertRange(start, System.Linq.Enumerable.Repeat(font, text.Length));
			Saved = false;
		}

		/// <summary>The font of the character at a position (of the last one past the end).</summary>
		internal Font FontAt(int position)
		{
			return _fonts[System.Math.Min(position, _fonts.Count - 1)];
		}

		/// <summary>Gives each character between two positions the font made from its own.</summary>
		internal void Format(int start, int end, System.Func<Font, Font> format)
		{
			for (int i = start; i < end && i < _fonts.Count; i++)
			{
				_fonts[i] = format(_fonts[i]);
			}
			Saved = false;
		}

		/// <summary>Runs several changes as one step of the undo history.</summary>
		internal void Edit(System.Action action)
		{
			if (_editDepth == 0)
			{
				_undo.Push(Snapshot());
				_redo.Clear();
			}
			_editDepth++;
			try
			{
				action();
			}
			finally
			{
				_editDepth--;
			}
		}

		/// <summary>Puts a new content control around the text between two positions (empty when they are equal).</summary>
		internal ContentControl AddControl(int start, int end, WdContentControlType type)
		{
			ContentControl control = new ContentControl(this, _nextMarker, type);
			_controls.Add(_nextMarker, control);
			char open = _nextMarker;
			if (end > start && end == _text.Length)
			{
				end--;
			}
			Edit(delegate
			{
				Replace(end, end, ((char)(open + 1)).ToString());
				Replace(start, start, open.ToString());
			});
			_nextMarker += (char)2;
			return control;
		}

		internal void OnControlAdded(ContentControl control)
		{
			if (ContentControlAfterAdd != null)
			{
				ContentControlAfterAdd(control, false);
			}
		}

		/// <summary>Raises ContentControlBeforeStoreUpdate; returns the content to store, as the handlers left it.</summary>
		internal string OnBeforeStoreUpdate(ContentControl control, string content)
		{
			if (ContentControlBeforeStoreUpdate != null)
			{
				ContentControlBeforeStoreUpdate(control, ref content);
			}
			return content;
		}

		/// <summary>Raises ContentControlBeforeContentUpdate; returns the text to show, as the handlers left it.</summary>
		internal string OnBeforeContentUpdate(ContentControl control, string content)
		{
			if (ContentControlBeforeContentUpdate != null)
			{
				ContentControlBeforeContentUpdate(control, ref content);
			}
			return content;
		}

		internal InlineShape AddShape(int position, string xml)
		{
			InlineShape shape = new InlineShape(this, _nextMarker, xml);
			_shapes.Add(_nextMarker, shape);
			Replace(position, position, _nextMarker.ToString());
			_nextMarker++;
			return shape;
		}

		/// <summary>Raises ContentControlOnExit and ContentControlOnEnter when the selection moves between controls; false when the exit was cancelled.</summary>
		internal bool OnSelectionMoved(ContentControl left, ContentControl entered)
		{
			bool cancel = false;
			if (left != null && ContentControlOnExit != null)
			{
				ContentControlOnExit(left, ref cancel);
			}
			if (!cancel && entered != null && ContentControlOnEnter != null)
			{
				ContentControlOnEnter(entered);
			}
			return !cancel;
		}

		private KeyValuePair<string, List<Font>> Snapshot()
		{
			return new KeyValuePair<string, List<Font>>(_text.ToString(), new List<Font>(_fonts));
		}

		private bool Step(Stack<KeyValuePair<string, List<Font>>> from, Stack<KeyValuePair<string, List<Font>>> to, object times)
		{
			int count = times is int ? (int)times : 1;
			bool done = false;
			for (int i = 0; i < count && from.Count > 0; i++)
			{
				to.Push(Snapshot());
				KeyValuePair<string, List<Font>> state = from.Pop();
				_text = new StringBuilder(state.Key);
				_fonts = state.Value;
				done = true;
			}
			return done;
		}

		private void Write(string fullName)
		{
			XElement root = new XElement("Document", new XElement("Body", XElement.Parse(Content.WordOpenXML)));
			foreach (CustomXMLPart part in CustomXMLParts)
			{
				root.Add(new XElement("CustomXMLPart", new XAttribute("Id", part.Id), part.XML));
			}
			foreach (Variable variable in Variables)
			{
				root.Add(new XElement("Variable", new XAttribute("Name", variable.Name), variable.Value));
			}
			root.Save(fullName);
			FullName = fullName;
			Name = Path.GetFileName(fullName);
			Saved = true;
		}

		internal void Load(string fullName)
		{
			XElement root = XElement.Load(fullName);
			foreach (XElement part in root.Elements("CustomXMLPart"))
			{
				CustomXMLParts.Add(part.Value).Id = (string)part.Attribute("Id");
			}
			foreach (XElement variable in root.Elements("Variable"))
			{
				object value = variable.Value;
				Variables.Add((string)variable.Attribute("Name"), ref value);
			}
			bool readOnly = ReadOnly;
			ReadOnly = false;
			object missing = null;
			Content.InsertXML(root.Element("Body").FirstNode.ToString(), ref missing);
			ReadOnly = readOnly;
			UndoClear();
			Saved = true;
		}
	}
}
