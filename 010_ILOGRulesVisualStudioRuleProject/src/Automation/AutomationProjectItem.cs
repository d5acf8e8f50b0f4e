using System;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Hierarchy;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.Automation
{
  [Guid("43487FA8-263C-4c00-97B8-4A4C3EAAE84A")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class AutomationProjectItem : ProjectItem, ISupportVSProperties
  {
    #region Constants

    public const string KindGuid = "5B86C1F6-A88F-45fc-88E1-8DCB20718C0F";

    public const string CATID = "321C931F-8831-4300-93B9-09AF1C39F8BC";
    #endregion

    #region Fields

    // Flag used to check if this object has been closed.
    private bool _closed;

    // Project of this item.
    private Project _project;

    private AutomationProjectItems _collection;

    // ID of the item.
    private uint _itemID;

    // Children items.
    private AutomationProjectItems _items;

    // Contained properties.
    private Properties _properties;
    #endregion

    #region Constructors

    public AutomationProjectItem(Project project, AutomationProjectItems collection,uint itemID)
    {
      _project = project;
      _collection = collection;
      _itemID = itemID;
    }
    #endregion

    #region Methods

    #region Close/IsValid

    /// <summary>
    /// Closes this object and closes the children objects.
    ///
    /// Once closed an object will generate an error if it is
    /// queried again.
    /// </summary>
    public void Close()
    {
      // Setting the flag first makes every public member throw through CheckValidity, even while
      // the children are being closed.
      _closed = true;
      // Children are closed recursively and dropped, so a later ProjectItems call rebuilds nothing
      // because this item is already closed.
      if (_items != null) {
        _items.Close();
        _items = null;
      }
      _collection = null;
      _project = null;
      _properties = null;
    }

    /// <summary>
    /// Returns true if this object is valid.
    /// </summary>
    /// <returns>Returns true if this object is valid.</returns>
    private bool IsValid()
    {
      return !_closed;
    }

    /// <summary>
    /// Checks if the object is valid.
    /// </summary>
    private void CheckValidity()
    {
      if (!IsValid()) {
        throw new COMException("Closed project item.",VSConstants.E_FAIL);
      }
    }
    #endregion

    #region ProjectItem

    public string Kind
    {
      get
      {
        CheckValidity();
        return KindGuid;
      }
    }

    public DTE DTE
    {
      get
      {
        CheckValidity();
        return _project.Package.ServiceProvider.GetDTE();
      }
    }

    public EnvDTE.Project ContainingProject
    {
      get
      {
        CheckValidity();
        EnvDTE.Project project;
        // Reads the automation project under the project's lock. _project is null after Close, but
        // CheckValidity has already thrown by then.
        lock (_project.SyncRoot) {
          project = _project.AutomationProject;
        }
        return project;
      }
    }

    // Returns the collection containing this one.
    public ProjectItems Collection
    {
      get
      {
        CheckValidity();
        return _collection;
      }
    }

    /// <summary>
    /// Gets/Sets the name of the object.
    /// </summary>
    public string Name
    {
      get
      {
        CheckValidity();
        object value;
        _project.GetProperty(_itemID,(int)VsHierarchyPropID.Caption,out value);
        return (string)value;
      }
      set
      {
        CheckValidity();
        // Renaming goes through the edit-label property, while reading the name uses the caption.
        _project.SetProperty(_itemID,(int)VsHierarchyPropID.EditLabel,value);
      }
    }
    #endregion

    #region Properties

    public Properties Properties
    {
      get
      {
        CheckValidity();
        // Properties are cached after the first call and cleared by NotifyPropertiesDelete or
        // Close.
        if (_properties == null) {
          object browseObject;
          _project.GetProperty(_itemID,(int)__VSHPROPID.VSHPROPID_BrowseObject,out browseObject);
          IVsExtensibility extensibility = _project.Package.Extensibility;
          extensibility.get_Properties(this,browseObject,out _properties);
        }
        return _properties;
      }
    }
    #endregion

    #region Extender

    public object get_Extender(string ExtenderName)
    {
      CheckValidity();
      ObjectExtenders extensionManager = _project.Package.ServiceProvider.GetExtensionManager();
      return extensionManager.GetExtender(CATID,ExtenderName,this);
    }

    public object ExtenderNames
    {
      get
      {
        CheckValidity();
        ObjectExtenders extensionManager = _project.Package.ServiceProvider.GetExtensionManager();
        return extensionManager.GetExtenderNames(CATID,this);
      }
    }

    public string ExtenderCATID
    {
      get
      {
        CheckValidity();
        return CATID;
      }
    }
    #endregion

    #region ISupportVSProperties

    public ConfigurationManager ConfigurationManager
    {
      get
      {
        CheckValidity();
        throw new COMException("Not implemented.",VSConstants.E_NOTIMPL);
      }
    }

    public FileCodeModel FileCodeModel
    {
      get
      {
        CheckValidity();
        throw new COMException("Not implemented.",VSConstants.E_NOTIMPL);
      }
    }

    public short FileCount
    {
      get
      {
        CheckValidity();
        // Counts this item's own file plus one per child. A leaf with no children gives 1, and
        // three children give 4.
        if (ProjectItems == null) return 1;
        return (short)(ProjectItems.Count + 1);
      }
    }

    public string get_FileNames(short index)
    {
      CheckValidity();
      // Indexes are 1-based. 1 is this item's save name, and any n above 1 goes to child n-1,
      // returning that child's first file. 0 or a negative index throws E_INVALIDARG.
      if (index > 0) {
        if (index == 1) {
          object data;
          _project.GetProperty(_itemID,(int)__VSHPROPID.VSHPROPID_SaveName,out data);
          return (string)data;
        }
        if (ProjectItems != null) {
          return ProjectItems.Item(index - 1).get_FileNames(1);
        }
      }
      throw new COMException("Invalid index.",VSConstants.E_INVALIDARG);
    }

    public bool IsDirty
    {
      get
      {
        CheckValidity();
        // Both directions forward to Saved, so reading gives the negated saved state and setting
        // throws E_NOTIMPL.
        return !Saved;
      }
      set
      {
        CheckValidity();
        Saved = value;
      }
    }

    public bool Saved
    {
      get
      {
        CheckValidity();
        // Folders have no document data and always report as saved.
        if (GetFolderItem() != null) return true;
        // Passing false still opens the document when it is not already in the running document
        // table.
        IVsPersistDocData data = GetPersistDocData(false);
        int pfDirty;
        int hr = data.IsDocDataDirty(out pfDirty);
        if (Com.Failed(hr)) {
          throw new COMException("Saved failed.",hr);
        }
        return pfDirty == 0;
      }
      set
      {
        CheckValidity();
        throw new COMException("Not implemented.",VSConstants.E_NOTIMPL);
      }
    }

    public object Object
    {
      get
      {
        CheckValidity();
        throw new COMException("Not implemented.",VSConstants.E_NOTIMPL);
      }
    }

    public Document Document
    {
      get
      {
        CheckValidity();
        foreach (Document doc in DTE.Documents)
        {
          // File names are compared case-insensitively, and the first matching open document is
          // returned.
          if (doc.FullName.ToLowerInvariant() == get_FileNames(1).ToLowerInvariant()) {
            return doc;
          }
        }
        return null;
      }
    }


    public bool get_IsOpen(string ViewKind)
    {
      CheckValidity();
      if (GetFolderItem() != null) return false;
      Guid logicalView = Guid.Empty;
      uint grfOpen = 0;
      // A null or empty view kind checks for any view. Otherwise the string must parse as a Guid,
      // or the constructor throws.
      if (ViewKind == null || ViewKind.Length == 0) {
        grfOpen = (uint)__VSIDOFLAGS.IDO_IgnoreLogicalView;
      } else {
        logicalView = new Guid(ViewKind);
      }
      IVsUIHierarchy hierarchy;
      IVsWindowFrame frame;
      uint[] itemid = new uint[1];
      int open;

      IVsUIShellOpenDocument shellDocument = _project.Package.ServiceProvider.GetUIShellOpenDocument();
      int hr = shellDocument.IsDocumentOpen((IVsUIHierarchy)_project.NativeProject,_itemID,get_FileNames(1),ref logicalView,grfOpen,out hierarchy,itemid,out frame,out open);
      if (Com.Failed(hr)) {
        throw new COMException("IsOpen failed.",hr);
      }
      return open != 0;
    }

    public Window Open(string ViewKind)
    {
      CheckValidity();
      if (GetFolderItem() != null) {
        return null;
      }
      return OpenItem(ViewKind,false);
    }

    public void Save(string FileName)
    {
      CheckValidity();
      if (GetFolderItem() != null) {
        return;
      }
      if (FileName == null || FileName.Length == 0) {
        // An empty name saves the item under its own current file name.
        SaveItem(VSSAVEFLAGS.VSSAVE_Save,get_FileNames(1));
      } else {
        SaveItem(VSSAVEFLAGS.VSSAVE_SaveCopyAs,FileName);
      }
    }

    public bool SaveAs(string NewFileName)
    {
      CheckValidity();
      if (GetFolderItem() != null) {
        return false;
      }
      return SaveItem(VSSAVEFLAGS.VSSAVE_SaveAs,NewFileName);
    }

    public void ExpandView()
    {
      CheckValidity();
      // Only folders can be expanded, so file items return without doing anything.
      if (GetFolderItem() == null) {
        return;
      }
      _project.SetProperty(_itemID,(int)__VSHPROPID.VSHPROPID_Expanded,true);
    }

    public void Delete()
    {
      CheckValidity();
      // The item is deleted from storage as well as from the project, not just removed.
      DeleteItem(__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage,"Delete failed.");
    }

    private void DeleteItem(__VSDELETEITEMOPERATION operation,string failure)
    {
      IVsExtensibility extensibility = _project.Package.Extensibility;
      // Enter and Exit are paired in finally, so a failed delete still leaves the automation
      // function.
      extensibility.EnterAutomationFunction();
      try {
        int hr = _project.DeleteItem((uint)operation,_itemID);
        if (Com.Failed(hr)) {
          throw new COMException(failure,hr);
        }
      } finally {
        extensibility.ExitAutomationFunction();
      }
    }
    #endregion

    #region ProjectItem (The continuing saga...)

    public void Remove()
    {
      CheckValidity();
      // Remove only takes the item out of the project; the file stays on disk.
      DeleteItem(__VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject,"Remove failed.");
    }

    // Returns the project contained in this item.
    public EnvDTE.Project SubProject
    {
      get
      {
        CheckValidity();
        return null;
      }
    }

    // Returns the project items contained in this item.
    public ProjectItems ProjectItems
    {
      get
      {
        CheckValidity();
        if (_items == null) {
          // uint.MaxValue marks the absence of a first child. A leaf therefore returns null, and
          // FileCount and get_FileNames rely on that.
          if (GetFirstChild() != uint.MaxValue) {
            _items = new AutomationProjectItems(_project,this,_itemID);
          }
        }
        return _items;
      }
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Gets the first child of this item.
    /// </summary>
    /// <returns>Returns the ID of the first child.</returns>
    private uint GetFirstChild()
    {
      object data;
      _project.GetProperty(_itemID,(int)VsHierarchyPropID.FirstChild,out data);
      // Unboxing assumes the hierarchy returns the id boxed as a uint. Any other boxed type throws
      // InvalidCastException.
      return (uint)data;
    }

    /// <summary>
    /// Gets the object of the item.
    /// </summary>
    /// <returns>Returns the item that's represented by this object.</returns>
    private object GetItem()
    {
      object item;
      _project.GetProperty(_itemID,(int)VsHierarchyPropID.Object,out item);
      return item;
    }

    /// <summary>
    /// Returns the item casted to ProjectFolderItem or null if the item is not a folder.
    /// </summary>
    /// <returns>Returns the ProjectFolderItem contained in this object.</returns>
    private ILOG.Rules.VisualStudio.Hierarchy.ProjectFolderItem GetFolderItem()
    {
      return (GetItem() as ILOG.Rules.VisualStudio.Hierarchy.ProjectFolderItem);
    }

    /// <summary>
    /// Gets the persist data for this item.
    /// </summary>
    /// <param name="open">Set to true if the document should be opened.</param>
    /// <returns>Returns the IVsPersistDocData for this item.</returns>
    private IVsPersistDocData GetPersistDocData(bool open)
    {
      int hr;
      // Gets the document table.
      IVsRunningDocumentTable documents = _project.Package.ServiceProvider.GetRunningDocumentTable();

      // Tries to find the document with the name and hierarchy/itemID pair.
      IVsHierarchy docHierarchy;
      uint docItemId;
      IntPtr docData;
      uint docCookie;
      // First try: use the document data if it is already registered for this file name.
      hr = documents.FindAndLockDocument(0,get_FileNames(1),out docHierarchy,out docItemId,out docData,out docCookie);
      if (Com.Failed(hr)) {
        throw new COMException("Locking failed.",hr);
      }
      // If the doc data is not null the document has an associated IVsPersistDocData.
      if (docData != IntPtr.Zero) {
        return (IVsPersistDocData)Marshal.GetObjectForIUnknown(docData);
      }
      // Opens the document since doc data was not found.
      OpenItem("{00000000-0000-0000-0000-000000000000}",true);
      // Attempts to relocate the document.
      hr = documents.FindAndLockDocument(0,get_FileNames(1),out docHierarchy,out docItemId,out docData,out docCookie);
      if (Com.Failed(hr)) {
        throw new COMException("Locking failed.",hr);
      }
      // If the doc data is not null the document has an associated IVsPersistDocData.
      if (docData != IntPtr.Zero) {
        return (IVsPersistDocData)Marshal.GetObjectForIUnknown(docData);
      }
      throw new COMException("Locking failed.",VSConstants.E_FAIL);
    }

    /// <summary>
    /// Opens this project item.
    /// </summary>
    /// <param name="view">The physical view of the opened item.</param>
    /// <param name="show">Shows the item if set to true else doesn't.</param>
    /// <returns>Returns the window if the item is visible.</returns>
    private Window OpenItem(string view,bool show)
    {
      IVsExtensibility extensibility = _project.Package.Extensibility;
      extensibility.EnterAutomationFunction();
      try {
        IVsWindowFrame windowFrame;
        Guid logicalView = Guid.Empty;
        IVsUIShellOpenDocument ShellOpenDocument = _project.Package.ServiceProvider.GetUIShellOpenDocument();
        // Opening with RDT_DontAddToMRU keeps automation-driven opens out of the recent-files
        // list.
        int hr = ShellOpenDocument.OpenStandardEditor((uint)_VSRDTFLAGS.RDT_DontAddToMRU,get_FileNames(1),ref logicalView,"%3",(IVsUIHierarchy)_project.NativeProject,_itemID,IntPtr.Zero,null,out windowFrame);
        if (Com.Failed(hr)) {
          throw new COMException("Opening failed.",hr);
        }
        // A null frame yields a null Window, and a frame whose extension object is not a Window
        // also yields null through the "as" cast.
        if (windowFrame == null) return null;
        object windowObject;
        hr = windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_ExtWindowObject,out windowObject);
        if (Com.Failed(hr)) {
          throw new COMException("Getting Window failed.",hr);
        }
        Window window = (windowObject as Window);
        if (show) {
          windowFrame.Show();
        }
        return window;
      } finally {
        extensibility.ExitAutomationFunction();
      }
    }

    /// <summary>
    /// Saves this project item.
    /// </summary>
    /// <param name="flags">Saving flags.</param>
    /// <param name="filename">The new filename or null if the file should be saved under
    /// its current name.</param>
    /// <returns>False if the project reports the save as cancelled, true otherwise.</returns>
    private bool SaveItem(VSSAVEFLAGS flags,string filename)
    {
      IVsExtensibility extensibility = _project.Package.Extensibility;
      extensibility.EnterAutomationFunction();
      try {
        IVsPersistDocData data = GetPersistDocData(true);
        // GetIUnknownForObject adds a reference, which the inner finally releases even when the
        // save throws.
        IntPtr dataPtr = Marshal.GetIUnknownForObject(data);
        try {
          int canceled;
          _project.SaveItem(flags,filename,_itemID,dataPtr,out canceled);
          // Returns false only when the project reports the save as cancelled, so SaveAs returns
          // true on success.
          return canceled == 0;
        } finally {
          Marshal.Release(dataPtr);
        }
      } finally {
        extensibility.ExitAutomationFunction();
      }
    }

    public void NotifyPropertiesDelete()
    {
      CheckValidity();
      // Drops the cached Properties so the next access rebuilds them from the current browse
      // object.
      _properties = null;
    }
    #endregion
    #endregion
  }
}
