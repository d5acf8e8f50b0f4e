namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    partial class DocumentNewRulePolicyControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentNewRulePolicyControl));
            this._chooseMaximumGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this._wordThresholdLabel = new System.Windows.Forms.Label();
            this._maxRulesInWordNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._excelThresholdLabel = new System.Windows.Forms.Label();
            this._maxRulesInExcelNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._choosePolicyGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
            this._allInOneRadioButton = new System.Windows.Forms.RadioButton();
            this._byPackageRadioButton = new System.Windows.Forms.RadioButton();
            this._byRootPackageRadioButton = new System.Windows.Forms.RadioButton();
            this._chooseMaximumGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._maxRulesInWordNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxRulesInExcelNumericUpDown)).BeginInit();
            this._choosePolicyGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _chooseMaximumGroupBox
            // 
            resources.ApplyResources(this._chooseMaximumGroupBox, "_chooseMaximumGroupBox");
            this._chooseMaximumGroupBox.Controls.Add(this.textBox1);
            this._chooseMaximumGroupBox.Controls.Add(this._wordThresholdLabel);
            this._chooseMaximumGroupBox.Controls.Add(this._maxRulesInWordNumericUpDown);
            this._chooseMaximumGroupBox.Controls.Add(this._excelThresholdLabel);
            this._chooseMaximumGroupBox.Controls.Add(this._maxRulesInExcelNumericUpDown);
            this._chooseMaximumGroupBox.Name = "_chooseMaximumGroupBox";
            this._chooseMaximumGroupBox.TabStop = false;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TabStop = false;
            // 
            // _wordThresholdLabel
            // 
            resources.ApplyResources(this._wordThresholdLabel, "_wordThresholdLabel");
            this._wordThresholdLabel.Name = "_wordThresholdLabel";
            // 
            // _maxRulesInWordNumericUpDown
            // 
            resources.ApplyResources(this._maxRulesInWordNumericUpDown, "_maxRulesInWordNumericUpDown");
            this._maxRulesInWordNumericUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this._maxRulesInWordNumericUpDown.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this._maxRulesInWordNumericUpDown.Name = "_maxRulesInWordNumericUpDown";
            this._maxRulesInWordNumericUpDown.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // _excelThresholdLabel
            // 
            resources.ApplyResources(this._excelThresholdLabel, "_excelThresholdLabel");
            this._excelThresholdLabel.Name = "_excelThresholdLabel";
            // 
            // _maxRulesInExcelNumericUpDown
            // 
            resources.ApplyResources(this._maxRulesInExcelNumericUpDown, "_maxRulesInExcelNumericUpDown");
            this._maxRulesInExcelNumericUpDown.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this._maxRulesInExcelNumericUpDown.Name = "_maxRulesInExcelNumericUpDown";
            this._maxRulesInExcelNumericUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // _choosePolicyGroupBox
            // 
            resources.ApplyResources(this._choosePolicyGroupBox, "_choosePolicyGroupBox");
            this._choosePolicyGroupBox.Controls.Add(this._allInOneRadioButton);
            this._choosePolicyGroupBox.Controls.Add(this._byPackageRadioButton);
            this._choosePolicyGroupBox.Controls.Add(this._byRootPackageRadioButton);
            this._choosePolicyGroupBox.Name = "_choosePolicyGroupBox";
            this._choosePolicyGroupBox.TabStop = false;
            // 
            // _allInOneRadioButton
            // 
            resources.ApplyResources(this._allInOneRadioButton, "_allInOneRadioButton");
            this._allInOneRadioButton.Name = "_allInOneRadioButton";
            this._allInOneRadioButton.UseVisualStyleBackColor = true;
            // 
            // _byPackageRadioButton
            // 
            resources.ApplyResources(this._byPackageRadioButton, "_byPackageRadioButton");
            this._byPackageRadioButton.Checked = true;
            this._byPackageRadioButton.Name = "_byPackageRadioButton";
            this._byPackageRadioButton.TabStop = true;
            this._byPackageRadioButton.UseVisualStyleBackColor = true;
            // 
            // _byRootPackageRadioButton
            // 
            resources.ApplyResources(this._byRootPackageRadioButton, "_byRootPackageRadioButton");
            this._byRootPackageRadioButton.Name = "_byRootPackageRadioButton";
            this._byRootPackageRadioButton.UseVisualStyleBackColor = true;
            // 
            // DocumentNewRulePolicyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._chooseMaximumGroupBox);
            this.Controls.Add(this._choosePolicyGroupBox);
            this.Name = "DocumentNewRulePolicyControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DocumentNewRulePolicyControl_Load);
            this.VisibleChanged += new System.EventHandler(this.DocumentNewRulePolicyControl_VisibleChanged);
            this._chooseMaximumGroupBox.ResumeLayout(false);
            this._chooseMaximumGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._maxRulesInWordNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxRulesInExcelNumericUpDown)).EndInit();
            this._choosePolicyGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox textBox1;
        private ILOG.Rules.Windows.Forms.HeaderGroupBox _chooseMaximumGroupBox;
        private System.Windows.Forms.Label _wordThresholdLabel;
        private System.Windows.Forms.NumericUpDown _maxRulesInWordNumericUpDown;
        private System.Windows.Forms.Label _excelThresholdLabel;
        private System.Windows.Forms.NumericUpDown _maxRulesInExcelNumericUpDown;
        private ILOG.Rules.Windows.Forms.HeaderGroupBox _choosePolicyGroupBox;
        private System.Windows.Forms.RadioButton _allInOneRadioButton;
        private System.Windows.Forms.RadioButton _byPackageRadioButton;
        private System.Windows.Forms.RadioButton _byRootPackageRadioButton;
    }
}
