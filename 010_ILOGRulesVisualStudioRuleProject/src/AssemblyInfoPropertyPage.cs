/*
 * Hosts a Visual Studio property page that shows a project's assembly information in a Windows
 * Forms PropertyGrid. The host calls SetPageSite, then SetObjects, then Activate, and later Apply,
 * with Show and IsPageDirty in between. SetObjects swaps each project browse object it receives
 * for that project's assembly-info browse object and registers this page with it. Apply writes the
 * pending changes through those same objects and then clears the dirty flag, which is reported
 * back to the page site.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ILOG.Rules.VisualStudio.Services;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.RuleProject
{
  /// <summary>
  /// Implement simple project property page.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("328E87D3-5006-41ff-BD82-05E185FFC255")]
  [ComVisible(true)]
  public class AssemblyInfoPropertyPage : IPropertyPage, IVsPropertyPage
  {
    /// <summary>
    /// Set by SetPageSite. IsDirty reports status changes through it, so SetPageSite must come
    /// before the flag changes.
    /// </summary>
    protected IPropertyPageSite propertyPageSite;

    /// <summary>
    /// Assembly-info descriptors built by SetObjects. Apply iterates this array, while the grid
    /// holds a separate clone of it.
    /// </summary>
    protected object[] objects;
    protected System.Windows.Forms.PropertyGrid propertyGrid;

    protected bool dirty;
    /// <summary>
    /// Taken from the first object passed to SetObjects. The lazily built grid reads its package to
    /// reach the DTE.
    /// </summary>
    protected Project project;

    public AssemblyInfoPropertyPage()
    {
    }
  
    public bool IsDirty
    {
      get
      {
        return this.dirty;
      }
      // Notifies the site only on a real transition, so setting the same value twice sends no
      // status change.
      set
      {
        if (dirty != value)
        {
          dirty = value;
          propertyPageSite.OnStatusChange((uint)(dirty?PROPPAGESTATUS.PROPPAGESTATUS_DIRTY:PROPPAGESTATUS.PROPPAGESTATUS_CLEAN));
        }
      }
    }
  
    public void SetPageSite(IPropertyPageSite pPageSite)
    {
      this.propertyPageSite = pPageSite;
    }

    public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
    {
      // The host reads cb as the structure size. The default page size is 450 by 325.
      pPageInfo[0].cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
      pPageInfo[0].SIZE.cx = 450;
      pPageInfo[0].SIZE.cy = 325;
       
      pPageInfo[0].pszTitle = RuleProjectResources.GetString("AssemblyInfoPropertyPage.Title");
    }

    public void SetObjects(uint cObjects, object [] ppunk)
    {    
      objects = new object[cObjects];
      // Each incoming descriptor's owner is a project browse object. Its project supplies the
      // assembly-info browse object that the page actually edits.
      for (int i=0;i<cObjects;i++)
      {
        VsTypeDescriptor vsObj=(VsTypeDescriptor) ppunk[i];
        Project.ProjectBrowseObject pbo =  (Project.ProjectBrowseObject) vsObj.GetPropertyOwner(null);
        VsTypeDescriptor browseObject= (VsTypeDescriptor)  pbo.GetProject().GetAssemblyInfoBrowseObject();
        Project.ProjectAssemblyInfoBrowseObject assemblyInfo = (Project.ProjectAssemblyInfoBrowseObject) browseObject.GetPropertyOwner(null);
        objects[i]=browseObject;
        assemblyInfo.SetPropertyPage(this);
      }

      if ( cObjects > 0 )
      {
        Project.ProjectBrowseObject pbo =  (Project.ProjectBrowseObject) ((VsTypeDescriptor) ppunk[0]).GetPropertyOwner(null);
        project =  pbo.GetProject();
      }

      // Reading PropertyGrid here creates the grid on first use, which needs project to be
      // assigned already.
      PropertyGrid.SelectedObjects=(object[])objects.Clone();
    }

    public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
    {
      // Fits the grid to the host rectangle, then reparents its window under the host window.
      PropertyGrid.Location = new System.Drawing.Point(pRect[0].left, pRect[0].top);
      PropertyGrid.Size = new System.Drawing.Size(pRect[0].right - pRect[0].left, pRect[0].bottom - pRect[0].top);
      Win32.SetParent(propertyGrid.Handle,hWndParent);
    }

    System.Windows.Forms.PropertyGrid PropertyGrid
    {
      get
      {
        // Builds the grid once, using the dialog font from the DTE and no toolbar.
        if (propertyGrid == null)
        {
          propertyGrid = new System.Windows.Forms.PropertyGrid();
          EnvDTE.DTE dte =project.Package.ServiceProvider.GetDTE();
          propertyGrid.Font = DTEUtilities.GetDialogsAndToolWindowsFont(dte);
          propertyGrid.ToolbarVisible = false;
        }
        return propertyGrid;
      }
    }

    public void Show(uint nCmdShow)
    {       
      if (nCmdShow == 0) // SW_HIDE
        PropertyGrid.Hide();
      else
        PropertyGrid.Show();
    }
 
    public int IsPageDirty()
    {
      // Under the COM convention here, S_OK means there are unsaved changes and S_FALSE means
      // there are none.
      return (IsDirty) ? VSConstants.S_OK : VSConstants.S_FALSE;
    }
   
    public int TranslateAccelerator(MSG[] pMsg)
    {
      return VSConstants.S_FALSE;
    }

    public int Apply()
    {
      // Nothing is committed unless the project root can be edited. Otherwise a COMException is
      // raised with a resource message.
      if (!project.ProjectHierarchy.ProjectRootItem.QueryEdit()) // Check file is writable
      {
        throw new System.Runtime.InteropServices.COMException(Vs.GetResourceString("Project.Error.CanEditProjectFile"), unchecked((int)0x8004000C));
      }

      foreach(VsTypeDescriptor objDesc in objects)
      {
        Project.ProjectAssemblyInfoBrowseObject obj  = (Project.ProjectAssemblyInfoBrowseObject) objDesc.GetPropertyOwner(null);
        obj.CommitPropertyChanges();
      }

     
      IsDirty=false;

      propertyGrid.Refresh();

      return VSConstants.S_OK;
    }
 
    public void Deactivate()
    {
    }
   
    public void Help(string pszHelpDir)
    {
    }
  
    public void Move(RECT[] pRect)
    {
    }

    public int CategoryTitle( uint iLevel, out string pbstrCategory)  
    {
      pbstrCategory=null;
      return VSConstants.S_OK;
    }
  }
}
