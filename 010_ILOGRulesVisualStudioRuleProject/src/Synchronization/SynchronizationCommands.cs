namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Windows.Forms;
    using ILOG.Rules.TeamServer.Synchronization;

    /// <summary>
    /// The synchronization commands of a rule project, in the package's command group: one for
    /// each operation that the synchronization wizard performs.
    /// </summary>
    public static class SynchronizationCommands
    {
        /// <summary>Publishes the project to its team server.</summary>
        public const uint Publish = 0x0100;

        /// <summary>Updates the project from its team server.</summary>
        public const uint Update = 0x0101;

        /// <summary>The operation of a command, or null for another command.</summary>
        public static SynchronizeOperation? GetOperation(uint commandId)
        {
            switch (commandId)
            {
                case Publish:
                    return SynchronizeOperation.Publish;
                case Update:
                    return SynchronizeOperation.Update;
            }
            return null;
        }

        /// <summary>
        /// Opens the synchronization wizard of the operation on the project.
        /// </summary>
        public static void Execute(Project project, SynchronizeOperation operation)
        {
            string title = RuleProjectResources.GetString(operation == SynchronizeOperation.Update ? "SynchronizationWizard.UpdateTitle" : "SynchronizationWizard.PublishTitle");
            using (SynchronizationWizard wizard = new SynchronizationWizard(new SynchronizationManager(project), operation, title, null))
            {
                object[] args = new object[0];
                IWin32Window owner = null;
                wizard.Execute(IntPtr.Zero, ref args, ref owner);
            }
        }
    }
}
