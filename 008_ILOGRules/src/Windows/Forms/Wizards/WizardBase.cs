using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms.Wizards
{
	/// <summary>
	/// A dialog that leads through pages with Back, Next, Finish and Cancel; Finish runs the
	/// pages' work. Subclasses add their pages in <see cref="Initialize"/>.
	/// </summary>
	public abstract class WizardBase : Form
	{
		private readonly List<IWizardPage> _pages = new List<IWizardPage>();
		private readonly Panel _topPanel = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = Color.White };
		private readonly Label _heading = new Label { Location = new Point(10, 8), AutoSize = true };
		private readonly Label _description = new Label { Location = new Point(20, 30), AutoSize = true };
		private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Right, Width = 60, SizeMode = PictureBoxSizeMode.CenterImage };
		private readonly Panel _pagePanel = new Panel { Dock = DockStyle.Fill };
		private readonly Button _back = new Button { Text = "< Back" };
		private readonly Button _next = new Button { Text = "Next >" };
		private readonly Button _finish = new Button { Text = "Finish" };
		private readonly Button _cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
		private int _current = -1;

		protected WizardBase()
		{
			CanBackOut = true;
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
			buttons.Controls.AddRange(new Control[] { _cancel, _finish, _next, _back });
			_topPanel.Controls.AddRange(new Control[] { _heading, _description, _icon });
			Controls.Add(_pagePanel);
			Controls.Add(_topPanel);
			Controls.Add(buttons);
			_back.Click += delegate { ShowPage(_current - 1); };
			_next.Click += delegate
			{
				int step = CurrentPage.OnLeavePage();
				if (step > 0)
					ShowPage(_current + step);
			};
			_finish.Click += OnFinish;
			CancelButton = _cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(560, 400);
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// Whether the user may go back to an earlier page.
		/// </summary>
		public bool CanBackOut { get; set; }

		/// <summary>
		/// The arguments given to <see cref="Execute"/>.
		/// </summary>
		public object ContextParams { get; private set; }

		private IWizardPage CurrentPage
		{
			get { return _current >= 0 ? _pages[_current] : null; }
		}

		/// <summary>
		/// Adds the pages and sets the wizard up.
		/// </summary>
		protected abstract void Initialize();

		/// <summary>
		/// Shows the help of the wizard; true if it did.
		/// </summary>
		protected virtual bool ShowHelp()
		{
			return false;
		}

		public void AddPage(IWizardPage page)
		{
			_pages.Add(page);
		}

		/// <summary>
		/// Runs the wizard over the window hWnd with args as <see cref="ContextParams"/>.
		/// </summary>
		public WizardResult Execute(IntPtr hWnd, ref object[] args, ref IWin32Window owner)
		{
			ContextParams = args;
			Initialize();
			foreach (IWizardPage page in _pages)
				page.Initialize(this);
			if (_pages.Count == 0)
				return WizardResult.CANCEL;
			ShowPage(0);
			if (owner == null && hWnd != IntPtr.Zero)
				owner = new Win32Window(hWnd);
			DialogResult result = owner != null ? ShowDialog(owner) : ShowDialog();
			return result == DialogResult.OK ? WizardResult.FINISH : WizardResult.CANCEL;
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			if (ShowHelp())
				hevent.Handled = true;
			else
				base.OnHelpRequested(hevent);
		}

		private void ShowPage(int index)
		{
			index = Math.Max(0, Math.Min(index, _pages.Count - 1));
			int step = index < _current ? -1 : 1;
			IWizardPage page = _pages[index];
			_current = index;
			// A page that is not entered is passed over in the direction of travel.
			if (!page.OnEnterPage() && index + step >= 0 && index + step < _pages.Count)
			{
				ShowPage(index + step);
				return;
			}
			_pagePanel.Controls.Clear();
			Control control = page as Control;
			if (control != null)
			{
				control.Dock = DockStyle.Fill;
				_pagePanel.Controls.Add(control);
			}
			_topPanel.Visible = page.ShowTopPanel;
			_heading.Text = page.HeadingLabel;
			_heading.Font = new Font(Font, FontStyle.Bold);
			_icon.Image = page.Icon;
			_description.Text = page.DescriptionLabel;
			bool last = index == _pages.Count - 1;
			_back.Enabled = CanBackOut && index > 0;
			_next.Enabled = !last && page.CanLeavePage;
			_finish.Enabled = last && page.CanLeavePage;
			AcceptButton = last ? _finish : _next;
		}

		private void OnFinish(object sender, EventArgs e)
		{
			foreach (IWizardPage page in _pages)
				if (!page.PerformWork1(this))
					return;
			foreach (IWizardPage page in _pages)
				if (!page.PerformWork2(this))
					return;
			DialogResult = DialogResult.OK;
		}
	}
}
