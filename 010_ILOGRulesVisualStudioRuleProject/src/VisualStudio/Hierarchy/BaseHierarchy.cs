using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Services;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// The item tree of a project, as the IDE sees it (IVsUIHierarchy). Properties are answered by
	/// the owning project, which may add its own; so is the saving of the project file.
	/// </summary>
	public class BaseHierarchy : IVsUIHierarchy, IVsProject3, IPersistFileFormat
	{
		private readonly Project.BaseProject _project;
		/// <summary>
		/// Items by ID. The root is always under VSITEMID_ROOT.
		/// </summary>
		private readonly Dictionary<uint, Item> _items = new Dictionary<uint, Item>();
		private readonly Dictionary<uint, IVsHierarchyEvents> _sinks = new Dictionary<uint, IVsHierarchyEvents>();
		/// <summary>
		/// IDs start at 1 and only grow; 0 marks an item that has no ID yet.
		/// </summary>
		private uint _nextItemId = 1;
		/// <summary>
		/// Cookies start at 1 and are never reused, so a removed cookie cannot unadvise a later
		/// sink.
		/// </summary>
		private uint _nextCookie = 1;
		private ProjectRootItem _root;
		private ServiceProvider _serviceProvider;
		private bool _isDirty;

		public BaseHierarchy(Project.BaseProject project, ServiceProvider serviceProvider)
		{
			_project = project;
			_serviceProvider = serviceProvider;
		}

		public ServiceProvider ServiceProvider
		{
			get { return _serviceProvider; }
		}

		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		/// <summary>The browse object of the project node.</summary>
		public object BrowseObject { get; set; }

		public Item RootItem
		{
			get { return _root; }
		}

		public ProjectRootItem ProjectRootItem
		{
			get { return _root; }
			set
			{
				_root = value;
				// The root takes VSITEMID_ROOT whatever ID it had, and replaces any earlier root
				// in the map.
				_root.itemId = VSConstants.VSITEMID_ROOT;
				_items[VSConstants.VSITEMID_ROOT] = _root;
			}
		}

		/// <summary>The item with the given ID, or null.</summary>
		public Item GetItem(uint itemid)
		{
			Item item;
			return _items.TryGetValue(itemid, out item) ? item : null;
		}

		/// <summary>All items of the tree.</summary>
		public IEnumerable<Item> Items
		{
			get { return _items.Values; }
		}

		internal void Register(Item item)
		{
			// An item that already has an ID keeps it, so registering it again does not renumber
			// it.
			if (item.itemId == 0)
			{
				item.itemId = _nextItemId++;
			}
			_items[item.itemId] = item;
			// The item must already be linked under its parent. prev is the sibling just before
			// it, or VSITEMID_NIL when it is the first child; the IDE places the new node after
			// prev.
			uint prev = VSConstants.VSITEMID_NIL;
			for (Item i = item.parent.firstChild; i != null && i != item; i = i.nextSibling)
			{
				prev = i.itemId;
			}
			// The sinks are copied so that one unadvising during its callback does not break the
			// loop.
			foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(_sinks.Values))
			{
				sink.OnItemAdded(item.parent.itemId, prev, item.itemId);
			}
		}

		internal void Unregister(Item item)
		{
			// Children go first, so the whole subtree leaves the map and every node is announced
			// as deleted.
			for (Item child = item.firstChild; child != null; child = child.nextSibling)
			{
				Unregister(child);
			}
			foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(_sinks.Values))
			{
				sink.OnItemDeleted(item.itemId);
			}
			// The item leaves the map only after the sinks are told, so they can still look it up
			// by ID during the callback.
			_items.Remove(item.itemId);
		}

		/// <summary>Tells the listeners that a property of an item has changed.</summary>
		public void OnPropertyChanged(Item item, int propid)
		{
			foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(_sinks.Values))
			{
				sink.OnPropertyChanged(item.itemId, propid, 0);
			}
		}

		#region IVsHierarchy

		public int SetSite(IOleServiceProvider psp)
		{
			// Replaces the provider given at construction.
			_serviceProvider = new ServiceProvider(psp);
			return VSConstants.S_OK;
		}

		public int GetSite(out IOleServiceProvider ppSP)
		{
			ppSP = null;
			return VSConstants.E_NOTIMPL;
		}

		public int QueryClose(out int pfCanClose)
		{
			// The hierarchy never refuses to close.
			pfCanClose = 1;
			return VSConstants.S_OK;
		}

		public int Close()
		{
			return _project.Close();
		}

		public int GetGuidProperty(uint itemid, int propid, out Guid pguid)
		{
			pguid = Guid.Empty;
			// Only the root answers GUID properties, and only once a root is set.
			if (itemid != VSConstants.VSITEMID_ROOT || _root == null)
			{
				return VSConstants.DISP_E_MEMBERNOTFOUND;
			}
			switch ((__VSHPROPID)propid)
			{
				case __VSHPROPID.VSHPROPID_ProjectIDGuid:
					pguid = _root.ProjectIDGuid;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_TypeGuid:
					pguid = _root.ProjectTypeGuid;
					return VSConstants.S_OK;
			}
			return VSConstants.DISP_E_MEMBERNOTFOUND;
		}

		public int SetGuidProperty(uint itemid, int propid, ref Guid rguid)
		{
			return VSConstants.DISP_E_MEMBERNOTFOUND;
		}

		public int GetProperty(uint itemid, int propid, out object pvar)
		{
			return _project.GetProperty(itemid, propid, out pvar);
		}

		public int SetProperty(uint itemid, int propid, object var)
		{
			return _project.SetProperty(itemid, propid, var);
		}

		public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
		{
			ppHierarchyNested = IntPtr.Zero;
			pitemidNested = 0;
			// Items never have nested hierarchies.
			return VSConstants.E_FAIL;
		}

		public int GetCanonicalName(uint itemid, out string pbstrName)
		{
			Item item = GetItem(itemid);
			pbstrName = item == null ? null : item.CanonicalName;
			return item == null ? VSConstants.E_INVALIDARG : VSConstants.S_OK;
		}

		public int ParseCanonicalName(string pszName, out uint pitemid)
		{
			// This is a linear search, case-insensitive; the first match wins.
			foreach (Item item in _items.Values)
			{
				if (string.Equals(item.CanonicalName, pszName, StringComparison.OrdinalIgnoreCase))
				{
					pitemid = item.itemId;
					return VSConstants.S_OK;
				}
			}
			pitemid = VSConstants.VSITEMID_NIL;
			return VSConstants.E_FAIL;
		}

		public int Unused0() { return VSConstants.E_NOTIMPL; }
		public int Unused1() { return VSConstants.E_NOTIMPL; }
		public int Unused2() { return VSConstants.E_NOTIMPL; }
		public int Unused3() { return VSConstants.E_NOTIMPL; }
		public int Unused4() { return VSConstants.E_NOTIMPL; }

		public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_sinks[pdwCookie] = pEventSink;
			return VSConstants.S_OK;
		}

		public int UnadviseHierarchyEvents(uint dwCookie)
		{
			// An unknown cookie is ignored and still succeeds.
			_sinks.Remove(dwCookie);
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsUIHierarchy (the commands are answered by the project)

		public int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
		{
			return _project.QueryStatusCommand(itemid, ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
		}

		public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
		{
			return _project.ExecCommand(itemid, ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
		}

		#endregion

		#region IVsProject3 (answered by the project)

		public int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid) { return _project.IsDocumentInProject(pszMkDocument, out pfFound, pdwPriority, out pitemid); }
		public int GetMkDocument(uint itemid, out string pbstrMkDocument) { return _project.GetMkDocument(itemid, out pbstrMkDocument); }
		public int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame) { return _project.OpenItem(itemid, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame); }
		public int GetItemContext(uint itemid, out IOleServiceProvider ppSP) { return _project.GetItemContext(itemid, out ppSP); }
		public int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName) { return _project.GenerateUniqueItemName(itemidLoc, pszExt, pszSuggestedRoot, out pbstrItemName); }
		public int AddItem(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, VSADDRESULT[] pResult) { return _project.AddItem(itemidLoc, dwAddItemOperation, pszItemName, cFilesToOpen, rgpszFilesToOpen, hwndDlgOwner, pResult); }
		public int RemoveItem(uint dwReserved, uint itemid, out int pfResult) { return _project.RemoveItem(dwReserved, itemid, out pfResult); }
		public int ReopenItem(uint itemid, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame) { return _project.ReopenItem(itemid, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame); }
		public int AddItemWithSpecific(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, VSADDRESULT[] pResult) { return _project.AddItemWithSpecific(itemidLoc, dwAddItemOperation, pszItemName, cFilesToOpen, rgpszFilesToOpen, hwndDlgOwner, grfEditorFlags, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, pResult); }
		public int OpenItemWithSpecific(uint itemid, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame) { return _project.OpenItemWithSpecific(itemid, grfEditorFlags, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame); }
		public int TransferItem(string pszMkDocumentOld, string pszMkDocumentNew, IVsWindowFrame punkWindowFrame) { return _project.TransferItem(pszMkDocumentOld, pszMkDocumentNew, punkWindowFrame); }

		#endregion

		#region IPersistFileFormat (answered by the project)

		public int GetClassID(out Guid pClassID) { return _project.GetClassID(out pClassID); }
		int IPersistFileFormat.IsDirty(out int pfIsDirty) { return _project.IsDirty(out pfIsDirty); }
		public int InitNew(uint nFormatIndex) { return _project.InitNew(nFormatIndex); }
		public int Load(string pszFilename, uint grfMode, int fReadOnly) { return _project.Load(pszFilename, grfMode, fReadOnly); }
		public int Save(string pszFilename, int fRemember, uint nFormatIndex) { return _project.Save(pszFilename, fRemember, nFormatIndex); }
		public int SaveCompleted(string pszFilename) { return _project.SaveCompleted(pszFilename); }
		public int GetCurFile(out string ppszFilename, out uint pnFormatIndex) { return _project.GetCurFile(out ppszFilename, out pnFormatIndex); }
		public int GetFormatList(out string ppszFormatList) { return _project.GetFormatList(out ppszFormatList); }

		#endregion
	}
}
