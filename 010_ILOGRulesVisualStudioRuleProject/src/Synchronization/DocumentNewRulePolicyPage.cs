namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System.Drawing;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    /// <summary>
    /// The wizard page that chooses where a publish puts new rules in the documents of a document
    /// team server; other team servers and updates pass it over.
    /// </summary>
    public class DocumentNewRulePolicyPage : DocumentNewRulePolicyControl, IWizardPage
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
            // The rule file of the project is given once, when the page is set up.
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

        /// <summary>The choices kept for this team server are shown.</summary>
        public bool OnEnterPage()
        {
            // The factory and target name are read on each entry, not in Initialize, so the page
            // shows the target of the current initialization.
            Factory = _wizard.Manager.Project.TeamServerDriverFactory;
            TeamServerName = _wizard.InitializeResult.TargetName;
            // Clears any policy from an earlier visit. A pass that skips this page (non-document
            // server or an update) then leaves no stale policy behind.
            _wizard.Manager.NewArtifactPolicy = null;
            // Returning false passes the page over.
            return Factory.IsDocumentOriented && _wizard.Operation != SynchronizeOperation.Update;
        }

        /// <summary>The chosen policy places the new rules of the operation.</summary>
        public ushort OnLeavePage()
        {
            string name = _wizard.Manager.Project.ProjectName;
            TeamServerDocumentNewArtifactPolicyBase policy;
            // Any choice other than OneDocument and RootPackage, the default included, places new
            // rules by package.
            switch (Policy)
            {
                case Policies.OneDocument:
                    policy = new TeamServerDocumentNewArtifactInOneDocumentPolicy(name);
                    break;
                case Policies.RootPackage:
                    policy = new TeamServerDocumentNewArtifactInRootPackagePolicy(name);
                    break;
                default:
                    policy = new TeamServerDocumentNewArtifactInPackagePolicy(name);
                    break;
            }
            policy.ExcelThreshold = ExcelThreshold;
            policy.WordThreshold = WordThreshold;
            // The cast holds only for a document factory. The page is entered only when
            // Factory.IsDocumentOriented.
            policy.RepositoryRuleModel = ((DocumentTeamServerDriverFactory)Factory).RepositoryRuleModel;
            // The policy reaches the manager only on leaving. Cancelling on this page keeps the
            // null set on entry.
            _wizard.Manager.NewArtifactPolicy = policy;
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
