namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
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
        /// Performs the operation between the project and the team server its synchronization
        /// parameters name, through the synchronization process. What the process reports, and the
        /// error that stopped it, make the result's summary.
        /// </summary>
        public SynchronizeOperationResult PerformSynchronizeOperation(SynchronizeOperation operation)
        {
            StringBuilder summary = new StringBuilder();
            EventHandler<MessageEventArgs> log = delegate(object sender, MessageEventArgs e)
            {
                if (e.MessageLevel <= Notification.MessageLevel.Warning)
                {
                    summary.AppendLine(e.Message);
                }
            };
            _notification.MessageEvent += log;
            Exception error = null;
            try
            {
                TeamServerDriverFactory factory = _project.TeamServerDriverFactory;
                _project.InitializeFactoryParameters(factory);
                ProjectVisualStudioAccessor accessor = new ProjectVisualStudioAccessor(_project);
                using (ITeamServerDriver driver = factory.Get(null))
                {
                    IRuleArtifactManager server = factory.GetRuleArtifactManager(driver, factory.GetDefaultNewArtifactPolicy(_project.ProjectName));
                    RuleArtifactFileManager local = new RuleArtifactFileManager(_ruleStudioRepositoryDriver,
                        new RuleStudioNewArtifactPolicy(accessor, accessor.RuleFiles.Where(f => Path.GetExtension(f) == ".blx").ToArray()),
                        _project.BusinessObjectModel, accessor.RulesetParametersString, accessor.UserSchemasString);
                    IArtifactStatusManager status = server.GetArtifactStatusManager(_notification, _project.PSXFilePath, driver.Name, _project.PublishingLanguage.Name, null, local, false);
                    Process process = new Process(_notification, _project.BusinessObjectModel, local, server, status);
                    ComparisonResult comparison = process.CollectRuleArtifactStatus(operation, null);
                    process.PerformActions(comparison.Status, operation != SynchronizeOperation.Update, comparison.InTransaction, _project.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                error = ex;
                summary.AppendLine(ex.Message);
            }
            finally
            {
                _notification.MessageEvent -= log;
            }
            SynchronizeOperationResult result = new SynchronizeOperationResult(summary.ToString().Trim());
            result.Error = error == null ? null : error.Message;
            result.ErrorCause = error;
            return result;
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
