// The package's central jobs, driven through the host stand-in as the IDE drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualStudio.Shell.Interop;
using VisualStudioHost;
using Xunit;
using RulePackage = ILOG.Rules.VisualStudio.RuleProject.Package;

namespace ILOG.Rules.VisualStudio.RuleProject.Tests
{
	public class RuleProjectPackageTests : IDisposable
	{
		private const uint VSITEMID_ROOT = 0xFFFFFFFE;
		private const uint VSITEMID_NIL = 0xFFFFFFFF;
		private const string Ns = "http://schemas.ilog.com/Rules/7.0/VisualStudio";

		private readonly string _dir = Path.Combine(Path.GetTempPath(), "rulep-" + Guid.NewGuid().ToString("N"));
		private readonly List<string> _boxes = new List<string>();
		private readonly Host _host = new Host();
		private RulePackage _package;

		public RuleProjectPackageTests()
		{
			Directory.CreateDirectory(Path.Combine(_dir, "Rules"));
			int hr;
			_package = WithBoxesClosed(() => _host.LoadPackage(out hr));
			BehindTheLicence.Site(_package, _host);
		}

		public void Dispose()
		{
			_package.Close();
			Directory.Delete(_dir, true);
		}

		/// <summary>Runs an action that may show modal boxes; the boxes are closed as the host closes them, their texts kept.</summary>
		private T WithBoxesClosed<T>(Func<T> action)
		{
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += delegate
			{
				List<Form> open = new List<Form>();
				foreach (Form form in Application.OpenForms)
				{
					open.Add(form);
				}
				foreach (Form box in open)
				{
					_boxes.Add(box.Text + "|" + string.Join("|", ControlTexts(box)));
					box.Close();
				}
			};
			answer.Start();
			try
			{
				return action();
			}
			finally
			{
				answer.Stop();
				answer.Dispose();
			}
		}

		/// <summary>The texts a box shows: its controls' and, for a message box that draws its text, its own string fields.</summary>
		private static IEnumerable<string> ControlTexts(Control control)
		{
			foreach (System.Reflection.FieldInfo field in control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
			{
				if (field.FieldType == typeof(string))
				{
					yield return (string)field.GetValue(control);
				}
			}
			foreach (Control child in control.Controls)
			{
				yield return child.Text;
				foreach (string text in ControlTexts(child))
				{
					yield return text;
				}
			}
		}

		private string WriteProject(string name, string body)
		{
			string file = Path.Combine(_dir, name);
			File.WriteAllText(file, body);
			return file;
		}

		private static List<string> Items(IVsHierarchy hierarchy, uint parent)
		{
			List<string> items = new List<string>();
			object child;
			hierarchy.GetProperty(parent, (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
			for (uint id = Convert.ToUInt32(child); id != VSITEMID_NIL; )
			{
				object caption;
				hierarchy.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Caption, out caption);
				items.Add((string)caption);
				items.AddRange(Items(hierarchy, id));
				object next;
				hierarchy.GetProperty(id, (int)__VSHPROPID.VSHPROPID_NextSibling, out next);
				id = Convert.ToUInt32(next);
			}
			return items;
		}

		/// <summary>Opens a project file through the registered factory, as the IDE does.</summary>
		private IVsHierarchy OpenProject(string file)
		{
			IVsProjectFactory factory = _host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid);
			int canCreate;
			factory.CanCreateProject(file, 0, out canCreate);
			Assert.Equal(1, canCreate);
			Guid iid = typeof(IVsHierarchy).GUID;
			IntPtr pointer;
			int canceled;
			Assert.Equal(0, factory.CreateProject(file, Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file), 0, ref iid, out pointer, out canceled));
			IVsHierarchy hierarchy = (IVsHierarchy)Marshal.GetObjectForIUnknown(pointer);
			Marshal.Release(pointer);
			return hierarchy;
		}

		[Fact]
		public void LicenceRefusalIsShownAndThePackageStaysDisabled()
		{
			Host host = new Host();
			int hr = -1;
			_boxes.Clear();
			RulePackage package = WithBoxesClosed(() => host.LoadPackage(out hr));
			Assert.False(package.LicenseChecker.HasAccess);
			Assert.Contains(_boxes, b => b.StartsWith(ILOG.Rules.Licensing.LicenseChecker.AccessErrorTitle));
			Assert.Equal(0, hr);
			Assert.Null(host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid));
			Assert.Empty(host.ServiceProvider.ProfferedServices);
			package.Close();
		}

