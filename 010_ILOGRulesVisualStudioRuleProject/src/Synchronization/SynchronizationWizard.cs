namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using EnvDTE;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard that synchronizes a rule project with its team server: the team server's kind,
    /// the connection, the repository's creation when it is missing, the settings and the actions;
    /// it ends on the summary page, which shows the outcome of the operation.
    /// </summary>
    public class SynchronizationWizard : WizardBase
    {
        private readonly SynchronizationManager _manager;
        private readonly SynchronizeOperation _operation;

        public SynchronizationWizard(SynchronizationManager manager, SynchronizeOperation operation, string title, Image icon)
        {
            _manager = manager;
            _operation = operation;
            WizardTitle = title;
            WizardIcon = icon;
            Title = title;
            WizardResult = wizardResult.wizardResultCancel;
        }

        public SynchronizationManager Manager
        {
            get { return _manager; }
        }

        /// <summary>The operation the wizard performs.</summary>
        public SynchronizeOperation Operation
        {
            get { return _operation; }
        }

        public string WizardTitle { get; private set; }

        public Image WizardIcon { get; private set; }

        /// <summary>What the connection page found on the team server.</summary>
        public InitializeTeamServerResult InitializeResult { get; internal set; }

        /// <summary>What the operation reported, once the wizard has performed it.</summary>
        public SynchronizeOperationResult Result { get; internal set; }

        /// <summary>How the operation ended: success when it ran without error.</summary>
        public wizardResult WizardResult { get; internal set; }

        /// <summary>
        /// Adds the pages in their order; the first publish page shows only when the repository is
        /// missing, and the action page performs the operation before the summary page.
        /// </summary>
        protected override void Initialize()
        {
            AddPage(new TeamServerDriverFactoryPage());
            AddPage(new ConnectionPage());
            AddPage(new FirstPublishPage());
            AddPage(new SynchronizationSettingsPage());
            AddPage(new DocumentNewRulePolicyPage());
            AddPage(new SynchronizationActionPage());
            AddPage(new SynchronizationSummaryPage());
        }

        /// <summary>
        /// A comparison left unperformed ends without a change, and the team server is let go.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _manager.CancelOperation();
            if (_manager.Driver != null)
            {
                _manager.Driver.Dispose();
            }
            base.OnFormClosed(e);
        }
    }
}
