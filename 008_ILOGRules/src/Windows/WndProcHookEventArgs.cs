using System;
using System.Windows.Forms;

namespace ILOG.Rules.Windows
{
	/// <summary>
	/// A message seen by a <see cref="WndProcHook"/>; setting <see cref="Cancel"/> keeps it from
	/// the window.
	/// </summary>
	public class WndProcHookEventArgs : EventArgs
	{
		private Message _message;

		public WndProcHookEventArgs(Message message)
		{
			_message = message;
		}

		public Message Message
		{
			get { return _message; }
		}

		public bool Cancel { get; set; }
	}
}
