/*
 * Edits the SharePoint connection settings kept by a WindowsSharePointServicesDriverFactory: site
 * URL, document library, user name and password. On load the text boxes are filled from the
 * factory, and each edit writes straight back to it, so the factory holds the values. Any change
 * to the site URL or library recomputes the team server name with
 * WindowsSharePointServicesDriver.GetName and raises the name-modified event. Validation joins the
 * validator's summary with the factory's.
 */
using ILOG.Rules.TeamServer.Synchronization.UI;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.TeamServer.Synchronization
{
    namespace WSSTeamServer
    {
        internal class WssTeamServerConnectionControl : ConnectionSpecificControl
        {
            public WssTeamServerConnectionControl()
            {
                InitializeComponent();
            }

            
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code

            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WssTeamServerConnectionControl));
                this._loginGroupBox = new HeaderGroupBox();
                this._userNameTextBox = new System.Windows.Forms.TextBox();
                this._passwordlabel = new System.Windows.Forms.Label();
                this._userNameLabel = new System.Windows.Forms.Label();
                this._passwordTextBox = new System.Windows.Forms.TextBox();
                this._connectionGroupBox = new HeaderGroupBox();
                this._siteURLLabel = new System.Windows.Forms.Label();
                this._siteURLTextBox = new System.Windows.Forms.TextBox();
                this._documenLibraryLabel = new System.Windows.Forms.Label();
                this._documentLibraryTextBox = new System.Windows.Forms.TextBox();
                this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this._documentLibraryErrorLabel = new System.Windows.Forms.Label();
                this._validator = new TextControlValidator(this.components);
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
                this._validator.SetDataType(this._userNameTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.None);
                this._validator.SetDisplayName(this._userNameTextBox, "");
                this._validator.SetMaxValue(this._userNameTextBox, "");
                this._validator.SetMinValue(this._userNameTextBox, "");
                this._userNameTextBox.Name = "_userNameTextBox";
                this._validator.SetRegularExpression(this._userNameTextBox, "");
                this._validator.SetRequired(this._userNameTextBox, false);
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
                this._validator.SetDataType(this._passwordTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.None);
                this._validator.SetDisplayName(this._passwordTextBox, "");
                this._validator.SetMaxValue(this._passwordTextBox, "");
                this._validator.SetMinValue(this._passwordTextBox, "");
                this._passwordTextBox.Name = "_passwordTextBox";
                this._validator.SetRegularExpression(this._passwordTextBox, "");
                this._validator.SetRequired(this._passwordTextBox, false);
                this._toolTip.SetToolTip(this._passwordTextBox, resources.GetString("_passwordTextBox.ToolTip"));
                this._passwordTextBox.TextChanged += new System.EventHandler(this._passwordTextBox_TextChanged);
                // 
                // _connectionGroupBox
                // 
                resources.ApplyResources(this._connectionGroupBox, "_connectionGroupBox");
                this._connectionGroupBox.Controls.Add(this._documentLibraryErrorLabel);
                this._connectionGroupBox.Controls.Add(this._siteURLLabel);
                this._connectionGroupBox.Controls.Add(this._siteURLTextBox);
                this._connectionGroupBox.Controls.Add(this._documenLibraryLabel);
                this._connectionGroupBox.Controls.Add(this._documentLibraryTextBox);
                this._connectionGroupBox.Name = "_connectionGroupBox";
                this._connectionGroupBox.TabStop = false;
                // 
                // _siteURLLabel
                // 
                resources.ApplyResources(this._siteURLLabel, "_siteURLLabel");
                this._siteURLLabel.Name = "_siteURLLabel";
                // 
                // _siteURLTextBox
                // 
                resources.ApplyResources(this._siteURLTextBox, "_siteURLTextBox");
                this._validator.SetDataType(this._siteURLTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.None);
                this._validator.SetDisplayName(this._siteURLTextBox, "SharePoint Site URL");
                this._validator.SetMaxValue(this._siteURLTextBox, "");
                this._validator.SetMinValue(this._siteURLTextBox, "");
                this._siteURLTextBox.Name = "_siteURLTextBox";
                this._validator.SetRegularExpression(this._siteURLTextBox, ".+");
                this._validator.SetRequired(this._siteURLTextBox, true);
                this._toolTip.SetToolTip(this._siteURLTextBox, resources.GetString("_siteURLTextBox.ToolTip"));
                this._siteURLTextBox.TextChanged += new System.EventHandler(this._siteURLTextBox_TextChanged);
                // 
                // _documenLibraryLabel
                // 
                resources.ApplyResources(this._documenLibraryLabel, "_documenLibraryLabel");
                this._documenLibraryLabel.Name = "_documenLibraryLabel";
                // 
                // _documentLibraryTextBox
                // 
                resources.ApplyResources(this._documentLibraryTextBox, "_documentLibraryTextBox");
                this._validator.SetDataType(this._documentLibraryTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.None);
                this._validator.SetDisplayName(this._documentLibraryTextBox, "Document Library");
                this._validator.SetMaxValue(this._documentLibraryTextBox, "");
                this._validator.SetMinValue(this._documentLibraryTextBox, "");
                this._documentLibraryTextBox.Name = "_documentLibraryTextBox";
                this._validator.SetRegularExpression(this._documentLibraryTextBox, "[a-zA-Z].*");
                this._validator.SetRequired(this._documentLibraryTextBox, true);
                this._toolTip.SetToolTip(this._documentLibraryTextBox, resources.GetString("_documentLibraryTextBox.ToolTip"));
                this._documentLibraryTextBox.TextChanged += new System.EventHandler(this._documentLibraryTextBox_TextChanged);
                // 
                // _errorProvider
                // 
                this._errorProvider.BlinkRate = 400;
                this._errorProvider.ContainerControl = this;
                resources.ApplyResources(this._errorProvider, "_errorProvider");
                // 
                // _documentLibraryErrorLabel
                // 
                resources.ApplyResources(this._documentLibraryErrorLabel, "_documentLibraryErrorLabel");
                this._documentLibraryErrorLabel.Name = "_documentLibraryErrorLabel";
                // 
                // _validator
                // 
                this._validator.ErrorProvider = this._errorProvider;
                // 
                // WssTeamServerConnectionControl
                // 
                this.Controls.Add(this._loginGroupBox);
                this.Controls.Add(this._connectionGroupBox);
                this.Name = "WssTeamServerConnectionControl";
                this.Load += new System.EventHandler(this.WssTeamServerConnectionControl_Load);
                this._loginGroupBox.ResumeLayout(false);
                this._loginGroupBox.PerformLayout();
                this._connectionGroupBox.ResumeLayout(false);
                this._connectionGroupBox.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
                this.ResumeLayout(false);

            }

			#endregion
			
			/// <summary>
			/// The localized display names replace the literal ones set in InitializeComponent.
			/// Assigning Text to a box can fire its TextChanged handler, which writes the same
			/// value back to the factory. The name event is raised explicitly afterwards, so the
			/// host gets a name even when no handler fired.
			/// </summary>
			void WssTeamServerConnectionControl_Load(object sender, System.EventArgs e)
			{
                _validator.SetDisplayName(_documentLibraryTextBox, TeamServerSynchronizationResources.GetString("WSSTeamServerConnectionControl_DocumentLibrary_Validation_DisplayName"));
                _validator.SetDisplayName(_siteURLTextBox, TeamServerSynchronizationResources.GetString("WSSTeamServerConnectionControl_SiteURL_Validation_DisplayName"));

                _siteURLTextBox.Text = WSSFactory.SiteUrl;
                _documentLibraryTextBox.Text = WSSFactory.DocumentLibrary;
                string login = WSSFactory.UserName;
                // With a login but no stored password, Enabled is not set here and keeps whatever
                // the user-name handler or the designer left.
                if (!string.IsNullOrEmpty(login))
                {
                    _userNameTextBox.Text = login;
                    string password = WSSFactory.Password;
                    if (!string.IsNullOrEmpty(password))
                    {
                        _passwordTextBox.Text = password;
                        _passwordTextBox.Enabled = true;
                    }
                }
                else
                {
                    _passwordTextBox.Enabled = false;
                }
                string teamServerName = WindowsSharePointServicesDriver.GetName(WSSFactory.SiteUrl, WSSFactory.DocumentLibrary);
                RaiseTeamServerNameModifiedEvent(this, teamServerName);

                _validator.GetRegularExpressionMessage = ComputeRegularExpressionErrorMessage;
			}
			
			void _siteURLTextBox_TextChanged(object sender, System.EventArgs e)
			{
				WSSFactory.SiteUrl =_siteURLTextBox.Text;
                string teamServerName = WindowsSharePointServicesDriver.GetName(WSSFactory.SiteUrl, WSSFactory.DocumentLibrary);
                RaiseTeamServerNameModifiedEvent(this, teamServerName);
			}

			void _documentLibraryTextBox_TextChanged(object sender, System.EventArgs e)
			{
				WSSFactory.DocumentLibrary = _documentLibraryTextBox.Text;
                string teamServerName = WindowsSharePointServicesDriver.GetName(WSSFactory.SiteUrl, WSSFactory.DocumentLibrary);
                RaiseTeamServerNameModifiedEvent(this, teamServerName);
			}
						
			void _userNameTextBox_TextChanged(object sender, System.EventArgs e)
			{
				WSSFactory.UserName = _userNameTextBox.Text;
				// Clearing the user name disables the password box, but the password already
				// stored in the factory is kept.
				_passwordTextBox.Enabled = !string.IsNullOrEmpty(_userNameTextBox.Text);
			}

            void _passwordTextBox_TextChanged(object sender, System.EventArgs e)
			{
				WSSFactory.Password = _passwordTextBox.Text;
			}

            public override string GetValidationSummary()
            {
                // String concatenation treats a null summary as empty, so either part may return
                // null to report no errors.
                return _validator.GetValidationSummary()
                    +Factory.GetValidationSummary();
            }

            private WindowsSharePointServicesDriverFactory WSSFactory
            {
                get
                {
                    // Throws InvalidCastException when Factory holds any other factory type.
                    return (WindowsSharePointServicesDriverFactory)Factory;
                }
            }

            private string ComputeRegularExpressionErrorMessage(TextControlValidator validator, Control control, string text, string regularExpression)
            {
                // Only the document library box, whose pattern requires a leading ASCII letter,
                // gets the text of _documentLibraryErrorLabel as its message. Every other control
                // gets null.
                if (control == _documentLibraryTextBox)
                    return _documentLibraryErrorLabel.Text;
                return null;
            }

            private HeaderGroupBox _loginGroupBox;
            private System.Windows.Forms.TextBox _userNameTextBox;
            private System.Windows.Forms.Label _passwordlabel;
            private System.Windows.Forms.Label _userNameLabel;
            private System.Windows.Forms.TextBox _passwordTextBox;
            private HeaderGroupBox _connectionGroupBox;
            private System.Windows.Forms.Label _siteURLLabel;
            private System.Windows.Forms.TextBox _siteURLTextBox;
            private System.Windows.Forms.TextBox _documentLibraryTextBox;
            private System.Windows.Forms.ErrorProvider _errorProvider;
            private TextControlValidator _validator;
            private System.Windows.Forms.Label _documenLibraryLabel;
            private System.Windows.Forms.ToolTip _toolTip;
            private System.Windows.Forms.Label _documentLibraryErrorLabel;
            private System.ComponentModel.IContainer components;
		}
    }

}
