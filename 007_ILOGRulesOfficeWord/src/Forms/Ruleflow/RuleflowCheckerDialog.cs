/*
 * Runs a modeless, step-by-step walk through ruleflow elements that report errors, showing one
 * error at a time with its explanation and any fix proposals. StartCheckCore sets up an element
 * enumerator. GoToNextError and GoToNextElement then advance a per-element error enumerator,
 * select each element with errors in the editor, and refill the labels and suggestion list through
 * OnCurrentErrorChanged. The ignore, next-element and apply buttons all feed back into
 * GoToNextError, and StopCheck ends the check when it returns false. Losing activation suspends
 * the check, and resuming starts a fresh check from the editor's current selection rather than
 * continuing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ILOG.Diagrammer;
using ILOG.Rules.Collections;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Utilities;
using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;
using Drawing = System.Drawing;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {

    /// <summary>Manages the actions related to detecting and fixing Ruleflow errors.</summary>
    internal class RuleflowCheckerDialog : System.Windows.Forms.Form {
        readonly RuleDocumentManager _docManager;

        /// <summary>
        /// The element whose errors _errorEnumerator walks; null means the next GoToNextError must
        /// first move on to another element.
        /// </summary>
        IRuleflowElement _currentElement;

        IEnumerable<IRuleflowElement> _elements;
        IEnumerator<IRuleflowElement> _elementEnumerator;
        /// <summary>
        /// Enumerates the errors of _currentElement; it is rebuilt from fresh errors after a fix,
        /// so errors that no longer exist are not shown.
        /// </summary>
        IEnumerator<ErrorMessage> _errorEnumerator;

        ErrorMessage _currentError;
        readonly RuleflowErrorExplanationControl _explanationControl;
        /// <summary>
        /// Set only while ApplyFix runs and cleared in a finally block, so it cannot stay set if
        /// the fix throws; OnDeactivate reads it.
        /// </summary>
        bool _applyingFix;

        public RuleflowCheckerDialog() : this(null) {
        }
        RuleflowCheckerState _checkerState = RuleflowCheckerState.Stopped;
        /// <summary>
        /// When false, as CheckError sets it, StopCheck closes the dialog without showing the
        /// completion message.
        /// </summary>
        bool _reportCheckComplete = true;

        internal RuleflowCheckerDialog(RuleDocumentManager docManager) {
            _docManager = docManager;

            InitializeComponent();

            _explanationControl = new RuleflowErrorExplanationControl { Dock = System.Windows.Forms.DockStyle.Fill };
            _explanationPanel.Controls.Add(_explanationControl);

            InitializeAppearance();
        }

        void InitializeAppearance() {
            BackColor = RsoUITheme.DialogBackground;
            Font = RsoUITheme.DialogFont;
            System.Drawing.Font boldFont = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
            // One bold font, derived from the dialog font, is shared by all four caption labels.
            _suggestionsCaption.Font = _explanationsCaption.Font = _errorCaption.Font = _ruleCaption.Font = boldFont;
        }

        protected RuleDocumentManager DocumentManager {
            get { return _docManager; }
        }

        /// <summary>Gets the element that is currently displayed on the error checker.</summary>
        protected IRuleflowElement CurrentElement {
            get { return _elementEnumerator != null ? _elementEnumerator.Current : null; }
        }

        RsoRuleflowEditor Editor {
            get { return _docManager.RuleflowEditor.Editor; }
        }

        public RuleflowCheckerState CheckerState {
            get { return _checkerState; }
            private set {
                if (_checkerState != value) {
                    _checkerState = value;
                    // Entering Suspended swaps Ignore for Resume, disables the next-element button
                    // and empties the suggestion list so nothing stale can be applied. The Apply
                    // button state is then recomputed, which keeps it disabled while suspended.
                    bool suspended = _checkerState == RuleflowCheckerState.Suspended;
                    _ignoreButton.Visible = !suspended;
                    _resumeButtom.Visible = suspended;
                    _gotoNextElementButton.Enabled = !suspended;
                    if (suspended) _suggestionsListBox.Items.Clear();
                    UpdateChangeButtonState();
                }
            }
        }

        #region Start/stop check
        public void StartCheck(IEnumerable<IRuleflowElement> elements) {
            StartCheckCore(elements, null, true);
        }

        public void CheckError(IRuleflowElement element, ErrorMessage error) {
            // Checks a single known error on one element; the element list has one entry and
            // completion is not reported.
            StartCheckCore(new[] { element }, error, false);
        }

        void StartCheckCore(IEnumerable<IRuleflowElement> elements, ErrorMessage error, bool reportCheckComplete) {
            _reportCheckComplete = reportCheckComplete;
            _currentError = null;
            _currentElement = null;
            // With no element list, the walk starts from the selected ruleflow element, or from
            // the first start task if none is selected, covers the graph reached from it, and ends
            // with the root element.
            if (elements == null) {
                List<IRuleflowElement> elementList = new List<IRuleflowElement>();
                IRuleflowElement startElement = Editor.Selection.PrimarySelection as IRuleflowElement;
                if (startElement == null) startElement = Editor.FirstStartTask;
                elementList.AddRange(RFGraphModelHelper.SelectGraph(Editor.GraphModel, startElement, false).OfType<IRuleflowElement>());
                elementList.Add(Editor.RootElement);
                elements = elementList;
            }
            _elements = elements;
            _elementEnumerator = elements.GetEnumerator();

            if (error != null) {

                // For a given error, the element is taken directly and its enumerator holds only
                // that error, so the following GoToNextError(false) shows it without calling
                // GetErrors; after it, the one-element walk ends.
                _currentElement = _elementEnumerator.MoveNext() ? _elementEnumerator.Current : null;
                _errorEnumerator = new SingletonCollection(error).GetEnumerator().Cast<ErrorMessage>();
                UpdateElementNameLabel();
            }
            // The state becomes Active, and the dialog is shown owned by the editor's top-level
            // window, only when at least one error was found; otherwise the check stops at once.
            if (GoToNextError(false)) {
                CheckerState = RuleflowCheckerState.Active;
                if (!this.Visible) {
                    IntPtr hWnd = Win32.GetTopLevelWindow(Editor.Handle);
                    Show(new Win32Window(hWnd));
                }
            } else { 
                StopCheck();
            }
        }

        void StopCheck() {
            if (this.Visible) this.Close();
            if (_reportCheckComplete) {
                string text = WordAddInMessages.GetString("RF.CheckComplete.Message");
                DocumentManager.AddIn.ShowMessage(null, text, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region Error navigation

        /// <summary>Selects the next error to display.</summary>
        /// <param name="skipCurrentElement">true to skip any remaining errors on the current rule.</param>
        bool GoToNextError(bool skipCurrentElement) {
            bool elementChanged = false;
            // Example: elements A (no errors) and B (two errors). The first call has no current
            // element, so GoToNextElement skips A, picks B, and MoveNext yields B's first error. A
            // later call with false yields the second. The next call finds MoveNext false,
            // recurses with true, finds no further element and returns false, so the caller stops
            // the check.
            if (skipCurrentElement || _currentElement == null) {
                GoToNextElement();
                elementChanged = true;
            }
            if (_currentElement != null) {
                _currentError = _errorEnumerator != null && _errorEnumerator.MoveNext() ? _errorEnumerator.Current : null;
                // The recursive call moves to the next element with errors and refreshes the
                // display itself; if none remains, _currentElement and _currentError stay null.
                if (_currentError == null) GoToNextError(true);
            }
            if (_currentError != null) {
                if (elementChanged) {
                    UpdateElementNameLabel();
                }
                OnCurrentErrorChanged();
                return true;
            }
            return false;
        }

        void UpdateElementNameLabel() {
            // Newlines in the display name become spaces; with no current element the label is
            // cleared.
            _elementNameLabel.Text = _currentElement != null ? _currentElement.DisplayName.ReplaceNewLines(" ") : null;
        }

        void OnCurrentErrorChanged() {
            IList<RuleflowErrorFixProposal> proposals = null;
            if (_currentError != null) {
                _errorLabel.Text = _currentError.MessageText;
                // The error info supplies the explanation text and image and computes the fix
                // proposals against the editor.
                RuleflowErrorInfo errorInfo = RuleflowErrorInfo.GetErrorInfo(Editor, _currentElement, _currentError);

                _explanationControl.ExplanationText = errorInfo.ExplanationText;
                _explanationControl.ExplanationImage = errorInfo.ExplanationImage;
                proposals = errorInfo.ComputeFixProposals(Editor);
            } else {
                _errorLabel.Text = string.Empty;
                _explanationControl.ExplanationText = null;
                _explanationControl.ExplanationImage = null;
            }

            // Updates are batched between BeginUpdate and EndUpdate, with EndUpdate in a finally
            // block so redrawing resumes even if filling the list throws.
            try {
                _suggestionsListBox.BeginUpdate();
                _suggestionsListBox.Items.Clear();
                // With proposals, the first one is preselected; without any, the list is disabled
                // and holds only the NoSuggestion placeholder, which cannot be applied.
                if (proposals != null && proposals.Count > 0) {
                    _suggestionsListBox.Enabled = true;
                    _suggestionsListBox.Items.AddRange(proposals.ToArray());
                    _suggestionsListBox.SelectedIndex = 0;
                } else {
                    _suggestionsListBox.Enabled = false;
                    _suggestionsListBox.Items.Add(RuleflowErrorFixProposal.NoSuggestion);
                    _suggestionsListBox.SelectedIndex = -1;
                }
            } finally {
                _suggestionsListBox.EndUpdate();
            }
        }

        void GoToNextElement() {
            _currentError = null;
            _errorEnumerator = null;
            _currentElement = null;
            // Loops until an element with at least one error is found or the enumerator ends; null
            // elements and elements without errors leave _currentElement null.
            while (_errorEnumerator == null && _elementEnumerator.MoveNext()) {
                _currentElement = _elementEnumerator.Current;
                if (_currentElement != null) {
                    IEnumerable<ErrorMessage> errorList = _currentElement.GetErrors();
                    if (errorList.Any()) {
                        _errorEnumerator = errorList.GetEnumerator();
                    } else {
                        _currentElement = null;
                    }
                }
            }
            GraphicObject currentGraphObject = _currentElement as GraphicObject;
            // The element found is selected in the editor; null is passed when it is not a
            // GraphicObject or no element was found.
            Editor.Selection.SetSelectedObjects(currentGraphObject != null ? new[] { currentGraphObject } : null);
        }

        void OnIgnoreError(object sender, EventArgs e) {
            if (!GoToNextError(false)) StopCheck();
        }

        void OnGotoNextElement(object sender, EventArgs e) {
            // Skips any remaining errors on the current element and moves to the next element that
            // has errors.
            if (!GoToNextError(true)) StopCheck();
        }

        protected override void OnDeactivate(EventArgs e) {
            if (!_applyingFix) // don't auto-suspend after applying a fix
                CheckerState = RuleflowCheckerState.Suspended;
            base.OnDeactivate(e);
        }

        void OnResumeCheck(object sender, EventArgs e) {
            // Resuming discards the current position and starts a fresh check from the current
            // selection, since the ruleflow may have been edited while the check was suspended.
            StartCheck(null);
        }

        #endregion

        #region Fix proposal navigation

        void OnCancelCheck(object sender, EventArgs e) {
            Close();
        }

        void OnApplyFix(object sender, EventArgs e) {
            RuleflowErrorFixProposal proposal = _suggestionsListBox.SelectedItem as RuleflowErrorFixProposal;
            bool modified = false;
            if (proposal != null) {
                try {
                    _applyingFix = true;
                    modified = proposal.ApplyFix();
                } finally {
                    _applyingFix = false;
                }
                if (modified) {
                    Editor.Validate();
                    // After a change the editor is revalidated. If the element was removed,
                    // clearing _currentElement makes GoToNextError move to the next element;
                    // otherwise its errors are read afresh, so the next error shown is the first
                    // one that remains.
                    if (!Editor.Content.Objects.Contains((GraphicObject)_currentElement)) _currentElement = null;
                    else _errorEnumerator = _currentElement.GetErrors().GetEnumerator();
                }
            }
            // A fix that changes nothing leaves the current error displayed; only a change
            // advances the check, which stops when no error remains.
            if (modified && !GoToNextError(false)) StopCheck();
            UpdateChangeButtonState();
        }

        void OnSelectSuggestion(object sender, EventArgs e) {
            UpdateChangeButtonState();
        }

        void OnSuggestionDoubleClick(object sender, EventArgs e) {
            // Applies the fix only when Apply is enabled, so double-clicking the placeholder or a
            // suspended check does nothing.
            if (_applyButton.Enabled) OnApplyFix(_applyButton, e);
        }

        void UpdateChangeButtonState() {
            RuleflowErrorFixProposal currentProposal = _suggestionsListBox.SelectedItem as RuleflowErrorFixProposal;
            // Apply requires a check that is not suspended and a selected proposal that carries a
            // fix.
            _applyButton.Enabled = _checkerState != RuleflowCheckerState.Suspended && currentProposal != null && currentProposal.CanFix;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleflowCheckerDialog));
            this._suggestionsListBox = new System.Windows.Forms.ListBox();
            this._suggestionsCaption = new System.Windows.Forms.Label();
            this._applyButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._ruleCaption = new System.Windows.Forms.Label();
            this._elementNameLabel = new System.Windows.Forms.Label();
            this._errorCaption = new System.Windows.Forms.Label();
            this._errorLabel = new System.Windows.Forms.Label();
            this._explanationPanel = new System.Windows.Forms.Panel();
            this._gotoNextElementButton = new System.Windows.Forms.Button();
            this._explanationsCaption = new System.Windows.Forms.Label();
            this._ignoreButton = new System.Windows.Forms.Button();
            this._resumeButtom = new System.Windows.Forms.Button();
            System.Windows.Forms.Panel _bottomPanel = new System.Windows.Forms.Panel();
            System.Windows.Forms.Panel _centerPanel = new System.Windows.Forms.Panel();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _bottomPanel.SuspendLayout();
            _centerPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _bottomPanel
            // 
            _bottomPanel.Controls.Add(this._suggestionsListBox);
            _bottomPanel.Controls.Add(this._suggestionsCaption);
            _bottomPanel.Controls.Add(this._applyButton);
            _bottomPanel.Controls.Add(this._cancelButton);
            resources.ApplyResources(_bottomPanel, "_bottomPanel");
            _bottomPanel.Name = "_bottomPanel";
            // 
            // _suggestionsListBox
            // 
            resources.ApplyResources(this._suggestionsListBox, "_suggestionsListBox");
            this._suggestionsListBox.FormattingEnabled = true;
            this._suggestionsListBox.Name = "_suggestionsListBox";
            this._suggestionsListBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectSuggestion);
            this._suggestionsListBox.DoubleClick += new System.EventHandler(this.OnSuggestionDoubleClick);
            // 
            // _suggestionsCaption
            // 
            resources.ApplyResources(this._suggestionsCaption, "_suggestionsCaption");
            this._suggestionsCaption.Name = "_suggestionsCaption";
            // 
            // _applyButton
            // 
            resources.ApplyResources(this._applyButton, "_applyButton");
            this._applyButton.Name = "_applyButton";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this.OnApplyFix);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.OnCancelCheck);
            // 
            // _centerPanel
            // 
            _centerPanel.Controls.Add(tableLayoutPanel1);
            _centerPanel.Controls.Add(this._explanationPanel);
            _centerPanel.Controls.Add(this._gotoNextElementButton);
            _centerPanel.Controls.Add(this._explanationsCaption);
            _centerPanel.Controls.Add(this._ignoreButton);
            _centerPanel.Controls.Add(this._resumeButtom);
            resources.ApplyResources(_centerPanel, "_centerPanel");
            _centerPanel.Name = "_centerPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(this._ruleCaption, 0, 0);
            tableLayoutPanel1.Controls.Add(this._elementNameLabel, 1, 0);
            tableLayoutPanel1.Controls.Add(this._errorCaption, 0, 1);
            tableLayoutPanel1.Controls.Add(this._errorLabel, 1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _ruleCaption
            // 
            resources.ApplyResources(this._ruleCaption, "_ruleCaption");
            this._ruleCaption.AutoEllipsis = true;
            this._ruleCaption.Name = "_ruleCaption";
            // 
            // _elementNameLabel
            // 
            resources.ApplyResources(this._elementNameLabel, "_elementNameLabel");
            this._elementNameLabel.AutoEllipsis = true;
            this._elementNameLabel.Name = "_elementNameLabel";
            // 
            // _errorCaption
            // 
            resources.ApplyResources(this._errorCaption, "_errorCaption");
            this._errorCaption.AutoEllipsis = true;
            this._errorCaption.Name = "_errorCaption";
            // 
            // _errorLabel
            // 
            resources.ApplyResources(this._errorLabel, "_errorLabel");
            this._errorLabel.AutoEllipsis = true;
            this._errorLabel.Name = "_errorLabel";
            // 
            // _explanationPanel
            // 
            resources.ApplyResources(this._explanationPanel, "_explanationPanel");
            this._explanationPanel.Name = "_explanationPanel";
            // 
            // _gotoNextElementButton
            // 
            resources.ApplyResources(this._gotoNextElementButton, "_gotoNextElementButton");
            this._gotoNextElementButton.Name = "_gotoNextElementButton";
            this._gotoNextElementButton.UseVisualStyleBackColor = true;
            this._gotoNextElementButton.Click += new System.EventHandler(this.OnGotoNextElement);
            // 
            // _explanationsCaption
            // 
            resources.ApplyResources(this._explanationsCaption, "_explanationsCaption");
            this._explanationsCaption.Name = "_explanationsCaption";
            // 
            // _ignoreButton
            // 
            resources.ApplyResources(this._ignoreButton, "_ignoreButton");
            this._ignoreButton.Name = "_ignoreButton";
            this._ignoreButton.UseVisualStyleBackColor = true;
            this._ignoreButton.Click += new System.EventHandler(this.OnIgnoreError);
            // 
            // _resumeButtom
            // 
            resources.ApplyResources(this._resumeButtom, "_resumeButtom");
            this._resumeButtom.Name = "_resumeButtom";
            this._resumeButtom.UseVisualStyleBackColor = true;
            this._resumeButtom.Click += new System.EventHandler(this.OnResumeCheck);
            // 
            // RuleflowCheckerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(_bottomPanel);
            this.Controls.Add(_centerPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuleflowCheckerDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            _bottomPanel.ResumeLayout(false);
            _centerPanel.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        IContainer components;
        private System.Windows.Forms.Label _suggestionsCaption;
        private System.Windows.Forms.ListBox _suggestionsListBox;
        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _gotoNextElementButton;
        private System.Windows.Forms.Label _elementNameLabel;
        private System.Windows.Forms.Label _errorLabel;
        private System.Windows.Forms.Button _resumeButtom;
        private System.Windows.Forms.Button _ignoreButton;
        private System.Windows.Forms.Label _ruleCaption;
        private System.Windows.Forms.Label _errorCaption;
        private System.Windows.Forms.Panel _explanationPanel;
        private System.Windows.Forms.Label _explanationsCaption;
    }
}
