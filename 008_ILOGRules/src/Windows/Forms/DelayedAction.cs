using System;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Runs a handler once, a delay after the last call to <see cref="Execute"/>, on the UI
	/// thread. The handler's sender is the timer, whose Tag holds the argument given.
	/// </summary>
	public class DelayedAction : IDisposable
	{
		private readonly Timer _timer;
		private readonly EventHandler _handler;

		public DelayedAction(int delay, EventHandler handler)
			: this(delay, handler, null)
		{
		}

		public DelayedAction(int delay, EventHandler handler, object arg)
		{
			_handler = handler;
			_timer = new Timer { Interval = Math.Max(1, delay), Tag = arg };
			_timer.Tick += OnTick;
		}

		/// <summary>
		/// Starts the delay again; the handler runs when it ends.
		/// </summary>
		public void Execute()
		{
			_timer.Stop();
			_timer.Start();
		}

		/// <summary>
		/// The pending run does not happen.
		/// </summary>
		public void Cancel()
		{
			_timer.Stop();
		}

		private void OnTick(object sender, EventArgs e)
		{
			_timer.Stop();
			_handler(_timer, EventArgs.Empty);
		}

		public void Dispose()
		{
			_timer.Dispose();
		}
	}
}
