// The package's jobs that rest on the IDE's solution, DTE and documents, on projects opened
// through the host's solution as the IDE opens them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Parser;
using ILOG.Rules.TeamServer.Synchronization;
using ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer;
using ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer;
using ILOG.Rules.TeamServer.Synchronization.UI;
using ILOG.Rules.TeamServers.StandIns;
using ILOG.Rules.VisualStudio.RuleProject.Synchronization;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.Windows.Forms.Wizards;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudioHost;
using Xunit;
using RulePackage = ILOG.Rules.VisualStudio.RuleProject.Package;

namespace ILOG.Rules.VisualStudio.RuleProject.Tests
{
	public class HostServiceJobTests : IDisposable
	{
		private const string Ns = "http://schemas.ilog.com/Rules/7.0/VisualStudio";
		private const string Parameters = "<RulesetParameters><RulesetParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Mode=\"In\" /></RulesetParameters>";

		private readonly string _dir = Path.Combine(Path.GetTempPath(), "rulep-" + Guid.NewGuid().ToString("N"));
		private readonly Host _host = new Host();
		private readonly RulePackage _package;
		private readonly Timer _answer = new Timer { Interval = 100 };

		public HostServiceJobTests()
		{
			Directory.CreateDirectory(_dir);
			int hr;
			// Message boxes (the licence refusal, and any error a job reports) are answered as a user would, so no test waits on one.
			_answer.Tick += delegate { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToList()) box.Close(); };
			_answer.Start();
			_package = _host.LoadPackage(out hr);
			BehindTheLicence.Site(_package, _host);
			// The user's rule options: rules in US English.
			_host.Options.SetOption("ILOG.Rules.VisualStudio.CurrentCulture", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			foreach (string name in new[] { "customer.bmx", "adults.brl", "discounts.dtx", "main.rfx" })
				File.Copy(CompilerJobs(name), Path.Combine(_dir, name));
		}

		public void Dispose()
		{
			_answer.Dispose();
			_package.Close();
			Directory.Delete(_dir, true);
		}

