using System;
using System.Windows.Forms;

namespace ILOG.Rules.Windows
{
	/// <summary>
	/// Subclasses a native window: each message it receives first raises
	/// <see cref="HookInvoked"/>, then goes to the window unless cancelled.
	/// </summary>
	public class WndProcHook : NativeWindow, IDisposable
	{
		public event EventHandler<WndProcHookEventArgs> HookInvoked;

		public void Install(IntPtr hWnd)
		{
			if (Handle != IntPtr.Zero)
				ReleaseHandle();
			AssignHandle(hWnd);
		}

		public void Uninstall()
		{
			if (Handle != IntPtr.Zero)
				ReleaseHandle();
		}

		public void Dispose()
		{
			Uninstall();
		}

		protected override void WndProc(ref Message m)
		{
			if (HookInvoked != null)
			{
				WndProcHookEventArgs e = new WndProcHookEventArgs(m);
				HookInvoked(this, e);
				if (e.Cancel)
					return;
			}
			base.WndProc(ref m);
		}
	}
}
