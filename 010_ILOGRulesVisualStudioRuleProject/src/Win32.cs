using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// Window calls the property pages make.
	/// </summary>
	internal static class Win32
	{
		[DllImport("user32.dll", EntryPoint = "SetParent")]
		private static extern IntPtr NativeSetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		/// <summary>
		/// Puts a window into another: as a child control when both are managed windows, else through user32.
		/// </summary>
		public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			Control child = Control.FromHandle(hWndChild);
			Control parent = Control.FromHandle(hWndNewParent);
			if (child != null && parent != null)
			{
				IntPtr old = child.Parent == null ? IntPtr.Zero : child.Parent.Handle;
				child.Parent = parent;
				return old;
			}
			return NativeSetParent(hWndChild, hWndNewParent);
		}
	}
}
