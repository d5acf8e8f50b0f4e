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
	/// A project property page: one control over the first selected rule project, applied to the
	/// project file when the user accepts.
	/// </summary>
	[ComVisible(true)]
	public abstract class ProjectPropertyPage : IPropertyPage, IVsPropertyPage
	{
		protected IPropertyPageSite propertyPageSite;
		protected Project project;
		private Control _control;
		private bool _dirty;

		/// <summary>The resource key of the page title.</summary>
		protected abstract string TitleKey { get; }

		/// <summary>Builds the page's control, showing the project's values.</summary>
		protected abstract Control CreateControl();

		/// <summary>Writes the page's values to the project.</summary>
		protected abstract void ApplyChanges();

		public bool IsDirty
		{
			get { return _dirty; }
			set
			{
				if (_dirty != value)
				{
					_dirty = value;
					if (propertyPageSite != null)
					{
						propertyPageSite.OnStatusChange((uint)(_dirty ? PROPPAGESTATUS.PROPPAGESTATUS_DIRTY : PROPPAGESTATUS.PROPPAGESTATUS_CLEAN));
					}
				}
			}
		}

		public Project Project
		{
			get { return project; }
		}

		protected Control Control
		{
			get
			{
				if (_control == null)
				{
					_control = CreateControl();
					_control.Font = DTEUtilities.GetDialogsAndToolWindowsFont(project.Package.ServiceProvider.GetDTE());
				}
				return _control;
			}
		}

		public void SetPageSite(IPropertyPageSite pPageSite)
		{
			propertyPageSite = pPageSite;
		}

		public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
		{
			pPageInfo[0].cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
			pPageInfo[0].SIZE.cx = 450;
			pPageInfo[0].SIZE.cy = 325;
			pPageInfo[0].pszTitle = RuleProjectResources.GetString(TitleKey);
		}

		/// <summary>
		/// Takes the project of the first selected project browse object.
		/// </summary>
		public virtual void SetObjects(uint cObjects, object[] ppunk)
		{
			if (cObjects > 0)
			{
				Project.ProjectBrowseObject pbo = (Project.ProjectBrowseObject)((VsTypeDescriptor)ppunk[0]).GetPropertyOwner(null);
				project = pbo.GetProject();
			}
		}

		public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
		{
			Move(pRect);
			Win32.SetParent(Control.Handle, hWndParent);
		}

		public void Show(uint nCmdShow)
		{
			if (nCmdShow == 0) // SW_HIDE
				Control.Hide();
			else
				Control.Show();
		}

		public int IsPageDirty()
		{
			return IsDirty ? VSConstants.S_OK : VSConstants.S_FALSE;
		}

		public int TranslateAccelerator(MSG[] pMsg)
		{
			return VSConstants.S_FALSE;
		}

		public int Apply()
		{
			if (!project.ProjectHierarchy.ProjectRootItem.QueryEdit())
			{
				throw new COMException(Vs.GetResourceString("Project.Error.CanEditProjectFile"), VSConstants.OLE_E_PROMPTSAVECANCELLED);
			}
			ApplyChanges();
			IsDirty = false;
			Control.Refresh();
			return VSConstants.S_OK;
		}

		public void Deactivate()
		{
			if (_control != null)
			{
				_control.Dispose();
				_control = null;
			}
		}

		public void Help(string pszHelpDir)
		{
		}

		public void Move(RECT[] pRect)
		{
			Control.Location = new System.Drawing.Point(pRect[0].left, pRect[0].top);
			Control.Size = new System.Drawing.Size(pRect[0].right - pRect[0].left, pRect[0].bottom - pRect[0].top);
		}

		public int CategoryTitle(uint iLevel, out string pbstrCategory)
		{
			pbstrCategory = null;
			return VSConstants.S_OK;
		}
	}
}
