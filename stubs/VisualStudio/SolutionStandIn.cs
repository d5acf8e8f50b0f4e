// Stands in for the IDE's solution (SVsSolution): the projects opened through it, created by the
// factories registered for their types, found again by their GUIDs; each project file is registered in
// the running document table, and the solution's listeners are told of each project opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The solution: its file (none until set) and its projects by GUID.
	/// </summary>
	public class SolutionStandIn : IVsSolution, IVsSolution2
	{
		private readonly RegisterProjectTypes _projectTypes;
		private readonly OpenDocuments _documents;
		private readonly Dictionary<Guid, IVsHierarchy> _projects = new Dictionary<Guid, IVsHierarchy>();
		private readonly Dictionary<uint, IVsSolutionEvents> _sinks = new Dictionary<uint, IVsSolutionEvents>();
		private uint _nextCookie = 1;

		public SolutionStandIn(RegisterProjectTypes projectTypes, OpenDocuments documents)
		{
			_projectTypes = projectTypes;
			_documents = documents;
		}

		/// <summary>The solution file; null while the solution is not saved.</summary>
		public string SolutionFile { get; set; }

		/// <summary>
		/// Opens a project file as the IDE does: through the factory registered for its type; the
		/// project joins the solution, its file the running document table (the project as its
		/// document data), and the listeners are told.
		/// </summary>
		public int CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject)
		{
			ppProject = IntPtr.Zero;
			IVsProjectFactory factory = _projectTypes.GetFactory(rguidProjectType);
			if (factory == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			Guid iidHierarchy = typeof(IVsHierarchy).GUID;
			IntPtr pointer;
			int canceled;
			int hr = factory.CreateProject(lpszMoniker, lpszLocation, lpszName, grfCreateFlags, ref iidHierarchy, out pointer, out canceled);
			if (hr != VSConstants.S_OK)
			{
				return hr;
			}
			IVsHierarchy hierarchy = (IVsHierarchy)Marshal.GetObjectForIUnknown(pointer);
			Guid projectGuid;
			hierarchy.GetGuidProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectIDGuid, out projectGuid);
			_projects[projectGuid] = hierarchy;
			string projectFile;
			uint cookie;
			hierarchy.GetCanonicalName(VSConstants.VSITEMID_ROOT, out projectFile);
			_documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, projectFile, hierarchy, VSConstants.VSITEMID_ROOT, pointer, out cookie);
			foreach (IVsSolutionEvents sink in new List<IVsSolutionEvents>(_sinks.Values))
			{
				sink.OnAfterOpenProject(hierarchy, 1);
			}
			try
			{
				return Marshal.QueryInterface(pointer, ref iidProject, out ppProject);
			}
			finally
			{
				Marshal.Release(pointer);
			}
		}

		public int AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_sinks[pdwCookie] = pSink;
			return VSConstants.S_OK;
		}

		public int UnadviseSolutionEvents(uint dwCookie)
		{
			_sinks.Remove(dwCookie);
			return VSConstants.S_OK;
		}

		public int GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy)
		{
			return _projects.TryGetValue(rguidProjectID, out ppHierarchy) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
		}

		public int GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID)
		{
			foreach (KeyValuePair<Guid, IVsHierarchy> project in _projects)
			{
				if (project.Value == pHierarchy)
				{
					pguidProjectID = project.Key;
					return VSConstants.S_OK;
				}
			}
			pguidProjectID = Guid.Empty;
			return VSConstants.E_INVALIDARG;
		}

		public int GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile)
		{
			pbstrSolutionFile = SolutionFile;
			pbstrSolutionDirectory = SolutionFile == null ? null : Path.GetDirectoryName(SolutionFile) + Path.DirectorySeparatorChar;
			pbstrUserOptsFile = SolutionFile == null ? null : Path.ChangeExtension(SolutionFile, ".suo");
			return VSConstants.S_OK;
		}

		public int GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum) { ppenum = default(IEnumHierarchies); return VSConstants.E_NOTIMPL; }
		public int GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName) { pbstrProjectName = default(string); return VSConstants.E_NOTIMPL; }
		public int SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie) { return VSConstants.E_NOTIMPL; }
		public int CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie) { return VSConstants.E_NOTIMPL; }
		public int GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pbstrUpdatedProjref = default(string); return VSConstants.E_NOTIMPL; }
		public int GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref) { pbstrProjref = default(string); return VSConstants.E_NOTIMPL; }
		public int GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return VSConstants.E_NOTIMPL; }
		public int AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags) { return VSConstants.E_NOTIMPL; }
		public int GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = default(IVsHierarchy); pitemid = default(uint); pbstrUpdatedProjref = default(string); return VSConstants.E_NOTIMPL; }
		public int GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref) { pbstrProjref = default(string); return VSConstants.E_NOTIMPL; }
		public int GetItemInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = default(object); return VSConstants.E_NOTIMPL; }
		public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy) { ppHierarchy = default(IVsHierarchy); return VSConstants.E_NOTIMPL; }
		public int GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName) { pbstrUniqueName = default(string); return VSConstants.E_NOTIMPL; }
		public int GetProperty(int propid, out object pvar) { pvar = default(object); return VSConstants.E_NOTIMPL; }
		public int SetProperty(int propid, object var) { return VSConstants.E_NOTIMPL; }
		public int OpenSolutionFile(uint grfOpenOpts, string pszFilename) { return VSConstants.E_NOTIMPL; }
		public int QueryEditSolutionFile(out uint pdwEditResult) { pdwEditResult = default(uint); return VSConstants.E_NOTIMPL; }
		public int CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags) { return VSConstants.E_NOTIMPL; }
		public int GetProjectFactory(uint dwReserved, ref Guid pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) { ppProjectFactory = default(IVsProjectFactory); return VSConstants.E_NOTIMPL; }
		public int GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType) { pguidProjectType = default(Guid); return VSConstants.E_NOTIMPL; }
		public int OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter) { return VSConstants.E_NOTIMPL; }
		public int AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID) { return VSConstants.E_NOTIMPL; }
		public int QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue) { pfRenameCanContinue = default(int); return VSConstants.E_NOTIMPL; }
		public int OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved) { return VSConstants.E_NOTIMPL; }
		public int RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags) { return VSConstants.E_NOTIMPL; }
		public int CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved) { return VSConstants.E_NOTIMPL; }
		public int GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags) { pgrfAddVPFlags = default(uint); return VSConstants.E_NOTIMPL; }
		public int GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName) { pbstrProjectName = default(string); return VSConstants.E_NOTIMPL; }
		public int GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched) { pcProjectsFetched = default(uint); return VSConstants.E_NOTIMPL; }
		public int CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate) { pfCanCreate = default(int); return VSConstants.E_NOTIMPL; }
		public int UpdateProjectFileLocation(IVsHierarchy pHierarchy) { return VSConstants.E_NOTIMPL; }
		public int GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) { ppProjectFactory = default(IVsProjectFactory); return VSConstants.E_NOTIMPL; }
	}
}
