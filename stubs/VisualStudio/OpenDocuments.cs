// Stands in for the IDE's open documents (SVsUIShellOpenDocument and the running document table,
// SVsRunningDocumentTable). The stand-in opens no editor, so no document is ever open in an editor; the
// table holds the documents registered in it (the solution registers each project file), renames them as
// their projects tell it, saves them through their document data and tells its listeners of saves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VisualStudioHost
{
	/// <summary>
	/// The documents of the IDE: none open in an editor; the running document table's entries.
	/// </summary>
	public class OpenDocuments : IVsUIShellOpenDocument, IVsRunningDocumentTable
	{
		private readonly Dictionary<uint, Document> _documents = new Dictionary<uint, Document>();
		private readonly Dictionary<uint, IVsRunningDocTableEvents> _sinks = new Dictionary<uint, IVsRunningDocTableEvents>();
		private uint _nextCookie = 1;

		/// <summary>An entry of the running document table.</summary>
		private class Document
		{
			public string Moniker;
			public IVsHierarchy Hierarchy;
			public uint ItemId;
			public object DocData;
		}

		/// <summary>No editor is open, so no document is.</summary>
		public int IsDocumentOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidLogicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, uint[] pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen)
		{
			ppHierOpen = null;
			ppWindowFrame = null;
			pfOpen = 0;
			return VSConstants.S_OK;
		}

		public int RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_documents[pdwCookie] = new Document { Moniker = pszMkDocument, Hierarchy = pHier, ItemId = itemid, DocData = punkDocData == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(punkDocData) };
			return VSConstants.S_OK;
		}

		public int FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie)
		{
			ppHier = null;
			pitemid = 0;
			ppunkDocData = IntPtr.Zero;
			pdwCookie = 0;
			foreach (KeyValuePair<uint, Document> entry in _documents)
			{
				if (string.Equals(Path.GetFullPath(entry.Value.Moniker), Path.GetFullPath(pszMkDocument), StringComparison.OrdinalIgnoreCase))
				{
					uint flags, readLocks, editLocks;
					pdwCookie = entry.Key;
					return GetDocumentInfo(entry.Key, out flags, out readLocks, out editLocks, out pszMkDocument, out ppHier, out pitemid, out ppunkDocData);
				}
			}
			return VSConstants.S_FALSE;
		}

		public int GetDocumentInfo(uint docCookie, out uint pgrfRDTFlags, out uint pdwReadLocks, out uint pdwEditLocks, out string pbstrMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData)
		{
			Document document = _documents[docCookie];
			pgrfRDTFlags = pdwReadLocks = pdwEditLocks = 0;
			pbstrMkDocument = document.Moniker;
			ppHier = document.Hierarchy;
			pitemid = document.ItemId;
			ppunkDocData = document.DocData == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(document.DocData);
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Saves the registered documents whose document data persists to a file: the one with the
		/// cookie, or else those of the hierarchy's item (all of them for its root); forced, or when
		/// dirty. The listeners are told of each save.
		/// </summary>
		public int SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie)
		{
			foreach (KeyValuePair<uint, Document> entry in new List<KeyValuePair<uint, Document>>(_documents))
			{
				Document document = entry.Value;
				IPersistFileFormat file = document.DocData as IPersistFileFormat;
				bool chosen = docCookie != 0 ? docCookie == entry.Key : document.Hierarchy == pHier && (itemid == VSConstants.VSITEMID_ROOT || itemid == document.ItemId);
				int dirty = 1;
				if (file == null || !chosen || ((grfSaveOpts & (uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_ForceSave) == 0 && (file.IsDirty(out dirty) < 0 || dirty == 0)))
				{
					continue;
				}
				int hr = file.Save(null, 1, 0);
				if (hr < 0)
				{
					return hr;
				}
				NotifyOnAfterSave(entry.Key);
			}
			return VSConstants.S_OK;
		}

		/// <summary>A document renamed by its project: its entry takes the new name, hierarchy and item.</summary>
		public int RenameDocument(string pszMkDocumentOld, string pszMkDocumentNew, IntPtr pHier, uint itemidNew)
		{
			foreach (Document document in _documents.Values)
			{
				if (string.Equals(Path.GetFullPath(document.Moniker), Path.GetFullPath(pszMkDocumentOld), StringComparison.OrdinalIgnoreCase))
				{
					document.Moniker = pszMkDocumentNew;
					document.Hierarchy = (IVsHierarchy)Marshal.GetObjectForIUnknown(pHier);
					document.ItemId = itemidNew;
					return VSConstants.S_OK;
				}
			}
			return VSConstants.S_FALSE;
		}

		public int AdviseRunningDocTableEvents(IVsRunningDocTableEvents pSink, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_sinks[pdwCookie] = pSink;
			return VSConstants.S_OK;
		}

		public int UnadviseRunningDocTableEvents(uint dwCookie)
		{
			_sinks.Remove(dwCookie);
			return VSConstants.S_OK;
		}

		/// <summary>A document was saved outside the table (by its editor): the listeners are told.</summary>
		public int NotifyOnAfterSave(uint dwCookie)
		{
			foreach (IVsRunningDocTableEvents sink in new List<IVsRunningDocTableEvents>(_sinks.Values))
			{
				sink.OnAfterSave(dwCookie);
			}
			return VSConstants.S_OK;
		}

		public int IsDocumentInAProject(string pszMkDocument, out IVsUIHierarchy ppUIH, out uint pitemid, out IServiceProvider ppSP, out int pDocInProj) { ppUIH = default(IVsUIHierarchy); pitemid = default(uint); ppSP = default(IServiceProvider); pDocInProj = default(int); return VSConstants.E_NOTIMPL; }
		public int OpenDocumentViaProject(string pszMkDocument, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) { ppSP = default(IServiceProvider); ppHier = default(IVsUIHierarchy); pitemid = default(uint); ppWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int OpenStandardEditor(uint grfOpenStandard, string pszMkDocument, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider psp, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int OpenStandardPreviewer(uint ospOpenDocPreviewer, string pszURL, VSPREVIEWRESOLUTION resolution, uint dwReserved) { return VSConstants.E_NOTIMPL; }
		public int GetStandardEditorFactory(uint dwReserved, ref Guid pguidEditorType, string pszMkDocument, ref Guid rguidLogicalView, out string pbstrPhysicalView, out IVsEditorFactory ppEF) { pbstrPhysicalView = default(string); ppEF = default(IVsEditorFactory); return VSConstants.E_NOTIMPL; }
		public int MapLogicalView(ref Guid rguidEditorType, ref Guid rguidLogicalView, out string pbstrPhysicalView) { pbstrPhysicalView = default(string); return VSConstants.E_NOTIMPL; }
		public int OpenSpecificEditor(uint grfOpenSpecific, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int InitializeEditorInstance(uint grfIEI, IntPtr punkDocView, IntPtr punkDocData, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, string pszOwnerCaption, string pszEditorCaption, IVsUIHierarchy pHier, uint itemid, IntPtr punkDocDataExisting, IServiceProvider pSPHierContext, ref Guid rguidCmdUI, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int IsSpecificDocumentViewOpen(IVsUIHierarchy pHierCaller, uint itemidCaller, string pszMkDocument, ref Guid rguidEditorType, string pszPhysicalView, uint grfIDO, out IVsUIHierarchy ppHierOpen, out uint pitemidOpen, out IVsWindowFrame ppWindowFrame, out int pfOpen) { ppHierOpen = default(IVsUIHierarchy); pitemidOpen = default(uint); ppWindowFrame = default(IVsWindowFrame); pfOpen = default(int); return VSConstants.E_NOTIMPL; }
		public int OpenDocumentViaProjectWithSpecific(string pszMkDocument, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, out IServiceProvider ppSP, out IVsUIHierarchy ppHier, out uint pitemid, out IVsWindowFrame ppWindowFrame) { ppSP = default(IServiceProvider); ppHier = default(IVsUIHierarchy); pitemid = default(uint); ppWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int OpenCopyOfStandardEditor(IVsWindowFrame pWindowFrame, ref Guid rguidLogicalView, out IVsWindowFrame ppNewWindowFrame) { ppNewWindowFrame = default(IVsWindowFrame); return VSConstants.E_NOTIMPL; }
		public int GetFirstDefaultPreviewer(out string pbstrDefBrowserPath, out int pfIsInternalBrowser, out int pfIsSystemBrowser) { pbstrDefBrowserPath = default(string); pfIsInternalBrowser = default(int); pfIsSystemBrowser = default(int); return VSConstants.E_NOTIMPL; }
		public int SearchProjectsForRelativePath(uint grfRPS, string pszRelPath, string[] pbstrAbsPath) { return VSConstants.E_NOTIMPL; }
		public int AddStandardPreviewer(string pszExePath, string pszDisplayName, int fUseDDE, string pszDDEService, string pszDDETopicOpenURL, string pszDDEItemOpenURL, string pszDDETopicActivate, string pszDDEItemActivate, uint aspAddPreviewerFlags) { return VSConstants.E_NOTIMPL; }
		public int LockDocument(uint grfRDTLockType, uint dwCookie) { return VSConstants.E_NOTIMPL; }
		public int UnlockDocument(uint grfRDTLockType, uint dwCookie) { return VSConstants.E_NOTIMPL; }
		public int NotifyDocumentChanged(uint dwCookie, uint grfDocChanged) { return VSConstants.E_NOTIMPL; }
		public int GetRunningDocumentsEnum(out IEnumRunningDocuments ppenum) { ppenum = default(IEnumRunningDocuments); return VSConstants.E_NOTIMPL; }
		public int NotifyOnBeforeSave(uint dwCookie) { return VSConstants.E_NOTIMPL; }
		public int RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) { pdwLHCookie = default(uint); return VSConstants.E_NOTIMPL; }
		public int UnregisterDocumentLockHolder(uint dwLHCookie) { return VSConstants.E_NOTIMPL; }
		public int ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) { return VSConstants.E_NOTIMPL; }
	}
}
