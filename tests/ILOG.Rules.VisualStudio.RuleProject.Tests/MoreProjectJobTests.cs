// More of the package's jobs (issue 15), on small rule projects made for each test.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.BusinessModel;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudioHost;
using Xunit;
using RulePackage = ILOG.Rules.VisualStudio.RuleProject.Package;

// The package and Windows Forms under Mono take one host at a time: the test classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.Rules.VisualStudio.RuleProject.Tests
{
	public class MoreProjectJobTests : IDisposable
	{
		private const uint VSITEMID_ROOT = 0xFFFFFFFE;
		private const string Ns = "http://schemas.ilog.com/Rules/7.0/VisualStudio";

		private readonly string _dir = Path.Combine(Path.GetTempPath(), "rulep-" + Guid.NewGuid().ToString("N"));
		private readonly Host _host = new Host();
		private readonly RulePackage _package;

		public MoreProjectJobTests()
		{
			Directory.CreateDirectory(_dir);
			int hr;
			Timer answer = new Timer { Interval = 100 };
			answer.Tick += delegate { foreach (Form box in Application.OpenForms.Cast<Form>().ToList()) box.Close(); };
			answer.Start();
			try { _package = _host.LoadPackage(out hr); }
			finally { answer.Stop(); answer.Dispose(); }
		}

		public void Dispose()
		{
			_package.Close();
			Directory.Delete(_dir, true);
		}

		private string WriteProject(string name, string items, string properties = "")
		{
			string file = Path.Combine(_dir, name);
			File.WriteAllText(file, "<Project ProjectGuid=\"{" + Guid.NewGuid() + "}\" xmlns=\"" + Ns + "\"><Items>" + items + "</Items>" +
				"<Properties AssemblyName=\"Orders\" RulesetNamespace=\"Shop\" RulesetName=\"Pricing\" DefaultPackage=\"Shop\" OutputType=\"ClassLibrary\">" + properties + "</Properties></Project>");
			return file;
		}

		private Project Open(string file)
		{
			return new ProjectFactory(_package).OpenProject(file);
		}

		private static string CompilerJobs(string file)
		{
			string bin = Path.GetDirectoryName(new Uri(typeof(MoreProjectJobTests).Assembly.CodeBase).LocalPath);
			return Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "ILOG.Rules.Tests", "CompilerJobs", file));
		}

		[Fact]
		public void BuildCompilesTheRulesIntoTheNamedOutput()
		{
			foreach (string name in new[] { "customer.bmx", "adults.brl", "discounts.dtx", "main.rfx" })
				File.Copy(CompilerJobs(name), Path.Combine(_dir, name));
			Project project = Open(WriteProject("Built.rulep",
				"<File Path=\"adults.brl\" BuildAction=\"Compile\" /><File Path=\"discounts.dtx\" BuildAction=\"Compile\" /><File Path=\"main.rfx\" BuildAction=\"Compile\" />",
				"<RulesetParameters><RulesetParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Mode=\"In\" /></RulesetParameters><Build><Config Name=\"Debug\" DebugSymbols=\"True\" /></Build>"));
			BomModel bom = new BomModel();
			bom.LoadModel(Path.Combine(_dir, "customer.bmx"));
			_host.BusinessModels.CreateModel(project.ProjectGuid, bom);
			// The model takes the parameters from the project through the solution, which the host stand-in lacks.
			project.RuleModel.Parameters.Add(new ILOG.Rules.Model.RuleSetParameter("the customer", "ILOG.Rules.Tests.Customer", ILOG.Rules.Model.RuleSetParameterModes.In));

			Configuration debug = (Configuration)project.ConfigurationProvider.GetConfiguration("Debug", ".NET");
			ILOG.Rules.Compilers.CompilerResults results = debug.Build();
			Assert.Empty(results.Errors.Select(e => e.MessageText));
			Assert.True(File.Exists(Path.Combine(debug.OutputPath, "Orders.dll")));
		}

		[Fact]
		public void AutomationListsAndAddsItems()
		{
			File.WriteAllText(Path.Combine(_dir, "a.blx"), "");
			string added = Path.Combine(_dir, "b.blx");
			File.WriteAllText(added, "");
			Project project = Open(WriteProject("Auto.rulep", "<File Path=\"a.blx\" />"));
			EnvDTE.Projects projects = _package.AutomationProjects;
			Assert.Equal(1, projects.Count);
			EnvDTE.Project automation = projects.Item(1);
			Assert.Equal("Auto", automation.Name);
			Assert.Equal(new[] { "a.blx" }, automation.ProjectItems.Cast<EnvDTE.ProjectItem>().Select(i => i.Name).ToArray());
			EnvDTE.ProjectItem item = automation.ProjectItems.AddFromFile(added);
			Assert.Equal("b.blx", item.Name);
			Assert.Equal(2, automation.ProjectItems.Count);
		}

		/// <summary>The page's frame, as the shell gives it: keeps the last status the page reports.</summary>
		private class PageSite : Microsoft.VisualStudio.OLE.Interop.IPropertyPageSite
		{
			public uint Status;

			public void OnStatusChange(uint dwFlags) { Status = dwFlags; }

			public void GetLocaleID(out uint pLocaleID) { pLocaleID = 1033; }

			public void GetPageContainer(out object ppunk) { ppunk = null; }

			public int TranslateAccelerator(Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg) { return 1; }
		}

		[Fact]
		public void BuildPropertyPageOpensAndApplies()
		{
			Project project = Open(WriteProject("Paged.rulep", "", "<Build><Config Name=\"Debug\" DebugSymbols=\"True\" /></Build>"));
			Configuration debug = (Configuration)project.ConfigurationProvider.GetConfiguration("Debug", ".NET");
			BuildPropertyPage page = new BuildPropertyPage();
			page.SetPageSite(new PageSite());
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new object[] { debug });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				PropertyGrid grid = Assert.IsType<PropertyGrid>(frame.Controls[0]);
				System.ComponentModel.PropertyDescriptor symbols = System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["DebugSymbols"];
				Assert.Equal(true, symbols.GetValue(grid.SelectedObject));
				symbols.SetValue(grid.SelectedObject, false);
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
			Assert.False(debug.DebugSymbols);
		}

		[Fact]
		public void BuildEventsPropertyPageOpensAndApplies()
		{
			Project project = Open(WriteProject("Events.rulep", ""));
			object browseObject;
			Assert.Equal(0, ((IVsHierarchy)project.NativeProject).GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			BuildEventsPropertyPage page = new BuildEventsPropertyPage();
			page.SetPageSite(new PageSite());
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new[] { browseObject });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				PropertyGrid grid = Assert.IsType<PropertyGrid>(frame.Controls[0]);
				System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["PreBuildEventCommandLine"].SetValue(grid.SelectedObject, "echo before");
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
			Assert.Equal("echo before", project.PreBuildEventCommandLine);
		}

		[Fact]
		public void AssemblyInfoPropertyPageOpensAndApplies()
		{
			Project project = Open(WriteProject("Info.rulep", ""));
			object browseObject;
			Assert.Equal(0, ((IVsHierarchy)project.NativeProject).GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			AssemblyInfoPropertyPage page = new AssemblyInfoPropertyPage();
			page.SetPageSite(new PageSite());
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new[] { browseObject });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				PropertyGrid grid = Assert.IsType<PropertyGrid>(frame.Controls[0]);
				System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["Title"].SetValue(grid.SelectedObject, "Pricing rules");
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
			Assert.Equal("Pricing rules", project.AssemblyInformations.Title);
		}

		/// <summary>Opens a project page on the project's browse object in a frame, lets edit change its control, and applies it.</summary>
		private void OpenAndApply(ProjectPropertyPage page, Project project, Action<Control> edit)
		{
			object browseObject;
			Assert.Equal(0, ((IVsHierarchy)project.NativeProject).GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			page.SetPageSite(new PageSite());
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new[] { browseObject });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				edit(frame.Controls[0]);
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
		}

		[Fact]
		public void PublisherSchemaLibraryAndRuleSetParametersPagesOpenAndApply()
		{
			File.WriteAllText(Path.Combine(_dir, "orders.xsd"), "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:orders\"><xs:element name=\"order\" type=\"xs:string\" /></xs:schema>");
			Project project = Open(WriteProject("Pages.rulep", "<File Path=\"rules.blx\" />",
				"<RulesetParameters><RulesetParameter Name=\"the customer\" Type=\"Shop.Customer\" Mode=\"In\" /></RulesetParameters>"));

			OpenAndApply(new PublisherPropertyPage(), project, control =>
			{
				PropertyGrid grid = Assert.IsType<PropertyGrid>(control);
				System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["NewRuleFile"].SetValue(grid.SelectedObject, "rules.blx");
			});
			Assert.Equal("rules.blx", project.NewRuleFile);

			OpenAndApply(new SchemaLibraryPropertyPage(), project, control =>
			{
				DataGridView grid = Assert.IsType<DataGridView>(control);
				int row = grid.Rows.Add();
				grid.Rows[row].Cells[0].Value = Path.Combine(_dir, "orders.xsd");
				grid.Rows[row].Cells[1].Value = "orders";
			});
			Project.SchemaDescription schema = Assert.Single(project.SchemaLibrary.Cast<Project.SchemaDescription>());
			Assert.Equal("orders", schema.Alias);

			OpenAndApply(new RuleSetParametersPropertyPage(), project, control =>
			{
				DataGridView grid = Assert.IsType<DataGridView>(control);
				Assert.Equal("Shop.Customer", grid.Rows[0].Cells[1].Value);
				grid.Rows[0].Cells[1].Value = "Shop.Client";
				grid.Rows[0].Cells[2].Value = "InOut";
			});
			Project.RuleSetParameter parameter = Assert.Single(project.RuleSetParameters.Cast<Project.RuleSetParameter>());
			Assert.Equal("Shop.Client", parameter.Type);
			Assert.Equal("InOut", parameter.Mode);
		}
	}
}
