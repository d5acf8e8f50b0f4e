namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard page of a first publish, shown only when the repository is missing: leaving it
    /// makes the repository.
    /// </summary>
    public class FirstPublishPage : FirstPublishControl, IWizardPage
    {
        /// <summary>
        /// Set by Initialize; every member below assumes Initialize has run first.
        /// </summary>
        private SynchronizationWizard _wizard;

        #region IWizardPage Members

        public string HeadingLabel
        {
            get { return _wizard.WizardTitle; }
        }

        public void Initialize(WizardBase wizardBase)
        {
            _wizard = (SynchronizationWizard)wizardBase;
            Initialize();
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
            // With an existing repository, returning false passes the page over.
            if (_wizard.InitializeResult.TeamServerRepositoryExists)
            {
                return false;
            }
            InitializeSpecificFields(_wizard.Manager.Project.TeamServerDriverFactory, _wizard.Manager.Driver);
            return true;
        }

        /// <summary>
        /// Makes the repository; once it exists, the page is passed over.
        /// </summary>
        public ushort OnLeavePage()
        {
            string error = ValidationSummary;
            FirstPublishActionResult result = null;
            // Validation errors stop the page before anything is made on the team server.
            if (string.IsNullOrEmpty(error))
            {
                result = _wizard.Manager.PerformFirstPublishAction(IsActionCancelled);
                // From here on, error holds the validation summary or, when that was empty, the
                // action's error.
                error = result.Error;
            }
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, error, _wizard.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            // result is not null here: an empty validation summary always led to the action call.
            if (result.Cancelled)
            {
                // A cancelled action closes the whole wizard, and failure keeps it from moving on.
                _wizard.Close();
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            // Recorded so that coming back to this page passes it over instead of making the
            // repository again.
            _wizard.InitializeResult.TeamServerRepositoryExists = true;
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
