/*
 * A modeless dialog that steps through the syntax errors of rule bodies in the Word document, one
 * at a time, starting at the selection. StartCheck records where the check began, parses the
 * document and asks GoToNextError for the first error. GoToNextError finds rules through the
 * document manager, wraps once to the document start and stops when it reaches the start position
 * again. For each error, OnCurrentErrorChanged shows the rule body with syntax styling, highlights
 * the error and lists fix proposals; the Change, Ignore and next-rule buttons move the search on.
 * Deactivation suspends the checker, and Resume re-runs StartCheck.
 */
namespace ILOG.Rules.Office.Word.Services {

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using ILOG.Rules.Parser;
  using ILOG.Rules.Windows.Forms;
  using ILOG.Rules.Office.Word;
  using ILOG.Rules.Office.Common.Forms;
  using ILOG.Rules.Office.Common;

  internal class RuleSyntaxChecker : Form {

    public RuleSyntaxChecker() : this(null) {
    }

    /// <summary>
    /// InitializeComponent must run first, because InitializeAppearance sets fonts and handlers on
    /// the controls it creates.
    /// </summary>
    internal RuleSyntaxChecker(RuleDocumentValidator validator) {
      InitializeComponent();
      this._validator = validator;
      this.InitializeAppearance();
    }

    /// <summary>
    /// Loading text into the rich text box is deferred to the HandleCreated handler, since styling
    /// is only applied once the box has a window.
    /// </summary>
    private void InitializeAppearance() {
      this.BackColor = RsoUITheme.DialogBackground;
      this.Font = RsoUITheme.DialogFont;
      this.InitializeRuleTextBoxStyles();
      this._suggestionsCaption.Font = this._errorCaption.Font = this._ruleCaption.Font = new Font(this.Font, FontStyle.Bold);
      this._ruleTextBox.HandleCreated += this._ruleTextBox_HandleCreated;
    }

    /// <summary>
    /// The parser's style sheet is keyed as "&lt;style&gt;.Font" and "&lt;style&gt;.ForeColor". The
    /// RuleBodyNormal entries give the box its base look, which OnCurrentErrorChanged restores
    /// before applying token styles.
    /// </summary>
    private void InitializeRuleTextBoxStyles() {
      this._ruleTextBoxStyleSheet = this._validator.DocumentManager.Parser.ComputeSyntaxStyleSheet(true);
      this._ruleTextBox.Font = (Font)this._ruleTextBoxStyleSheet["RuleBodyNormal.Font"];
      this._ruleTextBox.ForeColor = (Color)this._ruleTextBoxStyleSheet["RuleBodyNormal.ForeColor"];
    }

    /// <summary>
    /// Only a real change acts. Suspended hides Ignore, shows Resume and disables the next-rule
    /// button. Every change re-evaluates the Change button and notifies the validator.
    /// </summary>
    public RuleSyntaxCheckerState CheckerState {
      get { return this._checkerState; }
      private set {
        if (this._checkerState != value) {
          this._checkerState = value;
          bool suspended = (this._checkerState == RuleSyntaxCheckerState.Suspended);
          this._ignoreButton.Visible = !suspended;
          this._resumeButtom.Visible = suspended;
          this._gotoNextRuleButton.Enabled = !suspended;
          this.UpdateChangeButtonState();
          this._validator.CallSyntaxCheckerStateChanged();
        }
      }
    }

    /// <summary>
    /// Resets the traversal. The start is the start of the enclosing rule body content control, or
    /// else the selection start. If an error is found, the checker becomes Active and is shown
    /// owned by Word's window; otherwise only the completion message appears.
    /// </summary>
    public void StartCheck() {
      this._cycle = false;
      this._currentRule = null;
      this._currentError = null;
      var selection = this._validator.DocumentManager.Application.Selection;
      var ctrl = selection.ParentContentControl;
      if ((ctrl != null) && Utilities.WordAddInUtilities.IsRuleBodyControl(ctrl)) {
        this._startPosition = ctrl.Range.Start;
      }
      else {
        this._startPosition = this._validator.DocumentManager.Application.Selection.Start;
      }
      this._nextSearchPosition = this._startPosition;
      this.ParseDocument();
      if (this.GoToNextError(false)) {
        this.CheckerState = RuleSyntaxCheckerState.Active;
        if (!this.Visible) {
          IWin32Window owner = new Win32Window(Utilities.WordUtilities.GetHwnd(this._validator.DocumentManager.Application));
          // Without Word's frame window (no handle), the checker shows unowned.
          if (owner.Handle != IntPtr.Zero) this.Show(owner); else this.Show();
          this._ruleTextBox.Refresh();
        }
      }
      else {
        ReportCheckComplete();
      }
    }

