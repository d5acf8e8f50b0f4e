using System;

namespace ILOG.Rules.Windows
{
	/// <summary>
	/// One call of a hook procedure; setting <see cref="Cancel"/> stops the message there.
	/// </summary>
	public class HookEventArgs : EventArgs
	{
		public HookEventArgs(int code, IntPtr wParam, IntPtr lParam)
		{
			Code = code;
			WParam = wParam;
			LParam = lParam;
		}

		public int Code { get; private set; }

		public IntPtr WParam { get; private set; }

		public IntPtr LParam { get; private set; }

		public bool Cancel { get; set; }
	}
}
