namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard page of the connection to the team server, with the fields of its kind. It is
    /// left once the team server is reached, with the rights the operation needs.
    /// </summary>
    public class ConnectionPage : ConnectionControl, IWizardPage
    {
        private SynchronizationWizard _wizard;

        #region IWizardPage Members

        public string HeadingLabel
        {
            get { return _wizard.WizardTitle; }
        }

        public void Initialize(WizardBase wizardBase)
        {
            _wizard = (SynchronizationWizard)wizardBase;
            Initialize(_wizard.Operation);
            PsxFile = _wizard.Manager.Project.PSXFilePath;
        }

        public bool PerformWork1(WizardBase wizardBase)
        {
            return true;
        }

        public bool PerformWork2(WizardBase wizardBase)
        {
            return true;
        }

        public bool OnEnterPage()
        {
            Project project = _wizard.Manager.Project;
            InitializeSpecificFields(project.TeamServerDriverFactory, project.ProjectName);
            return true;
        }

        /// <summary>
        /// Keeps the connection parameters in the project and reaches the team server: without any
        /// right, a new login is asked for; an update needs the repository and the update right, a
        /// publish the publish right or, for a missing repository, the right to make it.
        /// </summary>
        public ushort OnLeavePage()
        {
            Project project = _wizard.Manager.Project;
            if (!ValidatePage(_wizard.Title, project.RuleModel))
            {
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            project.UpdateConnectionParameters(Factory);
            project.Dirty();
            InitializeTeamServerResult result = _wizard.Manager.InitializeTeamServer();
            _wizard.InitializeResult = result;
            string error = result.Error;
            if (error == null && result.Permission == TeamServerPermision.None)
            {
                // No right at all: the login was refused, another one is needed.
                error = Factory.PromptNewLoginMessage;
            }
            else if (error == null && _wizard.Operation == SynchronizeOperation.Update)
            {
                error = !result.TeamServerRepositoryExists ? Factory.DoesNotExist : result.CanUpdate ? null : Factory.BadUpdateRightsMessage;
            }
            else if (error == null)
            {
                error = result.TeamServerRepositoryExists ? (result.CanPublish ? null : Factory.BadPublishRightsMessage) : (result.CanCreateNewDocLib ? null : Factory.CreationRightsError);
            }
            if (error != null)
            {
                MessageBox.Show(this, error, _wizard.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            return (ushort)wizardOnLeavePage.wizardOnLeavePageSuccess;
        }

        public Image Icon
        {
            get { return _wizard.WizardIcon; }
        }

        public bool ShowTopPanel
        {
            get { return true; }
        }

        public bool CanLeavePage
        {
            get { return true; }
        }
        #endregion
    }
}
