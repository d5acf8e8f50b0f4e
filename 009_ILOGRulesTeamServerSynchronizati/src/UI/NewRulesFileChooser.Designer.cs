namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    partial class NewRulesFileChooser
    {
        private System.Windows.Forms.Label _newRulesFileLabel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ListBox _ruleFileListBox;
        private System.Windows.Forms.Button _cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewRulesFileChooser));
            this._ruleFileListBox = new System.Windows.Forms.ListBox();
            this._newRulesFileLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _ruleFileListBox
            // 
            this._ruleFileListBox.AccessibleDescription = null;
            this._ruleFileListBox.AccessibleName = null;
            resources.ApplyResources(this._ruleFileListBox, "_ruleFileListBox");
            this._ruleFileListBox.BackgroundImage = null;
            this._ruleFileListBox.Font = null;
            this._ruleFileListBox.Name = "_ruleFileListBox";
            this._ruleFileListBox.SelectedIndexChanged += new System.EventHandler(this.RuleFilesListBox_SelectedIndexChanged);
            // 
            // _newRulesFileLabel
            // 
            this._newRulesFileLabel.AccessibleDescription = null;
            this._newRulesFileLabel.AccessibleName = null;
            resources.ApplyResources(this._newRulesFileLabel, "_newRulesFileLabel");
            this._newRulesFileLabel.Font = null;
            this._newRulesFileLabel.Name = "_newRulesFileLabel";
            // 
            // _okButton
            // 
            this._okButton.AccessibleDescription = null;
            this._okButton.AccessibleName = null;
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.BackgroundImage = null;
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Font = null;
            this._okButton.Name = "_okButton";
            // 
            // _cancelButton
            // 
            this._cancelButton.AccessibleDescription = null;
            this._cancelButton.AccessibleName = null;
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.BackgroundImage = null;
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Font = null;
            this._cancelButton.Name = "_cancelButton";
            // 
            // NewRulesFileChooser
            // 
            this.AcceptButton = this._okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this._cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._newRulesFileLabel);
            this.Controls.Add(this._ruleFileListBox);
            this.Font = null;
            this.Icon = null;
            this.MinimizeBox = false;
            this.Name = "NewRulesFileChooser";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.NewRulesFileChooser_Load);
            this.ResumeLayout(false);
        }
    }
}
