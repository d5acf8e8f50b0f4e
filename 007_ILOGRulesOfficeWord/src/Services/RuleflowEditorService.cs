using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Forms.Ruleflow;
using ILOG.Rules.Office.Word.Properties;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary.Forms;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;
using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;
using ILOG.Views.Windows.Forms;

using Microsoft.Office.Interop.Word;

using Application = Microsoft.Office.Interop.Word.Application;
using Msg = ILOG.Rules.Windows.Msg;
using Win32 = ILOG.Rules.Windows.Win32;
using WordProp = ILOG.Rules.Office.Word.Properties.Resources;
using Microsoft.Office.Core;

namespace ILOG.Rules.Office.Word.Services
{
	#region class RuleflowEditorService

	// Enables a user to edit a ruleflow.
	internal class RuleflowEditorService : RuleDocumentServiceBase, IRsoRuleflowEditorService
	{
		public RuleflowEditorService(RuleDocumentManager documentManager)
			: base(documentManager)
		{
			_ribbonHandler = new RuleflowRibbonHandler(this);
		}

		public override void Register()
		{
			DocumentManager.TextAreaHookInvoked += OnTextAreaWndProcMessage;
			DocumentManager.AddIn.DocumentChanged += OnDocumentChanged;
			DocumentManager.DocumentSelectionChanged += OnDocumentSelectionChanged;
			DocumentManager.AddIn.DocumentClosing += OnDocumentClosing;

			DocumentManager.AddIn.CommandExecuted += OnMsoCommandExecuted;
		}

		void OnMsoCommandExecuted(object sender, RsoCommandExcecutedEventArgs e)
		{
			// If the editor is currently not opened, then watch the command that can open it:
			// - PictureEditWord: Opens the selected ruleflow for edit.
			if (!IsEditing && e.CommandId == "PictureEditWord" && DocumentManager.IsActiveDocument)
			{
				RuleDocumentArtifact ruleflow = DocumentManager.SelectedRuleArtifact;
				if (ruleflow != null && ruleflow.IsA(RuleArtifactType.Ruleflow))
					StartEdit(ruleflow);
			}

			// While the editor is opened, watch this command on the Office UI:
			// - FileSave: If the editor is modified, commit the change.
			if (IsEditing)
			{
				if (e.CommandId == "FileSave")
				{
					// An unmodified editor lets Word's normal save run.
					if (Editor.IsModified)
					{
						((IRsoRuleflowEditorService)this).Save();
						// Cancelling the default stops Word's own save from running after Save has
						// already committed the diagram and saved the document.
						e.CancelDefault = true;
					}
				}
			}

		}
	
		// Stops the editor when the document is closed.
		void OnDocumentClosing(object sender, RuleDocumentEventArgs e)
		{
			// Stops the editing (doesn't prompt, this must always succeed).
			if (e.DocumentManager == DocumentManager && IsEditing)
			{
				// promptSave is false so closing cannot be cancelled by the user choosing Cancel.
				StopEdit(false);
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DocumentManager.TextAreaHookInvoked -= OnTextAreaWndProcMessage;
				DocumentManager.AddIn.DocumentClosing -= OnDocumentClosing;
				DocumentManager.AddIn.DocumentChanged -= OnDocumentChanged;
				DocumentManager.DocumentSelectionChanged -= OnDocumentSelectionChanged;
				DocumentManager.AddIn.CommandExecuted -= OnMsoCommandExecuted;

				if (_textAreaWindowHook != null)
					_textAreaWindowHook.Dispose();
				if (_documentWindowHook != null)
					_documentWindowHook.Dispose();
				if (_mainWindowHook != null)
					_mainWindowHook.Dispose();
				if (_editorHost != null)
					_editorHost.Dispose();
			}
		}

		public RuleflowRibbonHandler RibbonHandler { get { return _ribbonHandler; } }
		readonly RuleflowRibbonHandler _ribbonHandler;


		// The control in which the diagram editor is embedded and shown (and hidden when not needed).
		// This is the parent of the diagram editor.
		RuleflowEditorHost EditorHost
		{
			get
			{
				if (_editorHost == null)
				{
					_editorHost = new RuleflowEditorHost(this);
				}
				return _editorHost;
			}
		}
		RuleflowEditorHost _editorHost;

		// The pane control.
		RuleflowPaneControl PaneControl
		{
			get
			{
				if (_paneControl == null)
				{
					_paneControl = new RuleflowPaneControl(DocumentManager);
					_paneControl.Dock = DockStyle.Fill;
					// Load behavior options.
					_paneControl.LoadSettings();
				}
				return _paneControl;
			}
		}
		RuleflowPaneControl _paneControl;

