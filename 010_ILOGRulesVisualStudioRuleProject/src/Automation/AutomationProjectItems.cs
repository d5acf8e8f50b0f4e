/*
 * Exposes the children of one project hierarchy node, and the package's list of projects, as
 * EnvDTE automation collections. AutomationProjectItems walks the node's children on every call
 * through the FirstChild and NextSibling properties, so it stores no list of them. It does cache
 * one AutomationProjectItem wrapper per item id. A hierarchy-events listener registered in the
 * constructor closes and drops a wrapper when its item is deleted. AutomationProjects reads the
 * package's project list live and returns each project's automation object, locking on that
 * project's SyncRoot. In both classes, Close marks the collection closed, after which the checked
 * members throw a COMException.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.RuleProject.Automation
{
  [ClassInterface(ClassInterfaceType.None)]
    [Guid("47AC2A44-9A7C-4ffb-924D-48D0D19C5C6C")]
   [ComVisible(true)]
  public class AutomationProjectItems: EnvDTE.ProjectItems
  {
    public const string KindGuid="6A465B11-8D38-4f68-AD14-6604BD3E0D51";

    bool _closed=false;

    /// <summary>
    /// Set to null by Close. The members that use it call CheckValidity first.
    /// </summary>
    Project    _project;
    object     _parent;
    /// <summary>
    /// Hierarchy item id of the node whose children this collection lists. It may be the project
    /// root.
    /// </summary>
    uint       _rootID;
    
    HierarchyListener   _listener;
    uint      _listenerCookie;
       
    /// <summary>
    /// Maps an item id to its cached wrapper. GetItem fills it, and InvalidateItem removes entries
    /// from it.
    /// </summary>
    System.Collections.Hashtable _projectItems;

    public AutomationProjectItems(Project project,object parent,uint rootID)
    {
      _project = project;
      _parent  = parent;
      _rootID  = rootID;

      _projectItems = new System.Collections.Hashtable();

      _listener = new HierarchyListener(this);
      // The cookie is kept so that Close can unadvise the listener. Until then, deletions keep
      // invalidating cached wrappers.
      project.AdviseHierarchyEvents(_listener,ref _listenerCookie);
    }
  
    public void Close()
    {
      _closed = true;

      if (_projectItems!= null)
      {
        // Closes every cached wrapper so that it stops working along with this collection.
        foreach (AutomationProjectItem item in _projectItems.Values)
          item.Close();
        _projectItems=null;
      }
      _parent = null;

      if (_project != null)
      {
        _project.UnadviseHierarchyEvents(_listenerCookie);
        _project=null;
      }
    }
    bool IsValid()
    {
      return ! _closed;
    }
    void CheckValidity()
    {
      if (! IsValid())
        throw new COMException("Closed project item collection.", unchecked((int)0x80004005));
    }

    public string Kind
    {
      get 
      { 
        CheckValidity();
        return KindGuid;
      }
    }
    public EnvDTE.DTE DTE
    {
      get 
      { 
        CheckValidity();
        return _project.Package.ServiceProvider.GetDTE();
      }
    }
    public object Parent
    {
      get 
      { 
        CheckValidity();
        return _parent;
      }
    }
    public EnvDTE.Project ContainingProject
    {
      get 
      { 
        CheckValidity();
        
        lock (_project.SyncRoot)
          return _project.AutomationProject;
      }
    }

    public int Count
    {
      get 
      {  
        CheckValidity();
        
        int count = 0;
        // Counts by walking the sibling chain until VSITEMID_NIL, which matches what GetEnumerator
        // returns.
        for (uint firstChild = GetFirstChild(); firstChild != VSConstants.VSITEMID_NIL; firstChild = GetNextSibling(firstChild))
        {
          count++;
        }
        return count;
      }
    }
  
    public System.Collections.IEnumerator GetEnumerator()
    {
      CheckValidity();
      
      System.Collections.ArrayList list = new System.Collections.ArrayList();
      for (uint firstChild = GetFirstChild(); firstChild != VSConstants.VSITEMID_NIL; firstChild = GetNextSibling(firstChild))
      {
        list.Add(GetItem(firstChild));
      }
      return list.GetEnumerator();
    }
 
    public EnvDTE.ProjectItem Item(object index)
    {
      CheckValidity();
      
      // A string is matched against each child's Name property. Any other value is treated as a
      // 1-based integer position.
      string name = index as string;
      if ( name != null )
      {
        for (uint firstChild = GetFirstChild(); firstChild != VSConstants.VSITEMID_NIL; firstChild = GetNextSibling(firstChild))
        {
          if ( name == GetName(firstChild) )
            return GetItem(firstChild);
        }
      }
      else
      {
        try
        {
          // A null index or a non-integer value makes this cast throw. The catch swallows that,
          // and the code falls through to the invalid-index COMException.
          int intIndex = (Int32) index;
          if ( intIndex > 0 )
          {
            for (uint firstChild = GetFirstChild(); firstChild != VSConstants.VSITEMID_NIL; firstChild = GetNextSibling(firstChild))
            {
              // Counts down from the position. For index 2, the first child sees 2 and moves on
              // with 1, and the second child matches. Zero, negative and too-large positions find
              // nothing.
              if ( intIndex-- == 1 )
                return GetItem(firstChild);
            }
          }
        }
        catch (Exception)
        {
        }
      }
      throw new COMException("index", unchecked((int)0x80070057));
    }
   
    public EnvDTE.ProjectItem AddFromFileCopy(string FilePath)
    {
      CheckValidity();
      return AddFile(FilePath, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE);
    }
    public EnvDTE.ProjectItem AddFromFile(string FileName)
    {
      CheckValidity();
      return AddFile(FileName, VSADDITEMOPERATION.VSADDITEMOP_LINKTOFILE);
    }

    /// <summary>
    /// Adds the file under this collection's node (copied into its folder for OPENFILE when it
    /// lies outside the project) and returns its wrapper.
    /// </summary>
    EnvDTE.ProjectItem AddFile(string path, VSADDITEMOPERATION operation)
    {
      VSADDRESULT[] result = new VSADDRESULT[1];
      // Adds under this node only. A failing HRESULT or a non-success add result becomes a
      // COMException.
      int hr = _project.AddItem(_rootID, operation, System.IO.Path.GetFileName(path), 1, new string[] { path }, IntPtr.Zero, result);
      if (hr < 0 || result[0] != VSADDRESULT.ADDRESULT_Success)
        throw new COMException("Add failed.", hr < 0 ? hr : VSConstants.E_FAIL);
      object folder;
      _project.GetProperty(_rootID, (int)__VSHPROPID.VSHPROPID_SaveName, out folder);
      // For example, adding C:\x\a.txt to the root gives ProjectFolder\a.txt. For a subfolder
      // node, the file name is combined with the folder's SaveName.
      string copied = _rootID == VSConstants.VSITEMID_ROOT ? System.IO.Path.Combine(_project.ProjectFolder, System.IO.Path.GetFileName(path))
                                                           : System.IO.Path.Combine((string)folder, System.IO.Path.GetFileName(path));
      int found;
      uint itemid;
      // Looks for the copy first. If it is not found, it looks for the original path, which is
      // where a linked file is registered.
      _project.IsDocumentInProject(copied, out found, null, out itemid);
      if (found == 0)
        _project.IsDocumentInProject(path, out found, null, out itemid);
      return GetItem(itemid);
    }
    public EnvDTE.ProjectItem AddFolder(string Name,string Kind)
    {
      CheckValidity();
      throw new System.NotImplementedException();
    }
    public EnvDTE.ProjectItem AddFromDirectory (string Directory)
    {
      CheckValidity();
      throw new System.NotImplementedException();
    }
  
    public EnvDTE.ProjectItem AddFromTemplate(string FileName, string Name)
    {
      CheckValidity();
      throw new System.NotImplementedException();
    }
    
    AutomationProjectItem GetItem(uint itemid)
    {
      // Returns the cached wrapper when there is one, so repeated lookups of the same item id give
      // the same object.
      AutomationProjectItem item = _projectItems[itemid] as AutomationProjectItem;
      if (item == null)
      {
        item = new AutomationProjectItem(_project,this,itemid);
        _projectItems[itemid] = item;
      }
      return item;
    }

    uint GetFirstChild()
    {   
      object val;
      _project.GetProperty(_rootID, (int)__VSHPROPID.VSHPROPID_FirstChild, out val);
      // For the project root, the first hierarchy child is skipped and enumeration starts at its
      // next sibling. Subfolder nodes start at their first child.
      if (_rootID == VSConstants.VSITEMID_ROOT )
        return GetNextSibling((uint)val);
      else
        return (uint)val;
    }

    uint GetNextSibling(uint itemid)
    {    
      object val;
      _project.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_NextSibling, out val);
      return (uint)val;
    }

    string GetName(uint itemid)
    {    
      object val;
      _project.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_Name, out val);
      return (string)val;
    }

    void InvalidateItem(uint itemid)
    {    
      // Called for deleted items. A wrapper that was never created needs nothing done.
      AutomationProjectItem item = _projectItems[itemid] as AutomationProjectItem;
      if (item != null )
      {
        item.Close();
        _projectItems.Remove(itemid);
      }
    }

    class HierarchyListener : IVsHierarchyEvents
    {
      AutomationProjectItems items;
      public HierarchyListener(AutomationProjectItems items)
      {
        this.items = items;
      }
      #region IVsHierarchyEvents Members

      public int OnInvalidateIcon(System.IntPtr hicon)
      {
        return VSConstants.S_OK;
      }

      public int OnItemsAppended(uint itemidParent)
      {
        return VSConstants.S_OK;
      }

      public int OnInvalidateItems(uint itemidParent)
      {
        return VSConstants.S_OK;
      }

      /// <summary>
      /// Only deletions matter to this collection. Every other event is acknowledged and ignored.
      /// </summary>
      public int OnItemDeleted(uint itemid)
      {
        items.InvalidateItem(itemid);
        return VSConstants.S_OK;
      }

      public int OnPropertyChanged(uint itemid, int propid, uint flags)
      {
        return VSConstants.S_OK;
      }

      public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
      {
        return VSConstants.S_OK;
      }

      #endregion
    }
  }

  [ClassInterface(ClassInterfaceType.None)]
    [Guid("AB189810-5719-4ce5-8129-958525BCCB5D")]
  [ComVisible(true)]
  public class AutomationProjects: EnvDTE.Projects
    {

    public const string KindGuid="81725DDB-4720-43a3-A428-CCCA3819E5DC";

    bool _closed=false;

    /// <summary>
    /// Source of the live project list. Close sets it to null.
    /// </summary>
    Package _package;

    public AutomationProjects(Package package)
    {
      _package = package;
    }
        
    public void Close()
    {
      _closed = true;
      _package = null;
    }
    
    bool IsValid()
    {
      return ! _closed;
    }
    void CheckValidity()
    {
      if (! IsValid())
        throw new COMException("Closed project collection.", unchecked((int)0x80004005));
    }
  	 	
    public string Kind
    {
      get 
      { 
        CheckValidity();
        return KindGuid;
      }
    }
 	  public EnvDTE.Properties Properties
 	  {
 	    get 
      { 
        CheckValidity();
        throw new System.NotImplementedException();
      }
 	  }
    public EnvDTE.DTE DTE
    {
       get 
       {
         CheckValidity();
         return _package.ServiceProvider.GetDTE();
       }
    }

    /// <summary>
    /// Does not call CheckValidity itself, but DTE does, so a closed collection still throws here.
    /// </summary>
    public EnvDTE.DTE Parent
    {
      get 
      {
        return DTE;
      }
    }

    public int Count
    {
      get 
      {
        CheckValidity();
        return _package.Projects.Count;
      }
    }  

    public System.Collections.IEnumerator GetEnumerator()
    {
  
      CheckValidity();
      System.Collections.ArrayList list = new System.Collections.ArrayList();
      System.Collections.ArrayList projects = _package.Projects;
      for (int i = 0; i<projects.Count; i++)
      {
        Project project = (Project) projects[i];
        // Each project's automation object is read under that project's SyncRoot, so the snapshot
        // list holds those objects rather than the projects.
        lock(project.SyncRoot)
          list.Add(project.AutomationProject);
      }
 
      return list.GetEnumerator();
    }
      
    public EnvDTE.Project Item(object index)
    {
      CheckValidity();
      
      string name = index as string;
      if ( name != null )
      {
        System.Collections.ArrayList projects = _package.Projects;
        for (int i = 0; i < projects.Count; i++)
        {
          Project project = (Project) projects[i];
          // Returns the first project whose name equals the string exactly.
          if (project.ProjectName == name)
            return project.AutomationProject;
        }
      }
      else
      {
        try
        {
          int intIndex = (Int32) index;
         
          System.Collections.ArrayList projects = _package.Projects;
          // The position is 1-based, so index 1 maps to projects[0]. Positions outside 1..Count, a
          // null index and a non-integer index all end in the invalid-index COMException.
          if ( intIndex > 0 && intIndex <= projects.Count)
          {
             Project project = (Project)projects[intIndex -1];
             lock(project.SyncRoot)
               return project.AutomationProject;
          }
        }
        catch (Exception)
        {
        }
      }
      throw new COMException("index", unchecked((int)0x80070057));
    }

  }

}
