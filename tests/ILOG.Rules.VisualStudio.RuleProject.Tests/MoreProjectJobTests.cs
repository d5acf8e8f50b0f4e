// More of the package's jobs, on small rule projects made for each test.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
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
			BehindTheLicence.Site(_package, _host);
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

		[Fact]
		public void AutomationListsAndAddsItems()
		{
			// Three rules on the customer model, so that the project builds.
			string rule = File.ReadAllText(HostServiceJobTests.CompilerJobs("adults.brl"));
			foreach (string name in new[] { "a", "b", "c" })
				File.WriteAllText(Path.Combine(_dir, name + ".blx"), rule.Replace("adults", name).Replace("8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01", Guid.NewGuid().ToString()));
			File.Copy(HostServiceJobTests.CompilerJobs("customer.bmx"), Path.Combine(_dir, "customer.bmx"));
			_host.Options.SetOption("ILOG.Rules.VisualStudio.CurrentCulture", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			string added = Path.Combine(_dir, "b.blx");
			File.WriteAllText(Path.Combine(_dir, "orders.xsd"), "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:orders\"><xs:element name=\"order\" type=\"xs:string\" /></xs:schema>");
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Auto.rulep", "<File Path=\"a.blx\" /><File Path=\"customer.bmx\" />",
				"<Build><Config Name=\"Debug\" ExtractorPath=\"extractor.dll\" /></Build><Schemas><File Path=\"orders.xsd\" Alias=\"orders\" /></Schemas>" +
				"<RulesetParameters><RulesetParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Mode=\"In\" /></RulesetParameters>"));
			project.AssemblyInformations.KeyFile = Path.Combine(_dir, "key.snk");
			EnvDTE.Projects projects = _package.AutomationProjects;
			Assert.Equal(1, projects.Count);
			EnvDTE.Project automation = projects.Item(1);
			Assert.Equal("Auto", automation.Name);
			Assert.Equal(new[] { "a.blx", "customer.bmx" }, automation.ProjectItems.Cast<EnvDTE.ProjectItem>().Select(i => i.Name).ToArray());
			EnvDTE.ProjectItem item = automation.ProjectItems.AddFromFile(added);
			Assert.Equal("b.blx", item.Name);
			Assert.Equal(3, automation.ProjectItems.Count);

			Assert.Equal("Auto.rulep", automation.Properties.Item("ProjectFile").Value);
			automation.Save(null);
			Assert.Contains("Path=\"b.blx\"", File.ReadAllText(Path.Combine(_dir, "Auto.rulep")));

			// Saved as a file of a folder that does not exist: the save fails and the project stays as it was.
			Assert.Throws<DirectoryNotFoundException>(() => automation.SaveAs(Path.Combine(_dir, "Missing", "Lost.rulep")));
			Assert.Equal("Auto.rulep", automation.Properties.Item("ProjectFile").Value);
			automation.Save(null);
			automation.ProjectItems.AddFromFile(Path.Combine(_dir, "c.blx"));

			// Saved as a file of another folder, the project goes on under its new name, its paths relative to that file.
			string other = Path.Combine(_dir, "Other");
			Directory.CreateDirectory(other);
			string copy = Path.Combine(other, "Copy.rulep");
			automation.SaveAs(copy);
			Assert.Equal("Copy.rulep", automation.Properties.Item("ProjectFile").Value);
			Assert.Equal("Copy", automation.Name);
			automation.Save(null);
			XmlDocument saved = new XmlDocument();
			saved.Load(copy);
			XmlNamespaceManager ns = new XmlNamespaceManager(saved.NameTable);
			ns.AddNamespace("r", Ns);
			Assert.Equal(new[] { "a.blx", "b.blx", "c.blx", "customer.bmx" }.Select(n => Path.Combine("..", n)).ToArray(),
				saved.SelectNodes("//r:Items/r:File/@Path", ns).Cast<XmlNode>().Select(a => a.Value).OrderBy(v => v).ToArray());
			Assert.Equal(Path.Combine("..", "key.snk"), saved.SelectSingleNode("//r:Properties/@AssemblyInfoKeyFile", ns).Value);
			Assert.Equal(Path.Combine("..", "extractor.dll"), saved.SelectSingleNode("//r:Config[@Name='Debug']/@ExtractorPath", ns).Value);
			Assert.Equal(Path.Combine("..", "orders.xsd"), saved.SelectSingleNode("//r:Schemas/r:File/@Path", ns).Value);

			Project reopened = BehindTheLicence.OpenInSolution(_host, _package, copy);
			Assert.Equal(new[] { "a.blx", "b.blx", "c.blx", "customer.bmx" }, reopened.ProjectHierarchy.Items.OfType<ILOG.Rules.VisualStudio.Hierarchy.ProjectFileItem>().Select(i => i.Caption).OrderBy(c => c).ToArray());
			Assert.Equal(0, _host.BuildManager.StartSimpleUpdateProjectConfiguration(reopened.NativeProject, null, null, 0, 0, 0));
			Assert.True(_host.BuildManager.LastBuildSucceeded);
			Assert.True(File.Exists(Path.Combine(other, "bin", "Debug", "Orders.brc")));
		}

		[Fact]
		public void AutomationSavedTellsAndSetsWhetherChangesAreUnsaved()
		{
			File.WriteAllText(Path.Combine(_dir, "a.blx"), "");
			File.WriteAllText(Path.Combine(_dir, "b.blx"), "");
			BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Saved.rulep", "<File Path=\"a.blx\" />"));
			EnvDTE.Project automation = _package.AutomationProjects.Item(1);
			automation.ProjectItems.AddFromFile(Path.Combine(_dir, "b.blx"));
			Assert.False(automation.Saved);
			automation.Saved = true;
			Assert.True(automation.Saved);
			Assert.False(automation.IsDirty);
		}

		[Fact]
		public void RenamedProjectIsSavedUnderItsNewName()
		{
			File.WriteAllText(Path.Combine(_dir, "a.blx"), "");
			string added = Path.Combine(_dir, "b.blx");
			File.WriteAllText(added, "");
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Old.rulep", "<File Path=\"a.blx\" />"));
			Assert.Equal(0, ((IVsProject)project.NativeProject).AddItem(VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, "b.blx", 1, new[] { added }, IntPtr.Zero, new VSADDRESULT[1]));
			Assert.Equal(0, project.NativeProject.SetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_EditLabel, "New"));

			// The IDE saves the project's entry of the running document table, found under its new name.
			string renamed = Path.Combine(_dir, "New.rulep");
			IVsHierarchy hierarchy;
			uint itemid, cookie;
			IntPtr docData;
			Assert.Equal(0, _host.Documents.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, renamed, out hierarchy, out itemid, out docData, out cookie));
			Marshal.Release(docData);
			Assert.Equal(0, _host.Documents.SaveDocuments((uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_SaveIfDirty, null, 0, cookie));

			Assert.Equal(new[] { renamed }, Directory.GetFiles(_dir, "*.rulep"));
			Project reopened = BehindTheLicence.OpenInSolution(_host, _package, renamed);
			Assert.Equal(new[] { "a.blx", "b.blx" }, reopened.ProjectHierarchy.Items.OfType<ILOG.Rules.VisualStudio.Hierarchy.ProjectFileItem>().Select(i => i.Caption).OrderBy(c => c).ToArray());
		}

		[Fact]
		public void RenamedFolderKeepsItsItems()
		{
			Directory.CreateDirectory(Path.Combine(_dir, "Rules"));
			File.WriteAllText(Path.Combine(_dir, "Rules", "a.blx"), "");
			// Two business models in the folder: the model reloaded for the one moved reads the other.
			foreach (string model in new[] { "a.bmx", "b.bmx" })
				File.WriteAllText(Path.Combine(_dir, "Rules", model), "<Model Name=\"" + model + "\" xmlns=\"http://schemas.ilog.com/Rules/1.1/BusinessModel\"><Types /></Model>");
			string file = WriteProject("Folders.rulep", "<File Path=\"" + Path.Combine("Rules", "a.blx") + "\" /><File Path=\"" + Path.Combine("Rules", "a.bmx") + "\" /><File Path=\"" + Path.Combine("Rules", "b.bmx") + "\" />");
			Project project = BehindTheLicence.OpenInSolution(_host, _package, file);
			uint folder;
			Assert.Equal(0, ((IVsHierarchy)project.NativeProject).ParseCanonicalName(Path.Combine(_dir, "Rules"), out folder));
			Assert.Equal(0, project.NativeProject.SetProperty(folder, (int)__VSHPROPID.VSHPROPID_EditLabel, "Pricing"));
			Assert.True(File.Exists(Path.Combine(_dir, "Pricing", "a.blx")));
			Assert.Equal(0, _host.Documents.SaveDocuments((uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_SaveIfDirty, project.NativeProject, VSITEMID_ROOT, 0));

			Project reopened = BehindTheLicence.OpenInSolution(_host, _package, file);
			Assert.Equal(new[] { "Pricing/a.blx", "Pricing/a.bmx", "Pricing/b.bmx" }, reopened.ProjectHierarchy.Items.OfType<ILOG.Rules.VisualStudio.Hierarchy.ProjectFileItem>().Select(i => i.Parent.Caption + "/" + i.Caption).OrderBy(c => c).ToArray());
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

		/// <summary>Opens a project page on the project's browse object in a frame, lets edit change its control, and applies it.</summary>
		private void OpenAndApply(ProjectPropertyPage page, Project project, Action<Control> edit)
		{
			object browseObject;
			Assert.Equal(0, ((IVsHierarchy)project.NativeProject).GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			OpenAndApply(page, browseObject, edit);
		}

		private void OpenAndApply(Microsoft.VisualStudio.OLE.Interop.IPropertyPage page, object pageObject, Action<Control> edit)
		{
			page.SetPageSite(new PageSite());
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new[] { pageObject });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				edit(frame.Controls[0]);
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
		}

		[Fact]
		public void BuildPageOfTheActiveConfigurationOpensAndApplies()
		{
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Cfg.rulep", "", "<Build><Config Name=\"Debug\" DebugSymbols=\"True\" /></Build>"));
			IVsProjectCfg[] active = new IVsProjectCfg[1];
			Assert.Equal(0, _host.BuildManager.FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, project.NativeProject, active));
			// The IDE asks the configuration for its pages and shows each with the configuration as its object.
			Microsoft.VisualStudio.OLE.Interop.CAUUID[] pages = new Microsoft.VisualStudio.OLE.Interop.CAUUID[1];
			((Microsoft.VisualStudio.OLE.Interop.ISpecifyPropertyPages)active[0]).GetPages(pages);
			Assert.Equal(typeof(BuildPropertyPage).GUID, (Guid)Marshal.PtrToStructure(pages[0].pElems, typeof(Guid)));
			Marshal.FreeCoTaskMem(pages[0].pElems);
			BuildPropertyPage page = new BuildPropertyPage();
			Microsoft.VisualStudio.OLE.Interop.PROPPAGEINFO[] info = new Microsoft.VisualStudio.OLE.Interop.PROPPAGEINFO[1];
			page.GetPageInfo(info);
			Assert.Equal("Build", info[0].pszTitle);
			OpenAndApply(page, active[0], control =>
			{
				PropertyGrid grid = Assert.IsType<PropertyGrid>(control);
				System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["DebugSymbols"].SetValue(grid.SelectedObject, false);
			});
			Assert.False(((Configuration)active[0]).DebugSymbols);
		}

		[Fact]
		public void BindableTypesPageOffersAllOrSpecificTypes()
		{
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Bind.rulep", ""));
			object browseObject;
			Assert.Equal(0, project.NativeProject.GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			// The IDE asks the browse object for the project's pages and configurations, and creates each page from its CLSID.
			Microsoft.VisualStudio.OLE.Interop.CAUUID[] pages = new Microsoft.VisualStudio.OLE.Interop.CAUUID[1];
			Assert.IsAssignableFrom<Microsoft.VisualStudio.OLE.Interop.ISpecifyPropertyPages>(browseObject).GetPages(pages);
			Guid[] clsids = Enumerable.Range(0, (int)pages[0].cElems).Select(i => (Guid)Marshal.PtrToStructure(new IntPtr(pages[0].pElems.ToInt64() + i * 16), typeof(Guid))).ToArray();
			Marshal.FreeCoTaskMem(pages[0].pElems);
			Assert.Equal(new[] { typeof(GeneralPropertyPage), typeof(AssemblyInfoPropertyPage), typeof(RuleSetParametersPropertyPage), typeof(BindableTypesPropertyPage),
				typeof(PublisherPropertyPage), typeof(SchemaLibraryPropertyPage), typeof(BuildEventsPropertyPage) }.Select(t => t.GUID).ToArray(), clsids);
			IVsCfgProvider configurations;
			Assert.Equal(0, Assert.IsAssignableFrom<IVsGetCfgProvider>(browseObject).GetCfgProvider(out configurations));
			Assert.NotNull(configurations);
			Type pageClass = typeof(Project).Assembly.GetTypes().Single(t => t.GUID == clsids[3] && typeof(Microsoft.VisualStudio.OLE.Interop.IPropertyPage).IsAssignableFrom(t));
			OpenAndApply((Microsoft.VisualStudio.OLE.Interop.IPropertyPage)Activator.CreateInstance(pageClass), browseObject, control =>
			{
				RadioButton[] choices = control.Controls.OfType<RadioButton>().OrderBy(r => r.Top).ToArray();
				Assert.Equal(new[] { "All types", "Specific types" }, choices.Select(r => r.Text).ToArray());
				choices[1].Checked = true;
			});
			Assert.Empty(project.BindableTypes);
		}

		[Fact]
		public void BindableTypesPageHidesAndKeepsItsEditsWhileAnotherPageShows()
		{
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Keep.rulep", ""));
			object browseObject;
			Assert.Equal(0, project.NativeProject.GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));
			BindableTypesPropertyPage page = new BindableTypesPropertyPage();
			OpenAndApply(page, browseObject, control =>
			{
				control.Controls.OfType<RadioButton>().OrderBy(r => r.Top).Last().Checked = true;
				// The user looks at another page of the frame, then comes back before applying.
				page.Show(0);
				Assert.False(control.Visible);
				page.Show(1);
			});
			Assert.Empty(project.BindableTypes);
		}

		[Fact]
		public void PublisherSchemaLibraryAndRuleSetParametersPagesOpenAndApply()
		{
			File.WriteAllText(Path.Combine(_dir, "orders.xsd"), "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:orders\"><xs:element name=\"order\" type=\"xs:string\" /></xs:schema>");
			Project project = BehindTheLicence.OpenInSolution(_host, _package, WriteProject("Pages.rulep", "<File Path=\"rules.blx\" />",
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
