/*
 * A WinForms panel for the Java team server connection settings that writes every text box edit
 * straight into the driver factory, reached by casting the inherited Factory. On load it swaps in
 * resource-based validation display names, fills the boxes from the factory, and enables the
 * password box only when a user name exists. Each edit ends in OnDataChanged, which raises the
 * inherited name-modified event once URL, project name, user name and password are all non-empty.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ILOG.Rules.Shared.Naming;
using ILOG.Rules.Windows.Forms;

#pragma warning disable 1591

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  partial class TeamServerForJavaConnectionControl : Synchronization.UI.ConnectionSpecificControl
  {
    public TeamServerForJavaConnectionControl()
    {
      InitializeComponent();
    }

    private void TeamServerForJavaConnectionControl_Load(Object sender, EventArgs e)
    {
      // These resource strings replace the display names set in the designer code.
      this._validator.SetDisplayName(_dataSourceTextBox, TeamServerSynchronizationResources.GetString("TeamServerForJavaConnectionControl_DataSource_Validation_DisplayName"));
      this._validator.SetDisplayName(_passwordTextBox, TeamServerSynchronizationResources.GetString("TeamServerForJavaConnectionControl_Password_Validation_DisplayName"));
      this._validator.SetDisplayName(_projectNameTextBox, TeamServerSynchronizationResources.GetString("TeamServerForJavaConnectionControl_ProjectName_Validation_DisplayName"));
      this._validator.SetDisplayName(_siteURLTextBox, TeamServerSynchronizationResources.GetString("TeamServerForJavaConnectionControl_RuleTeamServerUrl_Validation_DisplayName"));
      this._validator.SetDisplayName(_userNameTextBox, TeamServerSynchronizationResources.GetString("TeamServerForJavaConnectionControl_UserName_Validation_DisplayName"));

      // Factory must already be set to a JavaRuleTeamServerDriverFactory before Load, or the
      // TsjFactory cast throws.
      _siteURLTextBox.Text = TsjFactory.TeamServerURL;
      if (String.IsNullOrEmpty(TsjFactory.ProjectName))
      {
        // With no stored project name, the factory is seeded from the inherited ProjectName before
        // the box is filled.
        TsjFactory.ProjectName = ProjectName;
      }
      _projectNameTextBox.Text = TsjFactory.ProjectName;
      _dataSourceTextBox.Text = TsjFactory.DataSource;
      String userName = TsjFactory.UserName;
      if (!String.IsNullOrEmpty(userName))
      {
        _userNameTextBox.Text = userName;
        String password = TsjFactory.Password;
        if (!String.IsNullOrEmpty(password))
        {
          _passwordTextBox.Text = password;
          _passwordTextBox.Enabled = true;
        }
      }
      else
      {
        // Without a user name the password box is disabled, but its text is left as it was.
        _passwordTextBox.Enabled = false;
      }
      // Raises the name event once for the loaded values; the handlers alone need not fire if the
      // text did not change.
      OnDataChanged();
      this._validator.GetRegularExpressionMessage = ComputeRegularExpressionErrorMessage;
    }

    private void _siteURLTextBox_TextChanged(object sender, EventArgs e)
    {
      TsjFactory.TeamServerURL = _siteURLTextBox.Text;
      OnDataChanged();
    }

    private void _projectNameTextBox_TextChanged(object sender, EventArgs e)
    {
      String projectName = _projectNameTextBox.Text;
      // An invalid name still goes into the factory below; only the error icon flags it, using the
      // label's text as the message.
      if (!IlrRuleArtifactName.ValidateName(projectName))
      {
        _errorProvider.SetError(_projectNameTextBox, _projectNameErrorLabel.Text);
      }
      else
      {
        // An empty string clears the error icon for the box.
        _errorProvider.SetError(_projectNameTextBox, "");
      }
      TsjFactory.ProjectName = projectName;
      OnDataChanged();
    }

    private void _documentLibraryTextBox_TextChanged(object sender, EventArgs e)
    {
      TsjFactory.DataSource = _dataSourceTextBox.Text;
      OnDataChanged();
    }

    private void _userNameTextBox_TextChanged(object sender, EventArgs e)
    {
      String userName = _userNameTextBox.Text;
      TsjFactory.UserName = userName;
      // Emptying the user name disables the password box without clearing the stored password.
      _passwordTextBox.Enabled = !String.IsNullOrEmpty(userName);
      OnDataChanged();
    }

    private void _passwordTextBox_TextChanged(object sender, EventArgs e)
    {
      TsjFactory.Password = _passwordTextBox.Text;
      OnDataChanged();
    }

    /// <summary>
    /// Get the validation summary
    /// </summary>
    /// <returns>returns a string containing the validation summary.</returns>
    public override string GetValidationSummary()
    {
      // The two summaries are joined with no separator.
      return _validator.GetValidationSummary() + Factory.GetValidationSummary();
    }

    private JavaRuleTeamServerDriverFactory TsjFactory
    {
      get
      {
        return (JavaRuleTeamServerDriverFactory)Factory;
      }
    }

    private String ComputeRegularExpressionErrorMessage(TextControlValidator validator, Control control, string text, string regularExpression)
    {
      // Only the data source box, whose pattern is "[a-zA-Z].*", gets a custom message; every
      // other box gets null.
      if (control == _dataSourceTextBox)
      {
        return _projectNameErrorLabel.Text;
      }
      else
      {
        return null;
      }
    }

    private void OnDataChanged()
    {
      // DataSource is optional here; an empty one still lets the name be computed.
      if (!String.IsNullOrEmpty(TsjFactory.TeamServerURL) &&
        !String.IsNullOrEmpty(TsjFactory.ProjectName) &&
        !String.IsNullOrEmpty(TsjFactory.UserName) &&
        !String.IsNullOrEmpty(TsjFactory.Password))
      {
        String name = TeamServerForJavaDriver.GetName(TsjFactory.TeamServerURL, TsjFactory.DataSource, TsjFactory.ProjectName);
        RaiseTeamServerNameModifiedEvent(this, name);
      }
    }
  }
}
