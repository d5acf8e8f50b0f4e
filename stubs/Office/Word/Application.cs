// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// The Word application, in memory. The host example creates it; its events are raised by the
	/// stand-in's own methods (Documents.Open raises DocumentOpen, Range.Select raises WindowSelectionChange...).
	/// </summary>
	public class Application : _Application
	{
		private Document _activeDocument;

		public Application()
		{
			Documents = new Documents(this);
			CommandBars = new CommandBars();
			COMAddIns = new COMAddIns();
			Dialogs = new Dialogs(this);
			Templates = new Templates();
			Options = new Options();
			AutoCorrect = new AutoCorrect();
			Assistance = new Assistance();
			System = new SystemInfo();
			XMLNamespaces = new global::System.Collections.Generic.List<XMLNamespace>();
			ScreenUpdating = true;
			UserName = global::System.Environment.UserName;
			Caption = "Microsoft Word";
		}

		public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
		public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
		public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
		public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
		public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
		public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
		public event ApplicationEvents4_WindowBeforeRightClickEventHandler WindowBeforeRightClick;

		public Documents Documents { get; private set; }

		public Document ActiveDocument
		{
			get
			{
				if (_activeDocument == null)
				{
					throw new global::System.Runtime.InteropServices.COMException("No document is open.");
				}
				return _activeDocument;
			}
		}

		public Window ActiveWindow
		{
			get { return ActiveDocument.ActiveWindow; }
		}

		public Selection Selection
		{
			get { return ActiveWindow.Selection; }
		}

		public CommandBars CommandBars { get; private set; }

		public COMAddIns COMAddIns { get; private set; }

		public Dialogs Dialogs { get; private set; }

		public Templates Templates { get; private set; }

		public Template NormalTemplate
		{
			get { return Templates.Normal; }
		}

		public Options Options { get; private set; }

		public global::System.Collections.Generic.List<XMLNamespace> XMLNamespaces { get; private set; }

		public AutoCorrect AutoCorrect { get; private set; }

		public IAssistance Assistance { get; private set; }

		public SystemInfo System { get; private set; }

		public string StatusBar { get; set; }

		/// <summary>WordprocessingML last copied or cut.</summary>
		internal string ClipboardXml { get; set; }

		public bool ScreenUpdating { get; set; }

		public string UserName { get; set; }

		public string Caption { get; set; }

		public string Version
		{
			get { return "14.0"; }
		}

		/// <summary>Redraws the screen: the stand-in has none, so there is nothing to redraw.</summary>
		public void ScreenRefresh()
		{
		}

		/// <summary>False once a document has been closed.</summary>
		public bool get_IsObjectValid(object Object)
		{
			Document document = Object as Document;
			return document == null || Documents.Contains(document);
		}

		/// <summary>Points to pixels at 96 dpi.</summary>
		public float PointsToPixels(float Points, ref object fVertical)
		{
			return Points * 96f / 72f;
		}

		/// <summary>A right click in the active window, as the user's: raises WindowBeforeRightClick; true when the add-in cancelled the host's menu.</summary>
		public bool RightClick()
		{
			bool cancel = false;
			if (WindowBeforeRightClick != null)
			{
				WindowBeforeRightClick(Selection, ref cancel);
			}
			return cancel;
		}

		internal void OnDocumentAdded(Document document, bool opened)
		{
			if (opened && DocumentOpen != null)
			{
				DocumentOpen(document);
			}
			if (!opened && NewDocument != null)
			{
				NewDocument(document);
			}
			Activate(document);
		}

		internal void Activate(Document document)
		{
			if (_activeDocument != document)
			{
				_activeDocument = document;
				if (DocumentChange != null)
				{
					DocumentChange();
				}
			}
		}

		internal bool BeforeSave(Document document, bool saveAsUI)
		{
			bool cancel = false;
			if (DocumentBeforeSave != null)
			{
				DocumentBeforeSave(document, ref saveAsUI, ref cancel);
			}
			return !cancel;
		}

		internal bool BeforeClose(Document document)
		{
			bool cancel = false;
			if (DocumentBeforeClose != null)
			{
				DocumentBeforeClose(document, ref cancel);
			}
			return !cancel;
		}

		internal void OnSelectionChanged(Selection selection)
		{
			if (WindowSelectionChange != null)
			{
				WindowSelectionChange(selection);
			}
		}
	}
}