		// The editor in edit mode or null if it is currently not being edited.
		public RsoRuleflowEditor Editor { get { return IsEditing ? _editorHost.Editor : null; } }

		// The window handle of the document in which the diagram is shown.
		IntPtr DocumentWindowHandle { get; set; }

		// Returns true if the editor is showing the current diagram.
		public bool IsEditing { get { return _editorHost != null && _editedRuleflow != null; } }

		void IRsoRuleflowEditorService.NotifyEditorChanged()
		{
			InvalidateRibbon(null);
		}

		void IRsoRuleflowEditorService.TrackSelection()
		{
			OnEditorSelectionChanged(this, null);
		}

		// Saves the ruleflow being edited.
		void IRsoRuleflowEditorService.Save()
		{
			if (Editor == null)
				throw new NotSupportedException();

			Editor.Execute(RsoRuleflowEditorCommands.CommitChanges, false);
			DocumentManager.Document.Save();
		}

		// Exits edit mode.
		public bool StopEdit(bool promptSave)
		{
			if (!IsEditing)
				throw new InvalidOperationException();

			RsoRuleflowEditor editor = EditorHost.Editor;
			RuleDocumentManager documentManager = DocumentManager;
			bool save = true;
			DialogResult dialogResult;
			if (promptSave && editor.IsModified)
			{
				dialogResult = documentManager.AddIn.PromptSave(_editedRuleflow.Name, false);
				if (dialogResult == DialogResult.Cancel)
					return false;
				save = (dialogResult == DialogResult.Yes);
			}

			// Handlers are detached before committing so the commit's own validation and selection
			// changes do not update the problem list or the ribbon.
			editor.Selection.SelectionChanged -= OnEditorSelectionChanged;
			editor.ValidationEnded -= OnEditorValidationEnded;
			editor.DesignerView.InteractorChanged -= OnEditorInteractorChanged;
			// With promptSave false, save stays true, so unsaved changes are always committed.
			if (save && _editorHost.Editor.IsModified)
			{
				CommitChanges();
			}
			PaneControl.StopEdit();
			PaneControl.SaveSettings();
			documentManager.RuleDocPaneHost.Control = _previousPaneControl;
			documentManager.VocabularyBrowser.Vocabularies.Remove(documentManager.RuleflowSelectVocabulary);

			// The handle is read before Uninstall, which may clear it, so focus can be returned to
			// the text area at the end.
			IntPtr currentTargetHwnd = _textAreaWindowHook.Handle;

			_mainWindowHook.Uninstall();
			_documentWindowHook.Uninstall();
			_textAreaWindowHook.Uninstall();

			InlineShape diagramShape = _editedRuleflow.DiagramShape;
			if (diagramShape != null)
				diagramShape.Select();
			// Clearing this field ends IsEditing; Editor returns null from here on.
			_editedRuleflow = null;
			EditorHost.Visible = false;
			// Detaching the host from the document window keeps it from being destroyed or shown
			// with that window.
			Win32.SetParent(EditorHost.Handle, IntPtr.Zero);

			_ruleflowUIAddIn = null;
			
			COMAddIn editUiAddIn = GetUIAddIn();
			if (editUiAddIn != null)
			{
				// If the Office toolbar to edit ruleflow exists and is connected, disconnect it
				// after a short delay.
				if (editUiAddIn.Connect)
				{
					// The 100 ms delay lets the current command and message finish before the
					// toolbar add-in is disconnected.
					_disconnectUIAction = new DelayedAction(100, OnDisconnectRuleflowUI, editUiAddIn);
					_disconnectUIAction.Execute();
				}
			}
			else
				InvalidateRibbon(null);

			// The text area window may already be gone when editing stops because its window is
			// closing, so failure is ignored.
			try
			{
				Win32.SetFocus(currentTargetHwnd);
			} catch {}

			return true;
		}

		public void InvalidateRibbon(String controlId)
		{
			IRibbonUI ribbonUI = null;
			// A missing UI add-in, a null Object or a COM failure all leave ribbonUI null, making
			// this a no-op.
			try
			{
				COMAddIn editUiAddIn = GetUIAddIn();
				IRsoAddInHandle rsoAddInHandleAddIn = editUiAddIn.Object as IRsoAddInHandle;
				if (rsoAddInHandleAddIn != null)
					ribbonUI = rsoAddInHandleAddIn.RibbonUI;
			}
			catch { }

			if (ribbonUI == null)
				return;

			if (controlId != null)
			{
				ribbonUI.InvalidateControl(controlId);
			}
			else
			{
				// If no control id is given, this invalidates these controls:
				ribbonUI.InvalidateControl("Rso.Ruleflow.Undo");
				ribbonUI.InvalidateControl("Rso.Ruleflow.Redo");
				ribbonUI.Invalidate();
			}
		}

