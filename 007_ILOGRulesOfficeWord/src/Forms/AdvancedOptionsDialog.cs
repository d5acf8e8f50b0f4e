using System;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
  /// <summary>
  /// Dialog box for the advanced commands and options of the add-in.
  /// </summary>
  internal class AdvancedOptionsDialog : RsoDialog
  {
    private readonly RuleDocumentManager _documentManager;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button _regenerateGuidsButton;
    private HeaderGroupBox _advancedCommandsGroup;
    private HeaderGroupBox _addInOptionsGroup;
    private Label label1;
    private Label label2;
    private System.Windows.Forms.Button _resetOptionsButton;

    /// <summary>
    /// The parameterless constructor passes a null add-in and a null document manager, so the
    /// regenerate button starts disabled and the reset handler does nothing.
    /// </summary>
    public AdvancedOptionsDialog()
      : this(null, null)
    {
    }

    public AdvancedOptionsDialog(WordAddIn addIn,
                                 RuleDocumentManager documentManager)
      : base(addIn, true)
    {
      _documentManager = documentManager;
      InitializeComponent();
      // Regenerating identifiers needs a document manager; without one the button stays disabled
      // and the handler is also guarded.
      _regenerateGuidsButton.Enabled = documentManager != null;
    }

    /// <summary>
    /// Gets or sets the font of the dialog box.
    /// </summary>
    /// <value>
    /// A <see cref="T:System.Drawing.Font"/> that represents the font
    /// of the control.
    /// </value>
    /// <remarks>
    /// <para>
    /// We have to override this property in order to update the header fonts
    /// of the group boxes when the font of the dialog box changes.
    /// </para>
    /// </remarks>
    public override System.Drawing.Font Font
    {
      get
      {
        return base.Font; 
      }
      set
      {
        // The base font is set first so the bold header font below is derived from the new value.
        base.Font = value;
        System.Drawing.Font titleFont = new System.Drawing.Font(
          Font, System.Drawing.FontStyle.Bold);
        // The setter can run before InitializeComponent has created the group boxes, so null group
        // boxes are skipped.
        if (_advancedCommandsGroup != null)
          _advancedCommandsGroup.HeaderFont = titleFont;
        if (_addInOptionsGroup != null)
          _addInOptionsGroup.HeaderFont = titleFont;
      }
    }

    /// <summary>
    /// Gets the HTML help keyword for the dialog box.
    /// </summary>
    /// <value>
    /// The HTML help keyword for the dialog box.
    /// </value>
    protected override string HelpKeyword
    {
      get
      {
        return "ilog.rules.office.word.advancedoptions";
      }
    }

    /// <summary>
    /// Regenerate the identifiers of the artifact defined in the document.
    /// </summary>
    void OnRegenerateIdentifiers(object sender, EventArgs e)
    {
      if (_documentManager != null)
      {
        string promptMessage = RsoAddInMessages.GetString
          ("RsoPromptCannotUndoAction.Message");
        // The prompt can be suppressed through the "PromptCannotUndoAction" key; Yes is what it
        // yields then, so the regeneration still runs.
        DialogResult result = _documentManager.AddIn.ShowMessageIf
          (null, promptMessage, null, MessageBoxButtons.YesNo,
           MessageBoxIcon.Question, "PromptCannotUndoAction",
           DialogResult.Yes);
        if (result == DialogResult.Yes)
        {
          // The confirmation is shown only when regeneration reports success; a false result
          // leaves the user without a message.
          if (_documentManager.RegenerateArtifactIdentifiers())
          {
            promptMessage = RsoAddInMessages.GetString(
              "RsoRegenerateIdentifiers.ConfirmationMessage");
            _documentManager.AddIn.ShowMessage(null, promptMessage, null,
              MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      }
    }

    /// <summary>
    /// Reset the options of the add-in.
    /// </summary>
    void OnResetOptions(object sender, EventArgs e)
    {
      if (AddIn != null)
      {
        // Options are reset at once with no prompt, and the confirmation follows only after the
        // reset has run.
        AddIn.Options.ResetAll();
        string confirmation = RsoAddInMessages.GetString
          ("RsoResetOptions.ConfirmationMessage");
        AddIn.ShowMessage(null, confirmation, null, MessageBoxButtons.OK,
          MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// See <see cref="M:System.IDisposable.Dispose"/>
    /// Clean up any resources being associated with this object.
    /// </summary>
    /// <param name="disposing">
    /// True when called from user code,
    /// False when called by an internal mechanism of the framework.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // Only designer components are disposed here; the document manager is not owned by this
      // dialog and is left alone.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedOptionsDialog));
      this._regenerateGuidsButton = new System.Windows.Forms.Button();
      this._addInOptionsGroup = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this._resetOptionsButton = new System.Windows.Forms.Button();
      this._advancedCommandsGroup = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this._centerPanel.SuspendLayout();
      this._addInOptionsGroup.SuspendLayout();
      this._advancedCommandsGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // _centerPanel
      // 
      this._centerPanel.Controls.Add(this._advancedCommandsGroup);
      this._centerPanel.Controls.Add(this._addInOptionsGroup);
      resources.ApplyResources(this._centerPanel, "_centerPanel");
      // 
      // _regenerateGuidsButton
      // 
      resources.ApplyResources(this._regenerateGuidsButton, "_regenerateGuidsButton");
      this._regenerateGuidsButton.AutoEllipsis = true;
      this._regenerateGuidsButton.Name = "_regenerateGuidsButton";
      this._regenerateGuidsButton.UseVisualStyleBackColor = true;
      this._regenerateGuidsButton.Click += new System.EventHandler(this.OnRegenerateIdentifiers);
      // 
      // _addInOptionsGroup
      // 
      resources.ApplyResources(this._addInOptionsGroup, "_addInOptionsGroup");
      this._addInOptionsGroup.Controls.Add(this.label2);
      this._addInOptionsGroup.Controls.Add(this._resetOptionsButton);
      this._addInOptionsGroup.Name = "_addInOptionsGroup";
      this._addInOptionsGroup.TabStop = false;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.AutoEllipsis = true;
      this.label2.Name = "label2";
      // 
      // _resetOptionsButton
      // 
      resources.ApplyResources(this._resetOptionsButton, "_resetOptionsButton");
      this._resetOptionsButton.AutoEllipsis = true;
      this._resetOptionsButton.Name = "_resetOptionsButton";
      this._resetOptionsButton.UseVisualStyleBackColor = true;
      this._resetOptionsButton.Click += new System.EventHandler(this.OnResetOptions);
      // 
      // _advancedCommandsGroup
      // 
      resources.ApplyResources(this._advancedCommandsGroup, "_advancedCommandsGroup");
      this._advancedCommandsGroup.Controls.Add(this.label1);
      this._advancedCommandsGroup.Controls.Add(this._regenerateGuidsButton);
      this._advancedCommandsGroup.Name = "_advancedCommandsGroup";
      this._advancedCommandsGroup.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.AutoEllipsis = true;
      this.label1.Name = "label1";
      // 
      // AdvancedOptionsDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "AdvancedOptionsDialog";
      this._centerPanel.ResumeLayout(false);
      this._addInOptionsGroup.ResumeLayout(false);
      this._advancedCommandsGroup.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
