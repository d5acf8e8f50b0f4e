/*
 * Connects Word window and keyboard hooks to rule editing. Selecting a rule property control can
 * show a value editor tip. Keys and clicks in a rule body turn into placeholder navigation, smart
 * selection, completion menus and inline value editors. Register subscribes the three handlers and
 * Dispose removes them. Most paths reparse the selected rule, map between Word positions and body
 * offsets through the rule artifact, select a Range, then pass it to the completion handler
 * (created on first use) or to an editor service that exists only while EditValue runs.
 * _lastKeyDown pairs each key-down with its key-up across hook calls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

using IlrVocabularyProviderService = ILOG.Rules.Vocabulary.IVocabularyProviderService;
using IlrIBRLPredictions = ILOG.Rules.Brl.Parsing.IlrBRLPredictions;
using IlrIBRLDefinitionHelper = ILOG.Rules.Brl.Brldf.IlrBRLDefinitionHelper;
using IlrIBRLSemanticContextPosition = ILOG.Rules.Brl.Semantic.IlrBRLSemanticContext.Position;
using IlrIBRLParsingSemanticContext = ILOG.Rules.Brl.Parsing.IlrBRLParsingSemanticContext;
using IlrIBRLValueContext = ILOG.Rules.Brl.Brldf.IlrBRLValueContext;
using IlrIParserPrediction = ILOG.Rules.Brl.Parsing.Parser.Prediction.IlrParserPrediction;
using IlrISyntaxTree = ILOG.Rules.Brl.SyntaxTree.IlrSyntaxTree;
using VirtualKeys = ILOG.Rules.Windows.Win32.VirtualKeys;

using ILOG.Rules.BusinessModel;
using ILOG.Rules.BusinessModel.Value;
using ILOG.Rules.ComponentModel.Design;
using ILOG.Rules.Model;
using ILOG.Rules.Windows;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Parser;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Office.Word.Forms.Design;


namespace ILOG.Rules.Office.Word.Services
{
    internal partial class RuleDocumentEditor : RuleDocumentServiceBase
    {
        #region Ctors

        /// <summary>
        /// Builds the value editor tip with the content control theme colors and its own service
        /// container. The document manager is registered there as IVocabularyProviderService, so
        /// editors hosted in the tip can reach the vocabulary through that container.
        /// </summary>
        public RuleDocumentEditor(RuleDocumentManager documentManager)
            : base(documentManager)
        {
            ToolStripRenderer renderer = new TipRenderer(RsoUITheme.ContentControlBorder,
                                                           RsoUITheme.ContentControlBackground);
            _valueEditorTip = new DocumentEditorTip(renderer, new ServiceContainer());
            _valueEditorTip.ServiceContainer.AddService(typeof(IVocabularyProviderService),
                                                         documentManager);
        }

        #endregion

        #region Registering

        /// <summary>
        /// Nothing reacts to selection, keys or text-area messages until this runs, because these
        /// three subscriptions are the only place the handlers are attached.
        /// </summary>
        public override void Register()
        {
            DocumentManager.TextAreaHookInvoked += OnTextAreaWndProcMessage;
            DocumentManager.AddIn.KeyboardHookInvoked += OnGlobalKeyboardMessage;
            DocumentManager.SelectionService.RuleSelectionChanged += OnRuleSelectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // An inline value edit still in progress is canceled before the service is
                // disposed; the field is only non-null while EditValue is running.
                if (_editorService != null)
                {
                    _editorService.CancelEditing();
                    _editorService.Dispose();
                }
                DocumentManager.AddIn.KeyboardHookInvoked -= OnGlobalKeyboardMessage;
                DocumentManager.SelectionService.RuleSelectionChanged -= OnRuleSelectionChanged;
                // Once the document is gone, the text-area hook is left alone, and only the add-in
                // and selection events are detached.
                if (!DocumentManager.DocumentDisposed)
                {
                    DocumentManager.TextAreaHookInvoked -= OnTextAreaWndProcMessage;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Every selection change first hides a visible tip, so a tip never stays over a control
        /// that lost the selection. A new tip is shown only for a rule property that has a
        /// UITypeEditor, or a converter offering standard values for the created context.
        /// </summary>
        private void OnRuleSelectionChanged(object sender, RuleSelectionEventArgs e)
        {
            if (_valueEditorTip.Visible)
            {
                _valueEditorTip.HideTip();
            }

            RuleSelectionService selection = DocumentManager.SelectionService;
            if (selection.SelectedPart == RuleSelectionPart.RuleProperty)
            {
                ContentControl selectedControl = DocumentManager.SelectionService.SelectedControl;
                // Leaves the tip hidden for read-only views, for controls other than plain text,
                // and for locked controls.
                if (!WordUtilities.IsEditableView(DocumentManager.Application.ActiveWindow) ||
                    selectedControl.Type != WdContentControlType.wdContentControlText ||
                    selectedControl.LockContents)
                {
                    return;
                }

                RuleDocumentArtifact editedRule = selection.SelectedArtifact;
                PropertyDescriptor property = selection.SelectedProperty;
                if (property != null)
                {
                    ITypeDescriptorContext context = GenericEditorService.CreateDescriptorContext(editedRule, property);
                    UITypeEditor editor = (UITypeEditor)
                        property.GetEditor(typeof(UITypeEditor));
                    TypeConverter converter = property.Converter;
                    if (editor != null || (converter != null && converter.GetStandardValuesSupported(context)))
                    {
                        // The tip is owned by whichever window has keyboard focus when the
                        // selection changes.
                        IWin32Window iwin = new Win32Window(Win32.GetFocus());
                        _valueEditorTip.ShowTip(
                            new RulePropertyEditorContext(DocumentManager, iwin, editor, converter, context,
                                                           selectedControl));
                    }
                }
            }
        }

        /// <summary>
        /// Called for both key-down and key-up. Hook codes other than HC_ACTION are ignored. While
        /// IsEditingValue is true, every key is left to the inline editor and no completion logic
        /// runs.
        /// </summary>
        private void OnGlobalKeyboardMessage(object sender, HookEventArgs e)
        {
            // Cannot test IsIxbeLixBody && IsInTextArea because it is possible that the caret
            // has already moved for example when pressing the down key to select the first
            // entry of the word completion list.
            if (DocumentManager.DocumentDisposed || e.Code != HC_ACTION || IsEditingValue)
            {
                return;
            }

            bool isKeyUp = Win32.IsKeyUp(e.LParam);
            // Alt+Down over a visible tip starts editing on key-up only. When the tip is visible
            // but the key is anything else, control falls to the rule body branch.
            if (_valueEditorTip.Visible
                && e.WParam.ToInt32() == (int)VirtualKeys.VK_DOWN
                && System.Windows.Forms.Control.ModifierKeys == Keys.Alt)
            {
                if (isKeyUp)
                {
                    _valueEditorTip.StartEdit();
                }
            }
            else if (DocumentManager.IsIxbeLixBody && IsTextAreaFocused)
            {
                ProcessRuleBodyKeyboardMessage(e, isKeyUp);
            }
        }

        /// <summary>
        /// Handles each key on both key-down and key-up. Tab, plain Space and Enter are never
        /// canceled, so Word still receives them, and the menu opens only on key-up. Alt+arrows and
        /// Ctrl+Space are canceled. Any exception is traced and swallowed, so _lastKeyDown is still
        /// updated afterwards.
        /// </summary>
        private void ProcessRuleBodyKeyboardMessage(HookEventArgs e, bool isKeyUp)
        {
            VirtualKeys key = Win32.GetKey(e.WParam);
            try
            {
                switch (key)
                {
                    case VirtualKeys.VK_TAB:
                        if (System.Windows.Forms.Control.ModifierKeys == Keys.None)
                        {
                            // Tab opens completion only without modifiers and when automatic
                            // display is on. If a completion list is open with a prediction
                            // selected, Tab is left to that list.
                            if (isKeyUp && AutoDisplayCompletion)
                            {
                                // In case there is a placeholder at the selection.
                                if (!IsInCompletion ||
                                    _completionHandler.PredictionsView.SelectedPrediction == null)
                                {
                                    // Completion opens only when the caret is before whitespace or
                                    // near the end of the text, so pressing Tab inside a word does
                                    // nothing here.
                                    if (IsCursorBeforeWhitespace())
                                    {
                                        UpdateCompletionMenu(false);
                                    }
                                }
                            }
                        }
                        break;

                    case VirtualKeys.VK_LEFT:
                    case VirtualKeys.VK_RIGHT:
                        // Navigation runs on key-down, and its result is kept in _canceledKeyDown
                        // so the matching key-up is canceled the same way. Example: if key-down
                        // reaches a placeholder, both events are swallowed; if none exists, both
                        // reach Word.
                        if (System.Windows.Forms.Control.ModifierKeys == Keys.Alt)
                        {
                            if (!isKeyUp)
                            {
                                _canceledKeyDown = NavigateToPlaceHolder(e.WParam.ToInt32() == (int)VirtualKeys.VK_RIGHT);
                            }
                            e.Cancel = _canceledKeyDown;
                        }
                        break;

                    case VirtualKeys.VK_DOWN:
                        // Alt+Down uses the same down/up pairing as Alt+arrows, but runs
                        // SmartSelect with forced completion.
                        if (System.Windows.Forms.Control.ModifierKeys == Keys.Alt)
                        {
                            if (!isKeyUp)
                            {
                                _canceledKeyDown = SmartSelect(true);
                            }
                            e.Cancel = _canceledKeyDown;
                        }
                        break;

                    case VirtualKeys.VK_SPACE:
                        if (!IsInCompletion)
                        {
                            // Ctrl+Space is canceled on both key-down and key-up, so Word never
                            // inserts a space. On key-up it first tries to complete a placeholder
                            // at the caret.
                            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                            {
                                if (isKeyUp)
                                {
                                    UpdateCompletionMenu(true);
                                }
                                e.Cancel = true;
                            }
                            else if (System.Windows.Forms.Control.ModifierKeys == Keys.None)
                            {
                                // A plain Space reaches Word, and on key-up the menu opens at the
                                // caret without the placeholder check.
                                if (isKeyUp && AutoDisplayCompletion)
                                {
                                    UpdateCompletionMenu(false);
                                }
                            }
                        }
                        break;

                    case VirtualKeys.VK_RETURN:
                        // The key-up must follow an Enter key-down seen here. An Enter pressed
                        // during an inline edit does not qualify, because EditValue resets
                        // _lastKeyDown and keyboard handling stops while editing.
                        if (isKeyUp &&
                            _lastKeyDown == VirtualKeys.VK_RETURN &&
                            !IsInCompletion && AutoDisplayCompletion &&
                            System.Windows.Forms.Control.ModifierKeys == Keys.None &&
                            IsCursorBeforeWhitespace())
                        {
                            UpdateCompletionMenu(false);
                        }
                        break;
                }
            }
            catch (Exception trouble)
            {
                // Errors are only traced, so a failure never propagates into the keyboard hook.
                if (TraceSwitch.TraceError) Trace.WriteLine(trouble);
            }

            // Only the key-down immediately before a key-up counts; every key-up clears the record
            // back to VK_INVALID.
            if (!isKeyUp)
            {
                _lastKeyDown = key;
            }
            else
            {
                _lastKeyDown = VirtualKeys.VK_INVALID;
            }
        }

        /// <summary>
        /// Converts the caret to a body offset and checks the character there; any
        /// non-insertion-point selection gives false. Example with rule text "a b": offset 0 gives
        /// false ('a'), offset 1 gives true (space), and offset 2 gives true because it is at or
        /// past Length - 1. For empty text every offset is at least -1, so the result is true.
        /// </summary>
        public bool IsCursorBeforeWhitespace()
        {
            if (DocumentManager.Application.Selection.Type == WdSelectionType.wdSelectionIP)
            {
                int index = CurrentSelectionStart;
                RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
                index = rule.PositionToOffset(index);
                string ruleText = rule.RuleText;
                if (index >= ruleText.Length - 1)
                {
                    return true;
                }
                return Char.IsWhiteSpace(ruleText[index]);
            }

            return false;
        }

        /// <summary>
        /// Returns the selection start in Word positions, shifted when the body range and BodyText
        /// lengths differ. Example: a body range of 100..110 (10 characters) with 8 characters of
        /// BodyText gives 100 + 8 - 110 + start, which is start - 2.
        /// </summary>
        private int CurrentSelectionStart
        {
            get
            {
                Window window = DocumentManager.Document.ActiveWindow;
                Selection selection = window.Selection;
                Range range = DocumentManager.SelectedRuleArtifact.BodyRange;

                int bodyTextLength = DocumentManager.SelectedRuleArtifact.BodyText.Length;
                if (range.End - range.Start == bodyTextLength)
                {
                    return selection.Start;
                }

                return range.Start + bodyTextLength - range.End + selection.Start;
            }
        }

        /// <summary>
        /// A left-button release at an insertion point in the body tries the placeholder at the
        /// caret, and the completion option decides whether a menu follows. A double click runs
        /// SmartSelect and is canceled only when something was selected; otherwise Word's own
        /// selection happens.
        /// </summary>
        private void OnTextAreaWndProcMessage(object sender, WndProcHookEventArgs e)
        {
            switch (e.Message.Msg)
            {
                case WM_LBUTTONUP:
                    if (!DocumentManager.IsIxbeLixBody)
                    {
                        break;
                    }

                    Selection selection = DocumentManager.Document.ActiveWindow.Selection;
                    if (selection.Type != WdSelectionType.wdSelectionIP)
                    {
                        break;
                    }

                    StartPlaceHolderCompletion(selection.Start, false);
                    break;

                case WM_LBUTTONDBLCLK:
                    if (!DocumentManager.IsIxbeLixBody)
                    {
                        break;
                    }
                    e.Cancel = SmartSelect(false);
                    break;

                case WM_PARENTNOTIFY:
                    // The low word of wParam names the child event. Child window creation or
                    // destruction, and every repaint, realign a visible tip with the text.
                    int notification = Win32.SignedLOWORD(e.Message.WParam);
                    if ((notification == WM_CREATE || notification == WM_DESTROY)
                        && _valueEditorTip.Visible)
                    {
                        _valueEditorTip.UpdateTipBounds();
                    }
                    break;

                case WM_PAINT:
                    if (_valueEditorTip.Visible)
                    {
                        _valueEditorTip.UpdateTipBounds();
                    }
                    break;
            }
        }

        #endregion

        #region value completion

        internal ValueEditorProvider ValueEditorProvider
        {
            get { return _valueEditorProvider; }
        }

        public bool IsEditingValue
        {
            get { return _editorService != null; }
        }

        /// <summary>
        /// Opens the inline editor for a value region. _editorService stays set for the duration of
        /// Edit, is disposed by the using block, and is reset to null in finally even when Edit
        /// throws, so IsEditingValue and keyboard suppression end together. The descriptor context
        /// is created without a property.
        /// </summary>
        internal void EditValue(RuleDocumentArtifact editedRule,
                                          RuleTextRegion valueRegion,
                                          UITypeEditor valueEditor,
                                          ILOG.Rules.Brl.Value.Descriptor.IlrValueDescriptor valueDescriptor)
        {
            ITypeDescriptorContext context = GenericEditorService.CreateDescriptorContext(editedRule, null);

            try
            {
                using (_editorService = new GenericEditorService())
                {
                    // Clearing the last key-down here stops a key pressed before editing from
                    // pairing with a key-up that arrives after editing.
                    _lastKeyDown = VirtualKeys.VK_INVALID;

                    IWin32Window iwin =
                        new Win32Window(
                            WordUtilities.GetHwnd(editedRule.DocumentManager.Document.ActiveWindow));

                    _editorService.Edit(
                        new BrlValueEditorContext(iwin, valueEditor, context, valueDescriptor,
                                                   valueRegion));
                }
            }
            finally
            {
                _editorService = null;
            }
        }

        /// <summary>
        /// Reparses, then tries three things in order: the exactly selected placeholder, a
        /// placeholder at the caret offset, and the syntax node at that offset. It returns true
        /// when something was selected, which callers use to cancel the key or double click. No
        /// syntax tree, no node, or no matching symbol gives false.
        /// </summary>
        private bool SmartSelect(bool forceCompletion)
        {
            RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
            DocumentManager.Parser.ParseRule(rule, false, false);
            if (rule.SyntaxTree != null)
            {
                RulePlaceHolder placeHolder = SelectedPlaceHolder;
                if (placeHolder != null)
                {
                    SelectPlaceHolder(rule, placeHolder, forceCompletion);
                    return true;
                }

                int offset = rule.PositionToOffset(CurrentSelectionStart);
                placeHolder = rule.GetPlaceHolderAt(offset);
                if (placeHolder != null)
                {
                    SelectPlaceHolder(rule, placeHolder, forceCompletion);
                    return true;
                }

                IlrISyntaxTree.Node node = DocumentManager.Parser.GetRuleParser(rule).BrlParser.FindNode(rule.SyntaxTree, offset);
                if (node != null)
                {
                    int selectionOffset = -1;
                    int selectionLength = 0;

                    // Go up the syntax tree to find the vocabulary sentence, it parent is 
                    // probably the one holding the decorator.
                    if (node.IsVocabularyElement())
                    {
                        IlrISyntaxTree.Node parentNode = node.GetParent();
                        while (parentNode.IsVocabularyElement())
                        {
                            node = parentNode;
                            parentNode = node.GetParent();
                        }

                        string nodeType = node.GetName();
                        // A value node whose editor the provider resolves is selected as a whole
                        // region and edited in place. If the provider returns null, control drops
                        // to the decorator path with node unchanged.
                        if ("T-value".Equals(nodeType))
                        {
                            IlrIBRLValueContext valueContext = (IlrIBRLValueContext)
                                node.GetContext();
                            UITypeEditor em;
                            if ((em = (UITypeEditor)_valueEditorProvider.GetValueEditor(valueContext.GetValueEditor(), false)) != null)
                            {
                                RulePlaceHolder p = new RulePlaceHolder(node);
                                Range range = rule.RegionToRange(p);
                                range.Select();
                                if (forceCompletion || AutoDisplayCompletion)
                                {
                                    EditValue(rule, p, em, valueContext.GetValueDescriptor());
                                }
                                return true;
                            }
                        }
                        else if ("T-sentence".Equals(nodeType))
                        {
                            // For a sentence, the decorator is looked up on its parent.
                            node = parentNode;
                        }
                    }

                    // Scans the root decorator's symbols from last to first and takes the first
                    // one whose span contains the offset, counting both ends. The selection runs
                    // from that symbol's start to the node's end. Example: a symbol at 4 with
                    // length 3 matches offsets 4..7; with the node at 0 and length 12, this gives
                    // selection offset 4 and length 8.
                    if (forceCompletion || AutoDisplayCompletion)
                    {
                        IlrIBRLSemanticContextPosition nodePosition =
                            IlrIBRLParsingSemanticContext.GetPosition(node, false);
                        IlrIBRLParsingSemanticContext.Decorator decorator =
                            IlrIBRLParsingSemanticContext.GetDecorator(node);
                        if (decorator != null)
                        {
                            decorator = decorator.GetRoot();
                            object[] symbols = decorator.GetSymbols();

                            IlrIBRLSemanticContextPosition symbolPosition = null;
                            for (int i = symbols.Length - 1; i >= 0; i--)
                            {
                                if (symbols[i] != null)
                                {
                                    IlrIBRLSemanticContextPosition pos =
                                        IlrIBRLParsingSemanticContext.GetPosition(symbols[i], false);
                                    if (pos.GetOffset() <= offset &&
                                        offset <= pos.GetOffset() + pos.GetLength())
                                    {
                                        symbolPosition = pos;
                                        break;
                                    }
                                }
                            }

                            if (symbolPosition != null)
                            {
                                selectionOffset = symbolPosition.GetOffset();
                                selectionLength = nodePosition.GetOffset() + nodePosition.GetLength() -
                                                  selectionOffset;
                            }
                        }

                        if (selectionOffset >= 0)
                        {
                            Range range =
                                rule.RegionToRange(new RuleTextRegion(selectionOffset, selectionLength));
                            range.Select();
                            if (forceCompletion || AutoDisplayCompletion)
                            {
                                ShowCompletionMenu(rule, range, null);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region Word Add content control completion

        /// <summary>
        /// True only when the window with keyboard focus is the document's text area window.
        /// </summary>
        private bool IsTextAreaFocused
        {
            get { return DocumentManager.ActiveTextAreaHwnd == Win32.GetFocus(); }
        }

        /// <summary>
        /// Prefers a placeholder that exactly matches the selection. Otherwise it looks one up at
        /// the Word position minus the body start. It returns false when there is no selected rule
        /// or no placeholder there.
        /// </summary>
        private bool StartPlaceHolderCompletion(int position, bool forceCompletion)
        {
            RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
            if (rule != null)
            {
                DocumentManager.Parser.ParseRule(rule, false, false);
                RulePlaceHolder placeHolder =
                    SelectedPlaceHolder ?? rule.GetPlaceHolderAt(position - rule.BodyRange.Start);
                if (placeHolder != null)
                {
                    SelectPlaceHolder(rule, placeHolder, forceCompletion);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches from the end of the current selection for the next or previous placeholder and
        /// selects it without forcing completion.
        /// </summary>
        private bool NavigateToPlaceHolder(bool next)
        {
            RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
            if (rule != null)
            {
                DocumentManager.Parser.ParseRule(rule, false, false);
                int offset = DocumentManager.Application.Selection.End - rule.BodyRange.Start;
                RulePlaceHolder placeHolder = next ? rule.GetNextPlaceHolder(offset, true) :
                                          rule.GetPreviousPlaceHolder(offset, true);
                if (placeHolder != null)
                {
                    SelectPlaceHolder(rule, placeHolder, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike NavigateToPlaceHolder, this passes false as the second argument to
        /// GetNextPlaceHolder and starts from an offset supplied by the caller.
        /// </summary>
        internal bool SelectNextPlaceHolder(RuleDocumentArtifact rule, int offset)
        {
            DocumentManager.Parser.ParseRule(rule, false, false);
            RulePlaceHolder placeHolder = rule.GetNextPlaceHolder(offset, false);
            if (placeHolder != null)
            {
                SelectPlaceHolder(rule, placeHolder, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The placeholder is always selected, but the menu appears only when forced or when
        /// automatic display is on. The placeholder's node is passed so predictions are computed
        /// for that placeholder.
        /// </summary>
        internal void SelectPlaceHolder(RuleDocumentArtifact rule, RulePlaceHolder placeHolder,
                                      bool forceCompletion)
        {
            Range range = rule.RegionToRange(placeHolder);
            range.Select();
            if (forceCompletion || AutoDisplayCompletion)
            {
                ShowCompletionMenu(rule, range, placeHolder.Node);
            }
        }

        /// <summary>
        /// Matches only a non-empty selection in the rule body whose offset and length both equal
        /// those of a placeholder; a partial overlap gives null. The offset goes through
        /// CurrentSelectionStart and PositionToOffset, while the length comes straight from the
        /// Word range.
        /// </summary>
        private RulePlaceHolder SelectedPlaceHolder
        {
            get
            {
                if (DocumentManager.SelectionService.SelectedPart == RuleSelectionPart.RuleBody)
                {
                    Window window = DocumentManager.Document.ActiveWindow;
                    Selection selection = window.Selection;
                    if (selection.Type == WdSelectionType.wdSelectionNormal)
                    {
                        RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
                        int offset = rule.PositionToOffset(CurrentSelectionStart);
                        int length = selection.Range.End - selection.Range.Start;
                        foreach (RulePlaceHolder placeHolder in rule.PlaceHolders)
                        {
                            if (placeHolder.Offset == offset && placeHolder.Length == length)
                            {
                                return placeHolder;
                            }
                        }
                    }
                }
                return null;
            }
        }

        #endregion

        #region Managing completion options

        /// <summary>
        /// Both options read and write the add-in's WordOptions directly, so nothing is cached in
        /// this editor.
        /// </summary>
        public bool AutoDisplayCompletion
        {
            get { return DocumentManager.AddIn.WordOptions.AutoDisplayCompletion; }
            set { DocumentManager.AddIn.WordOptions.AutoDisplayCompletion = value; }
        }

        public bool TemplateCompletionEnabled
        {
            get { return DocumentManager.AddIn.WordOptions.TemplateCompletionEnabled; }
            set { DocumentManager.AddIn.WordOptions.TemplateCompletionEnabled = value; }
        }

        #endregion

        #region Completion support

        #region Stopping in coordination with the completion handler

        /// <summary>
        /// Does nothing when no completion handler exists yet or no completion is active.
        /// </summary>
        public void StopCompletion()
        {
            if (IsInCompletion)
            {
                _completionHandler.StopCompletion();
            }
        }

        public bool IsInCompletion
        {
            get { return _completionHandler != null && _completionHandler.IsInCompletion; }
        }

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Example: '(' and ' ' are delimiters; 'a' is one only if the definition helper reports it
        /// as an ideograph.
        /// </summary>
        private static bool IsCompletionDelimiter(char ch, IlrIBRLDefinitionHelper definitionHelper)
        {
            return Char.IsWhiteSpace(ch) || CodeLikeDelimiters.IndexOf(ch) >= 0 ||
                   definitionHelper.IsIdeograph(ch);
        }

        /// <summary>
        /// With checkPlaceholder set, it first tries a forced placeholder completion at the caret.
        /// If that finds nothing, or no check was asked for, it shows the menu at the caret.
        /// </summary>
        internal void UpdateCompletionMenu(bool checkPlaceholder)
        {
            int start = CurrentSelectionStart;
            if (!checkPlaceholder || !StartPlaceHolderCompletion(start, true))
            {
                ShowCompletionMenu(CurrentSelectionStart);
            }
        }

        #region Getting predictions

        /// <summary>
        /// Characters treated as word boundaries for completion, in addition to whitespace and
        /// ideographs.
        /// </summary>
        private const string CodeLikeDelimiters = ".(,)";

        #region Showing prediction menu (HIOFIOFX-502)

        /// <summary>
        /// Shows the completion menu at a position in the text of the selected rule.
        /// </summary>
        internal void ShowCompletionMenu(int position)
        {
            RuleDocumentArtifact rule = DocumentManager.SelectedRuleArtifact;
            if (rule != null)
            {
                // Nothing is shown without a selected rule. The menu is anchored on a zero-length
                // range at the given position.
                ShowCompletionMenu(rule, WordUtilities.CreateRange(DocumentManager.Document, position, position), null);
            }
        }

        /// <summary>
        /// Predictions are kept unmerged and sorted by PredictionComparer. They are computed at the
        /// range start relative to the body start, so the region covers the selected span and is
        /// empty for a caret. One handler instance is reused across calls.
        /// </summary>
        private void ShowCompletionMenu(RuleDocumentArtifact rule, Range placeHolderRange, IlrISyntaxTree.Node placeHolderNode)
        {
            // Compute predictions.
            string text = rule.BodyText;
            IlrIBRLPredictions predictions = new IlrIBRLPredictions();
            predictions.SetMergeProposal(false);
            predictions.SetComparator(PredictionComparer.Instance);
            int offset = placeHolderRange.Start - rule.BodyRange.Start;
            DocumentManager.Parser.Predict(rule, offset, placeHolderNode, TemplateCompletionEnabled, predictions);

            if (_completionHandler == null)
            {
                _completionHandler = new RuleCompletionHandler(this);
            }
            // Example: a range of 120..127 with the body starting at 100 gives region offset 20
            // and length 7.
            RuleTextRegion region = new RuleTextRegion(offset, placeHolderRange.End - placeHolderRange.Start);
            string partialAutoCompleteText = string.Empty;
            _completionHandler.Populate(rule, text, region, partialAutoCompleteText, predictions);
            _completionHandler.StartCompletion(placeHolderRange, true);
        }

        /// <summary>
        /// Enables custom sorting of proposals and predictions.
        /// </summary>
        private class PredictionComparer : IComparer
        {
            /// <summary>
            /// The comparer holds no state, so this one shared instance serves every prediction
            /// set.
            /// </summary>
            public static readonly PredictionComparer Instance = new PredictionComparer();

            /// <summary>
            /// Value predictions sort before all others, and predictions of the same kind use their
            /// own ordering. Objects that are not predictions compare as equal.
            /// </summary>
            public int Compare(object x, object y)
            {
                IlrIParserPrediction px = x as IlrIParserPrediction;
                IlrIParserPrediction py = y as IlrIParserPrediction;
                if (px != null && py != null)
                {
                    if (px.IsValue() && !py.IsValue())
                    {
                        return -1;
                    }
                    if (!px.IsValue() && py.IsValue())
                    {
                        return 1;
                    }
                    return ((IComparable)px).CompareTo(py);
                }
                return 0;
            }
        }

        #endregion

        #endregion

        #endregion

        #region DocumentEditorTip class

        /// <summary>
        /// An instance of the value editor that is shown in the text area during
        /// word completion operations.
        /// </summary>
        private class DocumentEditorTip : ValueEditorTip
        {
            public DocumentEditorTip(ToolStripRenderer renderer, ServiceContainer serviceContainer)
                : base(renderer, serviceContainer)
            {
            }

            /// <summary>
            /// The width is fixed, while the height follows the proposed height with a lower bound.
            /// </summary>
            public override Size GetPreferredSize(Size proposedSize)
            {
                return new Size(22, Math.Max(22, proposedSize.Height));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// HC_ACTION marks hook calls that carry a message to process; the WM_ values are standard
        /// Win32 window message codes compared in the text-area hook.
        /// </summary>
        private const int HC_ACTION = 0;
        private const int WM_PAINT = 0x000F;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_CREATE = 0x0001;
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Used by SmartSelect to obtain a UITypeEditor for a value node's editor.
        /// </summary>
        private readonly ValueEditorProvider _valueEditorProvider =
            new ValueEditorProvider(default(RuleExtensionContext));
        /// <summary>
        /// Null until the first completion menu is shown, and IsInCompletion reports false until
        /// then.
        /// </summary>
        private RuleCompletionHandler _completionHandler;
        private readonly ValueEditorTip _valueEditorTip;
        /// <summary>
        /// Non-null only while EditValue runs; IsEditingValue reads this field.
        /// </summary>
        private GenericEditorService _editorService;
        /// <summary>
        /// Last key-down seen by rule body processing, or VK_INVALID after any key-up and at the
        /// start of a value edit.
        /// </summary>
        private VirtualKeys _lastKeyDown = VirtualKeys.VK_INVALID;
        /// <summary>
        /// Holds whether the last Alt+arrow key-down was consumed, so the following key-up gets the
        /// same cancel result.
        /// </summary>
        private bool _canceledKeyDown;
    }
}
