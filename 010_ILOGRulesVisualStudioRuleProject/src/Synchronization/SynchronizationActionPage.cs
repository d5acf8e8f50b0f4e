namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Drawing;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Windows.Forms;
    using ILOG.Rules.TeamServer.Synchronization;
    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;
    using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;

    /// <summary>
    /// The wizard page of the actions: it shows what the comparison of the project with the team
    /// server proposes for each rule, and new rules file of an update; leaving it performs the
    /// operation under the progress dialog.
    /// </summary>
    public class SynchronizationActionPage : SynchronizationActionControl, IWizardPage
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

        /// <summary>
        /// The new rules file is one of the project's rule files; the chosen one becomes the
        /// project's.
        /// </summary>
        public void Initialize(WizardBase wizardBase)
        {
            _wizard = (SynchronizationWizard)wizardBase;
            Project project = _wizard.Manager.Project;
            // Only compile-built files whose extension is exactly ".blx" can be the new rules
            // file.
            string[] blxFiles = project.GetSourceFiles(skdHierarchy.BuildActionType.CompileBuildAction).Where(f => Path.GetExtension(f) == ".blx").ToArray();
            Initialize(project.NewRuleFile, blxFiles);
            // Setting ErrorText rejects the typed file. Any file of the list is accepted, whatever
            // its case.
            OnValidatingNewRulesFile += delegate(object sender, ValidateNewRulesFileEventArgs e)
            {
                if (!blxFiles.Contains(e.NewRulesFile, StringComparer.OrdinalIgnoreCase))
                {
                    e.ErrorText = RuleProjectResources.GetString("SynchronizationActionPage.NotAProjectRulesFile", e.NewRulesFile);
                }
            };
            OnNewRulesFileModified += delegate(object sender, ModifyNewRulesFileEventArgs e)
            {
                // The chosen file is written to the project at once, not on leaving the page.
                // Cancelling the wizard keeps it.
                project.NewRuleFile = e.NewRulesFile;
            };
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
            SynchronizationManager manager = _wizard.Manager;
            SynchronizationRequestResult result = manager.CollectRuleArtifactStatus(_wizard.Operation);
            // A failed comparison is reported, but the page is still shown with whatever status
            // the manager holds.
            if (result.Error != null)
            {
                MessageBox.Show(this, result.Error, _wizard.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // A first publish is shown as such even when the wizard's operation is another one.
            OnEnterPage(manager.IsFirstPublish ? SynchronizeOperation.FirstPublish : _wizard.Operation);
            SetupRuleListView(_wizard.InitializeResult.TargetName, manager.Project.ProjectName);
            // With no status, the list is empty rather than null.
            RuleArtifactStatusList = manager.Status ?? new RuleArtifactStatus[0];
            return true;
        }

        /// <summary>
        /// Performs the operation on a worker thread while the progress dialog shows what it does;
        /// the summary page then shows its outcome, and there is no going back.
        /// </summary>
        public ushort OnLeavePage()
        {
            // Nothing runs while the page has validation errors, and the page is kept.
            string error = Validator.GetValidationSummary();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, error, _wizard.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (ushort)wizardOnLeavePage.wizardOnLeavePageFailure;
            }
            SynchronizationManager manager = _wizard.Manager;
            using (SynchronizationProgressDialog dialog = new SynchronizationProgressDialog())
            {
                dialog.Text = _wizard.Title;
                dialog.MessageIcon = _wizard.WizardIcon;
                EventHandler<ProgressionRangeEventArgs> range = delegate(object sender, ProgressionRangeEventArgs e)
                {
                    // With InitializeWithMaximum the bar starts full. For example, a range of 10
                    // starts at 10 instead of 0.
                    dialog.SetupProgressRange(0, e.Range, e.InitializeWithMaximum ? e.Range : 0);
                };
                EventHandler<ProgressionEventArgs> progress = delegate(object sender, ProgressionEventArgs e)
                {
                    dialog.IncrementProgress(e.Increment, e.Message);
                };
                manager.Notification.ProgressionRangeEvent += range;
                manager.Notification.ProgressionEvent += progress;
                // The operation starts only once the dialog is shown, so its first progress events
                // find the dialog on screen.
                dialog.Shown += delegate
                {
                    // The worker thread reports progress through the handlers above and hands its
                    // outcome over through dialog.Result.
                    new Thread(delegate() { dialog.Result = manager.PerformSynchronizeOperation(_wizard.Operation); }).Start();
                };
                dialog.ShowDialog(this);
                // Removed before the dialog is disposed, so later notifications of the manager
                // never reach it.
                manager.Notification.ProgressionRangeEvent -= range;
                manager.Notification.ProgressionEvent -= progress;
                // The cast expects the worker to have set a SynchronizeOperationResult by the time
                // the dialog closes.
                _wizard.Result = (SynchronizeOperationResult)dialog.Result;
            }
            // On error the wizard result keeps its earlier value, while the summary page still
            // shows the outcome.
            if (_wizard.Result.Error == null)
            {
                _wizard.WizardResult = EnvDTE.wizardResult.wizardResultSuccess;
            }
            // The operation has been performed and cannot be undone by going back.
            _wizard.CanBackOut = false;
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
