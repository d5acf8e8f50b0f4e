using EnvDTE;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using MsVSConst = Microsoft.VisualStudio.VSConstants;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject {
	/// <summary>
	/// This class holds the property page for the Build Events 
	/// property category in the project property pages.
	/// </summary>
	[Guid("B53C8A9F-0B6D-4855-9589-DADDF855C949")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class BuildEventsPropertyPage : IPropertyPage, IVsPropertyPage {

		/// <summary>
		/// This is the parent property page site.
		/// </summary>
		protected IPropertyPageSite propertyPageSite;

		/// <summary>
		/// These are the browse objects selected in the properties page.
		/// </summary>
		protected object[] objects;

		/// <summary>
		/// This property grid hosts the generic properties that are
		/// selected in the project browse objects.
		/// </summary>
		protected PropertyGrid propertyGrid;

		/// <summary>
		/// A flag that tells if this property page is dirty and should
		/// be applied at some point.
		/// </summary>
		protected bool dirty;

		/// <summary>
		/// The project object.
		/// </summary>
		protected Project project;

		/// <summary>
		/// Constructor.
		/// </summary>
		public BuildEventsPropertyPage() {
		}

		// ==========
		// Properties
		// ==========

		/// <summary>
		/// The dirty property is set when the user changes the values
		/// in the property grid in the property page.
		/// </summary>
		public bool IsDirty {
			get {
				return dirty;
			}
			set {
				// The site is told only when the state really changes, so setting the same value
				// twice sends no extra status notice.
				if (dirty != value) {
					dirty = value;
					if (dirty) {
						// The page site must already be set through SetPageSite before this flag
						// turns true.
						propertyPageSite.OnStatusChange((uint)(PROPPAGESTATUS.PROPPAGESTATUS_DIRTY));
					} else {
						propertyPageSite.OnStatusChange((uint)(PROPPAGESTATUS.PROPPAGESTATUS_CLEAN));
					}
				}
			}
		}

		// ==========
		// Page Setup
		// ==========

		/// <summary>
		/// This method passes a pointer to the property page site that
		/// implements the interface you use to request actions of the
		/// property site.
		/// </summary>
		/// <remarks>
		/// The purpose of this function is to simply pass along the value
		/// from the call to the variable that you can use later. You do 
		/// not want to create an instance of your page at this time.
		/// </remarks>
		public void SetPageSite(IPropertyPageSite pPageSite) {
			propertyPageSite = pPageSite;
		}

		/// <summary>
		/// This method returns a helpful information about the
		/// property page like the title and the size.
		/// </summary>
		public void GetPageInfo(PROPPAGEINFO[] pPageInfo) {
			// The size field must hold the size of the structure as marshalled.
			pPageInfo[0].cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
			pPageInfo[0].SIZE.cx = 450;
			pPageInfo[0].SIZE.cy = 325;
			pPageInfo[0].pszTitle = RuleProjectResources.GetString("BuildEventsPropertyPage.Title");
		}

		// =============
		// Browse Object
		// =============

		/// <summary>
		/// This method sets the browse objects selected in the 
		/// properties page.
		/// </summary>
		/// <remarks>
		/// Each selected project browse object is replaced by the build
		/// events browse object of its project.
		/// </remarks>
		public void SetObjects(uint cObjects, object[] ppunk) {
			objects = new object[cObjects];
			for (int i = 0; i < cObjects; i++) {
				VsTypeDescriptor browseObject = (VsTypeDescriptor)ppunk[i];
				Project.ProjectBrowseObject projectBrowseObject = (Project.ProjectBrowseObject)browseObject.GetPropertyOwner(null);
				VsTypeDescriptor buildeventsBrowseObject = (VsTypeDescriptor)projectBrowseObject.GetProject().GetBuildEventsBrowseObject();
				Project.ProjectBuildEventsBrowseObject buildEventsBrowseObject = (Project.ProjectBuildEventsBrowseObject)buildeventsBrowseObject.GetPropertyOwner(null);
				objects[i] = buildeventsBrowseObject;
				// Each build events browse object gets a reference back to this page, so that
				// edits made through it can reach this page.
				buildEventsBrowseObject.SetPropertyPage(this);
			}
			// The project used for the grid font and the source-control check comes only from the
			// first selected object; with zero objects it stays unset, and creating the grid below
			// would then fail on the null project.
			if (cObjects > 0) {
				Project.ProjectBrowseObject projectBrowseObject = (Project.ProjectBrowseObject)((VsTypeDescriptor)ppunk[0]).GetPropertyOwner(null);
				project = projectBrowseObject.GetProject();
			}
			// Creating the grid here needs the project, so this line must stay after the project
			// is taken from the first object.
			PropertyGrid.SelectedObjects = (object[])objects.Clone();
		}

		// ========
		// Display
		// ========

		/// <summary>
		/// This method positions the property page in the client area.
		/// </summary>
		public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal) {
			PropertyGrid.Location = new Point(pRect[0].left, pRect[0].top);
			PropertyGrid.Size = new Size(pRect[0].right - pRect[0].left, pRect[0].bottom - pRect[0].top);
			// The grid's window is placed inside the host's window, so its location is relative to
			// the area given in the first rectangle.
			Win32.SetParent(propertyGrid.Handle, hWndParent);
		}

		/// <summary>
		/// Create the property grid control that hosts the build events
		/// properties.
		/// </summary>
		private PropertyGrid PropertyGrid {
			get {
				if (propertyGrid == null) {
					// The grid is created lazily on first use, because SetPageSite must not build
					// the page.
					propertyGrid = new PropertyGrid();
					EnvDTE.DTE dte = project.Package.ServiceProvider.GetDTE();
					propertyGrid.Font = DTEUtilities.GetDialogsAndToolWindowsFont(dte);
					propertyGrid.PropertySort = PropertySort.Categorized;
					propertyGrid.ToolbarVisible = false;
				}
				return propertyGrid;
			}
		}

		/// <summary>
		/// This method will show the page.
		/// </summary>
		public void Show(uint nCmdShow) {
			if (nCmdShow == 0) // SW_HIDE
				PropertyGrid.Hide();
			else
				PropertyGrid.Show();
		}

		/// <summary>
		/// This method tells if the page is dirty.
		/// </summary>
		public int IsPageDirty() {
			if (IsDirty) {
				// S_OK means dirty and S_FALSE means clean, following the COM convention for yes
				// and no answers.
				return MsVSConst.S_OK;
			}
			return MsVSConst.S_FALSE;
		}

		/// <summary>
		/// This is called when then user presses the 
		/// Apply or OK button on the property page dialog.
		/// </summary>
		/// <remarks>
		/// This implementation transfers the properties to the browse
		/// objects.
		/// </remarks>
		public int Apply() {

			// Check if file is under source control
			if (!project.ProjectHierarchy.ProjectRootItem.QueryEdit()) {
				// Returning from Apply without committing is not enough; throwing with this code
				// lets the dialog treat the apply as cancelled while the page stays dirty.
				throw new COMException(Vs.GetResourceString("Project.Error.CanEditProjectFile"), MsVSConst.OLE_E_PROMPTSAVECANCELLED);
			}

			// Apply changes
			foreach (VsTypeDescriptor buildEventsBrowseObject in objects) {
				Project.ProjectBuildEventsBrowseObject builderBrowseObject = (Project.ProjectBuildEventsBrowseObject)buildEventsBrowseObject.GetPropertyOwner(null);
				builderBrowseObject.CommitPropertyChanges();
			}
			// Clearing the flag after the commit tells the site the page is clean again; if a
			// commit throws, the page keeps its dirty state.
			IsDirty = false;

			// The grid is refreshed so it shows the values as they stand after the commit.
			propertyGrid.Refresh();
			return MsVSConst.S_OK;
		}

		/// <summary>
		/// This method will close the page.
		/// </summary>
		public void Deactivate() {
		}

		/// <summary>
		/// This method tells to display help.
		/// </summary>
		public void Help(string pszHelpDir) {
		}

		/// <summary>
		/// This method translates keyboard messages.
		/// </summary>
		public int TranslateAccelerator(MSG[] pMsg) {
			// S_FALSE tells the host the key message was not handled here.
			return MsVSConst.S_FALSE;
		}

		/// <summary>
		/// This method moves and resizes the dialog window.
		/// </summary>
		public void Move(RECT[] pRect) {
		}

		/// <summary>
		/// Returns category title.
		/// </summary>
		public int CategoryTitle(uint iLevel, out string pbstrCategory) {
			// A null title with S_OK gives no category title for any level.
			pbstrCategory = null;
			return MsVSConst.S_OK;
		}
	}
}
