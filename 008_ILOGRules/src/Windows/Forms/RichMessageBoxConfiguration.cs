using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// What a <see cref="RichMessageBox"/> shows: caption, message, optional details, buttons, icon
	/// and an optional link inside the message.
	/// </summary>
	public class RichMessageBoxConfiguration
	{
		public RichMessageBoxConfiguration()
		{
			Buttons = MessageBoxButtons.OK;
			Icon = MessageBoxIcon.None;
		}

		public string Caption { get; set; }

		public string Message { get; set; }

		public string Details { get; set; }

		public MessageBoxButtons Buttons { get; set; }

		public MessageBoxIcon Icon { get; set; }

		/// <summary>
		/// The part of <see cref="Message"/> shown as a link; empty for none.
		/// </summary>
		public LinkArea LinkArea { get; set; }

		/// <summary>
		/// Called when the link is clicked.
		/// </summary>
		public LinkLabelLinkClickedEventHandler LinkHandler { get; set; }
	}
}
