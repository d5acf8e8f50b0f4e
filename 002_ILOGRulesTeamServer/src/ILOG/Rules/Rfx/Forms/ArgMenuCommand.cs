using System;
using System.ComponentModel.Design;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A menu command that runs with an argument (<see cref="NoArg"/> when invoked without) and
	/// asks its status callback for its state each time the state is read.
	/// </summary>
	public class ArgMenuCommand : MenuCommand
	{
		public static readonly object NoArg = new object();

		private readonly Action<MenuCommand, object> _handler;
		private readonly Action<MenuCommand> _status;
		private bool _updating;

		public ArgMenuCommand(Action<MenuCommand, object> handler, Action<MenuCommand> status, CommandID command)
			: base(null, command)
		{
			_handler = handler;
			_status = status;
		}

		public override int OleStatus
		{
			get
			{
				UpdateStatus();
				return base.OleStatus;
			}
		}

		public override void Invoke()
		{
			Invoke(NoArg);
		}

		public override void Invoke(object arg)
		{
			_handler(this, arg);
		}

		/// <summary>
		/// Lets the status callback set Enabled, Visible, Checked and Supported.
		/// </summary>
		public void UpdateStatus()
		{
			if (_status == null || _updating)
				return;
			_updating = true;
			try
			{
				_status(this);
			}
			finally
			{
				_updating = false;
			}
		}
	}
}