		[Fact]
		public void ProjectOpensTakesAFileAndSavesBack()
		{
			File.WriteAllText(Path.Combine(_dir, "Rules", "Discount.blx"), "");
			File.WriteAllText(Path.Combine(_dir, "New.blx"), "");
			File.WriteAllText(Path.Combine(_dir, "Notes.txt"), "");
			string file = WriteProject("Sample.rulep",
				"<Project ProjectGuid=\"{6c1f7a0e-0d55-4e2a-9a3e-2b6f0f1d3c44}\" xmlns=\"" + Ns + "\"><Items>" +
				"<Folder Path=\"Rules\" /><File Path=\"Rules/Discount.blx\" BuildAction=\"Compile\" /><File Path=\"Notes.txt\" BuildAction=\"Content\" /></Items>" +
				"<Properties AssemblyName=\"Orders\" RulesetNamespace=\"Shop\" RulesetName=\"Pricing\" DefaultPackage=\"Shop\" OutputType=\"ClassLibrary\">" +
				"<Build><Config Name=\"Debug\" DebugSymbols=\"True\" /></Build>" +
				"<SynchronizationParameters><Section name=\"Project.General.Category\"><Parameter name=\"NewRuleFile\" value=\"Rules/Imported.blx\" /></Section>" +
				"<Section name=\"FileSystemTeamServer\"><Parameter name=\"Directory\" value=\"/srv/rules\" /></Section></SynchronizationParameters>" +
				"</Properties></Project>");
			IVsHierarchy hierarchy = OpenProject(file);
			Assert.Contains("Discount.blx", Items(hierarchy, VSITEMID_ROOT));

			VSADDRESULT[] result = new VSADDRESULT[1];
			Assert.Equal(0, ((IVsProject)hierarchy).AddItem(VSITEMID_ROOT, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, "New.blx", 1, new[] { Path.Combine(_dir, "New.blx") }, IntPtr.Zero, result));
			Assert.Contains("New.blx", Items(hierarchy, VSITEMID_ROOT));
			Project project = (Project)_package.Projects[0];
			Assert.Equal(0, project.Save(file, 1, 0));

			XmlDocument saved = new XmlDocument();
			saved.Load(file);
			XmlNamespaceManager ns = new XmlNamespaceManager(saved.NameTable);
			ns.AddNamespace("r", Ns);
			Assert.NotNull(saved.SelectSingleNode("//r:Items/r:File[@Path='New.blx'][@BuildAction='Compile']", ns));
			Assert.NotNull(saved.SelectSingleNode("//r:Items/r:File[@Path='Rules/Discount.blx'][@BuildAction='Compile']", ns));
			Assert.NotNull(saved.SelectSingleNode("//r:Items/r:File[@Path='Notes.txt'][@BuildAction='Content']", ns));
			XmlElement properties = (XmlElement)saved.SelectSingleNode("//r:Properties", ns);
			Assert.Equal("Orders", properties.GetAttribute("AssemblyName"));
			Assert.Equal("Pricing", properties.GetAttribute("RulesetName"));
			Assert.Equal("Shop", properties.GetAttribute("RulesetNamespace"));
			Assert.Equal("Rules/Imported.blx", ((XmlElement)saved.SelectSingleNode("//r:Section[@name='Project.General.Category']/r:Parameter[@name='NewRuleFile']", ns)).GetAttribute("value"));
			Assert.Equal("/srv/rules", ((XmlElement)saved.SelectSingleNode("//r:Section[@name='FileSystemTeamServer']/r:Parameter[@name='Directory']", ns)).GetAttribute("value"));
		}

		[Fact]
		public void NonRuleProjectIsRefusedWithThePackageMessage()
		{
			string file = WriteProject("Other.csproj", "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\" />");
			IVsProjectFactory factory = _host.RegisterProjectTypes.GetFactory(NativePackage.RuleProjectGuid);
			int canCreate;
			factory.CanCreateProject(file, 0, out canCreate);
			Assert.Equal(0, canCreate);
			_boxes.Clear();
			int hr = WithBoxesClosed(() =>
			{
				Guid iid = typeof(IVsHierarchy).GUID;
				IntPtr pointer;
				int canceled;
				return factory.CreateProject(file, _dir, "Other", 0, ref iid, out pointer, out canceled);
			});
			Assert.NotEqual(0, hr);
			Assert.Contains(_boxes, b => b.Contains("is not a rule project file") && b.Contains(file));
		}

		[Fact]
		public void GeneralPropertyPageOpensAndApplies()
		{
			string file = WriteProject("Paged.rulep",
				"<Project xmlns=\"" + Ns + "\"><Items /><Properties AssemblyName=\"Paged\" RulesetNamespace=\"Shop\" RulesetName=\"Before\" DefaultPackage=\"Shop\" OutputType=\"ClassLibrary\" /></Project>");
			IVsHierarchy hierarchy = OpenProject(file);
			object browseObject;
			Assert.Equal(0, hierarchy.GetProperty(VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out browseObject));

			GeneralPropertyPage page = new GeneralPropertyPage();
			using (Form frame = new Form())
			{
				frame.Show();
				page.SetObjects(1, new[] { browseObject });
				page.Activate(frame.Handle, new[] { new Microsoft.VisualStudio.OLE.Interop.RECT { right = 450, bottom = 325 } }, 0);
				page.Show(1);
				PropertyGrid grid = Assert.IsType<PropertyGrid>(frame.Controls[0]);
				Assert.Equal("Before", System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["RulesetName"].GetValue(grid.SelectedObject));
				System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)["RulesetName"].SetValue(grid.SelectedObject, "After");
				Assert.Equal(0, page.IsPageDirty());
				Assert.Equal(0, page.Apply());
				page.Deactivate();
			}
			Project project = (Project)_package.Projects[0];
			Assert.Equal("After", project.RulesetName);
		}
	}
}
