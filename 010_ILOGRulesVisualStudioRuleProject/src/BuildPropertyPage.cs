using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using STATUSBARCONSTANTS =
  Microsoft.VisualStudio.OLE.Interop.PROPPAGESTATUS;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject
{
  /// <summary>
  /// Class that represents the build property page.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("9F2C94DA-EA55-4bc4-A428-C3BFF18F91E4")]
  public class BuildPropertyPage : IPropertyPage, IVsPropertyPage
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the BuildPropertyPage class.
    /// </summary>
    public BuildPropertyPage() : base()
    { }

    #endregion

    #region IPropertyPage Members

    /// <summary>
    /// Gets or sets a value indicating whether that the page is dirty.
    /// </summary>
    public bool IsDirty
    {
      get
      {
        return dirty;
      }
      set 
      {
        if (dirty != value)
        {
          dirty = value;
          // The site is notified only on an actual change, so SetPageSite must have run before the
          // first edit or apply.
          propertyPageSite.OnStatusChange(
            (uint)(dirty ?
            STATUSBARCONSTANTS.PROPPAGESTATUS_DIRTY :
            STATUSBARCONSTANTS.PROPPAGESTATUS_CLEAN));
        }
      }
    }

    /// <summary>
    /// Sets the object's property page site.
    /// </summary>
    /// <param name="pPageSite"></param>
    public void SetPageSite(IPropertyPageSite pPageSite)
    {
      propertyPageSite = pPageSite;
    }

    /// <summary>
    /// Retrieves information for the property page.
    /// </summary>
    /// <param name="pPageInfo"></param>
    public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
    {
      // cb tells the caller which structure size was filled in; the page asks for 450 by 325
      // units.
      pPageInfo[0].cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
      pPageInfo[0].SIZE.cx = 450;
      pPageInfo[0].SIZE.cy = 325;
      pPageInfo[0].pszTitle = 
        RuleProjectResources.GetString(
          "BuildPropertyPage.Title");
    }

    /// <summary>
    /// Called by the Visual Studio property browser whenever
    /// the user selects a different configuration.
    /// </summary>
    /// <param name="cObjects"></param>
    /// <param name="ppunk"></param>
    public void SetObjects(uint cObjects, Object[] ppunk)
    {
      // The array is rebuilt on every configuration switch; with zero objects the grid is cleared
      // and the project from the previous call is kept.
      objects = new Object[cObjects];
      for(int i = 0; i < cObjects; i++)
      {
        Configuration configuration = (Configuration)ppunk[i];
        VsTypeDescriptor descriptor =
          (VsTypeDescriptor)configuration.GetBrowseObject();
        Configuration.ConfigurationBrowseObject browseObject =
          (Configuration.ConfigurationBrowseObject) descriptor.
          GetPropertyOwner(null);
        // Each browse object is given this page so its property edits can reach the page, which is
        // how IsDirty gets set while the user types in the grid.
        browseObject.SetPropertyPage(this);
        objects[i] = descriptor;
      }
      // The project comes only from the first object, so all selected configurations are assumed
      // to share one project.
      if (cObjects > 0)
        project = ((Configuration)ppunk[0]).Project;

      // Update the property grid.
      PropertyGrid.SelectedObjects = (object[])objects.Clone();
    }


    public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
    {
      // The grid is placed to fill the rectangle the host gives, e.g. left 10 and right 460 gives
      // a width of 450.
      PropertyGrid.Location =
        new System.Drawing.Point(pRect[0].left, pRect[0].top);

      PropertyGrid.Size =
        new System.Drawing.Size(
        pRect[0].right - pRect[0].left,
        pRect[0].bottom - pRect[0].top);

      // Set the parent window of the root ProperyGrid window
      // to be the MFC dialog window.
      Win32.SetParent(propertyGrid.Handle, hWndParent);
    }

    private PropertyGrid PropertyGrid
    {
      get
      {
        if (propertyGrid==null)
        {
          propertyGrid = new PropertyGrid();
          // The grid needs the project to pick its font, so this property must not be read before
          // SetObjects has set a project.
          EnvDTE._DTE dte = (EnvDTE._DTE)project.Package.ServiceProvider.
            GetDTE();
          propertyGrid.Font =
            DTEUtilities.GetDialogsAndToolWindowsFont(dte);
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

    /// <summary>
    /// Returns S_OK if the page is dirty, S_FALSE if not.
    /// </summary>
    /// <returns></returns>
    public int IsPageDirty()
    {
      // COM HRESULTs: 0 is S_OK (dirty) and 1 is S_FALSE (clean), which is the reverse of a
      // boolean.
      if (!IsDirty)
        return 1;
      return 0;
    }

    /// <summary>
    /// Returning S_FALSE means the message was not handled here.
    /// </summary>
    public int TranslateAccelerator(MSG[] pMsg)
    {
      // MFC won't ever call this method because 
      // PreTranslateMessage is not implemented.
      return 1;
    }

    /// <summary>
    /// Applies the changes that have been made in the property grid.
    /// </summary>
    /// <returns></returns>
    public int Apply()
    {
      // Apply stops before committing anything when the project file cannot be made editable, so
      // no configuration is left half-saved; the COMException carries that HRESULT back to the
      // shell.
      if (!project.ProjectHierarchy.ProjectRootItem.QueryEdit())
        throw new COMException(
          Vs.GetResourceString("Project.Error.CanEditProjectFile"),
          -2147221492);
      foreach(VsTypeDescriptor descriptor in objects)
      {
        Configuration.ConfigurationBrowseObject browseObject =
          (Configuration.ConfigurationBrowseObject) descriptor.
          GetPropertyOwner(null);
        browseObject.CommitPropertyChanges();
      }
      // Cleared after the commits so the site sees the page as clean, then the grid is refreshed
      // to show the saved values.
      IsDirty = false;
      propertyGrid.Refresh();
      return 0;
    }

    public void Deactivate()
    {
    }

    public void Help(string pszHelpDir)
    {
      // Since this method is called by the Project
      // Dialog Manager, it's ok for this method not to do anything
      // (it won't ever get called).
    }

    public void Move(RECT[] pRect)
    {
      // This is not called for non-modal property pages.
    }

    /// <summary>
    /// Gets the text string for a given page category integer.
    /// This method must be implemented by every page, even
    /// ordinary one with no categories.
    /// </summary>
    /// <param name="iLevel">The category level.</param>
    /// <param name="pbstrCategory">The category title.</param>
    /// <returns></returns>
    public int CategoryTitle(uint iLevel, out string pbstrCategory)
    {
      // No categories: a null title with S_OK.
      pbstrCategory = null;
      return 0;
    }

    #endregion

    #region Fields

    protected IPropertyPageSite propertyPageSite;
    protected Object[] objects;
    protected System.Windows.Forms.PropertyGrid propertyGrid;
    protected Project project;
    
    protected bool dirty;
    #endregion
  }
}
