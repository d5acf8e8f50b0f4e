using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.Windows
{
	/// <summary>
	/// A Windows hook on the current thread (or, for the low level keyboard and mouse kinds, on
	/// the desktop) that raises <see cref="HookInvoked"/> for each call.
	/// </summary>
	public class WindowsHook : IDisposable
	{
		public const uint WM_MOUSEACTIVATE = 0x0021;

		private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

		[StructLayout(LayoutKind.Sequential)]
		public struct CWPSTRUCT
		{
			public IntPtr lParam;
			public IntPtr wParam;
			public uint message;
			public IntPtr hwnd;
		}

		private readonly WindowsHookType _hookType;
		private readonly HookProc _hookProc;
		private IntPtr _hook;

		public event EventHandler<HookEventArgs> HookInvoked;

		public WindowsHook(WindowsHookType hookType)
		{
			_hookType = hookType;
			_hookProc = OnHook;
		}

		public void Install()
		{
			if (_hook != IntPtr.Zero)
				return;
			bool lowLevel = _hookType == WindowsHookType.KeyboardDll || _hookType == WindowsHookType.MouseDll;
			IntPtr module = lowLevel ? Marshal.GetHINSTANCE(typeof(WindowsHook).Module) : IntPtr.Zero;
			// Where the system has no hooks (user32 absent, as under Mono), nothing is hooked.
			try { _hook = SetWindowsHookEx((int)_hookType, _hookProc, module, lowLevel ? 0 : GetCurrentThreadId()); } catch (TypeLoadException) { }
		}

		public void Uninstall()
		{
			if (_hook != IntPtr.Zero)
			{
				UnhookWindowsHookEx(_hook);
				_hook = IntPtr.Zero;
			}
		}

		private IntPtr OnHook(int code, IntPtr wParam, IntPtr lParam)
		{
			if (code >= 0 && HookInvoked != null)
			{
				HookEventArgs e = new HookEventArgs(code, wParam, lParam);
				HookInvoked(this, e);
				if (e.Cancel)
					return new IntPtr(1);
			}
			return CallNextHookEx(_hook, code, wParam, lParam);
		}

		public void Dispose()
		{
			Uninstall();
		}

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowsHookEx(int hookType, HookProc proc, IntPtr module, int threadId);

		[DllImport("user32.dll")]
		private static extern bool UnhookWindowsHookEx(IntPtr hook);

		[DllImport("user32.dll")]
		private static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		private static extern int GetCurrentThreadId();
	}
}