		// Starts editing the first ruleflow in the specified control.
		void StartEditCore(RuleDocumentArtifact ruleflow)
		{
			// Without a text area window there is nothing to hook or overlay, so edit mode is
			// never entered and IsEditing stays false.
			IntPtr textAreaHwnd = DocumentManager.FirstTextAreaHwnd;
			if (textAreaHwnd == IntPtr.Zero)
			{
				return;
			}
			// Two levels up from the text area is the window the editor host is parented to and
			// sized from.
			DocumentWindowHandle = Win32.GetParent(Win32.GetParent(textAreaHwnd));
			_editedRuleflow = ruleflow;
			if (ruleflow.DiagramControl != null)
			{
				Range r = ruleflow.DiagramControl.Range;
				// The caret goes just before the diagram content control so Word's own selection
				// is not left inside the picture while the editor covers it.
				r.Start -= 1;
				r.End = r.Start;
				r.Select();
			}
			RuleDocumentManager documentManager = ruleflow.DocumentManager;

			// Loading must happen after _editedRuleflow is set, because Editor returns null until
			// IsEditing is true.
			LoadRuleflow(ruleflow);

			RsoRuleflowEditor editor = Editor;
			editor.Selection.SelectionChanged += OnEditorSelectionChanged;
			editor.ValidationEnded += OnEditorValidationEnded;
			editor.DesignerView.InteractorChanged += OnEditorInteractorChanged;
			editor.Validate();

			// Hook Word's main window.
			IntPtr hwndMain = WordUtilities.GetHwnd(documentManager.Application);
			_mainWindowHook = new WndProcHook();
			_mainWindowHook.HookInvoked += OnMainWndHookInvoked;
			_mainWindowHook.Install(hwndMain);

			// Hook the text area window.
			_textAreaWindowHook = new WndProcHook();
			_textAreaWindowHook.HookInvoked += OnTextAreaWndHookInvoked;
			_textAreaWindowHook.Install(textAreaHwnd);

			// Hook the parent window of the text area.
			IntPtr hwndRibbonPortal = Win32.GetParent(textAreaHwnd);
			_documentWindowHook = new WndProcHook();
			_documentWindowHook.HookInvoked += OnDocWndHookInvoked;
			_documentWindowHook.Install(hwndRibbonPortal);

			// Bounds are set before reparenting so the host appears at the document window's size
			// rather than its previous one.
			UpdateEditorBounds();
			Win32.SetParent(EditorHost.Handle, DocumentWindowHandle);
			editor.ResetZoom();
			EditorHost.Visible = true;

			// Perform additional initialization.
			_previousPaneControl = documentManager.RuleDocPaneHost.Control;
			documentManager.RuleDocPaneHost.Control = PaneControl;
			PaneControl.StartEdit(ruleflow);

			IlrVocabulary ruleSetVocabulary = documentManager.Vocabulary;
			IlrVocabulary rsVocabulary = documentManager.RuleflowSelectVocabulary;
			// The filter and display settings are applied only once per vocabulary; later edit
			// sessions reuse them. The filter hides concepts already present in the rule set
			// vocabulary.
			if (VocabularyTreeBuilder.GetConceptFilter(rsVocabulary) == null)
			{
				VocabularyTreeBuilder.SetConceptFilter(rsVocabulary,
					concept => ruleSetVocabulary.GetConcept(concept.GetIdentifier()) == null);
				VocabularyTreeBuilder.SetDisplayName(rsVocabulary, VocabularyTreeBuilder.RuleSelectionVocabularyNodeText);
				VocabularyTreeBuilder.SetVariableProvider(rsVocabulary, documentManager.Parser.RuleflowSelectParser.VariableProvider);
			}

			documentManager.VocabularyBrowser.Vocabularies.Add(rsVocabulary);

			COMAddIn ruleflowUiAddIn = GetUIAddIn();
			if (ruleflowUiAddIn != null)
			{
				// There is no separate setting for showing the toolbar.
				// The only way to show it is to disconnect and then connect again.
				if (ruleflowUiAddIn.Connect)
					ruleflowUiAddIn.Connect = false;
				ruleflowUiAddIn.Connect = true;
				_ruleflowUIAddIn = ruleflowUiAddIn.Object as IRsoAddInHandle;
			}
			else
				_ruleflowUIAddIn = null;

			EditorHost.Editor.DesignerView.Select();
			EditorHost.Editor.DesignerView.Focus();
		}

