/*
 * Lets the user edit a project's bindable types list inside the Visual Studio property page frame.
 * The host first calls SetPageSite and SetObjects; SetObjects pulls the project out of the browse
 * object it is given. Activate and Show then build the BindableTypesControl on first use, place it
 * in the host window and, unless unapplied edits exist, load it from the project. Changes to
 * IsDirty are reported to the page site. Apply copies the list back to the project, marks the
 * project dirty and clears the page's dirty state.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using EnvDTE;
using ILOG.Rules.VisualStudio;
using ILOG.Rules.VisualStudio.Services;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
using Microsoft.VisualStudio.OLE.Interop;

namespace ILOG.Rules.VisualStudio.RuleProject
{
  [ComVisible(true), Guid("DB897702-DEAE-42a0-974B-E14BE51116B3")]
  public class BindableTypesPropertyPage : IPropertyPage,
                                           IVsPropertyPage
  {
    #region Properties

    #region IsDirty

    public bool IsDirty
    {
      get
      {
        return _dirty;
      }
      set
      {
        // Only a real change notifies the site, so setting the same value twice sends one status
        // change; SetPageSite must already have supplied the site, or this call has nothing to
        // report to.
        if (_dirty != value)
        {
          _dirty = value;
          _propertyPageSite.OnStatusChange((uint)(_dirty ? PROPPAGESTATUS.PROPPAGESTATUS_DIRTY : PROPPAGESTATUS.PROPPAGESTATUS_CLEAN));
        }
      }
    }
    #endregion

    #region Project

    public Project Project
    {
      get
      {
        return _project;
      }
    }
    #endregion

    #region Control

    private BindableTypesControl Control
    {
      get
      {
        // Built on first use and then reused; it reads the DTE through _project, so SetObjects
        // must have run before anything touches Control.
        if (_control == null)
        {
          _control = new BindableTypesControl();
          DTE dte = _project.Package.ServiceProvider.GetDTE();
          _control.Font = DTEUtilities.GetDialogsAndToolWindowsFont((_DTE)dte);
          _control.SetPropertyPage(this);
        }
        return _control;
      }
    }
    #endregion
    #endregion
    #region IPropertyPage interface

    #region SetPageSite()

    public void SetPageSite(IPropertyPageSite pPageSite)
    {
      _propertyPageSite = pPageSite;
    }
    #endregion

    #region GetPageInfo()

    public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
    {
      pPageInfo[0].cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
      // The page asks for a fixed 450 by 325 area; cb carries the struct size the frame expects.
      pPageInfo[0].SIZE.cx = 450;
      pPageInfo[0].SIZE.cy = 325;
      pPageInfo[0].pszTitle = RuleProjectResources.GetString("AutomaticVariablePropertyPage.Title");
    }
    #endregion

    #region SetObjects()

    public void SetObjects(uint cObjects, object[] ppunk)
    {
      // With zero objects the current project is kept. Only the first object is used, and it must
      // be a VsTypeDescriptor owned by a ProjectBrowseObject, or the casts throw.
      if (cObjects > 0)
      {
        VsTypeDescriptor descriptor = (VsTypeDescriptor)ppunk[0];
        Project.ProjectBrowseObject projectBrowseObject = (Project.ProjectBrowseObject)descriptor.GetPropertyOwner(null);
        _project = (Project)projectBrowseObject.GetProject();
      }
    }
    #endregion

    #region IsPageDirty()

    public int IsPageDirty()
    {
      // The frame reads S_OK as dirty and S_FALSE as clean.
      if (!IsDirty)
        return VSConstants.S_FALSE;
      return VSConstants.S_OK;
    }
    #endregion

    #region Activate()

    public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
    {
      Control.Location = new Point(pRect[0].left, pRect[0].top);
      // Width and height come from the rectangle's edges, e.g. left 10 and right 460 give a width
      // of 450.
      Control.Size = new Size(pRect[0].right - pRect[0].left, pRect[0].bottom - pRect[0].top);
      // Reparenting the control's window handle embeds it in the frame's page area.
      Win32.SetParent(Control.Handle, hWndParent);
    }
    #endregion

    #region Show()

    public void Show(uint nCmdShow)
    {
      // The control reloads its list from the project each time the page is shown, unless it holds
      // unapplied edits.
      if (!IsDirty)
        Control.BindableTypes = _project.BindableTypes;
      // Zero is the hide command; any other value shows the control.
      if (nCmdShow == 0) // SW_HIDE
        Control.Hide();
      else
        Control.Show();
    }
    #endregion

    #region TranslateAccelerator()

    public int TranslateAccelerator(MSG[] pMsg)
    {
      // S_FALSE tells the frame this page did not handle the key.
      return VSConstants.S_FALSE;
    }
    #endregion

    #region Apply()

    public int Apply()
    {
      // If the project file cannot be edited, this throws before anything is copied, so the page
      // stays dirty and the project is unchanged.
      if (!_project.ProjectHierarchy.ProjectRootItem.QueryEdit())
        throw new COMException(Vs.GetResourceString("Project.Error.CanEditProjectFile"), VSConstants.OLE_E_PROMPTSAVECANCELLED);
      _project.BindableTypes = Control.BindableTypes;
      _project.Dirty();
      IsDirty = false;
      return VSConstants.S_OK;
    }
    #endregion

    #region Deactivate()

    public void Deactivate()
    {
    }
    #endregion

    #region Help()

    public void Help(string pszHelpDir)
    {
    }
    #endregion

    #region Move()

    public void Move(RECT[] pRect)
    {
    }
    #endregion

    #region CategoryTitle()

    public int CategoryTitle(uint iLevel, out string pbstrCategory)
    {
      pbstrCategory = null;
      return VSConstants.S_OK;
    }
    #endregion
    #endregion

    #region Fields

    // Property page siteSource
    protected IPropertyPageSite _propertyPageSite;

    // Objects the property page is showing properties of.
    protected object[] _objects;

    // The control
    protected BindableTypesControl _control = null;

    // Indicates if the control is dirty.
    protected bool _dirty = false;

    // The Project
    protected Project _project;
    #endregion
  }
}
