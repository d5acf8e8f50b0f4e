namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
    using ILOG.Rules.TeamServer.Synchronization;

    /// <summary>
    /// What a synchronization of a rule project with its team server works with: the messages to
    /// the user, the driver of the project's side and of the team server, and the comparison of
    /// the two sides whose actions the operation performs.
    /// </summary>
    public class SynchronizationManager
    {
        private readonly Project _project;
        private readonly Notification _notification = new Notification();
        private readonly RuleStudioRepositoryDriver _ruleStudioRepositoryDriver;
        private readonly StringBuilder _summary = new StringBuilder();
        private ITeamServerDriver _driver;
        private bool _firstPublish;
        private Process _process;
        private ComparisonResult _comparison;

        public SynchronizationManager(Project project)
        {
            _project = project;
            _ruleStudioRepositoryDriver = new RuleStudioRepositoryDriver(new ProjectVisualStudioAccessor(project));
            // What the process reports makes the summary of the operation.
            _notification.MessageEvent += delegate(object sender, MessageEventArgs e)
            {
                if (e.MessageLevel <= Notification.MessageLevel.Warning)
                {
                    _summary.AppendLine(e.Message);
                }
            };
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

        /// <summary>The driver of the team server, once InitializeTeamServer has reached it.</summary>
        public ITeamServerDriver Driver
        {
            get { return _driver; }
        }

        /// <summary>Whether the repository was made by PerformFirstPublishAction: the publish is a first publish.</summary>
        public bool IsFirstPublish
        {
            get { return _firstPublish; }
        }

        /// <summary>The query file that selects the rules to synchronize (null for all), and the rules it selects.</summary>
        public string QueryFile { get; set; }

        public Guid[] FilteredRules { get; set; }

        /// <summary>Where new rules go on the team server; null for the factory's default.</summary>
        public INewArtifactPolicy NewArtifactPolicy { get; set; }

        /// <summary>The status of each rule artifact that the last comparison found (null when there is none).</summary>
        public RuleArtifactStatus[] Status
        {
            get { return _comparison.Status; }
        }

        /// <summary>
        /// Reaches the team server that the project's factory and connection parameters name:
        /// whether the repository exists and what the user may do there.
        /// </summary>
        public InitializeTeamServerResult InitializeTeamServer()
        {
            InitializeTeamServerResult result = new InitializeTeamServerResult();
            try
            {
                TeamServerDriverFactory factory = _project.TeamServerDriverFactory;
                ITeamServerDriver driver = factory.Get(_driver);
                if (_driver != null && _driver != driver)
                {
                    _driver.Dispose();
                }
                _driver = driver;
                ITeamServerInitializationResult initialization = factory.InitializeTeamServerDriver(driver);
                result.TeamServerRepositoryExists = initialization.TeamServerRepositoryExists;
                result.Permission = initialization.Permission;
                result.TargetName = initialization.TargetName;
            }
            catch (Exception ex)
            {
                result.Error = ex.Message;
                result.ErrorCause = ex;
            }
            return result;
        }

        /// <summary>
        /// Makes the missing repository through the driver, unless the user cancelled; the publish
        /// that follows is a first publish.
        /// </summary>
        public FirstPublishActionResult PerformFirstPublishAction(bool cancelled)
        {
            FirstPublishActionResult result = new FirstPublishActionResult();
            result.Cancelled = cancelled;
            try
            {
                if (!cancelled)
                {
                    result.Error = _driver.InitializeTeamServer();
                    _firstPublish = result.Error == null;
                }
            }
            catch (Exception ex)
            {
                result.Error = ex.Message;
                result.ErrorCause = ex;
            }
            return result;
        }

        /// <summary>
        /// Compares the project with the team server for the operation; the status of each rule
        /// artifact gives the action that PerformSynchronizeOperation performs.
        /// </summary>
        public SynchronizationRequestResult CollectRuleArtifactStatus(SynchronizeOperation operation)
        {
            SynchronizationRequestResult result = new SynchronizationRequestResult();
            CancelOperation();
            try
            {
                TeamServerDriverFactory factory = _project.TeamServerDriverFactory;
                ProjectVisualStudioAccessor accessor = new ProjectVisualStudioAccessor(_project);
                IRuleArtifactManager server = factory.GetRuleArtifactManager(_driver, NewArtifactPolicy ?? factory.GetDefaultNewArtifactPolicy(_project.ProjectName));
                // The server side knows the project by the name its driver was given and by the
                // project's team server id.
                server.ProjectName = factory.DefaultProjectName;
                server.ProjectUid = _project.RTSProjectGuid.ToString();
                RuleArtifactFileManager local = new RuleArtifactFileManager(_ruleStudioRepositoryDriver,
                    new RuleStudioNewArtifactPolicy(accessor, accessor.RuleFiles.Where(f => Path.GetExtension(f) == ".blx").ToArray()),
                    _project.BusinessObjectModel, accessor.RulesetParametersString, accessor.UserSchemasString);
                IArtifactStatusManager status = server.GetArtifactStatusManager(_notification, _project.PSXFilePath, _driver.Name, _project.PublishingLanguage.Name, QueryFile, local, _firstPublish);
                Process process = new Process(_notification, _project.BusinessObjectModel, local, server, status);
                _comparison = process.CollectRuleArtifactStatus(operation, FilteredRules);
                _process = process;
            }
            catch (Exception ex)
            {
                result.Error = ex.Message;
                result.ErrorCause = ex;
            }
            return result;
        }

        /// <summary>
        /// Performs the actions of the comparison (made first when there is none) between the
        /// project and the team server. What the process reports, and the error that stopped it,
        /// make the result's summary.
        /// </summary>
        public SynchronizeOperationResult PerformSynchronizeOperation(SynchronizeOperation operation)
        {
            Exception error = null;
            try
            {
                if (_process == null)
                {
                    error = CollectRuleArtifactStatus(operation).ErrorCause;
                }
                if (error == null)
                {
                    _process.PerformActions(_comparison.Status, operation != SynchronizeOperation.Update, _comparison.InTransaction, _project.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                _process = null;
            }
            if (error != null)
            {
                _summary.AppendLine(error.Message);
            }
            SynchronizeOperationResult result = new SynchronizeOperationResult(_summary.ToString().Trim());
            _summary.Length = 0;
            result.Error = error == null ? null : error.Message;
            result.ErrorCause = error;
            return result;
        }

        /// <summary>
        /// Ends a comparison whose actions were not performed, so both sides' transactions end
        /// without a change.
        /// </summary>
        public void CancelOperation()
        {
            if (_process != null)
            {
                _process.CancelOperation();
                _process = null;
            }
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