		void LoadRuleflow(RuleDocumentArtifact ruleflow)
		{
			if (!ruleflow.IsA(RuleArtifactType.Ruleflow))
				throw new ArgumentException();

			RuleDocumentManager documentManager = ruleflow.DocumentManager;
			RsoRuleflowEditor editor = EditorHost.Editor;
			editor.RuleModel = (RuleModel) documentManager.DocumentModel;
			editor.Parser = documentManager.Parser.GetRuleParser(RuleArtifactType.BalRule);
			editor.SelectParser = documentManager.Parser.RuleflowSelectParser;

			// The locale read here is unused, but the call runs before Load.
			XmlDocument xmlDoc = RuleDocumentStore.GetRuleflowDefinition(ruleflow);
			XmlRuleUtilities.GetRuleArtifactLocale(xmlDoc.DocumentElement);
			try
			{
				editor.Load(xmlDoc);
			}
			catch (Exception exception)
			{
				documentManager.AddIn.ReportException(exception);
			}
		}

		void OnEditorInteractorChanged(object sender, EventArgs e)
		{
			InvalidateRibbon("Rso.Ruleflow.CreateGraphic.CreateTransition");
			InvalidateRibbon("Rso.Ruleflow.View.Pan");
		}

		COMAddIn GetUIAddIn()
		{
			return DocumentManager.Application.COMAddIns.Cast<COMAddIn>().FirstOrDefault(addIn => addIn.ProgId == UIAddInProgId);
		}

		void OnDisconnectRuleflowUI(Object sender, EventArgs e)
		{
			// The sender is the timer created by DelayedAction; its Tag holds the add-in passed at
			// construction.
			System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
			((COMAddIn)timer.Tag).Connect = false;
			_disconnectUIAction = null;

			// The call forces Word to re-query the Undo control's state once the toolbar is gone.
			DocumentManager.Application.CommandBars.GetVisibleMso("Undo");
		}

		void OnTextAreaWndProcMessage(object sender, WndProcHookEventArgs e)
		{
			Message message = e.Message;
			switch (message.Msg)
			{
				case Msg.WM_LBUTTONDBLCLK:
					DocumentManager.SelectionService.TrackSelection();
					// A double-click on a diagram opens the editor and is cancelled so Word does
					// not open its own picture editing.
					if (DocumentManager.SelectionService.SelectedPart == RuleSelectionPart.RuleflowDiagram)
					{
						StartEdit(DocumentManager.SelectedRuleArtifact);
						e.Cancel = true;
					}
					break;
			}
		}

		public void StartEdit(RuleDocumentArtifact ruleflow)
		{
			// Without a stored definition the editor would show an empty default flow, so an error
			// is reported instead.
			if (!DocumentManager.DocumentStore.ContainsRuleflowDefinition(ruleflow))
			{
				string message = WordAddInMessages.GetString("RF.MissingRuleflowDefinition");
				DocumentManager.AddIn.ReportError(null, message, null);
				return;
			}

			try
			{
				// The finally block restores the cursor even when StartEditCore throws.
				DocumentManager.Application.System.Cursor = WdCursorType.wdCursorWait;
				StartEditCore(ruleflow);
			}
			finally
			{
				DocumentManager.Application.System.Cursor = WdCursorType.wdCursorNormal; // restore cursor
			}
		}

		// Hook to neutralize the edit control.
		void OnTextAreaWndHookInvoked(object sender, WndProcHookEventArgs e)
		{
			if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_SETFOCUS)
			{
				Editor.DesignerView.Focus();
				// Focus is sent to the diagram and the text area never gets it, so typing cannot
				// reach the hidden document text.
				e.Cancel = true;
			}
		}