    /// <summary>
    /// With more than 10 sorted artifacts, parsing runs under the add-in's progress dialog, and a
    /// status bar message is shown; with 11 it uses the dialog, with 10 it parses directly.
    /// Exceptions on the dialog path are reported to the add-in rather than thrown, and the status
    /// bar is cleared either way.
    /// </summary>
    private void ParseDocument() {
      RuleDocumentManager documentManager = this._validator.DocumentManager;
      if (documentManager.DocumentModel.SortedArtifacts.Count > 10) {
        ProgressDialog pd = documentManager.AddIn.ProgressDialog;
        try {
          documentManager.Application.StatusBar = WordAddInMessages.GetString("CheckingRules.StatusBarMessage");
          pd.Message = WordAddInMessages.GetString("CheckingRules.StatusBarMessage");
          IntPtr hwnd = ILOG.Rules.Office.Word.Utilities.WordUtilities.GetHwnd(documentManager.Application);
          pd.Start(hwnd, 0, 100, 0, (d, a) => this.DoParseDocument());
        }
        catch (Exception ex) {
          documentManager.AddIn.ReportException(ex);
        }
        finally {
          documentManager.Application.StatusBar = null;
        }
      }
      else {
        this.DoParseDocument();
      }
    }

    /// <summary>
    /// The progress dialog is stopped if it is running, even when parsing throws.
    /// </summary>
    private void DoParseDocument() {
      try {
        this._validator.DocumentManager.Parser.ParseDocument(false);
      }
      finally {
        ProgressDialog pd = this._validator.DocumentManager.AddIn.ProgressDialog;
        if (pd.InProgress) {
          pd.Stop(true);
        }
      }
    }

