using System;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A native window handle seen as a Windows Forms owner window.
	/// </summary>
	public class Win32Window : IWin32Window
	{
		private readonly IntPtr _handle;

		public Win32Window(IntPtr handle)
		{
			_handle = handle;
		}

		public Win32Window(int handle)
			: this(new IntPtr(handle))
		{
		}

		public IntPtr Handle
		{
			get { return _handle; }
		}
	}
}
