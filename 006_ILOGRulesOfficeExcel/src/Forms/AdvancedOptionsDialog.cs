/*
 * Holds two commands: regenerating artifact identifiers through the workbook manager, and
 * resetting all add-in options. The constructor keeps the manager and builds the controls; the
 * designer code wires each button's Click to its handler. The regenerate button is disabled when
 * no manager is given, and the handler also checks for null. Setting Font gives both group boxes a
 * bold header font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Excel.Forms
{
    /// <summary>
    /// Advanced options dialog.
    /// </summary>
    internal class AdvancedOptionsDialog : RsoDialog
    {
        #region Members

        /// <summary>
        /// We need the workbook manager in order to regenerate
        /// the identifiers.
        /// </summary>
        private WorkbookManager _workbookManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedOptionsDialog()
            : this(null, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedOptionsDialog(AddIn addIn,
            WorkbookManager workbookManager)
            : base(addIn, true)
        {
            _workbookManager = workbookManager;
            // Must run before the next line, because _regenerateGuidsButton is null until the
            // designer code creates it.
            InitializeComponent();

            // Disable the regenerate button if no workbook store
            // is loaded.
            _regenerateGuidsButton.Enabled = (workbookManager != null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overridden to assign the bold font to the headers.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // The bold font is built from this.Font after the base setter runs, so it follows
                // the value just assigned.
                Font boldFont = new Font(this.Font, FontStyle.Bold);
                // The groups are null until InitializeComponent creates them, so a Font set before
                // then only reaches the base.
                if (_advancedCommandsGroup != null)
                {
                    _advancedCommandsGroup.HeaderFont = boldFont;
                }
                if (_addInOptionsGroup != null)
                {
                    _addInOptionsGroup.HeaderFont = boldFont;
                }
            }
        }

        /// <summary>
        /// The keyword help for this dialog box.
        /// </summary>
        protected override String HelpKeyword
        {
            get
            {
                return "ilog.rules.office.excel.advancedoptions";
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// On the "Regenerate" button.
        /// </summary>
        private void OnRegenerateIdentifiers(object sender,
            EventArgs e)
        {
            if (_workbookManager != null)
            {
                String message = RsoAddInMessages.GetString(
                    "RsoPromptCannotUndoAction.Message");
                
                // The user must confirm first because the action cannot be undone; only a Yes
                // answer goes on to regeneration.
                DialogResult result = _workbookManager.AddIn.ShowMessageIf(
                    null, message, null, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    "PromptCannotUndoAction", DialogResult.Yes);
                if (result == DialogResult.Yes)
                {
                    // The confirmation message is shown only when the manager reports success; a
                    // false result ends the handler without any message.
                    if (_workbookManager.RegenerateArtifactIdentifiers())
                    {
                        message = RsoAddInMessages.GetString(
                            "RsoRegenerateIdentifiers.ConfirmationMessage");
                        _workbookManager.AddIn.ShowMessage(
                            null, message, null, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// On the "Reset Options" button.
        /// </summary>
        private void OnResetOptions(object sender, EventArgs e)
        {
            // AddIn can be null, for example when the parameterless constructor passes null, in
            // which case the button does nothing.
            if (AddIn != null)
            {
                // Ask the add-in to reset.
                AddIn.Options.ResetAll();
                // Inform the user of what happened.
                String message = RsoAddInMessages.GetString(
                    "RsoResetOptions.ConfirmationMessage");
                // The confirmation is shown after ResetAll returns, so it always follows the
                // reset.
                AddIn.ShowMessage(null, message, null,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clicking it runs OnRegenerateIdentifiers; it sits inside _advancedCommandsGroup.
        /// </summary>
        private System.Windows.Forms.Button _regenerateGuidsButton;
        private ILOG.Rules.Windows.Forms.HeaderGroupBox _advancedCommandsGroup;
        private ILOG.Rules.Windows.Forms.HeaderGroupBox _addInOptionsGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Clicking it runs OnResetOptions; it sits inside _addInOptionsGroup.
        /// </summary>
        private System.Windows.Forms.Button _resetOptionsButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed resources are released here, and only when called from Dispose rather
            // than a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called so the base dialog can release its own resources, whatever the
            // disposing flag.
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
            this._centerPanel.AccessibleDescription = null;
            this._centerPanel.AccessibleName = null;
            resources.ApplyResources(this._centerPanel, "_centerPanel");
            this._centerPanel.BackgroundImage = null;
            this._centerPanel.Controls.Add(this._advancedCommandsGroup);
            this._centerPanel.Controls.Add(this._addInOptionsGroup);
            this._centerPanel.Font = null;
            // 
            // _regenerateGuidsButton
            // 
            this._regenerateGuidsButton.AccessibleDescription = null;
            this._regenerateGuidsButton.AccessibleName = null;
            resources.ApplyResources(this._regenerateGuidsButton, "_regenerateGuidsButton");
            this._regenerateGuidsButton.BackgroundImage = null;
            this._regenerateGuidsButton.Font = null;
            this._regenerateGuidsButton.Name = "_regenerateGuidsButton";
            this._regenerateGuidsButton.UseVisualStyleBackColor = true;
            this._regenerateGuidsButton.Click += new System.EventHandler(this.OnRegenerateIdentifiers);
            // 
            // _addInOptionsGroup
            // 
            this._addInOptionsGroup.AccessibleDescription = null;
            this._addInOptionsGroup.AccessibleName = null;
            resources.ApplyResources(this._addInOptionsGroup, "_addInOptionsGroup");
            this._addInOptionsGroup.BackgroundImage = null;
            this._addInOptionsGroup.Controls.Add(this.label2);
            this._addInOptionsGroup.Controls.Add(this._resetOptionsButton);
            this._addInOptionsGroup.Font = null;
            this._addInOptionsGroup.Name = "_addInOptionsGroup";
            this._addInOptionsGroup.TabStop = false;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // _resetOptionsButton
            // 
            this._resetOptionsButton.AccessibleDescription = null;
            this._resetOptionsButton.AccessibleName = null;
            resources.ApplyResources(this._resetOptionsButton, "_resetOptionsButton");
            this._resetOptionsButton.BackgroundImage = null;
            this._resetOptionsButton.Font = null;
            this._resetOptionsButton.Name = "_resetOptionsButton";
            this._resetOptionsButton.UseVisualStyleBackColor = true;
            this._resetOptionsButton.Click += new System.EventHandler(this.OnResetOptions);
            // 
            // _advancedCommandsGroup
            // 
            this._advancedCommandsGroup.AccessibleDescription = null;
            this._advancedCommandsGroup.AccessibleName = null;
            resources.ApplyResources(this._advancedCommandsGroup, "_advancedCommandsGroup");
            this._advancedCommandsGroup.BackgroundImage = null;
            this._advancedCommandsGroup.Controls.Add(this.label1);
            this._advancedCommandsGroup.Controls.Add(this._regenerateGuidsButton);
            this._advancedCommandsGroup.Font = null;
            this._advancedCommandsGroup.Name = "_advancedCommandsGroup";
            this._advancedCommandsGroup.TabStop = false;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // AdvancedOptionsDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Icon = null;
            this.Name = "AdvancedOptionsDialog";
            this._centerPanel.ResumeLayout(false);
            this._addInOptionsGroup.ResumeLayout(false);
            this._advancedCommandsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
