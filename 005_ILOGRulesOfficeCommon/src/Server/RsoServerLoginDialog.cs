/*
 * Asks for the server password in a modal dialog and stores it on the RsoServerConfiguration for
 * the requests that follow. PromptPassword fills the header with the server host, the user-name
 * label with the configured user, and the box with any password already held. It shows the failure
 * notice when AuthenticationFailed was set, and writes the typed password back only on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Office.Common.Properties;

namespace ILOG.Rules.Office.Common.Server
{
    /// <summary>
    /// Summary description for RsoServerLoginDialog.
    /// </summary>
    internal class RsoServerLoginDialog : RsoDialog
    {
        private System.ComponentModel.IContainer components;
        private DividerPanel _headerPanel;
        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.Panel panel1;
        private BorderPanel _credentialsPanel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.Label _invalidPasswordLabel;
        private System.Windows.Forms.Label _userNameLabel;
        private System.Windows.Forms.PictureBox _pictureBox;

        public RsoServerLoginDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The controller sets this before prompting again after server error code 100; it controls
        /// only whether the red failure label is visible.
        /// </summary>
        public bool AuthenticationFailed
        {
            get;
            set;
        }

        protected override void OnLoad(EventArgs e)
        {
 	        base.OnLoad(e);

            CenterPanel.BackColor = Color.White;

            _credentialsPanel.BorderColor = ControlPaint.Dark(RsoUITheme.DialogBackground);
            _credentialsPanel.BackColor = RsoUITheme.DialogBackground;
            // The failure label gets a bold copy of the form's font, applied at load after the
            // designer layout.
            _invalidPasswordLabel.Font = new Font(Font, FontStyle.Bold);
        }

        public DialogResult PromptPassword(IntPtr owner, RsoServerConfiguration configuration)
        {
            string serverName = configuration.ServerUrl;

            try
            {
                // Only the host part is shown. If ServerUrl is not an absolute URI the constructor
                // throws, the exception is swallowed, and the full string is shown instead.
                Uri uri = new Uri(serverName);
                serverName = uri.Host;
            }
            catch
            {
            }

            _invalidPasswordLabel.Visible = AuthenticationFailed;
            _headerLabel.Text = RsoAddInMessages.GetString("LogIn.ConnectingTo.Text", serverName);
            _userNameLabel.Text = configuration.UserName;
            // Prefilling means a retry shows the password entered the previous time.
            _passwordTextBox.Text = configuration.Password;

            DialogResult result = ShowDialog(new Win32Window(owner));

            if (result == DialogResult.OK)
            {
                // On Cancel the configuration keeps its previous password.
                configuration.Password = _passwordTextBox.Text;
            }
            
            return result;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsoServerLoginDialog));
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._invalidPasswordLabel = new System.Windows.Forms.Label();
            this._userNameLabel = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._headerPanel = new ILOG.Rules.Windows.Forms.DividerPanel();
            this._headerLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._credentialsPanel = new ILOG.Rules.Windows.Forms.BorderPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this._centerPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this._headerPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this._credentialsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _centerPanel
            // 
            this._centerPanel.Controls.Add(this.panel1);
            this._centerPanel.Controls.Add(this._headerPanel);
            resources.ApplyResources(this._centerPanel, "_centerPanel");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(this._pictureBox, 0, 0);
            tableLayoutPanel1.Controls.Add(this._invalidPasswordLabel, 2, 2);
            tableLayoutPanel1.Controls.Add(this._userNameLabel, 2, 0);
            tableLayoutPanel1.Controls.Add(label2, 1, 1);
            tableLayoutPanel1.Controls.Add(this._passwordTextBox, 2, 1);
            tableLayoutPanel1.Controls.Add(label1, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _pictureBox
            // 
            resources.ApplyResources(this._pictureBox, "_pictureBox");
            this._pictureBox.Image = global::ILOG.Rules.Office.Common.Properties.Resources.RTSIcon64;
            this._pictureBox.Name = "_pictureBox";
            tableLayoutPanel1.SetRowSpan(this._pictureBox, 2);
            this._pictureBox.TabStop = false;
            // 
            // _invalidPasswordLabel
            // 
            resources.ApplyResources(this._invalidPasswordLabel, "_invalidPasswordLabel");
            this._invalidPasswordLabel.ForeColor = System.Drawing.Color.Red;
            this._invalidPasswordLabel.Name = "_invalidPasswordLabel";
            // 
            // _userNameLabel
            // 
            resources.ApplyResources(this._userNameLabel, "_userNameLabel");
            this._userNameLabel.Name = "_userNameLabel";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // _passwordTextBox
            // 
            resources.ApplyResources(this._passwordTextBox, "_passwordTextBox");
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // _headerPanel
            // 
            this._headerPanel.BorderSide = System.Windows.Forms.Border3DSide.Bottom;
            this._headerPanel.Controls.Add(this._headerLabel);
            resources.ApplyResources(this._headerPanel, "_headerPanel");
            this._headerPanel.Name = "_headerPanel";
            // 
            // _headerLabel
            // 
            resources.ApplyResources(this._headerLabel, "_headerLabel");
            this._headerLabel.Name = "_headerLabel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._credentialsPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _credentialsPanel
            // 
            this._credentialsPanel.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(this._credentialsPanel, "_credentialsPanel");
            this._credentialsPanel.Name = "_credentialsPanel";
            // 
            // RsoServerLoginDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "RsoServerLoginDialog";
            this._centerPanel.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this._headerPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this._credentialsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
