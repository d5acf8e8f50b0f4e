using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A modal window with a message and a progress bar, shown while a piece of work runs.
	/// <see cref="Start"/> shows it, runs the work once it is up and closes it when the work is
	/// done (or when the work calls <see cref="Stop"/>).
	/// </summary>
	public class ProgressDialog : Form
	{
		private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 72, SizeMode = PictureBoxSizeMode.CenterImage };
		private readonly Label _message = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
		private readonly Label _step = new Label { Dock = DockStyle.Top, Height = 20, AutoEllipsis = true };
		private readonly ProgressBar _progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 18 };
		private EventHandler _work;
		private ExceptionDispatchInfo _workError;

		public event EventHandler ProgressStarted;

		public event EventHandler ProgressStopped;

		public ProgressDialog()
		{
			Panel body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
			body.Controls.Add(_step);
			body.Controls.Add(_progressBar);
			body.Controls.Add(_message);
			Controls.Add(body);
			Controls.Add(_icon);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 100);
		}

		/// <summary>
		/// Gets or sets the message shown above the bar.
		/// </summary>
		public string Message
		{
			get { return _message.Text; }
			set { _message.Text = value; }
		}

		/// <summary>
		/// Gets or sets the image shown at the left.
		/// </summary>
		public Image MessageIcon
		{
			get { return _icon.Image; }
			set { _icon.Image = value; }
		}

		/// <summary>
		/// Gets or sets whether the bar only shows activity, not an amount.
		/// </summary>
		public bool InfiniteProgress
		{
			get { return _progressBar.Style == ProgressBarStyle.Marquee; }
			set { _progressBar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
		}

		/// <summary>
		/// A value handed to the work by its caller.
		/// </summary>
		public object Arg { get; set; }

		/// <summary>
		/// A value handed back by the work.
		/// </summary>
		public object Result { get; set; }

		/// <summary>
		/// Gets whether a work is running.
		/// </summary>
		public bool InProgress { get; private set; }

		public int ProgressValue
		{
			get { return _progressBar.Value; }
		}

		public int ProgressMaximum
		{
			get { return _progressBar.Maximum; }
		}

		/// <summary>
		/// Shows the dialog over owner and runs work (sender is this dialog) until it returns.
		/// </summary>
		public void Start(IntPtr owner, int minimum, int maximum, int value, EventHandler work)
		{
			SetProgress(minimum, maximum, value);
			_step.Text = string.Empty;
			Result = null;
			_work = work;
			_workError = null;
			InProgress = true;
			OnProgressStarted(EventArgs.Empty);
			try
			{
				if (owner != IntPtr.Zero)
				{
					ShowDialog(new Win32Window(owner));
				}
				else
				{
					ShowDialog();
				}
			}
			finally
			{
				if (InProgress)
				{
					InProgress = false;
					OnProgressStopped(EventArgs.Empty);
				}
			}
			if (_workError != null)
			{
				_workError.Throw();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The work starts once the dialog is up, each time it is shown.
			if (Visible && _work != null)
			{
				BeginInvoke(new MethodInvoker(RunWork));
			}
		}

		private void RunWork()
		{
			EventHandler work = _work;
			_work = null;
			try
			{
				if (work != null)
				{
					work(this, EventArgs.Empty);
				}
			}
			catch (Exception x)
			{
				_workError = ExceptionDispatchInfo.Capture(x);
			}
			finally
			{
				Stop(true);
			}
		}

		public void SetProgress(int minimum, int maximum, int value)
		{
			_progressBar.Minimum = minimum;
			_progressBar.Maximum = Math.Max(minimum, maximum);
			_progressBar.Value = Math.Min(Math.Max(value, _progressBar.Minimum), _progressBar.Maximum);
		}

		/// <summary>
		/// Moves the bar by step and shows text (if not null) under it.
		/// </summary>
		public void IncrementProgress(int step, string text)
		{
			_progressBar.Value = Math.Min(_progressBar.Value + step, _progressBar.Maximum);
			if (text != null)
			{
				_step.Text = text;
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Ends the progress; close hides the dialog.
		/// </summary>
		public void Stop(bool close)
		{
			if (InProgress)
			{
				InProgress = false;
				OnProgressStopped(EventArgs.Empty);
			}
			if (close && Visible)
			{
				Close();
			}
		}

		protected virtual void OnProgressStarted(EventArgs e)
		{
			if (ProgressStarted != null)
			{
				ProgressStarted(this, e);
			}
		}

		protected virtual void OnProgressStopped(EventArgs e)
		{
			if (ProgressStopped != null)
			{
				ProgressStopped(this, e);
			}
		}
	}
}
