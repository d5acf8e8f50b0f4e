/*
 * Drives a completion popup for rule text typed in a Word document. Populate records the target
 * rule, the region to replace and the typed prefix, fills the menu and computes the caret anchor,
 * and StartCompletion then places the menu and shows it without taking focus. Showing the menu
 * subscribes to rule selection changes and installs the message, keyboard and text-area hooks, and
 * hiding it removes them again and saves the menu size. While it is open, the GetMessage hook
 * tracks typed characters in _prefix and _completionOffset, and the keyboard hook sends navigation
 * keys to the predictions view, closes the menu, inserts the selected proposal, or refilters.
 * InsertCompletion writes the proposal into the Word range or opens a value editor, then selects a
 * placeholder or the prediction's own selection.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Parser;
using ILOG.Rules.Windows;

using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Services
{
	/// <summary>
    /// Class managing the completion window and its interaction with the associated text area.
    /// </summary>
	[RsoVersionInfo("$Id: RuleCompletionHandler.cs 47571 2012-09-12 11:39:58Z jdoe $")]
	internal class RuleCompletionHandler
	{
		/// <summary>
		/// Supplies the document manager, the value editor provider and the ShowCompletionMenu and
		/// UpdateCompletionMenu callbacks that this handler relies on.
		/// </summary>
		readonly RuleDocumentEditor _documentEditor;
        /// <summary>
        /// Region of the rule body text, with offsets relative to the body, that a chosen proposal
        /// replaces. It is cleared after an insertion, so a later InsertCompletion does nothing
        /// until Populate sets it again.
        /// </summary>
        ILOG.Rules.Parser.RuleTextRegion _replacementRegion;
        RuleDocumentArtifact _targetRule;
        RuleCompletionMenu _completionMenu;
        /// <summary>
        /// Absolute document position where completion started, and the number of characters typed
        /// since then, so anchor plus offset is the caret. With body start 100, region offset 5 and
        /// prefix "ag", the anchor is 105 and the offset 2, and typing 'e' moves the caret to 108.
        /// </summary>
        int _completionAnchor;
        int _completionOffset;
        /// <summary>
        /// Typed text used as the predictions filter. It is reset and appended to in place, never
        /// replaced.
        /// </summary>
        StringBuilder _prefix;

		/// <summary>
		/// Both hooks are created once but installed only while the menu is visible.
		/// </summary>
		readonly WindowsHook _globalWndProcHook;
		readonly WindowsHook _msgProcHook;

        /// <summary>
        /// Set when typing no longer extends the prefix (whitespace, or backspace past the anchor),
        /// so the next key-up asks the editor for new predictions instead of filtering.
        /// </summary>
        bool _updatePredictions = false;

        /// <summary>
        /// Creates a completion handler for the given document editor.
        /// </summary>
        /// <param name="documentEditor">The associated document editor.</param>
        public RuleCompletionHandler(RuleDocumentEditor documentEditor)
		{
			_documentEditor = documentEditor;
            this._prefix = new StringBuilder();

            InitializeCompletionWindow();

			// The hooks are not installed here; OnCompletionMenuVisibleChanged installs and
			// uninstalls them as the menu shows and hides.
			_globalWndProcHook = new WindowsHook(WindowsHookType.CallWndProc);
			_globalWndProcHook.HookInvoked += OnGlobalWndProcMessage;
			_msgProcHook = new WindowsHook(WindowsHookType.GetMessage);
			_msgProcHook.HookInvoked += OnGetMessage;
		}

        /// <summary>
        /// Gets Completion PredictionsView.
        /// </summary>
		public PredictionsView PredictionsView
		{
			get { return _completionMenu.PredictionsView; }
		}

        /// <summary>
        /// Gets Completion window state.
        /// </summary>
		public bool IsInCompletion
		{
			get { return _completionMenu.Visible; }
		}

		private void InitializeCompletionWindow()
        {
            _completionMenu = new RuleCompletionMenu(_documentEditor.DocumentManager.AddIn.WordOptions.CompletionMenuResizable);
            _completionMenu.CompletionControl.ResizeToggleButtonVisible = true;
            _completionMenu.CompletionControl.ColorTable = new FlatToolStripColors(RsoUITheme.CompletionMenuBorderColor, RsoUITheme.CompletionMenuCaptionBackColor);
            _completionMenu.CompletionControl.BorderColor = RsoUITheme.CompletionMenuBorderColor;

            _completionMenu.PredictionsView.Vocabulary = _documentEditor.DocumentManager.Vocabulary;
            // This starting size is replaced by the saved size each time StartCompletion runs.
            _completionMenu.Size = new Size(240, 200);

            _completionMenu.VisibleChanged += OnCompletionMenuVisibleChanged;
            _completionMenu.PredictionsView.ViewModeChanged += OnPredictionsViewModeChanged;
            _completionMenu.PredictionsView.DoubleClick += OnPredictionsViewDoubleClick;
			_completionMenu.VocabularyRequested += OnVocabularyRequested;
		}

		private void OnPredictionsViewModeChanged(object sender, EventArgs e)
		{
			// Gives focus back to the Word text area so typing keeps going to the document after
			// the view mode changes.
			if (_documentEditor.DocumentManager.ActiveTextAreaHwnd != IntPtr.Zero)
				Win32.SetFocus(_documentEditor.DocumentManager.ActiveTextAreaHwnd);
		}

		private void OnCompletionMenuVisibleChanged(object sender, EventArgs e)
		{
			RuleDocumentManager docMgr = _documentEditor.DocumentManager;
			if (_completionMenu.Visible)
			{
				// No selection yet ==> no suggested entry
				if (_prefix == null || _prefix.Length == 0)
					_completionMenu.PredictionsView.SelectedNode = null;

				// Every subscription made on show is undone in the hide branch below.
				docMgr.SelectionService.RuleSelectionChanged += OnRuleSelectionChanged;

				_globalWndProcHook.Install();
				_msgProcHook.Install();

				docMgr.TextAreaHookInvoked += OnTextAreaWndProcMessage;

				docMgr.AddIn.KeyboardHookInvoked += OnGlobalKeyboardMessage;
			}
			else
			{
				docMgr.AddIn.KeyboardHookInvoked -= OnGlobalKeyboardMessage;
				// The text-area and selection handlers are detached only while the document still
				// exists.
				if (!docMgr.DocumentDisposed)
				{
					docMgr.TextAreaHookInvoked -= OnTextAreaWndProcMessage;
					docMgr.SelectionService.RuleSelectionChanged -= OnRuleSelectionChanged;
				}
				_msgProcHook.Uninstall();
				_globalWndProcHook.Uninstall();

				// save the menu size and resize state
				this._documentEditor.DocumentManager.AddIn.WordOptions.CompletionMenuSize = _completionMenu.Size;
				this._documentEditor.DocumentManager.AddIn.WordOptions.CompletionMenuResizable = _completionMenu.Resizable;
			}
		}

		private void OnVocabularyRequested(object sender, EventArgs e)
		{
			_documentEditor.DocumentManager.VocabularyPaneVisible = true;
		}

		private void UpdateWindowLocation()
		{
			Window activeWindow = _documentEditor.DocumentManager.Document.ActiveWindow;
			// Caret position, anchor plus typed characters, so the menu follows the text as it
			// grows.
			int offset = _completionAnchor + _completionOffset;
			Rectangle r = WordUtilities.RangeToRectangle(activeWindow, WordUtilities.CreateRange(activeWindow.Document, offset, offset));
			// An empty rectangle (no on-screen position for the range) falls back to the mouse
			// position.
			Point location = r.IsEmpty ? Control.MousePosition : WordAddInUtilities.ComputePopupLocation(r, _completionMenu.Size);
			_completionMenu.Location = location;
		}

		private void OnRuleSelectionChanged(object sender, RuleSelectionEventArgs e)
		{
			RuleSelectionService selectionService = _documentEditor.DocumentManager.SelectionService;
			// Closes completion once the selection leaves the rule body or moves to another rule.
			if (selectionService.SelectedPart != RuleSelectionPart.RuleBody || selectionService.SelectedArtifact != _targetRule)
				StopCompletion();
		}

		private void OnPredictionsViewDoubleClick(object sender, EventArgs e)
		{
			if (PredictionsView.SelectedPrediction != null)
				InsertCompletion();
		}

		/// <summary>
		/// Stops the completion and closes the completion menu.
		/// </summary>
		public void StopCompletion()
		{
			_completionMenu.Visible = false;
		}

		/// <summary>
        /// Starts the completion.
        /// </summary>
        /// <param name="selectedRange">The place holder range.</param>
		/// <param name="selectFirstMatch"><code>true</code> to select the first match if any</param>
		public void StartCompletion(Range selectedRange, bool selectFirstMatch)
		{
			// The saved size is applied before the location is computed because
			// ComputePopupLocation takes the menu size into account.
			_completionMenu.Size = _documentEditor.DocumentManager.AddIn.WordOptions.CompletionMenuSize;
			Window activeDocumentWindow = _documentEditor.DocumentManager.Document.ActiveWindow;
			Rectangle r = WordUtilities.RangeToRectangle(activeDocumentWindow, selectedRange);
			Point location = r.IsEmpty ? Control.MousePosition : WordAddInUtilities.ComputePopupLocation(r, _completionMenu.Size);
			_completionMenu.Location = location;
			if (!_completionMenu.Visible)
			{
				IntPtr activeTextAreaHwnd = WordUtilities.GetHwnd(_documentEditor.DocumentManager.Document.ActiveWindow);
				// Shown without activation so keyboard focus stays in the Word text area, where
				// the hooks watch the typed characters.
				_completionMenu.ShowNoActivate(activeTextAreaHwnd);
			}

			// select first match if any
			if (selectFirstMatch)
				PredictionsView.SelectFirstMatch();
		}

		/// <summary>
		/// Inserts the selected completion.
		/// </summary>
		public void InsertCompletion()
		{
			// Hiding first also uninstalls the hooks before Word's text is changed below.
			StopCompletion();
			IlrParserPrediction prediction = PredictionsView.SelectedPrediction;
			if (prediction != null && _replacementRegion != null)
			{
				// When characters were typed after the anchor, the region starts at the original
				// offset and covers exactly what was typed. For example, region (5, 0) with 3
				// typed characters becomes (5, 3), and with none the stored region is used.
				RuleTextRegion region = _completionOffset != 0 ? new RuleTextRegion(_replacementRegion.Offset, _completionOffset) : _replacementRegion;

				// A value prediction that names a value editor, has a descriptor and resolves to a
				// UITypeEditor opens that editor on the region and inserts no text.
				if (prediction.IsValue())
				{
					string valueEditor = (string)prediction.GetProperty("valueEditor");
					IlrValueDescriptor valueDescriptor = (IlrValueDescriptor)prediction.GetProperty("valueDescriptor");

					if (valueEditor != null && valueDescriptor != null)
					{
						UITypeEditor te = _documentEditor.ValueEditorProvider.GetValueEditor(valueEditor, false) as UITypeEditor;
						if (te != null)
						{
							_documentEditor.EditValue(_targetRule, region, te, valueDescriptor);
							return;
						}
					}
				}

				string proposal = prediction.GetProposal();
				string ruleText = _targetRule.BodyText;
				// Append a white space if the next character is not a white space
				if (region.End < ruleText.Length)
				{
					char c = ruleText[region.End];
					if (!Char.IsWhiteSpace(c))
						proposal += ' ';
				}
				// Body-relative offsets become document positions. With body start 100 and region
				// (5, 3), characters 105 to 108 are replaced.
				int proposalStart = _targetRule.BodyRange.Start + region.Offset;
				int proposalEnd = proposalStart + region.Length;
				
				Range range = WordUtilities.CreateRange(_documentEditor.DocumentManager.Document, proposalStart, proposalEnd);
				range.Text = proposal;

				int offset = region.Offset;

				_replacementRegion = null;

				bool placeHolderSelected = false;
				if (_documentEditor.TemplateCompletionEnabled)
				{
					// Reparses so the placeholders reflect the new text before one is searched for
					// after the insertion point.
					_documentEditor.DocumentManager.Parser.ParseRule(_targetRule, false, false);
					RulePlaceHolder ph = _targetRule.GetNextPlaceHolder(offset, false);
					// Only a placeholder ending inside the inserted text is selected. With offset
					// 5 and a 12-character proposal, it must end at or before 17.
					if (ph != null && ph.End <= offset + proposal.Length)
					{
						_documentEditor.SelectPlaceHolder(_targetRule, ph, false);
						placeHolderSelected = true;
					}
				}

				if (!placeHolderSelected)
				{
					IlrBRLSemanticContext.Position selection = prediction.GetSelection();
					if (selection != null)
					{
						// The prediction's selection offset and length are applied from the start
						// of the inserted proposal.
						range.Start += selection.GetOffset();
						range.End = range.Start + selection.GetLength();
					}
					else
					{
						// Without a selection the caret goes right after the proposal, including
						// any appended space.
						range.Start += proposal.Length;
						range.End = range.Start;
					}
					range.Select();
				}
			}
		}

		internal void Populate(RuleDocumentArtifact targetRule, string ruleText,
			ILOG.Rules.Parser.RuleTextRegion replacementRegion, string prefix, IlrBRLPredictions predictions)
		{
			_targetRule = targetRule;
			_replacementRegion = replacementRegion;
			_prefix.Length = 0;
			_prefix.Append(prefix);

			_completionMenu.FillMenu(predictions, prefix);

			// Same anchor formula as in InsertCompletion, and the offset starts at the prefix
			// length because the prefix is already in the text.
			_completionAnchor = _targetRule.BodyRange.Start + replacementRegion.Offset;
            _completionOffset = prefix.Length;

			// New predictions have arrived, so the next keys filter them again.
			_updatePredictions = false;

		}

		bool IsTextAreaFocused
		{
			// True when the window with focus on this thread is the active Word text area.
			get { return _documentEditor.DocumentManager.ActiveTextAreaHwnd == Win32.GetFocus(); }
		}

		void OnTextAreaWndProcMessage(object sender, WndProcHookEventArgs e)
		{
			Message m = e.Message;
			switch (m.Msg)
			{
				// Mouse-wheel messages for the text area scroll the predictions list and are
				// cancelled, so the document does not scroll.
				case (int) Win32.WindowsMessage.WM_MOUSEWHEEL:
					SendMessageToPredictionsView(e.Message);
					e.Cancel = true;
					break;
				default:
					break;
			}
		}

		void OnGlobalWndProcMessage(object sender, HookEventArgs e)
		{
			// For this hook type, the lParam points to a CWPSTRUCT describing the message being
			// sent.
			WindowsHook.CWPSTRUCT cwpStruct = (WindowsHook.CWPSTRUCT)Marshal.PtrToStructure(e.LParam, typeof(WindowsHook.CWPSTRUCT));
			switch (cwpStruct.message)
			{
				case (uint) Win32.WindowsMessage.WM_SETFOCUS: 
				case (uint) Win32.WindowsMessage.WM_MOUSEACTIVATE:
					// Focus or activation moving to any window other than the menu, the text area
					// or their children ends completion.
					if (!Win32.IsChildWindow(_completionMenu.WindowHandle, cwpStruct.hwnd) &&
						!Win32.IsChildWindow(_documentEditor.DocumentManager.ActiveTextAreaHwnd, cwpStruct.hwnd))
					{
						StopCompletion();
					}
					break;
			}
		}

		void OnGetMessage(object sender, HookEventArgs e)
		{
			// Only messages removed from the queue are counted, so a peeked WM_CHAR is not counted
			// twice.
			if (e.WParam.ToInt32() == (int)Win32.HookGetMessageType.PM_REMOVE)
			{
				Win32.MSG msg = (Win32.MSG)Marshal.PtrToStructure(e.LParam, typeof(Win32.MSG));
				if (msg.message == (uint)Win32.WindowsMessage.WM_CHAR &&
					msg.hwnd == _documentEditor.DocumentManager.ActiveTextAreaHwnd)
				{
					int c = msg.wParam.ToInt32();
					// Backspace shortens the prefix, or, once the prefix is empty, deletes before
					// the anchor and forces new predictions. The caret offset drops in both cases.
					if (c == (int)Win32.CharCode.BackSpace)
					{
						if (_prefix.Length == 0)
							_updatePredictions = true;
						else
							_prefix.Length--;
						_completionOffset--;
					}
					else if (Char.IsWhiteSpace((char)c))
					{
						// Whitespace ends the current word. The prefix is kept, and new
						// predictions are requested on the next key-up.
						_updatePredictions = true;
						_completionOffset++;
					}
					else
					{
						_prefix.Append((char)c);
						_updatePredictions = false;
						_completionOffset++;
					}
				}
			}
		}

		void OnGlobalKeyboardMessage(object sender, HookEventArgs e)
		{
			// Only HC_ACTION notifications carry a key to process.
			if (e.Code != (int) Win32.HookCodeType.HC_ACTION)
				return;

			bool isKeyUp = Win32.IsKeyUp(e.LParam);
			Win32.VirtualKeys key = Win32.GetKey(e.WParam);
			try
			{
				switch (key)
				{
					case Win32.VirtualKeys.VK_PRIOR: // Page Up
					case Win32.VirtualKeys.VK_NEXT: // Page Down
					case Win32.VirtualKeys.VK_UP:
					case Win32.VirtualKeys.VK_DOWN:
						// Without modifiers and with suggestions shown, the key is forwarded to
						// the predictions view and cancelled so Word's caret stays put. Otherwise
						// a key-down other than with Alt closes the menu.
						if (Control.ModifierKeys == Keys.None && !_completionMenu.PredictionsView.NoSuggestionAvailable)
						{
							int msg = isKeyUp ? (int)Win32.WindowsMessage.WM_KEYUP : (int)Win32.WindowsMessage.WM_KEYDOWN;
							Win32.SendMessage(PredictionsView.Handle, msg, e.WParam, e.LParam);
							e.Cancel = true;
						}
						else if (!isKeyUp && Control.ModifierKeys != Keys.Alt)
						{
							StopCompletion();
						}
						break;
					case Win32.VirtualKeys.VK_LEFT:
					case Win32.VirtualKeys.VK_RIGHT:
						if (IsTextAreaFocused)
						{
							// Left and right are forwarded only in Hierarchical view mode.
							// Otherwise they move the caret, and a plain or modified key-down
							// other than with Alt closes the menu.
							if (PredictionsView.ViewMode == PredictionsViewMode.Hierarchical && Control.ModifierKeys == Keys.None)
							{
								int msg = isKeyUp ? (int)Win32.WindowsMessage.WM_KEYUP : (int)Win32.WindowsMessage.WM_KEYDOWN;
								Win32.SendMessage(PredictionsView.Handle, msg, e.WParam, e.LParam);
								e.Cancel = true;
							}
							else if (!isKeyUp && Control.ModifierKeys != Keys.Alt)
							{
								StopCompletion();
							}
						}
						break;
					case Win32.VirtualKeys.VK_HOME:
					case Win32.VirtualKeys.VK_END:
						// Home and End close the menu on key-down and still reach Word.
						if (!isKeyUp)
							StopCompletion();
						break;
					case Win32.VirtualKeys.VK_ESCAPE:
						if (!isKeyUp)
							StopCompletion();
						// Escape is always cancelled, so Word never sees it, and the menu closes
						// on key-down.
						e.Cancel = true;
						break;
					case Win32.VirtualKeys.VK_SPACE:
						if (IsTextAreaFocused)
						{
							// A plain space is handled on key-up like a typed key, and a modified
							// space asks the editor to refresh the menu. Ctrl+Space is cancelled
							// on both key-down and key-up.
							if (isKeyUp)
							{
								if (Control.ModifierKeys == Keys.None)
								{
									HandleKeyPressed(true);
								}
								else
								{
                                    _documentEditor.UpdateCompletionMenu(false);
								}
							}
							if (Control.ModifierKeys == Keys.Control)
								e.Cancel = true;
						}
						break;
					case Win32.VirtualKeys.VK_TAB:
					case Win32.VirtualKeys.VK_RETURN:
						if (Control.ModifierKeys == Keys.None)
						{
							// With a selected prediction, Tab or Enter is cancelled on both
							// key-down and key-up and inserts on key-up. Without one, it is
							// handled as an ordinary key and reaches Word.
							if (PredictionsView.SelectedPrediction != null)
							{
								if (isKeyUp)
								{
									InsertCompletion();
								}
								e.Cancel = true;
							}
							else
							{
								HandleKeyPressed(isKeyUp);
							}
						}
						break;
					default:
						HandleKeyPressed(isKeyUp);
						break;
				}
			}
			catch {} // Continue if the completion menu failed 
		}

		/// <summary>
		/// Acts only on key-up while the text area has focus, using the prefix and flags the
		/// GetMessage hook updated from WM_CHAR.
		/// </summary>
		private void HandleKeyPressed(bool isKeyUp)
		{
			if (IsTextAreaFocused)
			{
				if (isKeyUp)
				{
					// Either asks the editor for new predictions at the caret, or, when only the
					// prefix changed, refilters and moves the menu to follow the caret.
					if (_updatePredictions)
						_documentEditor.ShowCompletionMenu(_completionAnchor + _completionOffset);
					else if (PredictionsView.Filter != _prefix.ToString())
					{
						PredictionsView.Filter = _prefix.ToString();
						UpdateWindowLocation();
					}
				}
			}
		}

		void SendMessageToPredictionsView(Message m)
		{
			// Forwards the original message parameters unchanged to the predictions view's window.
			Win32.SendMessage(_completionMenu.PredictionsView.Handle, m.Msg, m.WParam, m.LParam); 
		}
	}
}
