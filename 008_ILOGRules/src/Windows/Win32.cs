using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace ILOG.Rules.Windows
{
	/// <summary>
	/// The user32 functions, structures and constants the add-ins use to work with the host's
	/// native windows, with a few helpers built on them.
	/// </summary>
	public static class Win32
	{
		public const int WS_VISIBLE = 0x10000000;
		public const int WA_ACTIVE = 1;
		public const int WM_KILLFOCUS = 0x0008;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;

		public delegate bool WindowFilter(IntPtr hWnd, IntPtr lParam, out bool processMore);

		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		public enum WindowsMessage : uint
		{
			WM_SETFOCUS = 0x0007,
			WM_MOUSEACTIVATE = 0x0021,
			WM_KEYDOWN = 0x0100,
			WM_KEYUP = 0x0101,
			WM_CHAR = 0x0102,
			WM_MOUSEWHEEL = 0x020A
		}

		public enum HookCodeType
		{
			HC_ACTION = 0
		}

		public enum HookGetMessageType
		{
			PM_NOREMOVE = 0,
			PM_REMOVE = 1
		}

		public enum CharCode
		{
			BackSpace = 0x08
		}

		public enum VirtualKeys
		{
			VK_INVALID = 0,
			Back = 0x08, Tab = 0x09, VK_TAB = 0x09, Clear = 0x0C, Return = 0x0D, Enter = 0x0D, VK_RETURN = 0x0D,
			Shift = 0x10, Control = 0x11, Menu = 0x12, Capital = 0x14, Escape = 0x1B, VK_ESCAPE = 0x1B,
			Space = 0x20, VK_SPACE = 0x20, PageUp = 0x21, VK_PRIOR = 0x21, PageDown = 0x22, VK_NEXT = 0x22,
			End = 0x23, VK_END = 0x23, Home = 0x24, VK_HOME = 0x24, Left = 0x25, VK_LEFT = 0x25, Up = 0x26, VK_UP = 0x26,
			Right = 0x27, VK_RIGHT = 0x27, Down = 0x28, VK_DOWN = 0x28, Select = 0x29, Execute = 0x2B, Snapshot = 0x2C,
			Insert = 0x2D, Delete = 0x2E, Help = 0x2F,
			C = 0x43, S = 0x53, V = 0x56, X = 0x58, Y = 0x59, Z = 0x5A,
			LeftWindows = 0x5B, RightWindows = 0x5C, Apps = 0x5D, WindowsMenu = 0x5D,
			F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24,
			NumLock = 0x90, Scroll = 0x91, LeftShift = 0xA0, RightShift = 0xA1, LeftControl = 0xA2, RightControl = 0xA3, LeftMenu = 0xA4
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;

			public POINT(int x, int y)
			{
				this.x = x;
				this.y = y;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MSG
		{
			public IntPtr hwnd;
			public uint message;
			public IntPtr wParam;
			public IntPtr lParam;
			public uint time;
			public POINT pt;
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter, string className, string windowName);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern bool ScreenToClient(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

		[DllImport("user32.dll")]
		public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

		[DllImport("user32.dll")]
		public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		public static extern IntPtr GetWindowLong(IntPtr hWnd, int index);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr newLong);

		[DllImport("user32.dll")]
		private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc callback, IntPtr lParam);

		/// <summary>
		/// The class name of a window.
		/// </summary>
		public static string GetClassName(IntPtr hWnd)
		{
			StringBuilder buffer = new StringBuilder(256);
			GetClassName(hWnd, buffer, buffer.Capacity);
			return buffer.ToString();
		}

		/// <summary>
		/// The screen rectangle of a window; empty if it cannot be read.
		/// </summary>
		public static Rectangle GetWindowRect(IntPtr hWnd)
		{
			RECT r = new RECT();
			if (!GetWindowRect(hWnd, ref r))
				return Rectangle.Empty;
			return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
		}

		/// <summary>
		/// True if hWnd is parent or one of its descendants.
		/// </summary>
		public static bool IsChildWindow(IntPtr parent, IntPtr hWnd)
		{
			return hWnd != IntPtr.Zero && (hWnd == parent || IsChild(parent, hWnd));
		}

		/// <summary>
		/// The root window of hWnd's chain of parents; where the system has no user32 (as under
		/// Mono), the root of its chain of parent controls.
		/// </summary>
		public static IntPtr GetTopLevelWindow(IntPtr hWnd)
		{
			const uint GA_ROOT = 2;
			try
			{
				return GetAncestor(hWnd, GA_ROOT);
			}
			catch (TypeLoadException)
			{
				System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(hWnd);
				while (control != null && control.Parent != null)
					control = control.Parent;
				return control != null ? control.Handle : hWnd;
			}
		}

		/// <summary>
		/// The descendants of parent that filter accepts.
		/// </summary>
		public static IntPtr[] CollectChildWindows(IntPtr parent, WindowFilter filter)
		{
			List<IntPtr> result = new List<IntPtr>();
			EnumChildWindows(parent, delegate(IntPtr hWnd, IntPtr lParam)
			{
				bool processMore = true;
				if (filter == null || filter(hWnd, lParam, out processMore))
					result.Add(hWnd);
				return processMore;
			}, IntPtr.Zero);
			return result.Count == 0 ? null : result.ToArray();
		}

		/// <summary>
		/// For a keyboard hook: true when the key is released (bit 31 of lParam).
		/// </summary>
		public static bool IsKeyUp(IntPtr lParam)
		{
			return (lParam.ToInt64() & 0x80000000L) != 0;
		}

		/// <summary>
		/// For a keyboard hook: the virtual key in wParam.
		/// </summary>
		public static VirtualKeys GetKey(IntPtr wParam)
		{
			return (VirtualKeys)(wParam.ToInt64() & 0xFF);
		}

		public static int SignedLOWORD(IntPtr value)
		{
			return (short)(value.ToInt64() & 0xFFFF);
		}

		/// <summary>
		/// The point packed in a mouse message's lParam.
		/// </summary>
		public static POINT LParamToPOINT(int lParam)
		{
			return new POINT((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
		}
	}
}