    /// <summary>
    /// The dialog is closed before the message is shown, so the message never sits on top of a
    /// stale checker.
    /// </summary>
    private void ReportCheckComplete() {
      if (this.Visible) {
        this.Close();
      }
      IWin32Window owner = new Win32Window(Utilities.WordUtilities.GetHwnd(this._validator.DocumentManager.Application));
      string msg = WordAddInMessages.GetString("RuleSyntaxCheckComplete.Message");
      // Without Word's frame window (no handle), the message shows unowned.
      MessageBox.Show(owner.Handle != IntPtr.Zero ? owner : null, msg, RsoAddInMessages.GetString("RsoDialogCaption"),
                      MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// When asked to skip or when no rule is current, it moves to the next rule. For the very first
    /// rule, if that rule contains the start position, the search begins at the start position.
    /// Errors before the caret in that rule are then left for the wrap pass. Otherwise the search
    /// begins at the rule start, or at -1 when no rule remains. Returns false when no error is
    /// left, or when, after wrapping, the error lies at or beyond the start.
    /// </summary>
    private bool GoToNextError(bool skipCurrentRule) {
      bool noRuleYet = this._currentRule == null;
      bool ruleChanged = false;
      if (skipCurrentRule || (this._currentRule == null)) {
        this.GoToNextRule();
        if (this._currentRule != null) {
          if (noRuleYet && 
              (this._currentRule.Range.Start <= this._startPosition) && 
              (this._startPosition <= this._currentRule.Range.End)) {
            this._nextSearchPosition = this._startPosition;
          }
          else {
            this._nextSearchPosition = this._currentRule.Range.Start;
          }
        }
        else {
          this._nextSearchPosition = -1;
        }
        ruleChanged = true;
      }
      if (this._currentRule != null) {
        int nextSearchOffset = this._currentRule.PositionToOffset(this._nextSearchPosition);
        this._currentError = this._currentRule.GetNextError(nextSearchOffset);
        if (this._currentError == null) {
          // The recursive call has already shown any error it found. Its return value is ignored;
          // the checks below re-run on the fields it left.
          this.GoToNextError(true);
        }
      }
      if (this._currentError != null) {
        // Example: start 500, wrapped, next error at document position 520, so 520 >= 500 and the
        // whole document has been covered.
        if (this._cycle && (this._currentRule.OffsetToPosition(this._currentError.Offset) >= this._startPosition)) {
          return false;
        }
        if (ruleChanged) {
          this._ruleNameLabel.Text = this._currentRule != null ? this._currentRule.Name : null;
          // Without a handle, the text is loaded later by _ruleTextBox_HandleCreated.
          if (this._ruleTextBoxHandleCreated) {
            this._ruleTextBox.Text = this._currentRule.BodyText;
          }
        }
        this.OnCurrentErrorChanged();
        return true;
      }
      return false;
    }

    /// <summary>
    /// 16 tab stops every 16 units: 16, 32, up to 256.
    /// </summary>
    static int[] GetTabStops() {
      int[] tabStops = new int[16];
      for (int i = 0; i < tabStops.Length; i++) {
        tabStops[i] = (i + 1) * 16;
      }
      return tabStops;
    }

    /// <summary>
    /// Tokens without a style name keep the base style. The mapped name plus ".Font" or
    /// ".ForeColor" is looked up, and a missing key leaves that attribute unchanged.
    /// </summary>
    private void ApplyTokenStyle(RuleTextToken token) {
      if (token.StyleName != null) {
        string styleName = RuleTextToken.MapBrlStyle(token.StyleName);
        this._ruleTextBox.Select(token.Offset, token.Length);
        object value;
        if (this._ruleTextBoxStyleSheet.TryGetValue(styleName + ".Font", out value)) {
          this._ruleTextBox.SelectionFont = (Font)value;
        }
        if (this._ruleTextBoxStyleSheet.TryGetValue(styleName + ".ForeColor", out value)) {
          this._ruleTextBox.SelectionColor = (Color)value;
        }
      }
    }

    /// <summary>
    /// Lazily yields the parsing errors except MissingRuleBodyError, so those get no error styling
    /// in the box.
    /// </summary>
    private static IEnumerable<RuleTextRegion> GetErrors(RuleDocumentArtifact artifact) {
      foreach (RuleParsingError error in artifact.ParsingErrors) {
        if (!(error is MissingRuleBodyError)) {
          yield return error;
        }
      }
    }

    private static readonly Color CurrentErrorBackColor = Color.FromArgb(204, 204, 204);

    /// <summary>
    /// Does nothing until the box has a handle and both a rule and an error are current. Word is
    /// moved to the error. The whole text is reset to the base style and tab stops, then syntax and
    /// error token styles are applied. The current error is overlaid last, so its look wins.
    /// </summary>
    private void OnCurrentErrorChanged() {
      if (this._ruleTextBoxHandleCreated && (this._currentRule != null) && (this._currentError != null)) {
        this._currentRule.NavigateToError(this._currentError, false);
        this._errorLabel.Text = this._currentError.Message;
        // initialize our text box with the rule body text, applying the styles
        this._ruleTextBox.Select(0, this._ruleTextBox.TextLength);
        this._ruleTextBox.SelectionTabs = GetTabStops();
        this._ruleTextBox.SelectionFont = this._ruleTextBox.Font;
        this._ruleTextBox.SelectionColor = this._ruleTextBox.ForeColor;
        this._ruleTextBox.SelectionBackColor = this._ruleTextBox.BackColor;
        if ((this._currentRule != null) && (this._currentRule.SyntaxTree != null)) {
          RuleTextTokenBuilderModes builderModes = RuleTextTokenBuilderModes.Syntax | RuleTextTokenBuilderModes.Errors;
          RuleTextTokenBuilder builder = new RuleTextTokenBuilder();
          IList<RuleTextToken> tokens = builder.BuildTokens(this._currentRule.RuleText, this._currentRule.SyntaxTree, GetErrors(this._currentRule), builderModes);
          foreach (RuleTextToken token in tokens) {
            this.ApplyTokenStyle(token);
          }
        }
        // then highlight the current error
        this._ruleTextBox.Select(this._currentError.Offset, this._currentError.Length);
        this._ruleTextBox.SelectionFont = new Font(this._ruleTextBox.Font, FontStyle.Underline);
        this._ruleTextBox.SelectionColor = Color.Red;
        this._ruleTextBox.SelectionBackColor = CurrentErrorBackColor;
        // Puts the caret just after the error so ScrollToCaret brings the error into view without
        // leaving it selected.
        this._ruleTextBox.SelectionStart = this._currentError.End;
        this._ruleTextBox.SelectionLength = 0;
        this._ruleTextBox.ScrollToCaret();
        this._ruleTextBox.Refresh();
        // update suggestions
        try {
          this._suggestionsListBox.BeginUpdate();
          this._suggestionsListBox.Items.Clear();
          IEnumerable<RuleDocumentErrorFix> errorFixes = RuleDocumentValidator.ComputeFixProposals(this._currentRule, this._currentError, Int32.MaxValue);
          if (errorFixes.Any()) {
            this._suggestionsListBox.Enabled = true;
            foreach (RuleDocumentErrorFix errorFix in errorFixes) {
              this._suggestionsListBox.Items.Add(new SuggestionEntry(errorFix));
            }
            this._suggestionsListBox.SelectedIndex = 0;
          }
          else {
            // With no proposals, a single placeholder entry with no fix is listed, disabled and
            // unselected. It displays NoSuggestionText, and the Change button stays disabled.
            this._suggestionsListBox.Enabled = false;
            this._suggestionsListBox.Items.Add(new SuggestionEntry(null));
            this._suggestionsListBox.SelectedIndex = -1;
          }
        }
        finally {
          this._suggestionsListBox.EndUpdate();
        }
      }
    }

    /// <summary>
    /// The first pass searches from the start position, or from one past the current rule's end, to
    /// the end (-1). After wrapping, it searches from 0 to the start position. When the first pass
    /// finds nothing, it sets _cycle and retries once; _currentRule is already null then, so the
    /// retry begins at 0. Example: start 500, no rule after 900, so the retry searches 0 to 500.
    /// </summary>
    private void GoToNextRule() {
      this._currentError = null;
      int searchBegin = this._currentRule == null ? (this._cycle ? 0 : this._startPosition) : this._currentRule.Range.End + 1;
      int searchEnd = this._cycle ? this._startPosition : -1;
      var documentManager = this._validator.DocumentManager;
      this._currentRule = documentManager.FindFirstRule(searchBegin, searchEnd);
      if ((this._currentRule == null) && (!this._cycle)) {
        // cycle...
        this._cycle = true;
        this.GoToNextRule();
      }
    }

    private void _ignoreButton_Click(object sender, EventArgs e) {
      // Resumes one past the error's end, in the same rule.
      this._nextSearchPosition = this._currentRule.OffsetToPosition(this._currentError.End + 1);
      if (!this.GoToNextError(false)) {
        this.ReportCheckComplete();
      }
    }

    /// <summary>
    /// Wraps a fix proposal for the list box, whose text comes from ToString. A null fix is the
    /// no-suggestion placeholder.
    /// </summary>
    private class SuggestionEntry {
      private RuleDocumentErrorFix _errorFix;
      public SuggestionEntry(RuleDocumentErrorFix errorFix) { this._errorFix = errorFix; }

      public bool CanFix { get { return (this._errorFix != null); } }

      public void ApplyFix() {
        if (this.CanFix) {
          this._errorFix.ApplyFix();
        }
      }

      public override string ToString() {
        return (this._errorFix == null) ? WordAddInMessages.GetString("NoSuggestionText") : this._errorFix.Message;
      }
    }

    /// <summary>
    /// Any deactivation, such as clicking into Word, suspends the checker. Resume then reparses and
    /// restarts from the selection.
    /// </summary>
    protected override void OnDeactivate(EventArgs e) {
      this.CheckerState = RuleSyntaxCheckerState.Suspended;
      base.OnDeactivate(e);
    }

    private void _resumeButtom_Click(object sender, EventArgs e) {
      this.StartCheck();
    }

    private void _cancelButton_Click(object sender, EventArgs e) {
      this.Close();
    }

    /// <summary>
    /// With a selected entry, the fix is applied and the search restarts at the error's start in
    /// the same rule, so later errors in it are still found. Without one, it skips past the error.
    /// The body text is reloaded before searching.
    /// </summary>
    private void _changeButton_Click(object sender, EventArgs e) {
      SuggestionEntry selection = this._suggestionsListBox.SelectedItem as SuggestionEntry;
      if (selection != null) {
        // search for next error in same rule
        this._nextSearchPosition = this._currentRule.OffsetToPosition(this._currentError.Offset);
        selection.ApplyFix();
      }
      else {
        // OK, the current error cannot be fixed automatically, go to the next one...
        this._nextSearchPosition = this._currentRule.OffsetToPosition(this._currentError.End + 1);
      }
      this._ruleTextBox.Text = this._currentRule.BodyText;
      if (!this.GoToNextError(false)) {
        this.ReportCheckComplete();
      }
    }

    private void _suggestionsListBox_SelectedIndexChanged(object sender, EventArgs e) {
      this.UpdateChangeButtonState();
    }

    private void UpdateChangeButtonState() {
      SuggestionEntry selection = this._suggestionsListBox.SelectedItem as SuggestionEntry;
      // Enabled only when not suspended and the selected entry carries a fix.
      this._changeButton.Enabled = (this._checkerState != RuleSyntaxCheckerState.Suspended && selection != null && selection.CanFix);
    }

    private void _gotoNextRuleButton_Click(object sender, EventArgs e) {
      // Skips the rest of the current rule's errors.
      if (!this.GoToNextError(true)) {
        this.ReportCheckComplete();
      }
    }

    /// <summary>
    /// Runs once. It renders the error that StartCheck found before Show created the handle.
    /// </summary>
    private void _ruleTextBox_HandleCreated(object sender, EventArgs e) {
      if (!this._ruleTextBoxHandleCreated) {
        this._ruleTextBoxHandleCreated = true;
        if (this._currentRule != null) {
          this._ruleTextBox.Text = this._currentRule.BodyText;
        }
        this.OnCurrentErrorChanged();
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleSyntaxChecker));
      this._suggestionsListBox = new System.Windows.Forms.ListBox();
      this._suggestionsCaption = new System.Windows.Forms.Label();
      this._changeButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._ignoreButton = new System.Windows.Forms.Button();
      this._errorCaption = new System.Windows.Forms.Label();
      this._ruleCaption = new System.Windows.Forms.Label();
      this._gotoNextRuleButton = new System.Windows.Forms.Button();
      this._ruleNameLabel = new System.Windows.Forms.Label();
      this._errorLabel = new System.Windows.Forms.Label();
      this._ruleTextBox = new System.Windows.Forms.RichTextBox();
      this._resumeButtom = new System.Windows.Forms.Button();
      System.Windows.Forms.Panel _bottomPanel = new System.Windows.Forms.Panel();
      System.Windows.Forms.Panel _centerPanel = new System.Windows.Forms.Panel();
      _bottomPanel.SuspendLayout();
      _centerPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _bottomPanel
      // 
      resources.ApplyResources(_bottomPanel, "_bottomPanel");
      _bottomPanel.Controls.Add(this._suggestionsListBox);
      _bottomPanel.Controls.Add(this._suggestionsCaption);
      _bottomPanel.Controls.Add(this._changeButton);
      _bottomPanel.Controls.Add(this._cancelButton);
      _bottomPanel.Name = "_bottomPanel";
      // 
      // _suggestionsListBox
      // 
      resources.ApplyResources(this._suggestionsListBox, "_suggestionsListBox");
      this._suggestionsListBox.FormattingEnabled = true;
      this._suggestionsListBox.Name = "_suggestionsListBox";
      this._suggestionsListBox.SelectedIndexChanged += new System.EventHandler(this._suggestionsListBox_SelectedIndexChanged);
      // 
      // _suggestionsCaption
      // 
      resources.ApplyResources(this._suggestionsCaption, "_suggestionsCaption");
      this._suggestionsCaption.Name = "_suggestionsCaption";
      // 
      // _changeButton
      // 
      resources.ApplyResources(this._changeButton, "_changeButton");
      this._changeButton.AutoEllipsis = true;
      this._changeButton.Name = "_changeButton";
      this._changeButton.UseVisualStyleBackColor = true;
      this._changeButton.Click += new System.EventHandler(this._changeButton_Click);
      // 
      // _cancelButton
      // 
      resources.ApplyResources(this._cancelButton, "_cancelButton");
      this._cancelButton.AutoEllipsis = true;
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
      // 
      // _centerPanel
      // 
      resources.ApplyResources(_centerPanel, "_centerPanel");
      _centerPanel.Controls.Add(this._ignoreButton);
      _centerPanel.Controls.Add(this._errorCaption);
      _centerPanel.Controls.Add(this._ruleCaption);
      _centerPanel.Controls.Add(this._gotoNextRuleButton);
      _centerPanel.Controls.Add(this._ruleNameLabel);
      _centerPanel.Controls.Add(this._errorLabel);
      _centerPanel.Controls.Add(this._ruleTextBox);
      _centerPanel.Controls.Add(this._resumeButtom);
      _centerPanel.Name = "_centerPanel";
      // 
      // _ignoreButton
      // 
      resources.ApplyResources(this._ignoreButton, "_ignoreButton");
      this._ignoreButton.Name = "_ignoreButton";
      this._ignoreButton.UseVisualStyleBackColor = true;
      this._ignoreButton.Click += new System.EventHandler(this._ignoreButton_Click);
      // 
      // _errorCaption
      // 
      resources.ApplyResources(this._errorCaption, "_errorCaption");
      this._errorCaption.AutoEllipsis = true;
      this._errorCaption.Name = "_errorCaption";
      // 
      // _ruleCaption
      // 
      resources.ApplyResources(this._ruleCaption, "_ruleCaption");
      this._ruleCaption.AutoEllipsis = true;
      this._ruleCaption.Name = "_ruleCaption";
      // 
      // _gotoNextRuleButton
      // 
      resources.ApplyResources(this._gotoNextRuleButton, "_gotoNextRuleButton");
      this._gotoNextRuleButton.AutoEllipsis = true;
      this._gotoNextRuleButton.Name = "_gotoNextRuleButton";
      this._gotoNextRuleButton.UseVisualStyleBackColor = true;
      this._gotoNextRuleButton.Click += new System.EventHandler(this._gotoNextRuleButton_Click);
      // 
      // _ruleNameLabel
      // 
      resources.ApplyResources(this._ruleNameLabel, "_ruleNameLabel");
      this._ruleNameLabel.Name = "_ruleNameLabel";
      // 
      // _errorLabel
      // 
      resources.ApplyResources(this._errorLabel, "_errorLabel");
      this._errorLabel.AutoEllipsis = true;
      this._errorLabel.Name = "_errorLabel";
      // 
      // _ruleTextBox
      // 
      resources.ApplyResources(this._ruleTextBox, "_ruleTextBox");
      this._ruleTextBox.BackColor = System.Drawing.SystemColors.Window;
      this._ruleTextBox.Name = "_ruleTextBox";
      this._ruleTextBox.ReadOnly = true;
      // 
      // _resumeButtom
      // 
      resources.ApplyResources(this._resumeButtom, "_resumeButtom");
      this._resumeButtom.AutoEllipsis = true;
      this._resumeButtom.Name = "_resumeButtom";
      this._resumeButtom.UseVisualStyleBackColor = true;
      this._resumeButtom.Click += new System.EventHandler(this._resumeButtom_Click);
      // 
      // RuleSyntaxChecker
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.Controls.Add(_centerPanel);
      this.Controls.Add(_bottomPanel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RuleSyntaxChecker";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      _bottomPanel.ResumeLayout(false);
      _centerPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private RuleDocumentValidator _validator;
    private RuleDocumentArtifact _currentRule;
    /// <summary>
    /// The document position where the check began; after wrapping, errors at or beyond it end the
    /// check.
    /// </summary>
    private int _startPosition;
    /// <summary>
    /// The document position from which the current rule is asked for its next error.
    /// </summary>
    private int _nextSearchPosition;
    /// <summary>
    /// Set once the search has wrapped to the document start.
    /// </summary>
    private bool _cycle;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label _suggestionsCaption;
    private System.Windows.Forms.ListBox _suggestionsListBox;
    private System.Windows.Forms.Button _changeButton;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.Button _gotoNextRuleButton;
    private System.Windows.Forms.Label _ruleNameLabel;
    private System.Windows.Forms.Label _errorLabel;
    private System.Windows.Forms.RichTextBox _ruleTextBox;
    private Button _resumeButtom;
    private Button _ignoreButton;
    private Label _ruleCaption;
    private Label _errorCaption;
    /// <summary>
    /// Guards loading text and styling into the rich text box until it has a window handle.
    /// </summary>
    private bool _ruleTextBoxHandleCreated;
    private IDictionary<string, object> _ruleTextBoxStyleSheet;
    private RuleParsingError _currentError;
    private RuleSyntaxCheckerState _checkerState = RuleSyntaxCheckerState.Stopped;

  }

}
