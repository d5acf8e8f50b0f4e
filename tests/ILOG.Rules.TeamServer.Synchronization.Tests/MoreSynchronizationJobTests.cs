using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.Model;
using ILOG.Rules.Query;
using ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer;
using ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer;
using ILOG.Rules.TeamServer.Synchronization.UI;
using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;
using Xunit;

namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>
    /// The placement of new artifacts, the synchronization settings and the remaining pages.
    /// </summary>
    public class MoreSynchronizationJobTests : IDisposable
    {
        private readonly SynchronizationJobTests _jobs = new SynchronizationJobTests();

        public void Dispose() { _jobs.Dispose(); }

        private static FileSystemDriverFactory FileSystemFactory { get { return SynchronizationJobTests.FileSystemFactory; } }

        /// <summary>The settings page, with the query it has read.</summary>
        private class SettingsPage : SynchronizationSettingsControl
        {
            public RuleQuery Query { get { return RuleQuery; } }
            public void Enter(string queryFile) { OnEnterPage(queryFile); }
        }

        private static TeamServerDocumentNewArtifactPolicyBase Policy(string name)
        {
            switch (name)
            {
                case TeamServerDocumentNewArtifactInOneDocumentPolicy.SerializationName: return new TeamServerDocumentNewArtifactInOneDocumentPolicy("rules");
                case TeamServerDocumentNewArtifactInRootPackagePolicy.SerializationName: return new TeamServerDocumentNewArtifactInRootPackagePolicy("rules");
                default: return new TeamServerDocumentNewArtifactInPackagePolicy("rules");
            }
        }

        private static IEnumerable<string> Texts(Control control)
        {
            return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
        }

        [Theory]
        [InlineData("AllInOne", "", "rules.docx", "rules.docx")]
        [InlineData("RootPackages", "", "loan.docx", "eligibility.docx")]
        [InlineData("Packages", "loan", "pricing.docx", "eligibility.docx")]
        public void PlacesNewArtifactsByThePolicy(string policyName, string folder, string document, string published)
        {
            string root = _jobs.Folder("policy");
            FileSystemFactory.Directory = root;
            IRepositoryDriver driver = FileSystemFactory.Get(null);
            RuleArtifactContainerDescriptor rule = Policy(policyName).ComputeArtifactContainerDescriptor(
                new RuleArtifactDescriptor(Guid.NewGuid(), "rates", "loan.pricing", null, RuleArtifactType.BalRule), driver);
            Assert.Equal(Path.GetFullPath(Path.Combine(driver.RootPath, folder)).TrimEnd('/'), Path.GetFullPath(rule.Folder).TrimEnd('/'));
            Assert.Equal(document, rule.Name);
            Assert.Equal(RuleArtifactContainerType.WordDocument, rule.Type);
            RuleArtifactContainerDescriptor table = Policy(policyName).ComputeArtifactContainerDescriptor(
                new RuleArtifactDescriptor(Guid.NewGuid(), "grid", "loan.pricing", null, RuleArtifactType.DecisionTable), driver);
            Assert.Equal(Path.ChangeExtension(document, ".xlsx"), table.Name);
            Assert.Equal(RuleArtifactContainerType.ExcelDocument, table.Type);

            // A rule of the package "eligibility" published through the policy lands in its document.
            _jobs.AddRule(FileSystemFactory.GetRuleArtifactManager(FileSystemFactory.Get(null), Policy(policyName)), SynchronizationJobTests.Rule("adults.brl"));
            Assert.True(File.Exists(Path.Combine(root, published)), string.Join(", ", Directory.GetFiles(root)));
        }

        [Fact]
        public void TheSettingsGiveTheActionsTheQueryAndTheLanguage()
        {
            Assert.Equal(new[] { RuleArtifactSynchronizeAction.Copy, RuleArtifactSynchronizeAction.None },
                SynchronizationSettings.GetAvailableActions(SynchronizeOperation.Publish, RuleArtifactState.Created, RuleArtifactState.DoesNotExist, RuleArtifactType.BalRule));
            Assert.DoesNotContain(RuleArtifactSynchronizeAction.Duplicate,
                SynchronizationSettings.GetAvailableActions(SynchronizeOperation.Update, RuleArtifactState.Modified, RuleArtifactState.Modified, RuleArtifactType.DecisionTable));

            // The query file keeps the rules whose name starts with "adult".
            string queryFile = Path.Combine(_jobs.Folder("query"), "adults.rqx");
            File.WriteAllText(queryFile, "<brq:Query xmlns:brq=\"http://schemas.ilog.com/Rules/1.1/RuleQuery\"><brq:Criteria PropertyName=\"http://schemas.ilog.com/Rules/1.1/Properties:Name\" Condition=\"StartsWith\" Operand=\"adult\"/></brq:Query>");
            using (Form form = new Form())
            using (SettingsPage page = new SettingsPage())
            {
                page.Initialize(SynchronizeOperation.Publish, Path.GetDirectoryName(queryFile));
                form.Controls.Add(page);
                form.Show();
                Assert.NotNull(page.CultureChooser);
                page.Enter("");
                Assert.True(page.ValidatePage("Synchronize", new RuleModel()));
                Assert.Null(page.Query);
                page.Enter(queryFile);
                Assert.True(page.ValidatePage("Synchronize", new RuleModel()));
                RuleModel model = new RuleModel();
                Func<string, bool> selects = file =>
                {
                    ILOG.Rules.Model.RuleArtifact artifact = model.CreateNewRuleArtifact(RuleArtifactType.BalRule);
                    artifact.Properties.Deserialize(SynchronizationJobTests.Rule(file));
                    return page.Query.Validate(artifact.Properties);
                };
                Assert.True(selects("adults.brl"));
                Assert.False(selects("seniors.brl"));
            }

            // The publishing language goes to each new document.
            string folder = _jobs.Folder("language");
            RuleArtifactDocumentManager manager = (RuleArtifactDocumentManager)SynchronizationJobTests.FolderManager(folder);
            manager.BusinessObjectModel = _jobs.Bom;
            TeamServerDocumentNewArtifactPolicyBase policy = Policy("Packages");
            policy.PublishingLanguage = "fr-FR";
            RuleArtifactContainerDescriptor document = new RuleArtifactContainerDescriptor(folder, "rules.docx", RuleArtifactContainerType.WordDocument, "eligibility");
            Assert.NotNull(policy.CreateNewArtifactContainer(document, manager));
            Assert.Equal("fr-FR", document.PublishingLanguage);
        }

        [Fact]
        public void TheFirstPublishPageShowsEachDriversTarget()
        {
            FileSystemFactory.Directory = _jobs.Folder("first");
            WindowsSharePointServicesDriverFactory sharePoint = (WindowsSharePointServicesDriverFactory)TeamServerDriverFactoryRegister.Instance[WindowsSharePointServicesDriverFactory.ReferenceName];
            sharePoint.SiteUrl = "http://127.0.0.1:8080/sites/rules/";
            sharePoint.DocumentLibrary = "RulesLibrary";
            JavaRuleTeamServerDriverFactory java = (JavaRuleTeamServerDriverFactory)TeamServerDriverFactoryRegister.Instance[JavaRuleTeamServerDriverFactory.ReferenceName];
            java.Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter] = "http://127.0.0.1:8080/teamserver";
            java.Parameters[JavaRuleTeamServerDriverFactory.ProjectNameParameter] = "customers";
            foreach (Tuple<TeamServerDriverFactory, string> target in new[] {
                Tuple.Create((TeamServerDriverFactory)FileSystemFactory, FileSystemFactory.Directory),
                Tuple.Create((TeamServerDriverFactory)sharePoint, "RulesLibrary"),
                Tuple.Create((TeamServerDriverFactory)java, "customers") })
            {
                using (Form form = new Form())
                using (FirstPublishControl page = new FirstPublishControl())
                {
                    page.Initialize();
                    page.InitializeSpecificFields(target.Item1, null);
                    form.Controls.Add(page);
                    form.Show();
                    Assert.Contains(Texts(page), text => text.Contains(target.Item2));
                    Assert.True(string.IsNullOrEmpty(page.ValidationSummary));
                    Assert.False(page.IsActionCancelled);
                    Assert.NotEmpty(page.DescriptionLabel);
                }
            }
        }

        [Fact]
        public void TheDriverPageListsTheKindsAndTheConnectionPageRefusesAnEmptyFolder()
        {
            using (Form form = new Form())
            using (TeamServerDriverFactoryControl kinds = new TeamServerDriverFactoryControl())
            using (ConnectionControl connection = new ConnectionControl())
            {
                form.Controls.Add(kinds);
                form.Show();
                int initialized = 0;
                kinds.Initialize(FileSystemFactory, factory => initialized++);
                Assert.Equal(TeamServerDriverFactoryRegister.Instance.Count, initialized);
                Assert.Same(FileSystemFactory, kinds.Factory);
                Assert.Contains(FileSystemFactory.Description, Texts(kinds));

                FileSystemFactory.Directory = "";
                connection.Initialize(SynchronizeOperation.Publish);
                connection.InitializeSpecificFields(FileSystemFactory, "customers");
                form.Controls.Add(connection);
                ConnectionSpecificControl fields = connection.Controls.OfType<ConnectionSpecificControl>().Last();
                fields.CreateControl();
                Assert.NotEmpty(fields.GetValidationSummary());
            }
        }

        [Fact]
        public void TheProgressDialogAndTheSummaryPageShowTheRun()
        {
            using (SynchronizationProgressDialog progress = new SynchronizationProgressDialog())
            {
                progress.Show();
                progress.SetupProgressRange(0, 2, 0);
                progress.IncrementProgress(1, "adults");
                Assert.Equal(1, progress.ProgressBar.Value);
                Assert.Contains("adults", Texts(progress));
                progress.Result = true;
                Assert.Equal(true, progress.Result);
                Assert.False(progress.Visible);
            }
            using (SynchronizationSummaryControl summary = new SynchronizationSummaryControl())
            {
                summary.Initialize(SynchronizeOperation.Publish, SynchronizationSummaryControl.Result.Success);
                string success = summary.DescriptionLabel;
                summary.Initialize(SynchronizeOperation.Publish, SynchronizationSummaryControl.Result.Failure);
                Assert.NotEmpty(success);
                Assert.NotEqual(success, summary.DescriptionLabel);
                summary.Summary = "1 rule published";
                Assert.Contains("1 rule published", Texts(summary));
            }
        }

        /// <summary>
        /// A form-login server whose login can be refused: a command without a session is sent on
        /// to its login page.
        /// </summary>
        private sealed class FormLoginServer : ILOG.Rules.TeamServers.StandIns.LocalHttpServer
        {
            public volatile bool Refuse;
            public int CommandsWithoutSession;
            public FormLoginServer() : base(0) { }
            protected override void Handle(System.Net.HttpListenerRequest request, System.Net.HttpListenerResponse response)
            {
                new StreamReader(request.InputStream).ReadToEnd();
                bool inSession = request.Cookies["JSESSIONID"] != null;
                string path = request.Url.AbsolutePath;
                if (path.EndsWith("/j_security_check") && !Refuse)
                    response.Headers.Add("Set-Cookie", "JSESSIONID=1; Path=/");
                if (path.EndsWith("/rts-sync") && !inSession)
                {
                    System.Threading.Interlocked.Increment(ref CommandsWithoutSession);
                    response.Redirect(BaseUrl + "login.html");
                    return;
                }
                Write(response, "text/html", path.EndsWith("/servlet/SessionServlet") ? (inSession ? "access_ok" : "login required")
                    : path.EndsWith("/rts-sync") ? "<comm:ListProjectNamesResponse xmlns:comm=\"http://schemas.ilog.com/brms/1.0/Commands\" Status=\"OK\"/>"
                    : "<html><body>Please log in.<br></body></html>");
            }
        }

        /// <summary>
        /// The server refuses the login after the driver has connected: the driver's next command
        /// is not sent without a session, and the project reads as missing.
        /// </summary>
        [Fact]
        public void ACommandIsNotSentWhenTheLoginIsRefused()
        {
            using (FormLoginServer server = new FormLoginServer())
            {
                JavaRuleTeamServerDriverFactory java = (JavaRuleTeamServerDriverFactory)TeamServerDriverFactoryRegister.Instance[JavaRuleTeamServerDriverFactory.ReferenceName];
                java.Parameters[JavaRuleTeamServerDriverFactory.TeamServerURLParameter] = server.BaseUrl + "teamserver";
                java.Parameters[JavaRuleTeamServerDriverFactory.DataSourceParameter] = "jdbc/ilogDataSource";
                java.Parameters[JavaRuleTeamServerDriverFactory.UserNameParameter] = "rtsAdmin";
                java.Parameters[JavaRuleTeamServerDriverFactory.PasswordParameter] = "secret";
                java.Parameters[JavaRuleTeamServerDriverFactory.ProjectNameParameter] = "customers";
                ITeamServerDriver driver = java.Get(null);
                server.Refuse = true;
                Assert.False(driver.DoesTeamServerExist);
                Assert.Equal(0, server.CommandsWithoutSession);
            }
        }
    }
}
