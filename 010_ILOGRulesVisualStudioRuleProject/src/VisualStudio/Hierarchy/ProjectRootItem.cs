using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// The project node: the project file, its folder, its identity and its type.
	/// </summary>
	public class ProjectRootItem : ProjectParentItem
	{
		private readonly Project.BaseProject _project;
		private string _projectFile;
		private readonly Guid _projectIDGuid;
		private readonly Guid _projectTypeGuid;

		public ProjectRootItem(Project.BaseProject project, BaseHierarchy hierarchy, Guid projectID, Guid projectType)
			: base(hierarchy)
		{
			_project = project;
			_projectFile = Path.GetFullPath(project.ProjectFilePath);
			_projectIDGuid = projectID;
			_projectTypeGuid = projectType;
		}

		public Guid ProjectIDGuid
		{
			get { return _projectIDGuid; }
		}

		public Guid ProjectTypeGuid
		{
			get { return _projectTypeGuid; }
		}

		public override string Name
		{
			get { return _projectFile; }
		}

		public override string Caption
		{
			get { return Path.GetFileNameWithoutExtension(_projectFile); }
		}

		public override string Directory
		{
			get { return Path.GetDirectoryName(_projectFile) + Path.DirectorySeparatorChar; }
		}

		/// <summary>
		/// Whether the project file may be edited (source control and read-only state).
		/// </summary>
		public bool QueryEdit()
		{
			return VsipUtilities.QueryEditFiles(hierarchy.ServiceProvider, new string[] { _projectFile }, false);
		}

		/// <summary>
		/// Renames the project file; the project is saved under its new name, which the running document table is told.
		/// </summary>
		public override void RenameItem(string newCaption)
		{
			string newFile = Path.Combine(Path.GetDirectoryName(_projectFile), newCaption + Path.GetExtension(_projectFile));
			if (File.Exists(_projectFile))
			{
				File.Move(_projectFile, newFile);
			}
			_project.ProjectFilePath = newFile;
			ProjectFileMoved();
			hierarchy.IsDirty = true;
		}

		/// <summary>
		/// The project's file has a new name (renamed, or saved as another file): the node and the running document table take it.
		/// </summary>
		internal void ProjectFileMoved()
		{
			string oldFile = _projectFile;
			string newFile = _projectFile = Path.GetFullPath(_project.ProjectFilePath);
			IntPtr unknown = Marshal.GetIUnknownForObject(hierarchy);
			try
			{
				hierarchy.ServiceProvider.GetRunningDocumentTable().RenameDocument(oldFile, newFile, unknown, VSConstants.VSITEMID_ROOT);
			}
			finally
			{
				Marshal.Release(unknown);
			}
			hierarchy.OnPropertyChanged(this, (int)VsHierarchyPropID.Caption);
		}
	}
}
