using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A dialog made of a center panel, where subclasses put their fields, over a row of buttons
	/// chosen by <see cref="Buttons"/>. The first button (OK, Yes, Retry or Abort) is <see cref="Apply"/>.
	/// </summary>
	public class DialogForm : Form
	{
		protected Panel _centerPanel;
		private readonly FlowLayoutPanel _buttonPanel;
		private readonly bool _defineAcceptButton;
		private MessageBoxButtons _buttons = MessageBoxButtons.OKCancel;
		private Button _apply;

		public DialogForm()
			: this(true)
		{
		}

		public DialogForm(bool defineAcceptButton)
		{
			_defineAcceptButton = defineAcceptButton;
			SuspendLayout();
			_centerPanel = new Panel { Name = "_centerPanel", Dock = DockStyle.Fill, Padding = new Padding(8) };
			_buttonPanel = new FlowLayoutPanel
			{
				Name = "_buttonPanel",
				Dock = DockStyle.Bottom,
				FlowDirection = FlowDirection.RightToLeft,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				Padding = new Padding(6)
			};
			Controls.Add(_centerPanel);
			Controls.Add(_buttonPanel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			UpdateButtons();
			ResumeLayout(false);
		}

		/// <summary>
		/// Gets the panel holding the dialog's fields.
		/// </summary>
		[Browsable(false)]
		public Panel CenterPanel
		{
			get { return _centerPanel; }
		}

		/// <summary>
		/// Gets or sets the buttons shown at the bottom of the dialog.
		/// </summary>
		[DefaultValue(MessageBoxButtons.OKCancel)]
		public MessageBoxButtons Buttons
		{
			get { return _buttons; }
			set
			{
				if (_buttons != value)
				{
					_buttons = value;
					UpdateButtons();
				}
			}
		}

		/// <summary>
		/// Gets the button that accepts the dialog.
		/// </summary>
		[Browsable(false)]
		public Button Apply
		{
			get { return _apply; }
		}

		/// <summary>
		/// Shows the title bar help button; F1 and the button call <see cref="OnHelpRequested()"/>.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowHelpButton
		{
			get { return HelpButton; }
			set { HelpButton = value; }
		}

		/// <summary>
		/// Rebuilds the button row for <see cref="Buttons"/>.
		/// </summary>
		protected virtual void UpdateButtons()
		{
			_buttonPanel.Controls.Clear();
			DialogResult[] results = GetResults(_buttons);
			_apply = null;
			Button cancel = null;
			// Right to left flow: the last button of the list comes first.
			for (int i = results.Length - 1; i >= 0; i--)
			{
				Button button = new Button { DialogResult = results[i], Text = GetText(results[i]), UseVisualStyleBackColor = true };
				_buttonPanel.Controls.Add(button);
				if (i == 0)
				{
					_apply = button;
					button.Click += OnApplyClick;
				}
				if (results[i] == DialogResult.Cancel || results[i] == DialogResult.No && cancel == null || results.Length == 1)
				{
					cancel = button;
				}
			}
			if (_defineAcceptButton)
			{
				AcceptButton = _apply;
			}
			CancelButton = cancel;
		}

		private void OnApplyClick(object sender, EventArgs e)
		{
			OnApply();
		}

		/// <summary>
		/// Called when <see cref="Apply"/> is clicked; the button's DialogResult closes the dialog.
		/// </summary>
		protected virtual void OnApply()
		{
		}

		/// <summary>
		/// Called on F1 or the help button; returns true when help was shown.
		/// </summary>
		protected virtual bool OnHelpRequested()
		{
			return false;
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			if (OnHelpRequested())
			{
				hevent.Handled = true;
			}
			else
			{
				base.OnHelpRequested(hevent);
			}
		}

		private static DialogResult[] GetResults(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OK:
					return new[] { DialogResult.OK };
				case MessageBoxButtons.AbortRetryIgnore:
					return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel:
					return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo:
					return new[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel:
					return new[] { DialogResult.Retry, DialogResult.Cancel };
				default:
					return new[] { DialogResult.OK, DialogResult.Cancel };
			}
		}

		private static string GetText(DialogResult result)
		{
			return result == DialogResult.OK ? "OK" : result.ToString();
		}
	}
}
