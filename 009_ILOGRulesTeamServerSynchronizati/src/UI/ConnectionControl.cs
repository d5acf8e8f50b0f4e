using System;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Model;
namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    /// <summary>
    /// Base user control for publish wizard's connection page.
    /// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ConnectionControl : UserControl
    {
        private const string _helpKey = "ilog.rules.vs.synchronization.connection";

        private System.ComponentModel.IContainer components;
        private TextControlValidator _validator;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        /// <summary>
        /// An invisible placeholder whose size and location are copied onto each channel-specific
        /// control when it is added.
        /// </summary>
        private ConnectionSpecificControl _hiddenConnectionSpecificControl;

        /// <summary>
        /// The synchronization operation: publish or update.
        /// </summary>
        private SynchronizeOperation _operation;

        /// <summary>
        /// The channel specific user control
        /// </summary>
        private ConnectionSpecificControl _specificControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionControl));
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._hiddenConnectionSpecificControl = new ConnectionSpecificControl();
            this._validator = new TextControlValidator(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _errorProvider
            // 
            this._errorProvider.BlinkRate = 400;
            this._errorProvider.ContainerControl = this;
            resources.ApplyResources(this._errorProvider, "_errorProvider");
            // 
            // _hiddenConnectionSpecificControl
            // 
            resources.ApplyResources(this._hiddenConnectionSpecificControl, "_hiddenConnectionSpecificControl");
            this._hiddenConnectionSpecificControl.Factory = null;
            this._hiddenConnectionSpecificControl.Name = "_hiddenConnectionSpecificControl";
            this._hiddenConnectionSpecificControl.ProjectName = null;
            // 
            // _validator
            // 
            this._validator.ErrorProvider = this._errorProvider;
            // 
            // ConnectionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._hiddenConnectionSpecificControl);
            this.Name = "ConnectionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionControl"/> class.
        /// </summary>
        public ConnectionControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Initializes this control.
        /// </summary>
        /// <param name="operation">The synchronization operation.</param>
        public void Initialize(SynchronizeOperation operation)
        {
            _operation = operation;
            // Only the placeholder's bounds are used, so it is hidden as soon as the page is set
            // up.
            _hiddenConnectionSpecificControl.Visible = false;
        }

        /// <summary>
        /// Initializes the fields that depends on the choosen channel.
        /// </summary>
        /// <param name="factory">The factory that describes the channel.</param>
        /// <param name="projectName">Name of the project.</param>
        public void InitializeSpecificFields(TeamServerDriverFactory factory, string projectName)
        {
            // Factory must be set first: the next lines ask it for the control, and the Factory
            // property is read again later by DescriptionLabel and ValidatePage.
            Factory = factory;
            SuspendLayout();
            // Only one channel-specific control is shown at a time. The previous one is hidden and
            // removed before its replacement is added.
            if (_specificControl != null)
            {
                _specificControl.Visible = false;
                Controls.Remove(_specificControl);
            }
            _specificControl = Factory.GetConnectionSpecificControl(projectName);
            _specificControl.SuspendLayout();
            Controls.Add(_specificControl);
            _specificControl.TabIndex = 300;
            // TeamServerName is set only through this event, so it stays null until the specific
            // control raises it.
            _specificControl.OnTeamServerNameModified += TeamServerNameModified;
            _specificControl.Size = _hiddenConnectionSpecificControl.Size;
            _specificControl.Location = _hiddenConnectionSpecificControl.Location;
            _specificControl.ResumeLayout();

            ResumeLayout();
        }


		/// <summary>
		 /// Check the Synchrozation is possible.
		/// </summary>
		/// <returns>True if validation successful, 
		/// false otherwise.</returns>
        public bool ValidatePage(string caption, RuleModel ruleModel)
        {
            // This requires InitializeSpecificFields to have run first. Otherwise _specificControl
            // is null and this line throws.
            string error = _validator.GetValidationSummary() + _specificControl.GetValidationSummary();
            if (!string.IsNullOrEmpty(error))
            {
                string message = TeamServerSynchronizationResources.GetString("ConnectionControl.ValidationSummaryErrors") + Environment.NewLine + error;
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


            // These checks run only for Update. Publish skips them so the project can become a new
            // target of this team server.
            if (_operation == SynchronizeOperation.Update)
            {

                
                // A missing PSX file means the project was never published, so there is nothing to
                // update.
                if (!System.IO.File.Exists(PsxFile))
                {
                    string message = string.Format(TeamServerSynchronizationResources.GetString("ConnectionControl.UpdatingANotPublishedProject"));
                    MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //This code is only meaningfull if we update. If we publish we want to accept to become a targetmanager
                //instead of displaying a repair wizard.
                if (!SynchronizationStatusManager.IsExistingTarget(PsxFile, TeamServerName, Factory))
                {
                    string message = string.Format(TeamServerSynchronizationResources.GetString("ConnectionControl.UpdatingANotPublishedProjectInThisTeamServer"),TeamServerName);
                    MessageBox.Show(new Win32Window(Handle), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }



        #region Properties

        /// <summary>
        /// Gets the description label.
        /// </summary>
        /// <value>The description label.</value>
        public virtual string DescriptionLabel
        {
            get
            {
                // Any operation other than Publish gets the update label.
                return _operation == SynchronizeOperation.Publish ? Factory.PublishWizardDescriptionLabel : Factory.UpdateWizardDescriptionLabel;
            }
        }

        /// <summary>
        /// Gets the help keyword.
        /// </summary>
        /// <value>The help keyword.</value>
        public virtual string HelpKeyword
        {
            get
            {
                return _helpKey;
            }
        }
        /// <summary>
        /// Gets or sets the psx path of file of the the ruleapp project.
        /// </summary>
        /// <value>The PSX file path.</value>
        protected string PsxFile { get; set; }

        /// <summary>
        /// Gets the name of the TeamServer.
        /// </summary>
        /// <value>The name of the TeamServer.</value>
        protected string TeamServerName { get; private set; }

        /// <summary>
        /// Gets the TeamServer driver factory.
        /// </summary>
        /// <value>The TeamServer driver factory.</value>
        public TeamServerDriverFactory Factory { get; private set; }
        #endregion Properties

        #region Events handling

        /// <summary>
        /// Is called when the tean server name is modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="newTeamServerName">New name of the team server.</param>
        private void TeamServerNameModified(object sender, string newTeamServerName)
        {
            TeamServerName = newTeamServerName;
        }
        #endregion Events handling
    }
}
