using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Compilers;
using ILOG.Rules.Model;
using ILOG.Rules.Windows;
using ILOG.Rules.Rfx;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Services;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Parser;
using ILOG.Rules.Windows.Forms;
using Microsoft.Office.Interop.Word;
using MSWord = Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ILOG.Rules.Office.Word.Services
{
    // --------------------------------------------------------------------------------------------
    /// <summary>
    /// Service associated to a document that determines if BRL rules have fixable errors.
    /// </summary>
    // --------------------------------------------------------------------------------------------
    internal class RuleDocumentValidator : RuleDocumentServiceBase
    {
        private static readonly RuleDocumentErrorFix[] NoFixProposal = new RuleDocumentErrorFix[] { };

        private readonly RuleDocumentErrorCollection _errors;
        private readonly DelayedAction _hitTestAction;
        private ErrorTipWindow _errorTipWindow;
        private Rectangle _errorTipRect;
        private ContextMenuStrip _fixContextMenu;
        private RuleSyntaxChecker _syntaxChecker;
        private Rectangle _syntaxCheckerBounds = Rectangle.Empty;
        private Point _lastMousePosition = Point.Empty;

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an instance of RuleDocumentValidator.
        /// </summary>
        /// <param name="documentManager">Document manager.</param>
        // ----------------------------------------------------------------------------------------
        public RuleDocumentValidator(RuleDocumentManager documentManager)
            : base(documentManager)
        {
            _errors = new RuleDocumentErrorCollection();
            // Each Execute restarts the 250 ms delay, so OnHitTest runs only after the mouse has
            // rested for about a quarter of a second.
            _hitTestAction = new DelayedAction(250, OnHitTest);
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Registers this document service to receive events triggered by this document's 
        /// artifacts.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public override void Register()
        {
            this.DocumentManager.BeforeContextMenu += OnBeforeContextMenu;
            this.DocumentManager.DocumentModel.ModelChanged += OnDocumentModelChanged;
            this.DocumentManager.TextAreaHookInvoked += OnTextAreaWndProcMessage;
            
            this.DocumentManager.Parser.StartParsing += this.OnStartParsing;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DocumentManager.BeforeContextMenu -= OnBeforeContextMenu;
                this.DocumentManager.DocumentModel.ModelChanged -= OnDocumentModelChanged;
                this.DocumentManager.TextAreaHookInvoked -= OnTextAreaWndProcMessage;
                
                this.DocumentManager.Parser.StartParsing -= this.OnStartParsing;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Gets a collection of all errors.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public RuleDocumentErrorCollection Errors
        {
            get { return _errors; }
        }

        /* Validation --------------------------------------------------------- */

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Validates the document, showing progress.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public void ValidateDocument()
        {
            try
            {
                // BeginUpdate and EndUpdate bracket the parse and the ruleflow validation, so the
                // collection sees one batch; the finally makes sure EndUpdate runs even if parsing
                // throws.
                Errors.BeginUpdate();
                // Rules are parsed before ruleflows are validated, so each ruleflow is checked
                // against freshly parsed rules.
                this.DocumentManager.Parser.ParseDocument(true);
                ValidateRuleflows();
            }
            finally
            {
                Errors.EndUpdate();
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Validates all ruleflows.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        private void ValidateRuleflows()
        {
            ProgressDialog progressDialog = DocumentManager.AddIn.ProgressDialog;
            // If a progress dialog is running, it is pushed straight to its maximum: ruleflow
            // validation does not report progress step by step. With maximum 100 and value 70, the
            // increment is 30.
            if (progressDialog.InProgress)
            {
                progressDialog.IncrementProgress(
                    (progressDialog.ProgressMaximum - progressDialog.ProgressValue), null);
            }
            foreach (RuleDocumentArtifact ruleflow in this.DocumentManager.DocumentModel.SelectArtifacts(RuleArtifactType.Ruleflow, true))
            {
                ValidateRuleflow(ruleflow);
            }
        }

        // --------------------------------------------------------------------------------------------
        /// <summary>
        /// Validator for ruleflows.
        /// </summary>
        // --------------------------------------------------------------------------------------------
        private class RuleflowValidator : Validator
        {
            private readonly RuleDocumentArtifact _ruleflow;
            private readonly List<RuleDocumentError> _errorList = new List<RuleDocumentError>();

            // ------------------------------------------------------------------------------------
            /// <summary>
            /// Creates a ruleflow validator.
            /// </summary>
            /// <param name="docManager">Document manager.</param>
            /// <param name="ruleflow">Ruleflow in which to search errors.</param>
            // ------------------------------------------------------------------------------------
            public RuleflowValidator(RuleDocumentManager docManager, RuleDocumentArtifact ruleflow)
                : base(docManager.Parser)
            {
                _ruleflow = ruleflow;
                // IRL code found in the ruleflow is not treated as an error by this validator.
                this.TreatIrlCodeAsError = false;
            }

            /* Errors ------------------------------------------------------------- */

            // ------------------------------------------------------------------------------------
            /// <summary>
            /// Gets a collection of possible errors encountered while validating the ruleflow.
            /// </summary>
            // ------------------------------------------------------------------------------------
            public IEnumerable<RuleDocumentError> Errors
            {
                get { return _errorList; }
            }

            /* Events ------------------------------------------------------------- */

            // ------------------------------------------------------------------------------------
            /// <inheritdoc />
            // ------------------------------------------------------------------------------------
            protected override void OnValidationEvent ( ValidationEventArgs args )
            {
                base.OnValidationEvent(args);
                // Unknown stays as the code only for a severity not listed below.
                RuleDocumentErrorCode code = RuleDocumentErrorCode.Unknown;
                switch (args.Error.Severity)
                {
                    case ILOG.Rules.Utilities.ErrorMessageSeverity.Warning:
                    case ILOG.Rules.Utilities.ErrorMessageSeverity.Info:
                        code = RuleDocumentErrorCode.RuleflowWarning;
                        break;
                    case ILOG.Rules.Utilities.ErrorMessageSeverity.Error:
                    case ILOG.Rules.Utilities.ErrorMessageSeverity.SystemError:
                        code = RuleDocumentErrorCode.RuleflowError;
                        break;
                }
                ILOG.Rules.Utilities.ErrorMessage errorMessage = args.Error;
                // With an origin, the message reads "origin: text"; with a null or empty origin
                // only the text is kept.
                string message = String.IsNullOrEmpty(errorMessage.Origin) ? errorMessage.MessageText :
                    "{0}: {1}".FormatString(errorMessage.Origin, errorMessage.MessageText);
                _errorList.Add(_ruleflow.CreateError(message, code, errorMessage));
            }

            // ------------------------------------------------------------------------------------
            /// <inheritdoc />
            // ------------------------------------------------------------------------------------
            protected override void OnValidationStarting(EventArgs e)
            {
                base.OnValidationStarting(e);
                // Clearing on start means a validator that validates twice reports only the latest
                // run.
                _errorList.Clear();
            }
        }
        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Updates errors of a ruleflow, except ruleflows in raw XML.
        /// </summary>
        /// <param name="ruleflow">Ruleflow owning the XML definition we want.</param>
        // ----------------------------------------------------------------------------------------
        public void ValidateRuleflow(RuleDocumentArtifact ruleflow)
        {
            XmlDocument ruleflowDefinition = RuleDocumentStore.GetRuleflowDefinition(ruleflow);
            // A ruleflow without an XML definition is skipped, and its error list and ErrorState
            // are left exactly as they were.
            if (ruleflowDefinition == null)
            {
                return;
            }

            // A fresh validator per ruleflow keeps errors from one ruleflow out of the next one's
            // list; OnValidationStarting also clears the list if the same validator is reused.
            RuleflowValidator validator = new RuleflowValidator(DocumentManager, ruleflow);
            validator.Validate(string.Empty, ruleflowDefinition);
            // Errors are added under the ruleflow that owns them, so Errors.Clear(artifact) can
            // later drop exactly this ruleflow's entries.
            Errors.AddRange(ruleflow, validator.Errors);

            // Any error at Error level makes the whole ruleflow Error; warnings alone give
            // Warning, and an empty list resets the state to NoError so an earlier error state
            // does not linger.
            if (validator.Errors.Any())
            {
                // Only the Error level counts here; a message mapped from SystemError becomes
                // RuleflowError, but its ErrorLevel is whatever CreateError derives, so this test
                // goes by ErrorLevel rather than the code.
                bool hasAnyError = validator.Errors.Any((RuleDocumentError error) => error.ErrorLevel == 1);
                ruleflow.ErrorState = hasAnyError ? RuleArtifactErrorState.Error : RuleArtifactErrorState.Warning;
            }
            else
            {
                ruleflow.ErrorState = RuleArtifactErrorState.NoError;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Parses a single artifact.
        /// </summary>
        /// <param name="artifact">BRL rule document artifact to parse.</param>
        // ----------------------------------------------------------------------------------------
        public void ValidateArtifact(RuleDocumentArtifact artifact)
        {
            if (artifact.IsA(RuleArtifactType.Ruleflow))
            {
                ValidateRuleflow(artifact);
            }
            else if (artifact.IsA(RuleArtifactType.BrlRule))
            {
                DocumentManager.Parser.ParseRule(artifact, true, true);
            }
        }

        /* Error tips and context menu ---------------------------------------- */

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Returns true if this validator is currently showing its context menu.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        private bool IsShowingContextMenu
        {
            get { return (_fixContextMenu != null) && _fixContextMenu.Visible; }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender">Document manager.</param>
        /// <param name="e">Arguments.</param>
        // ----------------------------------------------------------------------------------------
        private void OnBeforeContextMenu(object sender, BeforeContextMenuArgs e)
        {
            /* If the error tip is currently displayed, remove it. */
            if (IsShowingErrorTip)
            {
                _errorTipWindow.CloseTip();
            }

            // Find error at last selection position.
            if (DocumentManager.SelectionService.SelectedPart == RuleSelectionPart.RuleBody &&
                e.Selection.Type == WdSelectionType.wdSelectionIP)
            {
                RuleDocumentArtifact artifact = DocumentManager.SelectedRuleArtifact;
                int pos = artifact.PositionToOffset(DocumentManager.Application.Selection.Start);
                // A negative offset means the caret is outside the selected rule's text, so there
                // is no error to look up.
                if (pos >= 0)
                {
                    RuleParsingError error = artifact.GetErrorAt(pos);
                    if (error != null)
                    {
                        // The menu is created once and reused; later calls only empty its items
                        // before refilling them.
                        if (_fixContextMenu == null)
                        {
                            _fixContextMenu = new ContextMenuStrip();
                            _fixContextMenu.Renderer = new RsoContextMenuRenderer();
                            _fixContextMenu.ForeColor = RsoUITheme.MenuForeground;
                        }
                        else
                        {
                            _fixContextMenu.Items.Clear();
                        }
                        FillFixProposalDropDown(_fixContextMenu, artifact, error);
                        _fixContextMenu.Show(WordUtilities.GetCaretPosition(DocumentManager.Application.ActiveWindow));
                        // Cancelling stops Word from showing its own context menu on top of the
                        // fix menu.
                        e.Cancel = true;
                    }
                }
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender">Document manager.</param>
        /// <param name="args">Cause of the event.</param>
        // ----------------------------------------------------------------------------------------
        private void OnDocumentModelChanged(object sender, ILOG.Rules.Model.RuleModelChangedEventArgs args)
        {
            // Removing an artifact drops only its errors; clearing the model drops all errors, so
            // no error outlives the artifact it points at.
            if (args.Action == ILOG.Rules.Model.RuleModelChangeAction.ElementRemoved)
            {
                RuleDocumentArtifact artifact = args.Element as RuleDocumentArtifact;
                if (artifact != null)
                {
                    Errors.Clear(artifact);
                }
            }
            else if (args.Action == ILOG.Rules.Model.RuleModelChangeAction.Refresh)
            {
                Errors.Clear();
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Returns true if the error tip window is currently displaying a tip.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        private bool IsShowingErrorTip
        {
            get { return _errorTipWindow != null && _errorTipWindow.Visible; }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler.  Closes the error tip, if visible.
        /// </summary>
        /// <param name="sender">Document manager.</param>
        /// <param name="args">Cause of the event.</param>
        // ----------------------------------------------------------------------------------------
        private void OnStartParsing(object sender, RuleParserEventArgs args)
        {
            // Parsing can move or replace errors, so a tip still showing would describe text that
            // is out of date.
            if (IsShowingErrorTip)
            {
                CloseErrorTip();
            }
        }

/* Error tips --------------------------------------------------------- */

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler for all WndProc message sent to the document's active text area.
        /// </summary>
        /// <param name="sender">Text area WndProc hook.</param>
        /// <param name="e">Event arguments containing information about the message.</param>
        // ----------------------------------------------------------------------------------------
        private void OnTextAreaWndProcMessage(object sender, WndProcHookEventArgs e)
        {
            // Message.LParam contains the client coordinates of the cursor.
            switch (e.Message.Msg)
            {
                case Win32.WM_MOUSEMOVE:
                    // While a tip is showing, every move is hit-tested at once so the tip closes
                    // as soon as the pointer leaves it; otherwise the test waits for the delayed
                    // action so that a tip appears only once the mouse rests.
                    if (IsShowingErrorTip)
                    {
                        // Get mouse pointer's position relative to client area.
                        Win32.POINT pt = Win32.LParamToPOINT(e.Message.LParam.ToInt32());
                        // Convert to screen coordinates.
                        Win32.ClientToScreen(((WndProcHook) sender).Handle, ref pt);
                        HitTest(new Point(pt.x, pt.y));
                    }
                    else if (!IsShowingContextMenu)
                    {
                        _hitTestAction.Execute();
                    }
                    break;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Closes the error tip if it is visible.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        private void CloseErrorTip()
        {
            // The pending hit test is cancelled too, otherwise it could reopen the tip just after
            // it closes.
            _hitTestAction.Cancel();
            _errorTipWindow.CloseTip();
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Event handler for when the mouse moved and stays at the same position for a certain
        /// length of time.
        /// </summary>
        /// <param name="sender">Timer.</param>
        /// <param name="e">Arguments.</param>
        // ----------------------------------------------------------------------------------------
        private void OnHitTest(object sender, EventArgs e)
        {
            if (IsShowingContextMenu)
                return;

            // Check if last known mouse position is on editor and on BRL text area.
            IntPtr ptrHwnd = DocumentManager.ActiveTextAreaHwnd;
            Win32.RECT r = new Win32.RECT();
            if (ptrHwnd == IntPtr.Zero || !Win32.GetWindowRect(ptrHwnd, ref r))
                return;
            Point p = Control.MousePosition;
            // An unchanged position means this spot was already tested, so no tip is reopened
            // after it closed while the mouse stayed still.
            if (p == _lastMousePosition)
                return;

            // The position is stored before the bounds check, so a rest outside the text area also
            // counts as tested.
            _lastMousePosition = p;

            // The bounds are inclusive on every edge; a pointer outside the text area window never
            // triggers a tip.
            if (p.X < r.left || p.X > r.right ||
                p.Y < r.top || p.Y > r.bottom)
                return;

            // Check if last known mouse position is on error.
            HitTest(p);
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Tests if an error is present at some position, and if one is found, displays an error 
        /// tip.
        /// </summary>
        /// <param name="p">Location of the mouse cursor in screen coordinates.</param>
        // ----------------------------------------------------------------------------------------
        private void HitTest(Point p)
        {
            /* If we are already showing the error tip, check if the error tip still contains
             * the mouse pointer.  If it doesn't, we need to close it. */
            if (IsShowingErrorTip)
            {
                // The tip stays open while the pointer is within the error's bounds grown by 4
                // pixels on each side; leaving that area closes it.
                if (!_errorTipRect.Contains(p))
                {
                    _errorTipWindow.CloseTip();
                }
                return;
            }
            
            /* Find whether or not there is an error, and if so, at what location. */
            try
            {
                Window window = DocumentManager.Document.ActiveWindow;
                var range = window.RangeFromPoint(p.X, p.Y) as Microsoft.Office.Interop.Word.Range;
                if (range == null)
                    return;

                RuleDocumentModel artifactCollection = DocumentManager.DocumentModel;
                foreach (RuleDocumentArtifact artifact in
                            artifactCollection.SelectArtifacts(RuleArtifactType.BrlRule, true))
                {
                    // Rules without parsing errors are skipped before any COM range call is made.
                    if (artifact.ParsingErrors.Count > 0)
                    {
                        var bodyRange = artifact.BodyRange;
                        if (bodyRange != null && range.InRange(bodyRange))
                        {
                            int offset = artifact.PositionToOffset(range.Start);

                            foreach (RuleParsingError error in artifact.ParsingErrors)
                            {
                                // Both ends are inclusive, so the caret just after the last
                                // character of an error still counts as on it.
                                if ((error.Offset <= offset) && (offset <= error.End))
                                {
                                    DisplayErrorTip(artifact, error, p);
                                    // Only the first matching error in the first matching rule
                                    // gets a tip.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Exception may be raised in RangeFromPoint function even if we checked
                // cursor type. The call to this function might throw a COMException
                // in non european languages (Japanese or Chinese...)
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Displays a tip where the error is.
        /// </summary>
        /// <param name="rule">The rule the error belongs to.</param>
        /// <param name="error">Error to display.</param>
        /// <param name="p">Location of the mouse cursor in screen coordinates.</param>
        // ----------------------------------------------------------------------------------------
        private void DisplayErrorTip(RuleDocumentArtifact rule, RuleParsingError error, Point p)
        {
            if (_errorTipWindow == null)
            {
                _errorTipWindow = new ErrorTipWindow();
                // Index 1 of the icon list is the error image.
                _errorTipWindow.ErrorImage = WordUIUtil.RuleDocErrorIcons.Images[1]; // 1: error image
            }

            Window activeWindow = DocumentManager.Document.ActiveWindow;
            MSWord.Range errorRange = rule.GetErrorRange(error);
            Rectangle errorBounds = WordUtilities.RangeToRectangle(activeWindow, errorRange);
            Point tooltipLocation;
            // Empty bounds mean the error range could not be measured, so the tip goes 32 pixels
            // below the pointer instead; otherwise it sits under the error's bottom edge, 10
            // pixels left of the pointer.
            if (errorBounds.IsEmpty)
            {
                // Default location below mouse cursor.
                tooltipLocation = p;
                tooltipLocation.Y += 32;
            }
            else
            {
                // Place below the error, slightly left of the mouse cursor.
                tooltipLocation = new Point(p.X - 10, errorBounds.Bottom);
            }
            // These bounds, inflated by 4 pixels on each side, are the area HitTest uses to keep
            // the tip open.
            _errorTipRect = WordUtilities.RangeToRectangle(DocumentManager.Document.ActiveWindow, errorRange);
            _errorTipRect.Inflate(4, 4);

            _errorTipWindow.ShowTip(WordUtilities.GetHwnd(DocumentManager.Application), rule, error, tooltipLocation, false);
        }

        /* Fix proposals ------------------------------------------------------ */

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Compares two fix proposal, for sorting.
        /// </summary>
        /// <param name="fix1"></param>
        /// <param name="fix2"></param>
        /// <returns></returns>
        // ----------------------------------------------------------------------------------------
        private static int CompareFixProposals(RuleDocumentErrorFix fix1, RuleDocumentErrorFix fix2)
        {
            // Proposals sort by SortIndex first; within one index, parsing fixes with smaller
            // relevant distance come first, and anything else falls back to message text order.
            if (fix1.SortIndex == fix2.SortIndex)
            {
                if (fix1 is RuleParsingErrorFix && fix2 is RuleParsingErrorFix)
                {
                    float value1 = ((RuleParsingErrorFix)fix1).FixProposal.GetRelevantDistance();
                    float value2 = ((RuleParsingErrorFix)fix2).FixProposal.GetRelevantDistance();
                    if (value1 != value2)
                    {
                        return value1 < value2 ? -1 : 1;
                    }
                }
                return fix1.Message.CompareTo(fix2.Message);
            }
            return fix1.SortIndex.CompareTo(fix2.SortIndex);
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Finds all fix proposals for an error.
        /// </summary>
        /// <param name="rule">The rule that the error belongs to.</param>
        /// <param name="error">Error.</param>
        /// <param name="maxProposalCount">Maximum number of proposals we return.</param>
        // ----------------------------------------------------------------------------------------
        public static IEnumerable<RuleDocumentErrorFix> ComputeFixProposals(
            RuleDocumentArtifact rule, RuleParsingError error, int maxProposalCount)
        {
            if (error is MissingRuleBodyError)
            {
                yield return new MissingRuleBodyFix(rule);
            }
            else if (error is NestedControlIxbeLixBodyError)
            {
                yield return new NestedControlIxbeLixBodyFix(rule);
            }
            else if (error is RulePlaceHolderError)
            {
                // Propose the predictions available at the place holder location.
                RulePlaceHolderError placeHolderError = (RulePlaceHolderError) error;
                RulePlaceHolder placeHolder = placeHolderError.PlaceHolder;
                IlrBRLPredictions proposals = new IlrBRLPredictions();
                // Proposals are kept unmerged, so each prediction becomes its own fix.
                proposals.SetMergeProposal(false);
                rule.DocumentManager.Parser.Predict(
                    rule, placeHolder.Offset,
                    placeHolder.Node,
                    rule.DocumentManager.Editor.TemplateCompletionEnabled,
                    proposals);
                // Only placeholder predictions are capped at maxProposalCount; other error types
                // may return more proposals.
                int n = Math.Min(maxProposalCount, proposals.Count);
                foreach (IlrParserPrediction prediction in 
                    proposals.Cast<IlrParserPrediction>().Take(n))
                {
                    yield return new RulePlaceHolderErrorFix(rule, placeHolderError, prediction);
                }
            }
            else if (error.IsFixable)
            {
                RuleParser ruleParser = rule.DocumentManager.Parser.GetRuleParser(rule);
                // Vocabulary marker proposals are filtered out, so they never appear in the menu.
                foreach (var p in error.GetFixProposals(ruleParser).Where(
                                    candidate => !(candidate is IlrBRLMarkerVocabularyFixProposal)))
                {
                    yield return new RuleTextFix(rule, error, p);
                }
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Opens the rule flow editor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        // ----------------------------------------------------------------------------------------
        private static void OnOpenRuleflowEditor(object sender, EventArgs e)
        {
            RuleDocumentArtifact artifact = (RuleDocumentArtifact) ((ToolStripItem) sender).Tag;
            artifact.DocumentManager.RuleflowEditor.StartEdit(artifact);
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Fills a drop-down control with all possible fixes corresponding to a RuleDocumentError
        /// object.
        /// </summary>
        /// <param name="dropDown">Drop-down control.</param>
        /// <param name="artifact">Artifact in which we are moving the cursor.</param>
        /// <param name="docError">Error, from which we will retrieve possible fixes.</param>
        // ----------------------------------------------------------------------------------------
        public static void FillFixProposalDropDown(ToolStripDropDown dropDown, RuleDocumentArtifact artifact, RuleDocumentError docError)
        {
            RuleParsingError e = docError.Cause as RuleParsingError;
            // Parsing errors take priority; a document error with any other code and no parsing
            // cause leaves the drop-down untouched.
            if (e != null)
            {
                FillFixProposalDropDown(dropDown, artifact, e);
            }
            else if (docError.ErrorCode == RuleDocumentErrorCode.RuleflowError ||
                        docError.ErrorCode == RuleDocumentErrorCode.RuleflowWarning)
            {
                // Ruleflow errors cannot be fixed in place, so the only entry opens the ruleflow
                // editor on this artifact.
                dropDown.Items.Clear();
                string text = WordAddInMessages.GetString("RF.ErrorFix.EditRuleflow", artifact.Name);
                ToolStripItem item = dropDown.Items.Add(text);
                item.Tag = artifact;
                item.Click += OnOpenRuleflowEditor;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Fills a drop-down control with all possible fixes corresponding to a 
        /// RuleParsingError object.
        /// </summary>
        /// <param name="dropDown">Drop-down control.</param>
        /// <param name="rule">Rule in which to look for error fixes.</param>
        /// <param name="parsingError">Error, from which we will retrieve possible fixes.</param>
        // ----------------------------------------------------------------------------------------
        public static void FillFixProposalDropDown(ToolStripDropDown dropDown, RuleDocumentArtifact rule,
            RuleParsingError parsingError)
        {
            dropDown.Items.Clear();

            // The sequence is lazy: Any() runs the prediction once and the foreach runs it again,
            // so the proposals are computed twice.
            IEnumerable<RuleDocumentErrorFix> fixProposals = ComputeFixProposals(rule, parsingError, 8);
            if (fixProposals.Any())
            {
                EventHandler fixHandler = OnFixError;
                // The bold font marks text-substitution fixes apart from the other kinds.
                System.Drawing.Font boldFont = new System.Drawing.Font(dropDown.Font, FontStyle.Bold);
                int sortIndex = -1;
                foreach (RuleDocumentErrorFix fixProposal in fixProposals)
                {
                    // Proposals are expected to come grouped by SortIndex; a separator goes
                    // between groups but never before the first. A SortIndex of -1 on the first
                    // proposal would not count as a new group.
                    if (fixProposal.SortIndex != sortIndex)
                    {
                        if (sortIndex != -1)
                        {
                            dropDown.Items.Add("-");
                        }
                        sortIndex = fixProposal.SortIndex;
                    }
                    ToolStripItem item = dropDown.Items.Add(fixProposal.Message);
                    item.Tag = fixProposal;
                    if (fixProposal is RuleTextFix)
                    {
                        item.Font = boldFont;
                    }
                    item.Click += fixHandler;
                }
            }
            else
            {
                // Add custom menu entry to "No suggestion" message
                dropDown.Items.Add(WordAddInMessages.GetString("NoSuggestionText")).Enabled = false;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Fixes an error by substituting the text in proposal.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        // ----------------------------------------------------------------------------------------
        private static void OnFixError(object sender, EventArgs e)
        {
            RuleDocumentErrorFix errorFix = (RuleDocumentErrorFix) ((ToolStripItem) sender).Tag;
            errorFix.ApplyFix();
        }

        #region Syntax checking

        /* BRL syntax checking ------------------------------------------------ */

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the syntax checker state.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public RuleSyntaxCheckerState SyntaxCheckerState
        {
            get
            {
                // With no checker window open, the state is Stopped.
                if (_syntaxChecker == null)
                {
                    return RuleSyntaxCheckerState.Stopped;
                }
                return _syntaxChecker.CheckerState;
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Raised when the syntax checker state has changed.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public event EventHandler SyntaxCheckerStateChanged;

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Raises event
        /// </summary>
        // ----------------------------------------------------------------------------------------
        internal void CallSyntaxCheckerStateChanged()
        {
            // The ribbon is refreshed before the event handlers are called, so its check-syntax
            // control reflects the new state.
            this.DocumentManager.AddIn.Ribbon.InvalidateCheckRuleSyntax();
            if (this.SyntaxCheckerStateChanged != null)
            {
                this.SyntaxCheckerStateChanged(this, EventArgs.Empty);
            }
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// Starts the syntax checker.
        /// </summary>
        // ----------------------------------------------------------------------------------------
        public void StartSyntaxChecker()
        {
            if (_syntaxChecker == null)
            {
                _syntaxChecker = new RuleSyntaxChecker(this);
                _syntaxChecker.Closing += OnCheckerDialogClosing;
                // The window is centred on Word's main window only the first time; after it has
                // closed, it reopens at the last bounds it had.
                if (_syntaxCheckerBounds == Rectangle.Empty)
                {
                    Window activeWindow = this.DocumentManager.Application.ActiveWindow;
                    try
                    {
                        IntPtr hwnd = WordUtilities.GetHwnd(this.DocumentManager.Application);
                        Win32.RECT r = new Win32.RECT();
                        Win32.GetWindowRect(hwnd, ref r);
                        // Centring example: a Word window from 0 to 1000 wide and a 400-pixel
                        // checker gives a left edge of (0 + 1000 - 400) / 2 = 300.
                        _syntaxCheckerBounds = new Rectangle(
                            (r.left + r.right - _syntaxChecker.Width) / 2,
                            (r.top + r.bottom - _syntaxChecker.Height) / 2,
                            _syntaxChecker.Width,
                            _syntaxChecker.Height);
                    }
                    catch
                    {
                        // If the Word window bounds cannot be read, the checker opens 200 pixels
                        // in from the active window's top-left corner.
                        _syntaxCheckerBounds = new Rectangle(
                            activeWindow.Left + 200,
                            activeWindow.Top + 200,
                            _syntaxChecker.Width,
                            _syntaxChecker.Height);
                    }
                }
                _syntaxChecker.SetDesktopBounds(
                    _syntaxCheckerBounds.X,
                    _syntaxCheckerBounds.Y,
                    _syntaxCheckerBounds.Width, 
                    _syntaxCheckerBounds.Height);
            }
            // Calling this again while the window is open only restarts the check; the window
            // keeps its bounds.
            _syntaxChecker.StartCheck();
        }

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// When the rule syntax checker is closed, clear our reference to it.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        // ----------------------------------------------------------------------------------------
        private void OnCheckerDialogClosing(object sender, CancelEventArgs e)
        {
            // The bounds are saved before the reference is cleared, so the next StartSyntaxChecker
            // reopens the window where it was.
            this._syntaxCheckerBounds = _syntaxChecker.DesktopBounds;
            _syntaxChecker = null;
            this.CallSyntaxCheckerStateChanged();
        }

        #endregion
    }

    /* Other errors ------------------------------------------------------- */

    // ------------------------------------------------------------------------------------
    /// <summary>
    /// An error indicating that a rule misses its body.
    /// </summary>
    // ------------------------------------------------------------------------------------
    internal class MissingRuleBodyError : RuleParsingError
    {
        // --------------------------------------------------------------------------------
        /// <summary>
        /// Creates an error
        /// </summary>
        // --------------------------------------------------------------------------------
        public MissingRuleBodyError()
            : base(0, 0)
        {
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        /// Gets the marker for this error message.
        /// </summary>
        // --------------------------------------------------------------------------------
        public override IlrBRLMarker Marker
        {
            // No marker exists because the error is not tied to any BRL text.
            get { return null; }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        /// Gets the error message.
        /// </summary>
        // --------------------------------------------------------------------------------
        public override string Message
        {
            get { return WordAddInMessages.GetString("MissingRuleBody.ErrorMessage"); }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        /// Gets this error's severity level, where 0 represents a warning, 1 represents 
        /// an error, and 2 represents a critical error.
        /// </summary>
        // --------------------------------------------------------------------------------
        public override RuleParsingErrorLevel ErrorLevel
        {
            get { return RuleParsingErrorLevel.CriticalError; }
        }
    }

    // --------------------------------------------------------------------------------------
    /// <summary>
    /// An error type for nested control structures.
    /// </summary>
    // --------------------------------------------------------------------------------------
    internal class NestedControlIxbeLixBodyError : RuleParsingError
    {
        // ----------------------------------------------------------------------------------
        /// <summary>
        /// Creates an error.
        /// </summary>
        // ----------------------------------------------------------------------------------
        public NestedControlIxbeLixBodyError()
            : base(0, 0)
        {
        }

        // ----------------------------------------------------------------------------------
        /// <summary>
        /// Gets the marker for this error message.
        /// </summary>
        // ----------------------------------------------------------------------------------
        public override IlrBRLMarker Marker
        {
            get { return null; }
        }

        // ----------------------------------------------------------------------------------
        /// <summary>
        /// Gets the error message.
        /// </summary>
        // ----------------------------------------------------------------------------------
        public override string Message
        {
            get { return WordAddInMessages.GetString("NestedControlIxbeLixBody.ErrorMessage");  }
        }

        // ----------------------------------------------------------------------------------
        /// <summary>
        /// Gets this error's severity level, where 0 represents a warning, 1 represents 
        /// an error, and 2 represents a critical error.
        /// </summary>
        // ----------------------------------------------------------------------------------
        public override RuleParsingErrorLevel ErrorLevel
        {
            get { return RuleParsingErrorLevel.CriticalError; }
        }
    }
}
