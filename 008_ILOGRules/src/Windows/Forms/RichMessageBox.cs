using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A message box with an icon, a message that may hold a link, collapsible details and an
	/// optional "do not show this again" check box.
	/// </summary>
	public class RichMessageBox : DialogForm
	{
		private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage };
		private readonly LinkLabel _message = new LinkLabel { Dock = DockStyle.Fill, Padding = new Padding(4) };
		private readonly CheckBox _detailsToggle = new CheckBox { Dock = DockStyle.Bottom, Appearance = Appearance.Button, AutoSize = true, Text = "Details" };
		private readonly TextBox _details = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Height = 100 };
		private readonly CheckBox _showAgain = new CheckBox { Dock = DockStyle.Bottom, AutoSize = true, Text = "Do not show this message again" };
		private LinkLabelLinkClickedEventHandler _linkHandler;

		public RichMessageBox()
			: base(true)
		{
			ShowAgain = true;
			_centerPanel.Controls.Add(_message);
			_centerPanel.Controls.Add(_icon);
			_centerPanel.Controls.Add(_detailsToggle);
			_centerPanel.Controls.Add(_details);
			_centerPanel.Controls.Add(_showAgain);
			_detailsToggle.CheckedChanged += delegate { _details.Visible = _detailsToggle.Checked; };
			_message.LinkClicked += OnLinkClicked;
			ClientSize = new Size(400, 160);
		}

		/// <summary>
		/// Gets or sets whether the details are expanded.
		/// </summary>
		public bool ShowDetails { get; set; }

		/// <summary>
		/// Gets or sets whether the box offers to hide this message from now on.
		/// </summary>
		public bool PromptShowAgain { get; set; }

		/// <summary>
		/// After the box closed: false if the user asked not to see the message again.
		/// </summary>
		public bool ShowAgain { get; private set; }

		public DialogResult ShowMessage(IWin32Window owner, string caption, string message, string details, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return ShowMessage(owner, new RichMessageBoxConfiguration { Caption = caption, Message = message, Details = details, Buttons = buttons, Icon = icon });
		}

		public DialogResult ShowMessage(IWin32Window owner, RichMessageBoxConfiguration config)
		{
			Text = config.Caption ?? string.Empty;
			Buttons = config.Buttons;
			_message.Text = config.Message ?? string.Empty;
			_message.LinkArea = config.LinkArea;
			_linkHandler = config.LinkHandler;
			_icon.Image = GetIcon(config.Icon);
			_icon.Visible = _icon.Image != null;
			bool hasDetails = !string.IsNullOrEmpty(config.Details);
			_details.Text = config.Details ?? string.Empty;
			_detailsToggle.Visible = hasDetails;
			_detailsToggle.Checked = hasDetails && ShowDetails;
			_details.Visible = _detailsToggle.Checked;
			_showAgain.Visible = PromptShowAgain;
			_showAgain.Checked = false;
			DialogResult result = owner != null && owner.Handle != IntPtr.Zero ? ShowDialog(owner) : ShowDialog();
			if (hasDetails)
			{
				ShowDetails = _detailsToggle.Checked;
			}
			ShowAgain = !(PromptShowAgain && _showAgain.Checked);
			return result;
		}

		private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_linkHandler != null)
			{
				_linkHandler(this, e);
			}
		}

		private static Image GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error:
					return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Warning:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxIcon.Information:
					return SystemIcons.Information.ToBitmap();
				case MessageBoxIcon.Question:
					return SystemIcons.Question.ToBitmap();
				default:
					return null;
			}
		}
	}
}