		// Hook used to respond to messages of the document window.
		void OnDocWndHookInvoked(object sender, WndProcHookEventArgs e)
		{
			if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_WINDOWPOSCHANGED)
			{
				// Update the editor size when the document window is resized.
				UpdateEditorBounds();
			}
			else if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_CLOSE)
			{
				// The hook is removed first so the window can close while StopEdit tears down the
				// other hooks.
				_documentWindowHook.Uninstall();
				// Stop the edit when the document window is closed.
				StopEdit(false);
				// The close message is always passed on to Word.
				e.Cancel = false;
			}

			// When the document window is activated, keep the editor in front.
			else if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_NCACTIVATE && IsEditing)
			{
				// Only a full activation brings the editor forward; deactivation and click
				// activation are left to Word.
				if (e.Message.WParam.ToInt32() == Win32.WA_ACTIVE)
				{
					BringEditorHostToFront();
					Editor.DesignerView.Focus();
					e.Cancel = true;
				}
			}
		}

		// Hook on the Word main window.
		void OnMainWndHookInvoked(object sender, WndProcHookEventArgs e)
		{
			if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_CLOSE)
			{
				_mainWindowHook.Uninstall();
			}

			// When the main window is activated, this prevents the editor from being hidden.
			else if (e.Message.Msg == ILOG.Rules.Windows.Msg.WM_ACTIVATE && IsEditing)
			{
				if (e.Message.WParam.ToInt32() == Win32.WA_ACTIVE)
				{
					BringEditorHostToFront();
					// Give focus to the root.
					Win32.SetFocus(IntPtr.Zero);
					EditorHost.Editor.DesignerView.Focus();
				}
			}
		}

		public const string UIAddInProgId = "ILOG.Rules.Office.Word.RuleflowUI.AddIn";

		// Force the editor to be on top.
		private static readonly IntPtr HWND_TOP = new IntPtr(0);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
			int x, int y, int width, int height, uint uFlags);
		void BringEditorHostToFront()
		{
			IntPtr hWnd = DocumentWindowHandle;
			if (hWnd == IntPtr.Zero)
				return;

			Rectangle rect = Win32.GetWindowRect(hWnd);
			SetWindowPos(EditorHost.Handle, HWND_TOP, 0, 0, rect.Width, rect.Height, 0);
		}

		void OnDocumentChanged(object sender, RuleDocumentEventArgs e)
		{
			COMAddIn editUiAddIn = GetUIAddIn();
			_ruleflowUIAddIn = editUiAddIn != null ? editUiAddIn.Object as IRsoAddInHandle : null;

			if (e.DocumentManager == DocumentManager && IsEditing)
			{
				BringEditorHostToFront();
				// Give focus to the root.
				Win32.SetFocus(IntPtr.Zero);
				Editor.DesignerView.Focus();
			}
		}

		void UpdateEditorBounds()
		{
			IntPtr hWnd = DocumentWindowHandle;
			if (hWnd == IntPtr.Zero)
				return;

			Rectangle rect = Win32.GetWindowRect(hWnd);
			EditorHost.SetBounds(0, 0, rect.Width, rect.Height);
		}

		void OnDocumentSelectionChanged(object sender, DocumentSelectionEventArgs e)
		{
			// This displays a message on the status bar to tell the user to double-click.
			// The "double-click" sentence is displayed only if the current selection is a ruleflow diagram.
			bool displayStatusMessage = false;
			if(DocumentManager.SelectionService.SelectedPart == RuleSelectionPart.RuleflowDiagram)
			{
				Selection selection = DocumentManager.Application.Selection;
				InlineShape inlineShape = null;
				try
				{
					inlineShape = selection.InlineShapes.Cast<InlineShape>().FirstOrDefault();
				}
				catch (COMException)
				{
				}
				displayStatusMessage = inlineShape != null;
			}
			DocumentManager.Application.StatusBar = displayStatusMessage ? WordAddInMessages.GetString("RF.DoubleClickToEdit.StatusText") : null;
		}

		public event EventHandler<SelectionChangedEventArgs> EditorSelectionChanged;

		void OnEditorSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			InvalidateRibbon(null);
			if (EditorSelectionChanged != null)
				EditorSelectionChanged(Editor, e);
		}

		// Updates the diagram of the ruleflow being edited then saves it in the document store.
		public void CommitChanges()
		{
			if (!IsEditing)
				throw new InvalidOperationException();

			UpdateRuleflowDiagramCore(_editedRuleflow);

			XmlDocument document = Editor.CreateDocument(false);
			RuleDocumentStore.SetRuleflowDefinition(_editedRuleflow, document, true);
		}

		// Updates the diagram of every ruleflow in this rule set.
		public void UpdateRuleflowDiagrams()
		{
			foreach (RuleDocumentArtifact ruleflow in DocumentManager.DocumentModel.SelectRuleflows())
			{
				// If the rule has never been edited, don't show a default ruleflow!
				if (DocumentManager.DocumentStore.ContainsRuleflowDefinition(ruleflow))
					UpdateRuleflowDiagram(ruleflow);
			}
		}

		// Updates the specified ruleflow diagram in the current document.
		public void UpdateRuleflowDiagram(RuleDocumentArtifact ruleflow)
		{
			if (!ruleflow.IsA(RuleArtifactType.Ruleflow))
				throw new ArgumentException("ruleflow");

			LoadRuleflow(ruleflow);
			UpdateRuleflowDiagramCore(ruleflow);
		}

		void UpdateRuleflowDiagramCore(RuleDocumentArtifact ruleflow)
		{
			RsoRuleflowEditor editor = EditorHost.Editor;
			editor.Validate(false);
			// Margins are zero here; an empty diagram still gets 400 x 400 from GetDiagramSize.
			Size size = GetDiagramSize(editor, 0, 0);
			// size is replaced with the metafile's own dimensions, which drive the scaling below.
			byte[] metafileBits = GenerateDiagramMetafile(editor, ref size);

			Size maxPixelSize = GetDiagramPreferredSize(ruleflow);

			// Compute the preferred ratio to scale the diagram (1.0 to maintain size).			
			float ratioX = (maxPixelSize.Width < size.Width) ? ((float)maxPixelSize.Width / size.Width) : 1.0f;
			float ratioY = (maxPixelSize.Height < size.Height) ? ((float)maxPixelSize.Height / size.Height) : 1.0f;
			
			// Maintain the aspect ratio.
			if (ratioX > ratioY)
			{
				ratioX = ratioY;
			}
			else
			{
				if (ratioY > ratioX)
					ratioY = ratioX;
			}

			// 9525 EMU per pixel at 96 DPI (914400 EMU per inch / 96). A 640 px wide diagram
			// scaled by 0.5 gives 320 * 9525 = 3048000 EMU.
			int widthEMU = (int)((size.Width * ratioX) * 9525); // Word measures width and height in emu.
			int heightEMU = (int)((size.Height * ratioY) * 9525);

			String base64 = ToBase64WrappedString(metafileBits);
			String guidS;
			Guid guid = Guid.NewGuid();
			guidS = guid.ToString();
			String content = WordProp.RuleflowDiagramFragment.FormatString(base64,
				widthEMU.ToString(CultureInfo.InvariantCulture),
				heightEMU.ToString(CultureInfo.InvariantCulture), guidS,
				XmlUtilities.XmlEncode(ruleflow.FullName),
				XmlUtilities.XmlEncode(WordDocumentUtilities.GetRuleflowDiagramTitle(
					ruleflow.DocumentManager.DocumentStore.RuleCulture)));

			Range range;
			// If there exists already a diagram, replace it. Otherwise, just insert a new one.
			if (ruleflow.DiagramControl != null)
			{
				range = ruleflow.DiagramControl.Range;
				// Widening by one character on each side takes in the content control's own
				// boundaries, so InsertXML replaces the whole control rather than nesting a new
				// one inside the old.
				range.Start -= 1;
				range.End += 1; // Select the whole content control range.
			}
			else
			{
				// Without an existing diagram, the range collapses to the end of the ruleflow so
				// the new diagram follows its text.
				range = ruleflow.Range;
				range.Start = range.End;
			}
			try
			{
				range.InsertXML(content, ref missing);
			
			}
			catch (COMException e)
			{
				DocumentManager.AddIn.ReportException(e);
			}
		}

		static Size GetDiagramPreferredSize(RuleDocumentArtifact ruleflow)
		{
			Size size = new Size();
			Range range = ruleflow.DiagramControl != null ? ruleflow.DiagramControl.Range : ruleflow.Range;
			ParagraphFormat paraFormat = range.ParagraphFormat;
			PageSetup pageSetup = range.PageSetup;
			object missing = false;
			// First compute the width available in points on the page and then convert to pixels.
			float availableWidthPts = pageSetup.PageWidth - pageSetup.LeftMargin -
				pageSetup.RightMargin - 6 - paraFormat.LeftIndent - paraFormat.RightIndent;
			size.Width = (int) range.Application.PointsToPixels(availableWidthPts, ref missing);

			// Compute the usable height of the page and convert to pixels.
			missing = true;
			float availableHeightPts = pageSetup.PageHeight - pageSetup.TopMargin -
				pageSetup.BottomMargin - 36;
			size.Height = (int) range.Application.PointsToPixels(availableHeightPts, ref missing);
			return size;
		}

		static byte[] GenerateDiagramMetafile(DiagramDesignSurface editor, ref Size size)
		{
			MemoryStream stream = new MemoryStream();
			using (Graphics g = editor.CreateGraphics())
			{
				// The metafile takes its reference resolution from the editor's device context,
				// which is released only after drawing ends.
				IntPtr hdc = g.GetHdc();
				Metafile metafile = new Metafile(stream, hdc);
				using (Graphics graphics = Graphics.FromImage(metafile))
				{
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					GraphicContainer diagram = editor.DesignerView.Content;
					using (DrawingContext context = new DrawingContext(graphics, diagram))
					{
						diagram.PaintContent(context);
					}
				}
				g.ReleaseHdc(hdc);
				size = new Size(metafile.Width, metafile.Height);
				return stream.ToArray();
			}
		}

		static Size GetDiagramSize(DiagramDesignSurface editor, int marginX, int marginY)
		{
			Rectangle2D bounds = editor.DesignerView.ContentBounds;
			int width = Convert.ToInt32(bounds.Width);
			int height = Convert.ToInt32(bounds.Height);
			if (width == 0)
				width = 400;
			if (height == 0)
				height = 400;
			// The margin is added on both sides: a 300 x 200 diagram with margins 10 and 5 gives
			// 320 x 210.
			return new Size(marginX + marginX + width, marginY + marginY + height);
		}

		static String ToBase64WrappedString(byte[] data)
		{
			String base64 = Convert.ToBase64String(data);
			// Strings of 80 characters or fewer are returned without line breaks or indentation.
			if (base64.Length <= 80)
			{
				return base64;
			}

			StringBuilder content = new StringBuilder(2 * base64.Length);
			int index = 0;
			// Each loop writes a full 80-character line. The last 1 to 80 characters are written
			// after the loop, so no empty final line appears; 200 characters give 80, 80 and 40.
			for (; index < base64.Length - 80; index += 80)
			{
				content.Append("\r\n");
				content.Append("        "); // Indentation is needed else word does not interpret the inserted Xml Fragment properly.
				content.Append(base64, index, 80);
			}
			content.Append("\r\n");
			content.Append("        "); // Indentation needed.
			content.Append(base64, index, base64.Length - index);
			content.Append("\r\n");
			return content.ToString();
		}

		public ITreeModel Errors { get { return _errors; } }

		public void StartCheck(IEnumerable<IRuleflowElement> elements)
		{
			if (!IsEditing)
				return;

			List<IRuleflowElement> list = new List<IRuleflowElement>();
			if (elements == null)
			{
				// With no elements given, the check covers the graph reached from the selected
				// element, or from the first start task when nothing is selected, plus the root
				// element.
				IRuleflowElement target =
					(Editor.Selection.PrimarySelection as IRuleflowElement) ??
					Editor.FirstStartTask;
				IRuleflowElement root = target;
				list.AddRange(RFGraphModelHelper.SelectGraph(Editor.GraphModel, root, false).OfType<IRuleflowElement>());
				list.Add(Editor.RootElement);
			}
			else
			{
				list.AddRange(elements);
			}
			CheckerDialog.StartCheck(list);
		}

		public void CheckError(IRuleflowElement element, ErrorMessage error)
		{
			if (!IsEditing)
				return;

			CheckerDialog.CheckError(element, error);
		}

		// Gets the checker dialog, create it if it doesn't exist.
		RuleflowCheckerDialog CheckerDialog
		{
			get
			{
				if (_checkerDialog == null)
				{
					_checkerDialog = new RuleflowCheckerDialog(DocumentManager);
					_checkerDialog.StartPosition = FormStartPosition.Manual;
					_checkerDialog.Closing += OnCheckerDialogClosing;

					// Empty bounds mean the dialog has never been shown, so it is centered on the
					// editor host; later it reopens where it was last closed.
					if (_checkerDialogBounds == Rectangle.Empty)
					{
						// Compute checker dialog location.
						Rectangle bounds = EditorHost.RectangleToScreen(EditorHost.Bounds);
						_checkerDialogBounds = new Rectangle(
							(bounds.Left + bounds.Right - _checkerDialog.Width) / 2,
							(bounds.Top + bounds.Bottom - _checkerDialog.Height) / 2,
							_checkerDialog.Width, _checkerDialog.Height);
					}
					_checkerDialog.SetDesktopBounds(_checkerDialogBounds.X, _checkerDialogBounds.Y,
						_checkerDialogBounds.Width, _checkerDialogBounds.Height);
				}
				return _checkerDialog;
			}
		}

		// Called when the checker dialog is closed, clear it.
		void OnCheckerDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save checker dialog location.
			_checkerDialogBounds = _checkerDialog.DesktopBounds;
			// Clearing the field makes the next access create a new dialog.
			_checkerDialog = null;
		}

		RuleDocumentError CreateDocumentError(ErrorMessage error)
		{
			RuleDocumentErrorCode code = RuleDocumentErrorCode.Unknown;
			// Any other severity keeps the Unknown code.
			switch (error.Severity)
			{
				case ErrorMessageSeverity.Warning:
				case ErrorMessageSeverity.Info:
					code = RuleDocumentErrorCode.RuleflowWarning;
					break;
				case ErrorMessageSeverity.Error:
				case ErrorMessageSeverity.Fatal:
					code = RuleDocumentErrorCode.RuleflowError;
					break;
			}
			return new RuleDocumentError(_editedRuleflow, error.MessageText, code, error,
				new EventHandler(OnNavigateToError));
		}

		void OnNavigateToError(object sender, EventArgs e)
		{
			RuleDocumentError documentError = (RuleDocumentError)sender;
			string origin = ((ErrorMessage)documentError.Cause).Origin;
			if (!string.IsNullOrEmpty(origin))
			{
				// The origin is looked up first as a designer component name and then as a task
				// identifier.
				GraphicObject graphic = 
					(GraphicObject) Editor.DesignerHost.Container.Components[origin] ??
					(GraphicObject) Editor.Tasks.FirstOrDefault(p => p.Identifier == origin);
				 if (graphic != null)
				 {
					 Editor.Selection.ClearSelection();
					 Editor.Selection.AddSelectedObject(graphic);
					 Editor.DesignerView.EnsureVisible(graphic);
				 }
			}
		}

		void OnEditorValidationEnded(object sender, EventArgs e)
		{
			_errors.SetErrors(Editor.ValidationErrors.Select(error => CreateDocumentError(error)));
			InvalidateRibbon(null);
		}

		public void FillFixProposalDropDown(ToolStripDropDown dropDown, RuleDocumentError error)
		{
			ErrorMessage cause = (ErrorMessage)error.Cause;
			IRuleflowElement element = Editor.GetElementFromOrigin(cause.Origin);
			if (element == null)
				return;

			RuleflowErrorInfo info = RuleflowErrorInfo.GetErrorInfo(Editor, element, cause);

			IList<RuleflowErrorFixProposal> proposals = info.ComputeFixProposals(Editor);
			// With no proposal, a single entry is still shown so the drop-down is never left
			// empty.
			if (!proposals.Any())
				proposals = new[] { RuleflowErrorFixProposal.NoSuggestion };

			Image image = RsoUtil.GetMsoBitmap(DocumentManager.Application.CommandBars, "AcceptInvitation", 16, 16);
			foreach (RuleflowErrorFixProposal proposal in proposals)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem(proposal.ToString()) { Tag = proposal };
				if (proposal.CanFix)
				{
					menuItem.Image = image;
					menuItem.Click += OnFixRuleflowError;
				}
				else
					menuItem.Enabled = false;
				dropDown.Items.Add(menuItem);
			}
			dropDown.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem explainMenuItem = new ToolStripMenuItem(WordAddInMessages.GetString("RF.ProblemList.Explain")) { Tag = info };
			explainMenuItem.Image = RsoUtil.GetMsoBitmap(DocumentManager.Application.CommandBars, "Info", 16, 16);
			explainMenuItem.Click += (sender, args) => CheckError(element, cause);
			dropDown.Items.Add(explainMenuItem);
		}

		void OnFixRuleflowError(object sender, EventArgs e)
		{
			ToolStripItem item = (ToolStripItem)sender;
			RuleflowErrorFixProposal proposal = item.Tag as RuleflowErrorFixProposal;
			if (proposal != null && proposal.CanFix)
			{
				proposal.ApplyFix();
				Editor.Validate();
			}
		}

		public void ShowRuleflowThemeDialog()
		{
			RuleDocumentManager documentManager = DocumentManager;
			using (RuleflowThemeDialog dialog = new RuleflowThemeDialog(documentManager))
			{
				Win32Window owner = new Win32Window(WordUtilities.GetHwnd(documentManager.Application));
				DialogResult result = dialog.ShowDialog(owner);
				if (result == DialogResult.OK)
				{
					bool updateExistingDiagrams = dialog.UpdateExistingDiagrams;
					// The command wraps the theme change and diagram updates so they form a single
					// command; EndCommand runs even if an update throws.
					if (updateExistingDiagrams)
						DocumentManager.Commands.StartCommand();
					try
					{
						documentManager.DocumentStore.RuleflowTheme.UpdateTheme(dialog.ModifiedTheme);
						if (updateExistingDiagrams)
							UpdateRuleflowDiagrams();
					}
					finally
					{
						if (updateExistingDiagrams)
							DocumentManager.Commands.EndCommand();
					}
				}
			}
		}

		// Computed in StartEditCore() and cleared in StopEdit().
		RuleDocumentArtifact _editedRuleflow;
		// The window that was in the edit pane before edit started.
		Control _previousPaneControl;
		// Hook on Word's main window.
		WndProcHook _mainWindowHook;
		// Hook used to respond to WM_SETFOCUS.
		WndProcHook _textAreaWindowHook;
		// Hook used to keep the editor sized and in front of the document window.
		WndProcHook _documentWindowHook;
		// The ruleflow UI Office add-in.
		IRsoAddInHandle _ruleflowUIAddIn;
		// Used to delay deconnection of the Ruleflow UI add-in
		DelayedAction _disconnectUIAction;
		// Created on demand, cleared in the dialog closing handler.
		RuleflowCheckerDialog _checkerDialog;
		// Keeps track of the last location of the checker dialog.
		Rectangle _checkerDialogBounds = Rectangle.Empty;
		// The list of problems.
		readonly RuleDocumentErrorCollection _errors = new RuleDocumentErrorCollection();

	}

	#endregion
}