		internal static string CompilerJobs(string file)
		{
			string bin = Path.GetDirectoryName(new Uri(typeof(HostServiceJobTests).Assembly.CodeBase).LocalPath);
			return Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "ILOG.Rules.Tests", "CompilerJobs", file));
		}

		/// <summary>A project file as this version writes it (every property the reader expects), so it needs no upgrade.</summary>
		private string WriteCurrentProject(string name, string items, string synchronization = "")
		{
			string file = Path.Combine(_dir, name);
			File.WriteAllText(file, "<Project ProjectGuid=\"{" + Guid.NewGuid() + "}\" xmlns=\"" + Ns + "\"><Items>" + items + "</Items>" +
				"<Properties AssemblyName=\"Orders\" RulesetNamespace=\"Shop\" RulesetName=\"Pricing\" DefaultPackage=\"Shop\" OutputType=\"ClassLibrary\"" +
				" PreBuildEvent=\"\" PostBuildEvent=\"\" RunPostBuildEvent=\"OnBuildSuccessful\" AssemblyInfoTitle=\"\" AssemblyInfoDescription=\"\"" +
				" AssemblyInfoConfiguration=\"\" AssemblyInfoCompany=\"\" AssemblyInfoProduct=\"\" AssemblyInfoCopyright=\"\" AssemblyInfoTrademark=\"\"" +
				" AssemblyInfoCulture=\"\" AssemblyInfoVersion=\"1.0.0.0\" AssemblyInfoDelaySign=\"False\" AssemblyInfoKeyFile=\"\" AssemblyInfoKeyName=\"\">" +
				Parameters + synchronization + "</Properties></Project>");
			return file;
		}

		private static string[] ArtifactNames(Project project)
		{
			return project.RuleModel.AllArtifacts.Select(a => a.Name).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void RuleModelFollowsTheProjectItems()
		{
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteCurrentProject("Model.rulep", "<File Path=\"main.rfx\" BuildAction=\"Compile\" />"));
			Assert.Equal(new[] { "main" }, ArtifactNames(project));
			Assert.NotNull(_host.Dte.OutputWindow.Item("General"));

			IVsProject2 hierarchy = (IVsProject2)project.NativeProject;
			VSADDRESULT[] result = new VSADDRESULT[1];
			Assert.Equal(0, hierarchy.AddItem(0xFFFFFFFE, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, "discounts.dtx", 1, new[] { Path.Combine(_dir, "discounts.dtx") }, IntPtr.Zero, result));
			Assert.Equal(new[] { "discounts", "main" }, ArtifactNames(project));

			int found;
			uint itemid;
			Assert.Equal(0, project.IsDocumentInProject(Path.Combine(_dir, "discounts.dtx"), out found, null, out itemid));
			int removed;
			Assert.Equal(0, hierarchy.RemoveItem(0, itemid, out removed));
			Assert.Equal(new[] { "main" }, ArtifactNames(project));

			// Renamed by its label, as the solution explorer does: one extension, and the rule model follows the file.
			Assert.Equal(0, project.IsDocumentInProject(Path.Combine(_dir, "main.rfx"), out found, null, out itemid));
			Assert.Equal(0, ((IVsHierarchy)hierarchy).SetProperty(itemid, (int)__VSHPROPID.VSHPROPID_EditLabel, "flow.rfx"));
			Assert.True(File.Exists(Path.Combine(_dir, "flow.rfx")));
			Assert.Equal(Path.Combine(_dir, "flow.rfx"), project.RuleModel.AllArtifacts.Single().SourcePath, StringComparer.OrdinalIgnoreCase);
		}

		[Fact]
		public void RuleParserServiceGivesAParserForTheProject()
		{
			// The project's business model is loaded from its .bmx item once the solution has opened it.
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteCurrentProject("Parsed.rulep", "<File Path=\"customer.bmx\" />"));
			Assert.NotNull(project.BusinessObjectModel.FindType("ILOG.Rules.Tests.Customer"));

			IRuleParserProviderService service = (IRuleParserProviderService)_package.ServiceProvider.GetService(Guids.RuleParserProviderService);
			IRuleParserProvider provider = service.GetRuleParserProvider(project.ProjectGuid);
			SimpleParserInput input = new SimpleParserInput("if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";", true);
			provider.RuleParser.Parse(input, true);
			Assert.Empty(input.Errors);
			Assert.Equal("T-rule", input.SyntaxTree.GetRoot().GetName());
		}

		[Fact]
		public void HostBuildRunsTheEventsAroundTheCompileAndPutsErrorsInTheTaskList()
		{
			string rules = Path.Combine(_dir, "adults.blx");
			File.Copy(Path.Combine(_dir, "adults.brl"), rules);
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteCurrentProject("Built.rulep", "<File Path=\"customer.bmx\" /><File Path=\"adults.blx\" /><File Path=\"discounts.dtx\" /><File Path=\"main.rfx\" />",
				"<Build><Config Name=\"Debug\" /></Build>"));
			project.PreBuildEventCommandLine = "echo $(ProjectName) > pre.txt";
			project.PostBuildEventCommandLine = "echo $(TargetFileName) > post.txt";
			string output = Path.Combine(_dir, "bin", "Debug");

			// The IDE's Build command: the build manager builds the project's active configuration.
			Assert.Equal(0, _host.BuildManager.StartSimpleUpdateProjectConfiguration(project.NativeProject, null, null, 0, 0, 0));
			Assert.True(_host.BuildManager.LastBuildSucceeded);
			Assert.Equal("Built", File.ReadAllText(Path.Combine(output, "pre.txt")).Trim());
			Assert.Equal("Orders.dll", File.ReadAllText(Path.Combine(output, "post.txt")).Trim());
			RuleSet ruleset = new RuleSet();
			using (Stream brc = File.OpenRead(Path.Combine(output, "Orders.brc")))
				ruleset.LoadBinaryRuleSet(brc);
			RuleEngine engine = new RuleEngine(ruleset) { Ruleflow = ruleset.Ruleflows.First(f => f.Name == "main") };
			ILOG.Rules.Tests.Customer eve = new ILOG.Rules.Tests.Customer { Name = "Eve", Age = 70 };
			engine.SetParameterValue("the_customer", eve);
			engine.Execute();
			Assert.Equal("adult", eve.Category);
			Assert.Equal(20, eve.Discount);

			// A rule naming a term the business model lacks: the build fails, its error reaches the task list, no post-build event runs.
			File.WriteAllText(rules, File.ReadAllText(rules).Replace("the age of", "the height of"));
			File.Delete(Path.Combine(output, "post.txt"));
			Assert.Equal(0, _host.BuildManager.StartSimpleUpdateProjectConfiguration(project.NativeProject, null, null, 0, 0, 0));
			Assert.False(_host.BuildManager.LastBuildSucceeded);
			Assert.Contains(_host.ErrorList.Tasks[project.BuildTaskProviderCookie], t => t.Contains("height"));
			Assert.False(File.Exists(Path.Combine(output, "post.txt")));
		}

		[Fact]
		public void OlderProjectFileIsUpgraded()
		{
			string file = Path.Combine(_dir, "Old.rulep");
			File.WriteAllText(file, "<Project xmlns=\"" + Ns + "\"><Items><File Path=\"discounts.dtx\" BuildAction=\"Compile\" /></Items>" +
				"<Properties AssemblyName=\"Old\" RulesetNamespace=\"Shop\" RulesetName=\"Pricing\" DefaultPackage=\"Shop\" OutputType=\"ClassLibrary\" /></Project>");
			Project project = BehindTheLicence.OpenInSolution(_host, _package, file);
			Assert.True(project.NeedsUpgrade);
			// The IDE upgrades the project it has just opened.
			Assert.Equal(0, ((IVsProjectUpgrade)project).UpgradeProject(0));

			Assert.Contains(_host.UpgradeLogger.Messages, m => m.StartsWith("0|Old|") && m.EndsWith("|The project has been upgraded."));
			Assert.Equal(new[] { "discounts" }, ArtifactNames(project));
			XmlDocument saved = new XmlDocument();
			saved.Load(file);
			Assert.Equal(project.ProjectGuid, new Guid(saved.DocumentElement.GetAttribute("ProjectGuid")));
			XmlElement properties = (XmlElement)saved.DocumentElement.GetElementsByTagName("Properties", Ns)[0];
			Assert.True(properties.HasAttribute("PreBuildEvent") && properties.HasAttribute("AssemblyInfoVersion"));
			Assert.Equal("Old", properties.GetAttribute("AssemblyName"));
		}

		/// <summary>
		/// A rule project holding a business model, two business rules and a decision table, whose team server is
		/// the factory named, with the parameters given.
		/// </summary>
		private Project OpenSynchronizedProject(string name, string factory, string parameters)
		{
			File.Copy(Path.Combine(_dir, "adults.brl"), Path.Combine(_dir, "adults.blx"), true);
			File.WriteAllText(Path.Combine(_dir, "seniors.blx"), File.ReadAllText(Path.Combine(_dir, "adults.brl"))
				.Replace("8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01", "5b7c1d20-3e4f-4a5b-8c6d-7e8f9a0b1c02").Replace(">adults<", ">seniors<")
				.Replace("at least 18 then set the category of 'the customer' to \"adult\"; else set the category of 'the customer' to \"minor\";", "at least 65 then set the discount of 'the customer' to 20;"));
			return BehindTheLicence.OpenInSolution(_host, _package, WriteCurrentProject(name, "<File Path=\"customer.bmx\" /><File Path=\"adults.blx\" /><File Path=\"seniors.blx\" /><File Path=\"discounts.dtx\" />",
				"<SynchronizationParameters><Section name=\"Project.General.Category\"><Parameter name=\"FactoryName\" value=\"" + factory + "\" /></Section>" +
				"<Section name=\"" + factory + "\">" + parameters + "</Section></SynchronizationParameters>"));
		}

		/// <summary>
		/// Sends the project node a synchronization command, as a menu click does, and goes through the wizard that
		/// it opens with Next up to the summary page, then Finish; returns the pages shown and what the summary tells.
		/// The user's doings on the action page, if any, come before its Next.
		/// </summary>
		private static string Synchronize(Project project, uint command, List<string> pages, Action<Control> onActionPage = null)
		{
			string shown = null;
			Timer next = new Timer { Interval = 100 };
			next.Tick += delegate
			{
				// The wizard is open, with no message box or progress dialog over it.
				SynchronizationWizard wizard = Application.OpenForms.OfType<SynchronizationWizard>().SingleOrDefault();
				if (wizard == null || !wizard.Visible || Application.OpenForms.Cast<Form>().Any(f => f is SynchronizationProgressDialog || f.GetType().DeclaringType == typeof(MessageBox)))
					return;
				IWizardPage page = Descendants(wizard).OfType<IWizardPage>().Single();
				pages.Add(page.GetType().Name);
				if (page is SynchronizationSummaryPage)
					shown = page.DescriptionLabel;
				if (page is SynchronizationActionPage && onActionPage != null)
					onActionPage((Control)page);
				string button = page is SynchronizationSummaryPage ? "Finish" : "Next >";
				// A page that is refused more than a few times ends the wizard.
				if (pages.Count > 12)
					wizard.Close();
				else
					Descendants(wizard).OfType<Button>().Single(b => b.Text == button).PerformClick();
			};
			next.Start();
			Guid group = project.Package.GetCommandGroupGUID();
			try { Assert.Equal(0, ((IVsUIHierarchy)project.NativeProject).ExecCommand(0xFFFFFFFE, ref group, command, 0, IntPtr.Zero, IntPtr.Zero)); }
			finally { next.Stop(); next.Dispose(); }
			return shown;
		}

		private static string[] Names(IRuleArtifactManager manager, Notification notification)
		{
			manager.BeginTransaction(notification);
			try { return manager.GetRuleArtifactDescriptors(notification, null).Select(d => d.Name).OrderBy(n => n).ToArray(); }
			finally { manager.EndTransaction(notification, false, null); }
		}

		[Fact]
		public void PublishCommandMakesTheMissingRepositoryAndPublishesTheProject()
		{
			// The team server is a folder that does not exist yet.
			string folder = Path.Combine(_dir, "server");
			Project project = OpenSynchronizedProject("Synced.rulep", FileSystemDriverFactory.ReferenceName, "<Parameter name=\"Directory\" value=\"" + folder + "\" />");
			List<string> pages = new List<string>();

			Assert.Equal("The publish succeeded.", Synchronize(project, SynchronizationCommands.Publish, pages));
			Assert.Equal(new[] { "TeamServerDriverFactoryPage", "ConnectionPage", "FirstPublishPage", "SynchronizationSettingsPage", "DocumentNewRulePolicyPage", "SynchronizationActionPage", "SynchronizationSummaryPage" }, pages);
			FileSystemDriverFactory factory = (FileSystemDriverFactory)project.TeamServerDriverFactory;
			Assert.Equal(new[] { "adults", "discounts", "seniors" }, Names(factory.GetRuleArtifactManager(factory.Get(null), factory.GetDefaultNewArtifactPolicy("rules")), new Notification()));
		}

		[Fact]
		public void UpdateThenPublishCommandsBringTheChangeOfEachSide()
		{
			using (JavaTeamServer server = new JavaTeamServer(Path.Combine(_dir, "java"), "rtsAdmin", "secret"))
			{
				Project project = OpenSynchronizedProject("Shared.rulep", JavaRuleTeamServerDriverFactory.ReferenceName,
					"<Parameter name=\"TeamServerURL\" value=\"" + server.Url + "\" /><Parameter name=\"DataSource\" value=\"jdbc/ilogDataSource\" />" +
					"<Parameter name=\"UserName\" value=\"rtsAdmin\" /><Parameter name=\"Password\" value=\"secret\" /><Parameter name=\"ProjectName\" value=\"customers\" />");
				// The project is on the team server: a new project there.
				Assert.Equal("The publish succeeded.", Synchronize(project, SynchronizationCommands.Publish, new List<string>()));
				// Another user changes the seniors' discount on the team server; here, the adults' age changes.
				string seniors = Directory.GetFiles(Path.Combine(_dir, "java"), "5b7c1d20-3e4f-4a5b-8c6d-7e8f9a0b1c02.xml", SearchOption.AllDirectories).Single();
				File.WriteAllText(seniors, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(seniors).Replace("to 20;", "to 25;"), "Checksum=\"\\w+\"", "Checksum=\"changed\""));
				string adults = Path.Combine(_dir, "adults.blx");
				File.WriteAllText(adults, File.ReadAllText(adults).Replace("at least 18", "at least 21"));

				List<string> pages = new List<string>();
				Assert.Equal("The update succeeded.", Synchronize(project, SynchronizationCommands.Update, pages));
				Assert.Equal(new[] { "TeamServerDriverFactoryPage", "ConnectionPage", "SynchronizationSettingsPage", "SynchronizationActionPage", "SynchronizationSummaryPage" }, pages);
				Assert.Contains("to 25;", File.ReadAllText(Path.Combine(_dir, "seniors.blx")));
				Assert.Contains("at least 21", File.ReadAllText(adults));

				Assert.Equal("The publish succeeded.", Synchronize(project, SynchronizationCommands.Publish, new List<string>()));
				Assert.Contains("at least 21", File.ReadAllText(Directory.GetFiles(Path.Combine(_dir, "java"), "8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01.xml", SearchOption.AllDirectories).Single()));

				// Both sides change the seniors' discount: the update shows the conflict row, and the user chooses, from the
				// row's menu, to take the team server's.
				File.WriteAllText(seniors, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(seniors).Replace("to 25;", "to 35;"), "Checksum=\"\\w+\"", "Checksum=\"changed2\""));
				File.WriteAllText(Path.Combine(_dir, "seniors.blx"), File.ReadAllText(Path.Combine(_dir, "seniors.blx")).Replace("to 25;", "to 30;"));
				string row = null;
				Assert.Equal("The update succeeded.", Synchronize(project, SynchronizationCommands.Update, new List<string>(), page =>
				{
					ListView rules = Descendants(page).OfType<ListView>().Single();
					ListViewItem conflict = rules.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "eligibility.seniors");
					row = conflict.ImageIndex + " " + conflict.SubItems[2].Text + " / " + conflict.SubItems[3].Text;
					conflict.Selected = true;
					typeof(ContextMenu).GetMethod("OnPopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(rules.ContextMenu, new object[] { EventArgs.Empty });
					rules.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Synchronize").PerformClick();
				}));
				Assert.Equal("0 Modified / Modified", row);
				Assert.Contains("to 35;", File.ReadAllText(Path.Combine(_dir, "seniors.blx")));
			}
		}

		private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		[Fact]
		public void RefactoringRewritesRuleFilesAfterABusinessModelRename()
		{
			string rules = Path.Combine(_dir, "adults.blx");
			File.Copy(Path.Combine(_dir, "adults.brl"), rules);
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteCurrentProject("Refactored.rulep", "<File Path=\"customer.bmx\" /><File Path=\"adults.blx\" BuildAction=\"Compile\" />"));
			Assert.True(project.RefactoringEngine.Running);
			// An editor of the project parses its rules before the change.
			IRuleParserProviderService service = (IRuleParserProviderService)_package.ServiceProvider.GetService(Guids.RuleParserProviderService);
			Assert.NotNull(service.GetRuleParserProvider(project.ProjectGuid).RuleParser);

			// The business model editor renames the customer's age, "the years of" a customer, and saves the model.
			string model = Path.Combine(_dir, "customer.bmx");
			File.WriteAllText(model, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(model),
				"(<Property Name=\"Age\">\\s*<Properties>)", "$1<Property Name=\"DisplayText\">the years of {this}</Property>"));
			int found;
			uint itemid, cookie;
			project.IsDocumentInProject(model, out found, null, out itemid);
			_host.Documents.RegisterAndLockDocument(0, model, project.NativeProject, itemid, IntPtr.Zero, out cookie);
			_host.Documents.NotifyOnAfterSave(cookie);

			string text = File.ReadAllText(rules);
			Assert.Contains("the years of 'the customer' is at least 18", text);
			Assert.DoesNotContain("the age of", text);
		}
	}
}
