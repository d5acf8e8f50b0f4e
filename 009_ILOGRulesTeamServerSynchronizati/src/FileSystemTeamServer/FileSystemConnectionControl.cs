/*
 * A WinForms control where the user picks the directory for a file-system team server and passes
 * that choice to the driver factory. On load it fills the text box with the factory's current
 * directory and raises the team-name event. Each edit normalizes the text, stores it as the
 * factory directory and raises the event again. The browse button writes its chosen folder back
 * into the text box, so it goes through the same path.
 */
namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
  #region Imports
  using System;
  using System.Windows.Forms;

  using ILOG.Rules.TeamServer.Synchronization.UI;
  #endregion

  /// <summary>
  /// Connection control for the file system type.
  /// </summary>
  public class FileSystemConnectionControl : ConnectionSpecificControl
  {
    #region Initialization
    /// <summary>
    /// Initializes a FileSystemConnectionControl.
    /// </summary>
    public FileSystemConnectionControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Releases the resources used by the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only explicit disposal releases the container, which owns the error provider, validator
      // and tooltip.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSystemConnectionControl));
        this._connectionGroupBox = new ILOG.Rules.Windows.Forms.HeaderGroupBox();
        this._directoryLabel = new System.Windows.Forms.Label();
        this._directoryChooserButton = new System.Windows.Forms.Button();
        this._directoryTextBox = new System.Windows.Forms.TextBox();
        this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
        this._validator = new ILOG.Rules.Windows.Forms.TextControlValidator(this.components);
        this._toolTip = new System.Windows.Forms.ToolTip(this.components);
        this._folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        this._connectionGroupBox.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
        this.SuspendLayout();
        // 
        // _connectionGroupBox
        // 
        this._connectionGroupBox.AccessibleDescription = null;
        this._connectionGroupBox.AccessibleName = null;
        resources.ApplyResources(this._connectionGroupBox, "_connectionGroupBox");
        this._connectionGroupBox.BackgroundImage = null;
        this._connectionGroupBox.Controls.Add(this._directoryLabel);
        this._connectionGroupBox.Controls.Add(this._directoryChooserButton);
        this._connectionGroupBox.Controls.Add(this._directoryTextBox);
        this._errorProvider.SetError(this._connectionGroupBox, resources.GetString("_connectionGroupBox.Error"));
        this._connectionGroupBox.Font = null;
        this._errorProvider.SetIconAlignment(this._connectionGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_connectionGroupBox.IconAlignment"))));
        this._errorProvider.SetIconPadding(this._connectionGroupBox, ((int)(resources.GetObject("_connectionGroupBox.IconPadding"))));
        this._connectionGroupBox.Name = "_connectionGroupBox";
        this._connectionGroupBox.TabStop = false;
        this._toolTip.SetToolTip(this._connectionGroupBox, resources.GetString("_connectionGroupBox.ToolTip"));
        // 
        // _directoryLabel
        // 
        this._directoryLabel.AccessibleDescription = null;
        this._directoryLabel.AccessibleName = null;
        resources.ApplyResources(this._directoryLabel, "_directoryLabel");
        this._errorProvider.SetError(this._directoryLabel, resources.GetString("_directoryLabel.Error"));
        this._directoryLabel.Font = null;
        this._errorProvider.SetIconAlignment(this._directoryLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_directoryLabel.IconAlignment"))));
        this._errorProvider.SetIconPadding(this._directoryLabel, ((int)(resources.GetObject("_directoryLabel.IconPadding"))));
        this._directoryLabel.Name = "_directoryLabel";
        this._toolTip.SetToolTip(this._directoryLabel, resources.GetString("_directoryLabel.ToolTip"));
        // 
        // _directoryChooserButton
        // 
        this._directoryChooserButton.AccessibleDescription = null;
        this._directoryChooserButton.AccessibleName = null;
        resources.ApplyResources(this._directoryChooserButton, "_directoryChooserButton");
        this._directoryChooserButton.BackgroundImage = null;
        this._errorProvider.SetError(this._directoryChooserButton, resources.GetString("_directoryChooserButton.Error"));
        this._directoryChooserButton.Font = null;
        this._errorProvider.SetIconAlignment(this._directoryChooserButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_directoryChooserButton.IconAlignment"))));
        this._errorProvider.SetIconPadding(this._directoryChooserButton, ((int)(resources.GetObject("_directoryChooserButton.IconPadding"))));
        this._directoryChooserButton.Name = "_directoryChooserButton";
        this._toolTip.SetToolTip(this._directoryChooserButton, resources.GetString("_directoryChooserButton.ToolTip"));
        this._directoryChooserButton.Click += new System.EventHandler(this._directoryChooserButton_Click);
        // 
        // _directoryTextBox
        // 
        this._directoryTextBox.AccessibleDescription = null;
        this._directoryTextBox.AccessibleName = null;
        resources.ApplyResources(this._directoryTextBox, "_directoryTextBox");
        this._directoryTextBox.BackgroundImage = null;
        this._validator.SetDataType(this._directoryTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.None);
        this._validator.SetDisplayName(this._directoryTextBox, "Directory");
        this._errorProvider.SetError(this._directoryTextBox, resources.GetString("_directoryTextBox.Error"));
        this._directoryTextBox.Font = null;
        this._errorProvider.SetIconAlignment(this._directoryTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_directoryTextBox.IconAlignment"))));
        this._errorProvider.SetIconPadding(this._directoryTextBox, ((int)(resources.GetObject("_directoryTextBox.IconPadding"))));
        this._validator.SetMaxValue(this._directoryTextBox, "");
        this._validator.SetMinValue(this._directoryTextBox, "");
        this._directoryTextBox.Name = "_directoryTextBox";
        // A Windows path, a network share, or a rooted path of the system the product runs on (Mono).
        this._validator.SetRegularExpression(this._directoryTextBox, "^(/[^\\x00]*|(([a-zA-Z]\\:\\\\)[^\\:\\x00\\+\\?\\\"<>\\/\\\\\\|]+(\\\\[^\\:\\x00\\+\\?\\\"<>\\/\\\\\\|]*)*)|(\\" +
            "\\\\\\\\[^\\:\\x00\\+\\?\\\"<>\\/\\\\\\|]+(\\\\[^\\:\\x00\\+\\?\\\"<>\\/\\\\\\|]+)+)\\\\?)(\\\\)?$");
        this._validator.SetRequired(this._directoryTextBox, true);
        this._toolTip.SetToolTip(this._directoryTextBox, resources.GetString("_directoryTextBox.ToolTip"));
        this._directoryTextBox.TextChanged += new System.EventHandler(this._directoryTextBox_TextChanged);
        // 
        // _errorProvider
        // 
        this._errorProvider.BlinkRate = 400;
        this._errorProvider.ContainerControl = this;
        resources.ApplyResources(this._errorProvider, "_errorProvider");
        // 
        // _validator
        // 
        this._validator.ErrorProvider = this._errorProvider;
        // 
        // _folderBrowserDialog
        // 
        resources.ApplyResources(this._folderBrowserDialog, "_folderBrowserDialog");
        // 
        // FileSystemConnectionControl
        // 
        this.AccessibleDescription = null;
        this.AccessibleName = null;
        resources.ApplyResources(this, "$this");
        this.BackgroundImage = null;
        this.Controls.Add(this._connectionGroupBox);
        this._errorProvider.SetError(this, resources.GetString("$this.Error"));
        this.Font = null;
        this._errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
        this._errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
        this.Name = "FileSystemConnectionControl";
        this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
        this.Load += new System.EventHandler(this.FileSystemConnectionControl_Load);
        this._connectionGroupBox.ResumeLayout(false);
        this._connectionGroupBox.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
        this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Determines if the typed values are compatibles with this kind of team server.
    /// </summary>
    /// <returns>An empty string if it the values are compatibles, a non empty string otherwise.</returns>
    public override string GetValidationSummary()
    {
      // Concatenated with no separator, so the result is empty only when both summaries are empty.
      return _validator.GetValidationSummary() + Factory.GetValidationSummary();
    }

    #region Events handler
    /// <summary>
    /// The localized display name replaces the fixed "Directory" name set during initialization.
    /// </summary>
    private void FileSystemConnectionControl_Load(object sender, EventArgs e)
    {
      // Get a string that describe the text of directory textbox.
      this._validator.SetDisplayName(_directoryTextBox, TeamServerSynchronizationResources.GetString("FileSystemConnectionControl_Directory_Validation_DisplayName"));
      // Put the current factory directory in the directory textbox.
      _directoryTextBox.Text = FileSystemDriverFactory.Directory;
      // Update the team name of the synchronization configuration.
      RaiseTeamServerNameModifiedEvent(this, FileSystemDriverFactory.Directory);
    }

    private void _directoryTextBox_TextChanged(object sender, EventArgs e)
    {
      // If Normalize or the Directory setter throws, no event is raised, so the team name keeps
      // its last accepted value while the box shows the rejected text.
      try
      {
        // Set the new driver factory directory.
        string newTeamName = FileSystemDriverFactory.Normalize(_directoryTextBox.Text);

        // Control the path validity.
        this.FileSystemDriverFactory.Directory = newTeamName;

        // Update the team name of the synchronization configuration.
        RaiseTeamServerNameModifiedEvent(this, newTeamName);
      }
      catch
      {
        // If there is an error, simply do not update it !
      }
    }

    private void _directoryChooserButton_Click(object sender, EventArgs e)
    {
      // Seeding the dialog with the typed path makes it open at that folder.
      this._folderBrowserDialog.SelectedPath = this._directoryTextBox.Text;
      if (this._folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        // Assigning Text fires TextChanged, which stores the path; on Cancel nothing changes.
        this._directoryTextBox.Text = this._folderBrowserDialog.SelectedPath;
      }
    }
    #endregion

    #region Accessor
    private FileSystemDriverFactory FileSystemDriverFactory
    {
      // The cast throws InvalidCastException if Factory holds another factory type.
      get { return (FileSystemDriverFactory)Factory; }
    }
    #endregion

    #region Private fields
    private ILOG.Rules.Windows.Forms.HeaderGroupBox _connectionGroupBox;
    private System.Windows.Forms.Label _directoryLabel;
    private System.Windows.Forms.TextBox _directoryTextBox;
    private System.Windows.Forms.ErrorProvider _errorProvider;
    /// <summary>
    /// Marks the directory box as required, matches it against the path pattern and reports errors
    /// through _errorProvider.
    /// </summary>
    private ILOG.Rules.Windows.Forms.TextControlValidator _validator;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog;
    private System.Windows.Forms.Button _directoryChooserButton;
    private System.ComponentModel.IContainer components;
    #endregion
  }
}
