namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Drawing;
    using EnvDTE;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard that synchronizes a rule project with its team server; it ends on the summary
    /// page, which shows the outcome of the operation.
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

        /// <summary>What the operation reported, once the wizard has performed it.</summary>
        public SynchronizeOperationResult Result { get; private set; }

        /// <summary>How the operation ended: success when it ran without error.</summary>
        public wizardResult WizardResult { get; private set; }

        /// <summary>
        /// Performs the operation, then adds the summary page, which shows its outcome.
        /// </summary>
        protected override void Initialize()
        {
            Result = _manager.PerformSynchronizeOperation(_operation);
            if (Result.Error == null)
            {
                WizardResult = wizardResult.wizardResultSuccess;
            }
            AddPage(new SynchronizationSummaryPage());
        }
    }
}
