using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// Opens rule project files for the IDE: checks that the file is a rule project, creates the
	/// <see cref="Project"/>, reads it and starts its services.
	/// </summary>
	[ComVisible(true)]
	public class ProjectFactory : IVsProjectFactory
	{
		private readonly Package _package;

		public ProjectFactory(Package package)
		{
			_package = package;
		}

		/// <summary>
		/// Whether the file is a rule project: its root element is a Project element in the rule
		/// project namespace. A new (missing) file can always be created.
		/// </summary>
		public static bool IsRuleProjectFile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return true;
			}
			try
			{
				using (XmlReader reader = XmlReader.Create(fileName))
				{
					reader.MoveToContent();
					return reader.LocalName == "Project" && reader.NamespaceURI == Project.ProjectFileNamespaceURI;
				}
			}
			catch (XmlException)
			{
				return false;
			}
		}

		public int CanCreateProject(string pszFilename, uint grfCreateFlags, out int pfCanCreate)
		{
			pfCanCreate = IsRuleProjectFile(pszFilename) ? 1 : 0;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Opens the project file, or makes a new empty project there. A file that is not a rule
		/// project is refused with the package's message.
		/// </summary>
		public int CreateProject(string pszFilename, string pszLocation, string pszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppvProject, out int pfCanceled)
		{
			ppvProject = IntPtr.Zero;
			pfCanceled = 0;
			Project project = OpenProject(pszFilename);
			if (project == null)
			{
				pfCanceled = 1;
				return VSConstants.E_ABORT;
			}
			IntPtr unknown = Marshal.GetIUnknownForObject(project.NativeProject);
			try
			{
				return Marshal.QueryInterface(unknown, ref iidProject, out ppvProject);
			}
			finally
			{
				Marshal.Release(unknown);
			}
		}

		/// <summary>
		/// Creates and reads the project, or returns null after telling the user the file is not a rule project.
		/// </summary>
		public Project OpenProject(string fileName)
		{
			string path = Path.GetFullPath(fileName);
			if (!IsRuleProjectFile(path))
			{
				MessageBox.Show(RuleProjectResources.GetString("ProjectFactory.NotARuleProject", path), RuleProjectResources.GetString("InstalledProduct.OfficialName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			Project project = new Project(_package, Path.GetDirectoryName(path), Path.GetFileName(path));
			if (File.Exists(path))
			{
				project.LoadProjectFile();
			}
			else
			{
				project.Save(path, 1, 0);
			}
			_package.ProjectCreated(project);
			if (!project.NeedsUpgrade)
			{
				project.OnNewProjectCreated();
			}
			else
			{
				// The IDE upgrades the project next (IVsProjectUpgrade), reporting to its upgrade logger.
				project.MigrationTool = new ProjectMigrationTool(_package.ServiceProvider.GetService(typeof(SVsUpgradeLogger)) as IVsUpgradeLogger);
			}
			return project;
		}

		public int SetSite(IOleServiceProvider psp)
		{
			return VSConstants.S_OK;
		}

		public int Close()
		{
			return VSConstants.S_OK;
		}
	}
}
