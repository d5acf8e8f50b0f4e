using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer;
using Xunit;

namespace ILOG.Rules.TeamServer.Synchronization.Tests
{
    /// <summary>
    /// The synchronization jobs: a local rule project (a folder of rule documents read by the
    /// file-system driver) synchronized with each kind of team server.
    /// </summary>
    public class SynchronizationJobTests : IDisposable
    {
        internal static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
        internal readonly List<string> Messages = new List<string>();
        internal readonly Notification Notification = new Notification();
        internal readonly BomModel Bom = new BomModel();

        public SynchronizationJobTests()
        {
            Directory.CreateDirectory(_root);
            Notification.MessageEvent += (sender, e) => Messages.Add(e.MessageLevel + ": " + e.Message);
            Bom.LoadModel(Data("customer.bmx"));
        }

        public void Dispose()
        {
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        internal static string Data(string file)
        {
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
            get { return (FileSystemDriverFactory)TeamServerDriverFactoryRegister.Instance[FileSystemDriverFactory.ReferenceName]; }
        }

        /// <summary>The manager of a folder of rule documents.</summary>
        internal static IRuleArtifactManager FolderManager(string folder)
        {
            FileSystemDriverFactory factory = FileSystemFactory;
            factory.Directory = folder;
            return factory.GetRuleArtifactManager(factory.Get(null), factory.GetDefaultNewArtifactPolicy("rules"));
        }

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
            artifact.Properties["Locale"] = English;
            ((RuleArtifactDocumentManager)manager).BusinessObjectModel = Bom;
            manager.BeginTransaction(Notification);
            manager.Add(Notification, new[] { new BalArtifact(rule, artifact) }, (n, id) => { });
            manager.EndTransaction(Notification, true, English);
        }

        internal List<RuleArtifactDescriptor> Descriptors(IRuleArtifactManager manager)
        {
            manager.BeginTransaction(Notification);
            try
            {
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
        internal RuleArtifactStatus[] Synchronize(SynchronizeOperation operation, IRuleArtifactManager local, IRuleArtifactManager server, string statusFile, string serverName)
        {
            IArtifactStatusManager status = local.GetArtifactStatusManager(Notification, statusFile, serverName, "en-US", null, server, operation == SynchronizeOperation.FirstPublish);
            Process process = new Process(Notification, Bom, local, server, status);
            ComparisonResult comparison = process.CollectRuleArtifactStatus(operation, null);
            Assert.True(process.PerformActions(comparison.Status, operation != SynchronizeOperation.Update, comparison.InTransaction, English), string.Join("\n", Messages));
            return comparison.Status ?? new RuleArtifactStatus[0];
        }

        [Fact]
        public void PublishesAndUpdatesARuleProjectWithAFolderTeamServer()
        {
            IRuleArtifactManager local = FolderManager(Folder("local"));
            AddRule(local, Rule("adults.brl"));
            Assert.Single(Descriptors(FolderManager(Folder("local"))));

            string psx = Path.Combine(Folder("local"), "project.psx");
            string server = Folder("server");
            RuleArtifactStatus status = Assert.Single(Synchronize(SynchronizeOperation.FirstPublish, FolderManager(Folder("local")), FolderManager(server), psx, server));
            Assert.Equal(RuleArtifactSynchronizeAction.Copy, status.Action);
            Assert.Equal("adults", Assert.Single(Descriptors(FolderManager(server))).Name);
            Assert.True(File.Exists(psx));
        }
    }
}
