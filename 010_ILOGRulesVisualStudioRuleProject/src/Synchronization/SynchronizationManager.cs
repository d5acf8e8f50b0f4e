namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.IO;
    using ILOG.Rules.TeamServer.Synchronization;

    /// <summary>
    /// What a synchronization of a rule project with its team server works with: the messages to
    /// the user and the driver of the project's side.
    /// </summary>
    public class SynchronizationManager
    {
        private readonly Project _project;
        private readonly Notification _notification = new Notification();
        private readonly RuleStudioRepositoryDriver _ruleStudioRepositoryDriver;

        public SynchronizationManager(Project project)
        {
            _project = project;
            _ruleStudioRepositoryDriver = new RuleStudioRepositoryDriver(new ProjectVisualStudioAccessor(project));
        }

        public Project Project
        {
            get { return _project; }
        }

        public Notification Notification
        {
            get { return _notification; }
        }

        public RuleStudioRepositoryDriver RuleStudioRepositoryDriver
        {
            get { return _ruleStudioRepositoryDriver; }
        }

        /// <summary>
        /// Renames the project's synchronization file (&lt;project&gt;.psx) after the project was renamed.
        /// </summary>
        public static void RenamePSXFile(Project project, string oldName, string newName)
        {
            string folder = project.ProjectFolder;
            string oldFile = Path.Combine(folder, oldName + ".psx");
            string newFile = Path.Combine(folder, newName + ".psx");
            if (File.Exists(oldFile) && !File.Exists(newFile))
            {
                File.Move(oldFile, newFile);
            }
        }
    }
}
