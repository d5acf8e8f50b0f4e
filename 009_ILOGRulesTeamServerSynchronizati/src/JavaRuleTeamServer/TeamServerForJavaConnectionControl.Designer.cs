namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
  partial class TeamServerForJavaConnectionControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeamServerForJavaConnectionControl));
      this._loginGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
      this._userNameTextBox = new System.Windows.Forms.TextBox();
      this._passwordlabel = new System.Windows.Forms.Label();
      this._userNameLabel = new System.Windows.Forms.Label();
      this._passwordTextBox = new System.Windows.Forms.TextBox();
      this._connectionGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
      this._projectNameLabel = new System.Windows.Forms.Label();
      this._projectNameTextBox = new System.Windows.Forms.TextBox();
      this._siteURLLabel = new System.Windows.Forms.Label();
      this._siteURLTextBox = new System.Windows.Forms.TextBox();
      this._dataSourceLabel = new System.Windows.Forms.Label();
      this._dataSourceTextBox = new System.Windows.Forms.TextBox();
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this._projectNameErrorLabel = new System.Windows.Forms.Label();
      this._validator = new ILOG.Rules.Windows.Forms.TextControlValidator(this.components);
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._loginGroupBox.SuspendLayout();
      this._connectionGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // _loginGroupBox
      // 
      resources.ApplyResources(this._loginGroupBox, "_loginGroupBox");
      this._loginGroupBox.Controls.Add(this._userNameTextBox);
      this._loginGroupBox.Controls.Add(this._passwordlabel);
      this._loginGroupBox.Controls.Add(this._userNameLabel);
      this._loginGroupBox.Controls.Add(this._passwordTextBox);
      this._loginGroupBox.Name = "_loginGroupBox";
      this._loginGroupBox.TabStop = false;
      // 
      // _userNameTextBox
      // 
      resources.ApplyResources(this._userNameTextBox, "_userNameTextBox");
      this._validator.SetDataType(this._userNameTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.StringType);
      this._validator.SetDisplayName(this._userNameTextBox, "User Name");
      this._validator.SetMaxValue(this._userNameTextBox, "0");
      this._validator.SetMinValue(this._userNameTextBox, "0");
      this._userNameTextBox.Name = "_userNameTextBox";
      this._validator.SetRegularExpression(this._userNameTextBox, ".+");
      this._validator.SetRequired(this._userNameTextBox, true);
      this._toolTip.SetToolTip(this._userNameTextBox, resources.GetString("_userNameTextBox.ToolTip"));
      this._userNameTextBox.TextChanged += new System.EventHandler(this._userNameTextBox_TextChanged);
      // 
      // _passwordlabel
      // 
      resources.ApplyResources(this._passwordlabel, "_passwordlabel");
      this._passwordlabel.Name = "_passwordlabel";
      // 
      // _userNameLabel
      // 
      resources.ApplyResources(this._userNameLabel, "_userNameLabel");
      this._userNameLabel.Name = "_userNameLabel";
      // 
      // _passwordTextBox
      // 
      resources.ApplyResources(this._passwordTextBox, "_passwordTextBox");
      this._validator.SetDataType(this._passwordTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.StringType);
      this._validator.SetDisplayName(this._passwordTextBox, "Password");
      this._validator.SetMaxValue(this._passwordTextBox, "0");
      this._validator.SetMinValue(this._passwordTextBox, "0");
      this._passwordTextBox.Name = "_passwordTextBox";
      this._validator.SetRegularExpression(this._passwordTextBox, ".*");
      this._validator.SetRequired(this._passwordTextBox, false);
      this._toolTip.SetToolTip(this._passwordTextBox, resources.GetString("_passwordTextBox.ToolTip"));
      this._passwordTextBox.TextChanged += new System.EventHandler(this._passwordTextBox_TextChanged);
      // 
      // _connectionGroupBox
      // 
      resources.ApplyResources(this._connectionGroupBox, "_connectionGroupBox");
      this._connectionGroupBox.Controls.Add(this._projectNameLabel);
      this._connectionGroupBox.Controls.Add(this._projectNameTextBox);
      this._connectionGroupBox.Controls.Add(this._siteURLLabel);
      this._connectionGroupBox.Controls.Add(this._siteURLTextBox);
      this._connectionGroupBox.Controls.Add(this._dataSourceLabel);
      this._connectionGroupBox.Controls.Add(this._dataSourceTextBox);
      this._connectionGroupBox.Name = "_connectionGroupBox";
      this._connectionGroupBox.TabStop = false;
      // 
      // _projectNameLabel
      // 
      resources.ApplyResources(this._projectNameLabel, "_projectNameLabel");
      this._projectNameLabel.Name = "_projectNameLabel";
      // 
      // _projectNameTextBox
      // 
      resources.ApplyResources(this._projectNameTextBox, "_projectNameTextBox");
      this._validator.SetDataType(this._projectNameTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.StringType);
      this._validator.SetDisplayName(this._projectNameTextBox, "Project Name");
      this._validator.SetMaxValue(this._projectNameTextBox, "0");
      this._validator.SetMinValue(this._projectNameTextBox, "0");
      this._projectNameTextBox.Name = "_projectNameTextBox";
      this._validator.SetRegularExpression(this._projectNameTextBox, ".*");
      this._validator.SetRequired(this._projectNameTextBox, false);
      this._toolTip.SetToolTip(this._projectNameTextBox, resources.GetString("_projectNameTextBox.ToolTip"));
      this._projectNameTextBox.TextChanged += new System.EventHandler(this._projectNameTextBox_TextChanged);
      // 
      // _siteURLLabel
      // 
      resources.ApplyResources(this._siteURLLabel, "_siteURLLabel");
      this._siteURLLabel.Name = "_siteURLLabel";
      // 
      // _siteURLTextBox
      // 
      resources.ApplyResources(this._siteURLTextBox, "_siteURLTextBox");
      this._validator.SetDataType(this._siteURLTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.StringType);
      this._validator.SetDisplayName(this._siteURLTextBox, "Rule Team Server URL");
      this._validator.SetMaxValue(this._siteURLTextBox, "0");
      this._validator.SetMinValue(this._siteURLTextBox, "0");
      this._siteURLTextBox.Name = "_siteURLTextBox";
      this._validator.SetRegularExpression(this._siteURLTextBox, ".+");
      this._validator.SetRequired(this._siteURLTextBox, true);
      this._toolTip.SetToolTip(this._siteURLTextBox, resources.GetString("_siteURLTextBox.ToolTip"));
      this._siteURLTextBox.TextChanged += new System.EventHandler(this._siteURLTextBox_TextChanged);
      // 
      // _dataSourceLabel
      // 
      resources.ApplyResources(this._dataSourceLabel, "_dataSourceLabel");
      this._dataSourceLabel.Name = "_dataSourceLabel";
      // 
      // _dataSourceTextBox
      // 
      resources.ApplyResources(this._dataSourceTextBox, "_dataSourceTextBox");
      this._validator.SetDataType(this._dataSourceTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.StringType);
      this._validator.SetDisplayName(this._dataSourceTextBox, "Data Source");
      this._validator.SetMaxValue(this._dataSourceTextBox, "0");
      this._validator.SetMinValue(this._dataSourceTextBox, "0");
      this._dataSourceTextBox.Name = "_dataSourceTextBox";
      this._validator.SetRegularExpression(this._dataSourceTextBox, "[a-zA-Z].*");
      this._validator.SetRequired(this._dataSourceTextBox, false);
      this._toolTip.SetToolTip(this._dataSourceTextBox, resources.GetString("_dataSourceTextBox.ToolTip"));
      this._dataSourceTextBox.TextChanged += new System.EventHandler(this._documentLibraryTextBox_TextChanged);
      // 
      // _errorProvider
      // 
      this._errorProvider.BlinkRate = 400;
      this._errorProvider.ContainerControl = this;
      resources.ApplyResources(this._errorProvider, "_errorProvider");
      // 
      // _projectNameErrorLabel
      // 
      resources.ApplyResources(this._projectNameErrorLabel, "_projectNameErrorLabel");
      this._projectNameErrorLabel.Name = "_projectNameErrorLabel";
      // 
      // _validator
      // 
      this._validator.ErrorProvider = this._errorProvider;
      // 
      // TeamServerForJavaConnectionControl
      // 
      this.Controls.Add(this._projectNameErrorLabel);
      this.Controls.Add(this._loginGroupBox);
      this.Controls.Add(this._connectionGroupBox);
      this.Name = "TeamServerForJavaConnectionControl";
      this.Load += new System.EventHandler(this.TeamServerForJavaConnectionControl_Load);
      this._loginGroupBox.ResumeLayout(false);
      this._loginGroupBox.PerformLayout();
      this._connectionGroupBox.ResumeLayout(false);
      this._connectionGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ILOG.Rules.Windows.Forms.HeaderGroupBox _loginGroupBox;
    private System.Windows.Forms.TextBox _userNameTextBox;
    private System.Windows.Forms.Label _passwordlabel;
    private System.Windows.Forms.Label _userNameLabel;
    private System.Windows.Forms.TextBox _passwordTextBox;
    private ILOG.Rules.Windows.Forms.HeaderGroupBox _connectionGroupBox;
    private System.Windows.Forms.Label _siteURLLabel;
    private System.Windows.Forms.TextBox _siteURLTextBox;
    private System.Windows.Forms.TextBox _dataSourceTextBox;
    private System.Windows.Forms.ErrorProvider _errorProvider;
    private ILOG.Rules.Windows.Forms.TextControlValidator _validator;
    private System.Windows.Forms.Label _dataSourceLabel;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.Label _projectNameLabel;
    private System.Windows.Forms.TextBox _projectNameTextBox;
    private System.Windows.Forms.Label _projectNameErrorLabel;
  }
}
