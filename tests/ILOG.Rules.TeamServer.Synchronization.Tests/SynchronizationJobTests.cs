using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.TeamServer;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer;
using ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer;
using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;
using ILOG.Rules.TeamServers.StandIns;
using Xunit;

// The driver factories of the register are shared, so the tests that set their parameters run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>
    /// The synchronization jobs: a local rule project (a folder of rule documents read by the
    /// file-system driver) synchronized with each kind of team server.
    /// </summary>
    public class SynchronizationJobTests : IDisposable
    {
        internal static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");
        /// <summary>
        /// One unique folder per instance; xUnit makes a new instance for each test, so tests share
        /// no files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
        internal readonly List<string> Messages = new List<string>();
        internal readonly Notification Notification = new Notification();
        internal readonly BomModel Bom = new BomModel();

        public SynchronizationJobTests()
        {
            Directory.CreateDirectory(_root);
            // Every notification is kept, so a failing job can report them all.
            Notification.MessageEvent += (sender, e) => Messages.Add(e.MessageLevel + ": " + e.Message);
            Bom.LoadModel(Data("customer.bmx"));
        }

        public void Dispose()
        {
            // Only IOException, such as a file still open, is ignored; the folder then stays
            // behind. Other exceptions still fail the test.
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        internal static string Data(string file)
        {
            // Data files sit in a Data folder beside the test assembly; CodeBase is a URI, hence
            // LocalPath.
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(SynchronizationJobTests).Assembly.CodeBase).LocalPath), "Data", file);
        }

        internal string Folder(string name)
        {
            string path = Path.Combine(_root, name);
            Directory.CreateDirectory(path);
            return path;
        }

        internal static FileSystemDriverFactory FileSystemFactory
        {
            // The cast fails if the name maps to another factory type.
            get { return (FileSystemDriverFactory)TeamServerDriverFactoryRegister.Instance[FileSystemDriverFactory.ReferenceName]; }
        }

        /// <summary>The manager of a folder of rule documents.</summary>
        internal static IRuleArtifactManager FolderManager(string folder)
        {
            FileSystemDriverFactory factory = FileSystemFactory;
            // Changes the shared factory; later callers see this folder until it is set again.
            factory.Directory = folder;
            return factory.GetRuleArtifactManager(factory.Get(null), factory.GetDefaultNewArtifactPolicy("rules"));
        }

        /// <summary>A rule project: its folder and its .blx files, as the package gives them.</summary>
        private class RuleProject : IVisualStudioAccessor
        {
            public string ProjectFolder { get; private set; }
            public BomModel LocalizedBusinessObjectModel { get; set; }
            public string NewRulesFile { get; set; }
            public bool AddToRuleModel { get { return true; } }
            public CultureInfo CurrentCulture { get { return English; } }
            /// <summary>
            /// Read again on each call, so files written later are included.
            /// </summary>
            public string[] RuleFiles { get { return Directory.GetFiles(ProjectFolder, "*.blx"); } }
            public RuleModel RuleModel { get; } = new RuleModel();
            public RuleProject(string folder)
            {
                ProjectFolder = folder;
                // A folder with no .blx file gives an empty model.
                Array.ForEach(RuleFiles, RuleModel.LoadRuleArtifacts);
            }
            public string RulesetParametersString { get { return RuleSetParameters; } }
            public string UserSchemasString { get { return ""; } }
            public void AddNewFiles(List<RuleArtifactContainerDescriptor> newFiles) { }
            public void CleanEmptyFiles(List<RuleArtifactContainerDescriptor> addedFiles) { }
            public BomModel GetLocalizedBusinessObjectModel(CultureInfo culture) { return LocalizedBusinessObjectModel; }
            public bool RegenerateUids() { return false; }
        }

        /// <summary>
        /// The single parameter "the customer"; the deployed engine is given it as "the_customer".
        /// </summary>
        internal static readonly string RuleSetParameters = "<RuleSetParameters><RuleSetParameter><Name>the customer</Name><Type>" + typeof(Customer).FullName + "</Type><Mode>In</Mode></RuleSetParameter></RuleSetParameters>";

        /// <summary>The manager of a rule project's folder, whose new rules go to rules.blx.</summary>
        internal IRuleArtifactManager ProjectManager(string folder)
        {
            // New rules go to rules.blx, and the same object model answers for every culture.
            RuleProject project = new RuleProject(folder) { LocalizedBusinessObjectModel = Bom, NewRulesFile = Path.Combine(folder, "rules.blx") };
            // RuleFiles is read once here, so the policy sees only the files that exist now.
            return new RuleArtifactFileManager(new RuleStudioRepositoryDriver(project), new RuleStudioNewArtifactPolicy(project, project.RuleFiles), Bom, RuleSetParameters, "") { Language = English };
        }

        /// <summary>
        /// Parses the file on each call, so callers may edit the element they get.
        /// </summary>
        internal static XmlElement Rule(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Data(file));
            return document.DocumentElement;
        }

        /// <summary>Puts the business rule into a new rule document of the local project.</summary>
        internal void AddRule(IRuleArtifactManager manager, XmlElement rule)
        {
            RuleModel ruleModel = new RuleModel();
            ILOG.Rules.Model.RuleArtifact artifact = ruleModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
            artifact.Properties.Deserialize(rule);
            // Forced to en-US whatever the file says.
            artifact.Properties["Locale"] = English;
            // Only document managers are given the object model and the parameters.
            RuleArtifactDocumentManager documents = manager as RuleArtifactDocumentManager;
            if (documents != null)
            {
                documents.BusinessObjectModel = Bom;
                documents.RuleSetParameters = RuleSetParameters;
            }
            manager.BeginTransaction(Notification);
            // The callback ignores each added id.
            manager.Add(Notification, new[] { new BalArtifact(rule, artifact) }, (n, id) => { });
            // Ends with true, unlike the read in Descriptors, which ends with false.
            manager.EndTransaction(Notification, true, English);
        }

        internal List<RuleArtifactDescriptor> Descriptors(IRuleArtifactManager manager)
        {
            manager.BeginTransaction(Notification);
            try
            {
                // ToList runs the query before finally ends the transaction.
                return manager.GetRuleArtifactDescriptors(Notification, null).ToList();
            }
            finally
            {
                manager.EndTransaction(Notification, false, English);
            }
        }

        /// <summary>
        /// Compares the two sides, takes the proposed actions and applies them; returns the
        /// proposed statuses.
        /// </summary>
        internal RuleArtifactStatus[] Synchronize(SynchronizeOperation operation, IRuleArtifactManager local, IRuleArtifactManager server, string statusFile, string serverName, bool firstPublish = false)
        {
            // The team server's manager keeps the status, the rule project's being its other side.
            IArtifactStatusManager status = server.GetArtifactStatusManager(Notification, statusFile, serverName, "en-US", null, local, firstPublish);
            Process process = new Process(Notification, Bom, local, server, status);
            ComparisonResult comparison = process.CollectRuleArtifactStatus(operation, null);
            // The second argument is true for every operation but Update.
            process.PerformActions(comparison.Status, operation != SynchronizeOperation.Update, comparison.InTransaction, English);
            // A null status array comes back empty, so callers can use Assert.All and Single.
            return comparison.Status ?? new RuleArtifactStatus[0];
        }

        [Fact]
        public void RegistersTheThreeKindsOfDriverAndValidatesTheirSettings()
        {
            TeamServerDriverFactoryRegister register = TeamServerDriverFactoryRegister.Instance;
            List<string> names = Enumerable.Range(0, register.Count).Select(i => register[i].Name).ToList();
            Assert.Contains(FileSystemDriverFactory.ReferenceName, names);
            Assert.Contains(WindowsSharePointServicesDriverFactory.ReferenceName, names);
            Assert.Contains(JavaRuleTeamServerDriverFactory.ReferenceName, names);

            TeamServerDriverFactory sharePoint = register[WindowsSharePointServicesDriverFactory.ReferenceName];
            Assert.True(sharePoint.IsValid(WindowsSharePointServicesDriverFactory.SiteURLParameter, "http://127.0.0.1:8080/sites/rules/"));
            // A port above 65535 is out of range.
            Assert.False(sharePoint.IsValid(WindowsSharePointServicesDriverFactory.SiteURLParameter, "http://127.0.0.1:99999/sites/rules/"));
            Assert.False(sharePoint.IsValid(WindowsSharePointServicesDriverFactory.DocumentLibraryParameter, ""));
            Assert.False(register[JavaRuleTeamServerDriverFactory.ReferenceName].IsValid(JavaRuleTeamServerDriverFactory.TeamServerURLParameter, "http://127.0.0.1:99999/teamserver"));
            // The short name "url" resolves to the server address parameter.
            Assert.Equal(JavaRuleTeamServerDriverFactory.TeamServerURLParameter, register[JavaRuleTeamServerDriverFactory.ReferenceName].GetParameterName("url"));
        }

        /// <summary>
        /// Deploys through the service into a binary ruleset, which the engine loads and runs on
        /// customers of 70 and 15: both rules fire for the first, the else part of one for the second.
        /// </summary>
        internal void AssertDeploys(Func<DeploymentService, DeploymentResults> deploy)
        {
            MemoryStream brc = new MemoryStream();
            DeploymentResults results = deploy(new DeploymentService { Output = brc });
            Assert.True(results.Errors.Count == 0, string.Join("\n", results.Errors.Cast<DeploymentError>().Select(e => e.ErrorText)));
            // The deployment wrote into this stream, so it is rewound before loading.
            brc.Position = 0;
            RuleSet ruleset = new RuleSet();
            ruleset.LoadBinaryRuleSet(brc);
            Customer senior = new Customer { Age = 70 }, minor = new Customer { Age = 15 };
            // A fresh engine per customer: 70 must give category adult and discount 20, 15 must
            // give minor and 0.
            foreach (Customer customer in new[] { minor, senior })
            {
                RuleEngine engine = new RuleEngine(ruleset);
                engine.SetParameterValue("the_customer", customer);
                engine.Execute();
            }
            Assert.Equal("adult", senior.Category);
            Assert.Equal(20, senior.Discount);
            Assert.Equal("minor", minor.Category);
            Assert.Equal(0, minor.Discount);
        }

        internal static List<string> Names(IEnumerable<RuleArtifactDescriptor> descriptors)
        {
            // Sorted, so comparisons do not depend on the order a server returns.
            return descriptors.Select(d => d.Name).OrderBy(n => n).ToList();
        }

        /// <summary>
        /// The whole job against one team server: the first publish creates the repository and
        /// copies the project's rule, written in business language in a .blx file in British English
        /// and published in US English; then a rule that another developer publishes comes back to the
        /// project by an update, and is published back once changed there; the
        /// .psx file keeps the signatures between the runs.
        /// </summary>
        internal void PublishAndUpdate(ITeamServerDriver driver, Func<IRuleArtifactManager> server, Func<DeploymentService, DeploymentResults> deploy)
        {
            // Any failure is rethrown with every message collected so far, the original as inner
            // exception.
            try { PublishAndUpdateCore(driver, server, deploy); }
            catch (Exception e) { throw new Exception(string.Join("\n", Messages), e); }
        }

        internal void PublishAndUpdateCore(ITeamServerDriver driver, Func<IRuleArtifactManager> server, Func<DeploymentService, DeploymentResults> deploy)
        {
            string local = Folder("local");
            // Replacing every en-US in the rule's XML puts the project's rule in en-GB.
            File.WriteAllText(Path.Combine(local, "rules.blx"), "<Rules xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleLanguage\">" + Rule("adults.brl").OuterXml.Replace("en-US", "en-GB") + "</Rules>");
            string psx = Path.Combine(local, "project.psx");

            ITeamServerInitializationResult init = driver.Factory.InitializeTeamServerDriver(driver);
            // The target must not exist yet: the first publish creates it.
            Assert.False(init.TeamServerRepositoryExists);
            Assert.NotEqual(TeamServerPermision.None, init.Permission);
            driver.InitializeTeamServer();
            RuleArtifactStatus first = Assert.Single(Synchronize(SynchronizeOperation.Publish, ProjectManager(local), server(), psx, driver.Name, true));
            Assert.Equal(RuleArtifactSynchronizeAction.Copy, first.Action);
            Assert.Equal(new[] { "adults" }, Names(Descriptors(server())));
            // After the first publish the .psx records this server as a target.
            Assert.True(SynchronizationStatusManager.IsExistingTarget(psx, driver.Name, driver.Factory));

            // The other developer's rule is of another package, so it has a document of its own.
            XmlElement seniors = Rule("seniors.brl");
            // The first Package element of the properties namespace gets the new package.
            seniors.GetElementsByTagName("Package", "http://schemas.ilog.com/Rules/1.1/Properties")[0].InnerText = "pricing";
            AddRule(server(), seniors);
            RuleArtifactStatus[] update = Synchronize(SynchronizeOperation.Update, ProjectManager(local), server(), psx, driver.Name);
            // Matched by suffix, since the status name may carry more than the rule name.
            Assert.Equal(RuleArtifactSynchronizeAction.Copy, update.Single(s => s.RuleArtifactName.EndsWith("seniors")).Action);
            Assert.Equal(new[] { "adults", "seniors" }, Names(Descriptors(ProjectManager(local))));

            // The rule that came from the team server, changed in the project, is published over its
            // copy, after which an update finds nothing changed on the team server.
            string rules = Path.Combine(local, "rules.blx");
            // If "at least 65" is missing from seniors.brl, nothing changes and the Synchronize
            // assert below fails.
            File.WriteAllText(rules, File.ReadAllText(rules).Replace("at least 65", "at least 60"));
            RuleArtifactStatus[] republish = Synchronize(SynchronizeOperation.Publish, ProjectManager(local), server(), psx, driver.Name);
            // Synchronize rather than Copy: the .psx records that the server already has this
            // rule.
            Assert.Equal(RuleArtifactSynchronizeAction.Synchronize, republish.Single(s => s.RuleArtifactName.EndsWith("seniors")).Action);
            Assert.All(Synchronize(SynchronizeOperation.Update, ProjectManager(local), server(), psx, driver.Name), s => Assert.Equal(RuleArtifactState.Unchanged, s.TeamServerState));
            // A publish right after that update proposes nothing from the project.
            Assert.All(Synchronize(SynchronizeOperation.Publish, ProjectManager(local), server(), psx, driver.Name), s => Assert.Equal(RuleArtifactState.Unchanged, s.RuleStudioState));
            // The deployment reads the server side, so the republished rule is the one that runs.
            AssertDeploys(deploy);
        }

        [Fact]
        public void PublishesAndUpdatesWithAFolderTeamServer()
        {
            FileSystemDriverFactory factory = FileSystemFactory;
            factory.Directory = Path.Combine(_root, "server");
            // The factory's folder and the manager's are the same path, so the driver, the manager
            // and the deployment see the same files.
            string server = Path.Combine(_root, "server");
            PublishAndUpdate(factory.Get(null), () => FolderManager(server), service => service.DeployFromDirectory(new DeploymentParameters(), server));
        }

        [Fact]
        public void PublishesAndUpdatesWithTheSharePointTeamServer()
        {
            using (SharePointTeamServer site = new SharePointTeamServer(Folder("sharepoint"), "alice", "secret"))
            {
                WindowsSharePointServicesDriverFactory factory = (WindowsSharePointServicesDriverFactory)TeamServerDriverFactoryRegister.Instance[WindowsSharePointServicesDriverFactory.ReferenceName];
                factory.Parameters[WindowsSharePointServicesDriverFactory.UserNameParameter] = "alice";
                factory.Parameters[WindowsSharePointServicesDriverFactory.PasswordParameter] = "secret";
                factory.SiteUrl = site.SiteUrl;
                factory.DocumentLibrary = "Rules";
                ITeamServerDriver driver = factory.Get(null);
                PublishAndUpdate(driver, () => factory.GetRuleArtifactManager(factory.Get(driver), factory.GetDefaultNewArtifactPolicy("rules")),
                    service => service.DeployFromDocumentLibrary(new DeploymentParameters(), site.SiteUrl, "Rules", new System.Net.NetworkCredential("alice", "secret")));
            }
        }

        [Fact]
        public void PublishesAndUpdatesWithTheJavaTeamServer()
        {
            using (JavaTeamServer server = new JavaTeamServer(Folder("java"), "rtsAdmin", "secret"))
            {
                JavaRuleTeamServerDriverFactory factory = JavaFactory(server, "secret");
                ITeamServerDriver driver = factory.Get(null);
                // The rule project names itself to a new project of the Java server.
                string project = Guid.NewGuid().ToString();
                PublishAndUpdate(driver, () =>
                {
                    IRuleArtifactManager manager = factory.GetRuleArtifactManager(factory.Get(null), factory.GetDefaultNewArtifactPolicy("rules"));
                    manager.ProjectName = "customers";
                    manager.ProjectUid = project;
                    return manager;
                }, service => service.DeployFromRTS(new DeploymentParameters(), server.Url, "jdbc/ilogDataSource", "customers", "rtsAdmin", "secret"));
                // The object model published with the rules is written whole: its text reads back.
                XmlDocument bom = new XmlDocument();
                // Exactly one xml file under the server folder may hold the object model.
                bom.Load(Directory.GetFiles(Folder("java"), "*.xml", SearchOption.AllDirectories).Single(f => File.ReadAllText(f).Contains("Kind=\"BusinessObjectModel\"")));
                IlrReflect model = new IlrReflect(IlrObjectModel_Constants.Kind.BUSINESS);
                // The object model's text is the element's inner text.
                new IlrJavaSerializer().ReadObjectModel(model, new StringReader(bom.DocumentElement.InnerText));
                Assert.NotNull(model.GetClass(typeof(Customer).FullName));
            }
        }

        /// <summary>
        /// A deploy from an empty folder path, from an empty document library and from an empty Java
        /// project: each returns its own error, with its message filled in, and throws nothing.
        /// </summary>
        [Fact]
        public void ADeployFromAnEmptySourceReturnsItsError()
        {
            // Each deploy must return exactly one error.
            Func<Func<DeploymentService, DeploymentResults>, string> error = deploy =>
                Assert.Single(deploy(new DeploymentService { Output = new MemoryStream() }).Errors.Cast<DeploymentError>()).ErrorText;
            string[] errors =
            {
                error(service => service.DeployFromDirectory(new DeploymentParameters(), "")),
                error(service => service.DeployFromDocumentLibrary(new DeploymentParameters(), "http://127.0.0.1/sites/rules/", "")),
                error(service => service.DeployFromRTS(new DeploymentParameters(), "http://127.0.0.1/teamserver", "", "", "rtsAdmin", "secret")),
            };
            // A '{' would be a format placeholder left unfilled.
            Assert.All(errors, text => Assert.False(string.IsNullOrWhiteSpace(text) || text.Contains("{")));
            // Three distinct texts: each source kind reports its own message.
            Assert.Equal(3, errors.Distinct().Count());
        }

        /// <summary>The Java team-server driver factory, connected to the stand-in's project "customers" as rtsAdmin.</summary>
        private static JavaRuleTeamServerDriverFactory JavaFactory(JavaTeamServer server, string password)
        {
            JavaRuleTeamServerDriverFactory factory = (JavaRuleTeamServerDriverFactory)TeamServerDriverFactoryRegister.Instance[JavaRuleTeamServerDriverFactory.ReferenceName];
            factory.Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter] = server.Url;
            factory.Parameters[JavaRuleTeamServerDriverFactory.DataSourceParameter] = "jdbc/ilogDataSource";
            factory.Parameters[JavaRuleTeamServerDriverFactory.UserNameParameter] = "rtsAdmin";
            factory.Parameters[JavaRuleTeamServerDriverFactory.PasswordParameter] = password;
            factory.Parameters[JavaRuleTeamServerDriverFactory.ProjectNameParameter] = "customers";
            return factory;
        }

        /// <summary>
        /// A first publish with a wrong password: each server refuses the login, and the driver
        /// reports it with its factory's login message.
        /// </summary>
        [Fact]
        public void AWrongPasswordIsReportedAsARefusedLogin()
        {
            string local = Folder("local");
            File.WriteAllText(Path.Combine(local, "rules.blx"), "<Rules xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleLanguage\">" + Rule("adults.brl").OuterXml + "</Rules>");
            // Record.Exception returns the exception rather than throwing; it is null if the
            // publish succeeds, and .Message would then throw.
            Func<TeamServerDriverFactory, Exception> publish = factory => Record.Exception(() =>
            {
                ITeamServerDriver driver = factory.Get(null);
                driver.InitializeTeamServer();
                Synchronize(SynchronizeOperation.Publish, ProjectManager(local), factory.GetRuleArtifactManager(driver, factory.GetDefaultNewArtifactPolicy("rules")),
                    Path.Combine(local, "project.psx"), driver.Name, true);
            });
            using (SharePointTeamServer site = new SharePointTeamServer(Folder("sharepoint"), "alice", "secret"))
            using (JavaTeamServer server = new JavaTeamServer(Folder("java"), "rtsAdmin", "secret"))
            {
                WindowsSharePointServicesDriverFactory sharePoint = (WindowsSharePointServicesDriverFactory)TeamServerDriverFactoryRegister.Instance[WindowsSharePointServicesDriverFactory.ReferenceName];
                sharePoint.SiteUrl = site.SiteUrl;
                sharePoint.DocumentLibrary = "Rules";
                sharePoint.Parameters[WindowsSharePointServicesDriverFactory.UserNameParameter] = "alice";
                sharePoint.Parameters[WindowsSharePointServicesDriverFactory.PasswordParameter] = "wrong";
                // The SharePoint message is compared as is, the Java one after Trim.
                Assert.Equal(sharePoint.PromptNewLoginMessage, publish(sharePoint).Message);

                JavaRuleTeamServerDriverFactory java = JavaFactory(server, "wrong");
                Assert.Equal(java.PromptNewLoginMessage, publish(java).Message.Trim());
            }
        }

        /// <summary>
        /// A run stopped before its end leaves the backup of the status file; the next run still goes.
        /// </summary>
        [Fact]
        public void ABackupLeftByAnInterruptedRunDoesNotStopTheNextOne()
        {
            string local = Folder("local"), server = Folder("server");
            File.WriteAllText(Path.Combine(local, "rules.blx"), "<Rules xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleLanguage\">" + Rule("adults.brl").OuterXml + "</Rules>");
            string psx = Path.Combine(local, "project.psx");
            FileSystemFactory.Directory = server;
            string name = FileSystemFactory.Get(null).Name;
            Synchronize(SynchronizeOperation.Publish, ProjectManager(local), FolderManager(server), psx, name, true);
            // A copy named .BAK is the backup a run stopped before its end leaves behind.
            File.Copy(psx, psx + ".BAK");
            Assert.All(Synchronize(SynchronizeOperation.Update, ProjectManager(local), FolderManager(server), psx, name), s => Assert.Equal(RuleArtifactState.Unchanged, s.TeamServerState));
        }
    }
}
