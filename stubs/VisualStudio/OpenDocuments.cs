// Stands in for the IDE's open documents (SVsUIShellOpenDocument and the running document table,
// SVsRunningDocumentTable). The stand-in opens no editor, so no document is ever open in it; the saves
// asked of it are kept.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VisualStudioHost
{
	/// <summary>
	/// The documents open in the IDE: none.
	/// </summary>
	public class OpenDocuments : IVsUIShellOpenDocument, IVsRunningDocumentTable
	{
		private const int E_NOTIMPL = unchecked((int)0x80004001);
		private readonly List<IVsHierarchy> _saves = new List<IVsHierarchy>();

		/// <summary>The hierarchies whose documents were asked to be saved.</summary>
		public IList<IVsHierarchy> Saves
		{
			get { return _saves; }
		}

		/// <summary>No editor is open, so no document is.</summary>
		public int IsDocumentOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidLogicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, uint[] pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen)
		{
			ppHierOpen = null;
			ppWindowFrame = null;
			pfOpen = 0;
			return 0;
		}

		/// <summary>No document is open, so none is dirty: the save is kept and nothing is written.</summary>
		public int SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie)
		{
			_saves.Add(pHier);
			return 0;
		}

		public int IsDocumentInAProject(string pszMkDocument, out IVsUIHierarchy ppUIH, out uint pitemid, out IServiceProvider ppSP, out int pDocInProj) { ppUIH = default(IVsUIHierarchy); pitemid = default(uint); ppSP = default(IServiceProvider); pDocInProj = default(int); return E_NOTIMPL; }
		public int OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) { ppSP = default(IServiceProvider); ppHier = default(IVsUIHierarchy); pitemid = default(uint); ppWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int OpenStandardEditor(uint grfOpenStandard, string pszMkDocument, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider psp, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int OpenStandardPreviewer(uint ospOpenDocPreviewer, string pszURL, VSPREVIEWRESOLUTION resolution, uint dwReserved) { return E_NOTIMPL; }
		public int GetStandardEditorFactory(uint dwReserved, ref Guid pguidEditorType, string pszMkDocument, ref Guid rguidLogicalView, out string pbstrPhysicalView, out IVsEditorFactory ppEF) { pbstrPhysicalView = default(string); ppEF = default(IVsEditorFactory); return E_NOTIMPL; }
		public int MapLogicalView(ref Guid rguidEditorType, ref Guid rguidLogicalView, out string pbstrPhysicalView) { pbstrPhysicalView = default(string); return E_NOTIMPL; }
		public int OpenSpecificEditor(uint grfOpenSpecific, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int InitializeEditorInstance(uint grfIEI, IntPtr punkDocView, IntPtr punkDocData, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, string pszEditorCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, ref Guid rguidCmdUI, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int IsSpecificDocumentViewOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, out uint pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen) { ppHierOpen = default(IVsUIHierarchy); pitemidOpen = default(uint); ppWindowFrame = default(IVsWindowFrame); pfOpen = default(int); return E_NOTIMPL; }
		public int OpenDocumentViaProjectWithSpecific(string pszMkDocument, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) { ppSP = default(IServiceProvider); ppHier = default(IVsUIHierarchy); pitemid = default(uint); ppWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int OpenCopyOfStandardEditor(IVsWindowFrame pWindowFrame, ref Guid rguidLogicalView, out IVsWindowFrame ppNewWindowFrame) { ppNewWindowFrame = default(IVsWindowFrame); return E_NOTIMPL; }
		public int GetFirstDefaultPreviewer(out string pbstrDefBrowserPath, out int pfIsInternalBrowser, out int pfIsSystemBrowser) { pbstrDefBrowserPath = default(string); pfIsInternalBrowser = default(int); pfIsSystemBrowser = default(int); return E_NOTIMPL; }
		public int SearchProjectsForRelativePath(uint grfRPS, string pszRelPath, string[] pbstrAbsPath) { return E_NOTIMPL; }
		public int AddStandardPreviewer(string pszExePath, string pszDisplayName, int fUseDDE, string pszDDEService, string pszDDETopicOpenURL, string pszDDEItemOpenURL, string pszDDETopicActivate, string pszDDEItemActivate, uint aspAddPreviewerFlags) { return E_NOTIMPL; }
		public int RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie) { pdwCookie = default(uint); return E_NOTIMPL; }
		public int LockDocument(uint grfRDTLockType, uint dwCookie) { return E_NOTIMPL; }
		public int UnlockDocument(uint grfRDTLockType, uint dwCookie) { return E_NOTIMPL; }
		public int FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie) { ppHier = default(IVsHierarchy); pitemid = default(uint); ppunkDocData = default(IntPtr); pdwCookie = default(uint); return E_NOTIMPL; }
		public int RenameDocument(string pszMkDocumentOld, string pszMkDocumentNew, IntPtr pHier, uint itemidNew) { return E_NOTIMPL; }
		public int AdviseRunningDocTableEvents(IVsRunningDocTableEvents pSink, out uint pdwCookie) { pdwCookie = default(uint); return E_NOTIMPL; }
		public int UnadviseRunningDocTableEvents(uint dwCookie) { return E_NOTIMPL; }
		public int GetDocumentInfo(uint docCookie, out uint pgrfRDTFlags, out uint pdwReadLocks, out uint pdwEditLocks, out string pbstrMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData) { pgrfRDTFlags = default(uint); pdwReadLocks = default(uint); pdwEditLocks = default(uint); pbstrMkDocument = default(string); ppHier = default(IVsHierarchy); pitemid = default(uint); ppunkDocData = default(IntPtr); return E_NOTIMPL; }
		public int NotifyDocumentChanged(uint dwCookie, uint grfDocChanged) { return E_NOTIMPL; }
		public int NotifyOnAfterSave(uint dwCookie) { return E_NOTIMPL; }
		public int GetRunningDocumentsEnum(out IEnumRunningDocuments ppenum) { ppenum = default(IEnumRunningDocuments); return E_NOTIMPL; }
		public int NotifyOnBeforeSave(uint dwCookie) { return E_NOTIMPL; }
		public int RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) { pdwLHCookie = default(uint); return E_NOTIMPL; }
		public int UnregisterDocumentLockHolder(uint dwLHCookie) { return E_NOTIMPL; }
		public int ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) { return E_NOTIMPL; }
	}
}
