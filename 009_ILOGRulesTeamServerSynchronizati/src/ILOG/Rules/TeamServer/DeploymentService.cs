using System;
using System.Globalization;
using System.IO;
using System.Net;
using ILOG.Rules.TeamServer.Synchronization;
using ILOG.Rules.TeamServer.Synchronization.Deploy;
using ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer;
using ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer;
using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;


//------------------------------------------------------------
// Summary : The deployment service class
//------------------------------------------------------------
namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Deploy the content of a source into the application server folders 
    /// (one folder per rule project in the source).
    /// </summary>
    public class DeploymentService
    {
        private const string _documentLibrary = "Document Library";
        private const string _output = "Output";
        private const string _path = "Path";
        private const string _password = "Password";
        private const string _projectName = "Project Name";
        private const string _rtsUrl = "Rule Team Server URL";
        private const string _siteURL = "Web Site URL";
        private const string _userName = "User Name";
        /// <summary>
        /// One results object serves every call on this instance. Each Deploy* method appends to it
        /// and returns it, so errors from earlier calls stay in it, and the collection cannot be
        /// cleared.
        /// </summary>
        private readonly DeploymentResults _results = new DeploymentResults();
        private Stream _rqxStream;

        /// <summary>
        /// Occurs just before a rule element is deployed.
        /// </summary>
        public event RuleElementDeployingEventHandler RuleElementDeploying;

        /// <summary>
        /// Occurs just after a rule element has been deployed.
        /// </summary>
        public event RuleElementDeployedEventHandler RuleElementDeployed;

        /// <summary>
        /// Sets the Output stream that records execution traces.
        /// </summary>
        public Stream Output { get; set; }
        /// <summary>
        /// Sets the rqx filter stream.
        /// </summary>
        public Stream Filter
        {
            get
            {
                return _rqxStream;
            }
            set
            {
                _rqxStream = value;
            }
        }


        /// <summary>
        /// Deploys rule projects in the specified file system directory.
        /// </summary>
        /// <param name="parameters">
        /// Deployment configuration; for example the name of the application 
        /// server to deploy on.
        /// </param>
        /// <param name="path">
        /// The path to the file system directory.
        /// </param>
        /// <returns>
        /// The summary of the deployment.
        /// </returns>
        public DeploymentResults DeployFromDirectory(DeploymentParameters parameters, string path)
        {
            // A null argument throws, but an empty or missing directory is only recorded as an
            // error and returned, with no driver created.
            if (path == null)
            {
                throw new ArgumentNullException(_path);
            }
            if (path.Length == 0)
            {
                DeploymentError deploymentError = new DeploymentError();
                deploymentError.ErrorText = string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.EmptyDirectory"), new object[0]);
                _results.Errors.AddInternal(deploymentError);
                return _results;
            }
            if (!Directory.Exists(path))
            {
                DeploymentError deploymentError2 = new DeploymentError();

                deploymentError2.ErrorText = string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.NotExistingDirectory"), new object[]
				{
					path
				});
                _results.Errors.AddInternal(deploymentError2);
                return _results;
            }
            // Deploy takes ownership of this driver and disposes it.
            FileSystemDriverFactory factory = new FileSystemDriverFactory();
            ITeamServerDriver driver = new FileSystemDriver(factory, path);
            Deploy(driver, parameters);
            return _results;
        }
        /// <summary>
        /// Deploys rule projects in the document library on the server, with the default credentials.
        /// </summary>
        /// <param name="parameters">
        /// Deployment configuration; for example the name of the application 
        /// server to deploy on.
        /// </param>
        /// <param name="siteUrl">
        /// The URL of the document library's site.
        /// </param>
        /// <param name="documentLibrary">
        /// The name of the document library
        /// </param>
        /// <returns>
        /// The summary of the deployment.
        /// </returns>
        public DeploymentResults DeployFromDocumentLibrary(DeploymentParameters parameters, string siteUrl, string documentLibrary)
        {
            return DeployFromDocumentLibrary(parameters, siteUrl, documentLibrary, null);
        }

        /// <summary>
        /// Deploys rule projects in the document library on the server.
        /// </summary>
        /// <param name="parameters">
        /// Deployment configuration; for example the name of the application 
        /// server to deploy on.
        /// </param>
        /// <param name="siteUrl">
        /// The URL of the document library's site.
        /// </param>
        /// <param name="documentLibrary">
        /// The name of the document library
        /// </param>
        /// <param name="credentials">
        /// The credentials that give access to the server.
        /// </param>
        /// <returns>
        /// The summary of the deployment.
        /// </returns>
        public DeploymentResults DeployFromDocumentLibrary(DeploymentParameters parameters, string siteUrl, string documentLibrary, ICredentials credentials)
        {
            // Both null checks run before any emptiness check, so a null document library throws
            // even when siteUrl is empty.
            if (siteUrl == null)
            {
                throw new ArgumentNullException(_siteURL);
            }
            DeploymentError deploymentError;
            if (documentLibrary == null)
            {
                throw new ArgumentNullException(_documentLibrary);
            }
            // Only the first problem is reported: an empty library is reported before an empty
            // site URL.
            if (documentLibrary.Length == 0)
            {
                deploymentError = new DeploymentError();
                deploymentError.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.EmptyDocumentLibrary"),
                    new object[0]);
                _results.Errors.AddInternal(deploymentError);
                return _results;
            }
            if (siteUrl.Length == 0)
            {
                DeploymentError deploymentError2 = new DeploymentError();
                deploymentError2.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.EmptySiteURL"),
                    new object[0]);
                _results.Errors.AddInternal(deploymentError2);
                return _results;
            }
            Uri uri;
            // Any exception from parsing the URL becomes an InvalidUri error instead of reaching
            // the caller.
            try
            {
                uri = new Uri(siteUrl);
            }
            catch
            {
                DeploymentError deploymentError3 = new DeploymentError();
                deploymentError3.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.InvalidUri"),
                    new object[]
					{
						siteUrl
					});
                _results.Errors.AddInternal(deploymentError3);
                return _results;
            }
            WindowsSharePointServicesDriverFactory factory = new WindowsSharePointServicesDriverFactory();
            ITeamServerDriver teamServerDriver = new WindowsSharePointServicesDriver(factory, uri, documentLibrary, credentials);
            // Probing the repository can fail as well as return false; both cases give the same
            // InvalidRepository error. The driver is disposed on these early returns because
            // Deploy, which would otherwise dispose it, is never reached.
            try
            {
                if (!teamServerDriver.DoesTeamServerExist)
                {
                    deploymentError = new DeploymentError();
                    deploymentError.ErrorText =
                        string.Format(CultureInfo.InvariantCulture,
                        TeamServerSynchronizationResources.GetString("DeploymentService.InvalidRepository"),
                        new object[0]);
                    _results.Errors.AddInternal(deploymentError);
                    teamServerDriver.Dispose();
                    return _results;
                }
            }
            catch
            {
                deploymentError = new DeploymentError();
                deploymentError.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.InvalidRepository"),
                    new object[0]);
                _results.Errors.AddInternal(deploymentError);
                teamServerDriver.Dispose();
                return _results;
            }
            // From here on Deploy owns and disposes the driver.
            Deploy(teamServerDriver, parameters);
            return _results;
        }
        /// <summary>
        /// Deploys rule projects in a remote Rule Team Server repository.
        /// </summary>
        /// <param name="parameters">
        /// Deployment configuration; for example the name of the application 
        /// server to deploy on.
        /// </param>
        /// <param name="siteUrl">
        /// The URL of the Rule Team Server.
        /// </param>
        /// <param name="dataSource">
        /// This required parameter causes the deployment service to connect 
        /// directly to the database provided.
        /// </param>
        /// <param name="projectName">
        /// The rule project name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The user password.
        /// </param>
        /// <returns>
        /// The summary of the deployment.
        /// </returns>
        public DeploymentResults DeployFromRTS(DeploymentParameters parameters, string siteUrl, string dataSource, string projectName, string userName, string password)
        {
            // dataSource is not validated; when it is null or empty, the error message omits it.
            if (siteUrl == null)
            {
                throw new ArgumentNullException(_rtsUrl);
            }
            if (projectName == null)
            {
                throw new ArgumentNullException(_projectName);
            }
            if (userName == null)
            {
                throw new ArgumentNullException(_userName);
            }
            if (password == null)
            {
                throw new ArgumentNullException(_password);
            }
            if (projectName.Length == 0)
            {
                DeploymentError deploymentError = new DeploymentError();
                deploymentError.ErrorText = string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.EmptyProjectName"), new object[0]);
                _results.Errors.AddInternal(deploymentError);
                return _results;
            }
            if (siteUrl.Length == 0)
            {
                DeploymentError deploymentError2 = new DeploymentError();
                deploymentError2.ErrorText = string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.EmptySiteURL"), new object[0]);
                _results.Errors.AddInternal(deploymentError2);
                return _results;
            }
            Uri uri;
            try
            {
                uri = new Uri(siteUrl);
            }
            catch
            {
                DeploymentError deploymentError3 = new DeploymentError();
                deploymentError3.ErrorText = string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.InvalidUri"), new object[]
				{
					siteUrl
				});
                _results.Errors.AddInternal(deploymentError3);
                return _results;
            }
            JavaRuleTeamServerDriverFactory factory = new JavaRuleTeamServerDriverFactory();
            ITeamServerDriver teamServerDriver = new TeamServerForJavaDriver(factory, uri, dataSource, userName, password, projectName);
            if (!teamServerDriver.DoesTeamServerExist)
            {
                DeploymentError deploymentError = new DeploymentError();
                // Placeholder order differs between the two messages: {siteUrl, projectName}
                // versus {siteUrl, dataSource, projectName}.
                deploymentError.ErrorText = string.IsNullOrEmpty(dataSource) ? string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.InvalidProject"), new object[] { siteUrl, projectName }) :
                    string.Format(CultureInfo.InvariantCulture, TeamServerSynchronizationResources.GetString("DeploymentService.InvalidProjectWithDataSource") , new object[] { siteUrl, dataSource, projectName });
                _results.Errors.AddInternal(deploymentError);
                teamServerDriver.Dispose();
                return _results;
            }
            Deploy(teamServerDriver, parameters);
            return _results;
        }

        /// <summary>
        /// Calls the rule element deploying event handler.
        /// </summary>
        /// <param name="e">
        /// Arguments of the RuleElementDeploying event.
        /// </param>
        protected virtual void OnRuleElementDeploying(RuleElementDeployingEventArgs e)
        {
            // The event is null when nothing has subscribed.
            if (RuleElementDeploying != null)
            {
                RuleElementDeploying(this, e);
            }
        }
        /// <summary>
        /// Calls the rule element deployed event handler.
        /// </summary>
        /// <param name="e">
        /// Arguments of the RuleElementDeployed event.
        /// </param>
        protected virtual void OnRuleElementDeployed(RuleElementDeployedEventArgs e)
        {
            if (RuleElementDeployed != null)
            {
                RuleElementDeployed(this, e);
            }
        }

        /// <summary>
        /// Runs only after source-specific validation has passed, so a missing Output is detected
        /// late, after the source is known to be valid.
        /// </summary>
        private void Deploy(ITeamServerDriver driver, DeploymentParameters parameters)
        {
            if (Output == null)
            {
                throw new ArgumentNullException(_output);
            }
            // A source that exists but cannot be read gets the same InvalidRepository error as one
            // that does not exist.
            if (!driver.CanUserReadItemsInTeamServer)
            {
                DeploymentError deploymentError = new DeploymentError();
                deploymentError.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.InvalidRepository"),
                    new object[0]);
                _results.Errors.AddInternal(deploymentError);
                driver.Dispose();
                return;
            }
            // Any exception thrown in this block is recorded as an UnexpectedException error
            // carrying its message, never rethrown. The using block disposes the driver before the
            // catch runs.
            try
            {
                // Notification messages at Error level become entries in the error list; all other
                // levels are dropped.
                Notification notification = new Notification();
                notification.MessageEvent += NotificationMessageEvent;
                using (driver)
                {
                    // parameters is first dereferenced here, inside the try, so a null value ends
                    // up as an UnexpectedException error rather than an ArgumentNullException.
                    Deploy deploy = new Deploy(Output, driver, _rqxStream, parameters.EmbedRuleProperties, notification);
                    deploy.RuleElementDeploying += Deploying;
                    deploy.RuleElementDeployed += Deployed;
                    deploy.DoWork();
                }
            }
            catch (Exception ex)
            {
                DeploymentError deploymentError = new DeploymentError();
                deploymentError.ErrorText =
                    string.Format(CultureInfo.InvariantCulture,
                    TeamServerSynchronizationResources.GetString("DeploymentService.UnexpectedException"),
                    new object[]{
					ex.Message
				});
                _results.Errors.AddInternal(deploymentError);
            }
        }

        /// <summary>
        /// Relays the event so that subscribers receive this service, not the internal Deploy
        /// object, as sender.
        /// </summary>
        private void Deploying(object sender, RuleElementDeployingEventArgs args)
        {
            OnRuleElementDeploying(args);
        }

        private void Deployed(object sender, RuleElementDeployedEventArgs args)
        {
            OnRuleElementDeployed(args);
        }

        /// <summary>
        /// Only errors are kept; informational messages have no place in DeploymentResults.
        /// </summary>
        private void NotificationMessageEvent(object sender, MessageEventArgs e)
        {
            if (e.MessageLevel == Notification.MessageLevel.Error)
            {
                DeploymentError deploymentError = new DeploymentError();
                deploymentError.ErrorText = e.Message;
                _results.Errors.AddInternal(deploymentError);
            }
        }
    }
}
