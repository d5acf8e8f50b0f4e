// Stands in for a window of the IDE (EnvDTE.Window): its caption, kind, the object it shows and its
// native window (a form made when its handle is first asked for).
using System;
using System.Windows.Forms;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// A window of the IDE.
	/// </summary>
	public class DteWindow : Window
	{
		private readonly DteWindows _collection;
		private readonly string _objectKind;
		private Form _form;

		public DteWindow(DteWindows collection, string caption, string objectKind, object shown)
		{
			_collection = collection;
			Caption = caption;
			_objectKind = objectKind;
			Object = shown;
		}

		public EnvDTE.Windows Collection { get { return _collection; } }
		public DTE DTE { get { return _collection.DTE; } }
		public string Caption { get; set; }
		public string ObjectKind { get { return _objectKind; } }
		public object Object { get; set; }

		public IntPtr HWnd
		{
			get
			{
				if (_form == null)
				{
					// The handle belongs to a new form that is never shown, whereas the IDE's
					// window gives the handle of its own native window.
					_form = new Form { Text = Caption, ShowInTaskbar = false };
				}
				return _form.Handle;
			}
		}

		public bool Visible { get { throw NotHeld(); } set { throw NotHeld(); } }
		public int Left { get { throw NotHeld(); } set { throw NotHeld(); } }
		public int Top { get { throw NotHeld(); } set { throw NotHeld(); } }
		public int Width { get { throw NotHeld(); } set { throw NotHeld(); } }
		public int Height { get { throw NotHeld(); } set { throw NotHeld(); } }
		public vsWindowState WindowState { get { throw NotHeld(); } set { throw NotHeld(); } }
		public vsWindowType Type { get { throw NotHeld(); } }
		public LinkedWindows LinkedWindows { get { throw NotHeld(); } }
		public Window LinkedWindowFrame { get { throw NotHeld(); } }
		public string Kind { get { throw NotHeld(); } }
		public object get_DocumentData(string bstrWhichData) { throw NotHeld(); }
		public ProjectItem ProjectItem { get { throw NotHeld(); } }
		public Project Project { get { throw NotHeld(); } }
		public Document Document { get { throw NotHeld(); } }
		public object Selection { get { throw NotHeld(); } }
		public bool Linkable { get { throw NotHeld(); } set { throw NotHeld(); } }
		public bool IsFloating { get { throw NotHeld(); } set { throw NotHeld(); } }
		public bool AutoHides { get { throw NotHeld(); } set { throw NotHeld(); } }
		public ContextAttributes ContextAttributes { get { throw NotHeld(); } }
		public void SetFocus() { throw NotHeld(); }
		public void SetKind(vsWindowType eKind) { throw NotHeld(); }
		public void Detach() { throw NotHeld(); }
		public void Attach(IntPtr lWindowHandle) { throw NotHeld(); }
		public void Activate() { throw NotHeld(); }
		public void Close(vsSaveChanges SaveChanges) { throw NotHeld(); }
		public void SetSelectionContainer(ref object[] Objects) { throw NotHeld(); }
		public void SetTabPicture(object Picture) { throw NotHeld(); }
	}
}
