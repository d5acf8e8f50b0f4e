namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System.Drawing;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard page that chooses the kind of team server: the project's own is chosen first,
    /// and every kind gets the project's connection parameters.
    /// </summary>
    public class TeamServerDriverFactoryPage : TeamServerDriverFactoryControl, IWizardPage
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
            Project project = _wizard.Manager.Project;
            Initialize(project.TeamServerDriverFactory, project.InitializeFactoryParameters);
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
            return true;
        }

        /// <summary>The chosen kind becomes the project's team server.</summary>
        public ushort OnLeavePage()
        {
            _wizard.Manager.Project.TeamServerDriverFactory = Factory;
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
