namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.Linq;
    using ILOG.Rules.Model;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard page of the synchronization settings: the publishing language, and the query
    /// file that selects the rules to synchronize.
    /// </summary>
    public class SynchronizationSettingsPage : SynchronizationSettingsControl, IWizardPage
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
            Initialize(_wizard.Operation, _wizard.Manager.Project.ProjectFolder);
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

        /// <summary>
        /// Offers the project's publishing and current languages, where the team server lets the
        /// language be chosen, and the query file kept for this team server.
        /// </summary>
        public bool OnEnterPage()
        {
            Project project = _wizard.Manager.Project;
            CultureChooser.Items.Clear();
            CultureChooser.Items.AddRange(new[] { project.PublishingLanguage, project.CurrentCulture }.Distinct().ToArray());
            CultureChooser.SelectedItem = project.PublishingLanguage;
            CultureChooser.Enabled = project.TeamServerDriverFactory.AllowLanguageSelection;
            OnEnterPage(SynchronizationStatusManager.GetQueryFile(PsxFile, _wizard.InitializeResult.TargetName, project.TeamServerDriverFactory));
            return true;
        }

        /// <summary>
        /// The query is read; the language and the rules the query selects go to the operation.
        /// </summary>
        public ushort OnLeavePage()
        {
            Project project = _wizard.Manager.Project;
            if (!ValidatePage(_wizard.Title, project.RuleModel))
            {
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            project.PublishingLanguage = (CultureInfo)CultureChooser.SelectedItem;
            _wizard.Manager.QueryFile = QueryFile;
            _wizard.Manager.FilteredRules = RuleQuery == null ? null : project.RuleModel.AllArtifacts.Cast<RuleArtifact>()
                .Where(a => RuleQuery.Validate(a.Properties)).Select(a => a.Guid).ToArray();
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
