namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    partial class SynchronizationSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationSettingsControl));
            this._localizationHeaderGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
            this._publishingLanguageLabel = new System.Windows.Forms.Label();
            this._cultureChooser = new System.Windows.Forms.ComboBox();
            this._queryGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
            this._queryFileButton = new System.Windows.Forms.Button();
            this._queryFileTextBox = new System.Windows.Forms.TextBox();
            this._queryFileLabel = new System.Windows.Forms.Label();
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._localizationHeaderGroupBox.SuspendLayout();
            this._queryGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _localizationHeaderGroupBox
            // 
            this._localizationHeaderGroupBox.AccessibleDescription = null;
            this._localizationHeaderGroupBox.AccessibleName = null;
            resources.ApplyResources(this._localizationHeaderGroupBox, "_localizationHeaderGroupBox");
            this._localizationHeaderGroupBox.BackgroundImage = null;
            this._localizationHeaderGroupBox.Controls.Add(this._publishingLanguageLabel);
            this._localizationHeaderGroupBox.Controls.Add(this._cultureChooser);
            this._localizationHeaderGroupBox.Font = null;
            this._localizationHeaderGroupBox.Name = "_localizationHeaderGroupBox";
            this._localizationHeaderGroupBox.TabStop = false;
            // 
            // _publishingLanguageLabel
            // 
            this._publishingLanguageLabel.AccessibleDescription = null;
            this._publishingLanguageLabel.AccessibleName = null;
            resources.ApplyResources(this._publishingLanguageLabel, "_publishingLanguageLabel");
            this._publishingLanguageLabel.Font = null;
            this._publishingLanguageLabel.Name = "_publishingLanguageLabel";
            // 
            // _cultureChooser
            // 
            this._cultureChooser.AccessibleDescription = null;
            this._cultureChooser.AccessibleName = null;
            resources.ApplyResources(this._cultureChooser, "_cultureChooser");
            this._cultureChooser.BackgroundImage = null;
            this._cultureChooser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cultureChooser.Font = null;
            this._cultureChooser.Name = "_cultureChooser";
            // 
            // _queryGroupBox
            // 
            this._queryGroupBox.AccessibleDescription = null;
            this._queryGroupBox.AccessibleName = null;
            resources.ApplyResources(this._queryGroupBox, "_queryGroupBox");
            this._queryGroupBox.BackgroundImage = null;
            this._queryGroupBox.Controls.Add(this._queryFileButton);
            this._queryGroupBox.Controls.Add(this._queryFileTextBox);
            this._queryGroupBox.Controls.Add(this._queryFileLabel);
            this._queryGroupBox.Font = null;
            this._queryGroupBox.Name = "_queryGroupBox";
            this._queryGroupBox.TabStop = false;
            // 
            // _queryFileButton
            // 
            this._queryFileButton.AccessibleDescription = null;
            this._queryFileButton.AccessibleName = null;
            resources.ApplyResources(this._queryFileButton, "_queryFileButton");
            this._queryFileButton.BackgroundImage = null;
            this._queryFileButton.Font = null;
            this._queryFileButton.Name = "_queryFileButton";
            this._queryFileButton.UseVisualStyleBackColor = true;
            this._queryFileButton.Click += new System.EventHandler(this.QueryFileButton_Click);
            // 
            // _queryFileTextBox
            // 
            this._queryFileTextBox.AccessibleDescription = null;
            this._queryFileTextBox.AccessibleName = null;
            resources.ApplyResources(this._queryFileTextBox, "_queryFileTextBox");
            this._queryFileTextBox.BackgroundImage = null;
            this._queryFileTextBox.Font = null;
            this._queryFileTextBox.Name = "_queryFileTextBox";
            // 
            // _queryFileLabel
            // 
            this._queryFileLabel.AccessibleDescription = null;
            this._queryFileLabel.AccessibleName = null;
            resources.ApplyResources(this._queryFileLabel, "_queryFileLabel");
            this._queryFileLabel.Font = null;
            this._queryFileLabel.Name = "_queryFileLabel";
            // 
            // _openFileDialog
            // 
            this._openFileDialog.FileName = "openFileDialog1";
            resources.ApplyResources(this._openFileDialog, "_openFileDialog");
            // 
            // SynchronizationSettingsControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this._localizationHeaderGroupBox);
            this.Controls.Add(this._queryGroupBox);
            this.Font = null;
            this.Name = "SynchronizationSettingsControl";
            this._localizationHeaderGroupBox.ResumeLayout(false);
            this._queryGroupBox.ResumeLayout(false);
            this._queryGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private ILOG.Rules.Windows.Forms.HeaderGroupBox _localizationHeaderGroupBox;
        private System.Windows.Forms.Label _publishingLanguageLabel;
        private System.Windows.Forms.ComboBox _cultureChooser;
        private ILOG.Rules.Windows.Forms.HeaderGroupBox _queryGroupBox;
        private System.Windows.Forms.Button _queryFileButton;
        private System.Windows.Forms.TextBox _queryFileTextBox;
        private System.Windows.Forms.Label _queryFileLabel;
        private System.Windows.Forms.OpenFileDialog _openFileDialog;
    }
}
