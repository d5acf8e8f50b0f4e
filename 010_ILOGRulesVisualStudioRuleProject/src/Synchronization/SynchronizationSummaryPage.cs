/*
 * Shows the outcome of a synchronization run as a wizard page built on the summary control.
 * Initialize stores the wizard, and every later member reads it, so Initialize must run first. On
 * entry the page takes ownership of the manager's notifications. It refreshes rule project files
 * when a repository driver exists, turns the wizard's result into a summary result and fills the
 * control. Leaving the page releases the notification ownership.
 */
namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Reflection;
    using global::System.ComponentModel;
    using global::System.Collections.Generic;
    using global::System.Windows.Forms;
    using global::System.Drawing;
    using EnvDTE;


    using ILOG.Rules.TeamServer;

    using ILOG.Rules.TeamServer.Synchronization.UI;
    using ILOG.Rules.Windows.Forms.Wizards;

    public class SynchronizationSummaryPage : SynchronizationSummaryControl, IWizardPage
    {
        private IContainer components = null;

        private SynchronizationWizard _wizard;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SynchronizationSummaryPage));
            this.SuspendLayout();
            // 
            // SynchronizationSummaryPage
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SynchronizationSummaryPage";
            this.ResumeLayout(false);
        }
        #endregion

        internal event Action OnSuccess;        

		public SynchronizationSummaryPage()
        {
            this.InitializeComponent();
        }

        protected SynchronizationWizard Wizard
        {
            get { return _wizard; }
        }

        #region IWizardPage Members

        public virtual string HeadingLabel
        {
            get { return Wizard.WizardTitle; }
        }

        public void Initialize(WizardBase wizardBase)
        {
            // The cast throws InvalidCastException for any wizard that is not a
            // SynchronizationWizard.
            _wizard = (SynchronizationWizard)wizardBase;
        }

        /// <summary>
        /// Both work steps do nothing and report success, so the page only displays what earlier
        /// pages produced.
        /// </summary>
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
            // Notifications raised while this page is shown are owned by it until OnLeavePage sets
            // the owner back to null.
            Wizard.Manager.Notification.Owner = this;

            // The driver may be null, in which case project files are not refreshed before the
            // summary is built.
            if (Wizard.Manager.RuleStudioRepositoryDriver != null)
            {
                Wizard.Manager.RuleStudioRepositoryDriver.UpdateRuleProjectFiles();
            }

            SynchronizationSummaryControl.Result result;
            switch (Wizard.WizardResult)
            {
                case wizardResult.wizardResultSuccess:
                    {
                        result = SynchronizationSummaryControl.Result.Success;
                        // OnSuccess is raised only for wizardResultSuccess, and before
                        // base.Initialize and Summary fill the control, so handlers run while the
                        // page still lacks its content.
                        if (OnSuccess != null) OnSuccess();
                        break;
                    }
                case wizardResult.wizardResultFailure:
                    {
                        result = SynchronizationSummaryControl.Result.Cancel;
                        break;
                    }
                default:
                    {
                        result = SynchronizationSummaryControl.Result.Failure;
                        break;
                    }
            }

            // The base control gets the wizard's operation and the mapped result first, and then
            // the summary text taken from the wizard's result.
            base.Initialize(Wizard.Operation, result);
            Summary = Wizard.Result.Summary;
            return true;
        }

        public ushort OnLeavePage()
        {
            Wizard.Manager.Notification.Owner = null;
            return (int)wizardOnLeavePage.wizardOnLeavePageSuccess;
        }

        public Image Icon
        {
            get { return _wizard.WizardIcon; }
        }

        /// <summary>The summary shows under the wizard's heading.</summary>
        public bool ShowTopPanel
        {
            get { return true; }
        }

        /// <summary>The summary is the last page and may always be left.</summary>
        public bool CanLeavePage
        {
            get { return true; }
        }
        #endregion
    }
}
