/*
 * Shows an About dialog with only an OK button. At load time it builds the product line from the
 * dialog caption, the main version as major.minor, and the full four-part version in parentheses.
 * It also shows a caller-supplied Message in a read-only rich text box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Properties;

namespace ILOG.Rules.Office.Common.Forms
{
	/// <summary>
	/// An About box class for the rule editor buildtime.
	/// </summary>
	public class AboutBox : RsoDialog
	{
		public AboutBox()
		{
			InitializeComponent();
		}
	
		#region Generated code

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			Buttons = MessageBoxButtons.OK;
			var builder = new StringBuilder();
			builder.Append(RsoAddInMessages.GetString("RsoDialogCaption")).Append(" "); 
			System.Version version = ILOG.Rules.RulesEnvironment.GetMainVersion();
			builder.Append(string.Format("{0}.{1}", version.Major, version.Minor)).Append(" ");
			version = ILOG.Rules.RulesEnvironment.GetVersion();
			builder.Append("(");
			builder.Append(string.Format("{0}.{1}.{2}.{3} IF027", version.Major, version.Minor, version.Build, version.Revision));
			builder.Append(")");
			_productInformationBox.Text = builder.ToString();
			CancelButton = Apply;
			// Message is copied only here, so it must be set before the form loads; changing it
			// afterwards does not update the text box.
			_textBox.Text = Message;
		}

		public string Message { get; set; }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof (AboutBox));
			_textBox = new RichTextBox();
			_productInformationBox = new TextBox();
			_logoPictureBox = new PictureBox();
			_centerPanel.SuspendLayout();
			((ISupportInitialize) (_logoPictureBox)).BeginInit();
			SuspendLayout();
			// 
			// _centerPanel
			// 
			_centerPanel.Controls.Add(_productInformationBox);
			_centerPanel.Controls.Add(_textBox);
			_centerPanel.Controls.Add(_logoPictureBox);
			resources.ApplyResources(_centerPanel, "_centerPanel");
			// 
			// _textBox
			// 
			resources.ApplyResources(_textBox, "_textBox");
			_textBox.BackColor = SystemColors.ControlLightLight;
			_textBox.BorderStyle = BorderStyle.FixedSingle;
			_textBox.Name = "_textBox";
			_textBox.ReadOnly = true;
			// 
			// _productInformationBox
			// 
			_productInformationBox.BackColor = Color.FromArgb(233, 234, 238);
			_productInformationBox.BorderStyle = BorderStyle.None;
			resources.ApplyResources(_productInformationBox, "_productInformationBox");
			_productInformationBox.Name = "_productInformationBox";
			_productInformationBox.ReadOnly = true;
			// 
			// _logoPictureBox
			// 
			_logoPictureBox.Image = Resources.IBM_2px_blue;
			resources.ApplyResources(_logoPictureBox, "_logoPictureBox");
			_logoPictureBox.Name = "_logoPictureBox";
			_logoPictureBox.TabStop = false;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			Name = "AboutBox";
			_centerPanel.ResumeLayout(false);
			_centerPanel.PerformLayout();
			((ISupportInitialize) (_logoPictureBox)).EndInit();
			ResumeLayout(false);
		}

		IContainer components;
		RichTextBox _textBox;
		PictureBox _logoPictureBox;
		TextBox _productInformationBox;

		#endregion
	}
}
