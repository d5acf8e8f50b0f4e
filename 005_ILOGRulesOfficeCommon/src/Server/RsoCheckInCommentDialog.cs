/*
 * Collects a check-in comment and a major-version choice in a modal dialog and stores them on an
 * RsoServerConfiguration for the upload step to read. PromptCheckInComment prefills the text from
 * any comment already stored, clears both stored values, shows the dialog, and writes them back
 * only on OK. A canceled prompt therefore leaves neither value set. OnLoad applies the theme
 * colors and bold labels after the designer layout is built.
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
    /// Summary description for RsoCheckInCommentDialog.
    /// </summary>
    internal class RsoCheckInCommentDialog : RsoDialog
    {
        private System.ComponentModel.IContainer components;
        private BorderPanel _credentialsPanel;
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.TextBox _commentTextBox;
        private System.Windows.Forms.Label _addCommentLabel;
        /// <summary>
        /// When checked, the value stored under CheckInMajorVersion is true, and the check-in
        /// request then adds its major-version header.
        /// </summary>
        private CheckBox _updateMajorVersionCheckbox;

        public RsoCheckInCommentDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
 	        base.OnLoad(e);

            CenterPanel.BackColor = Color.White;

            _credentialsPanel.BorderColor = ControlPaint.Dark(RsoUITheme.DialogBackground);
            _credentialsPanel.BackColor = RsoUITheme.DialogBackground;
            // One bold font derived from the form's font is shared by the checkbox and the comment
            // label.
            Font font = new Font(Font, FontStyle.Bold);
            _updateMajorVersionCheckbox.Font = _addCommentLabel.Font = font;
        }

        public DialogResult PromptCheckInComment(IntPtr owner, RsoServerConfiguration configuration)
        {
            _commentTextBox.Text = configuration.GetProperty("CheckInComment", null) as string;
            // Clearing both values before the dialog opens means Cancel or closing the window
            // leaves no stale comment or flag for a later check-in.
            configuration.SetProperty("CheckInComment", null);
            configuration.SetProperty("CheckInMajorVersion", null);

            DialogResult result = ShowDialog(new Win32Window(owner));

            if (result == DialogResult.OK)
            {
                configuration.SetProperty("CheckInComment", _commentTextBox.Text);
                // Stored as a boxed bool; the check-in request casts it back, with false as the
                // default when the key is absent.
                configuration.SetProperty("CheckInMajorVersion", _updateMajorVersionCheckbox.Checked);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsoCheckInCommentDialog));
            this._credentialsPanel = new ILOG.Rules.Windows.Forms.BorderPanel();
            this._commentTextBox = new System.Windows.Forms.TextBox();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._addCommentLabel = new System.Windows.Forms.Label();
            this._updateMajorVersionCheckbox = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.Panel panel1 = new System.Windows.Forms.Panel();
            System.Windows.Forms.Panel panel3 = new System.Windows.Forms.Panel();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._centerPanel.SuspendLayout();
            panel1.SuspendLayout();
            this._credentialsPanel.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _centerPanel
            // 
            this._centerPanel.Controls.Add(panel1);
            this._centerPanel.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(this._centerPanel, "_centerPanel");
            // 
            // panel1
            // 
            panel1.Controls.Add(this._credentialsPanel);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // _credentialsPanel
            // 
            this._credentialsPanel.Controls.Add(panel3);
            this._credentialsPanel.Controls.Add(this._pictureBox);
            resources.ApplyResources(this._credentialsPanel, "_credentialsPanel");
            this._credentialsPanel.Name = "_credentialsPanel";
            // 
            // panel3
            // 
            panel3.Controls.Add(this._commentTextBox);
            resources.ApplyResources(panel3, "panel4");
            panel3.Name = "panel4";
            // 
            // _commentTextBox
            // 
            resources.ApplyResources(this._commentTextBox, "_commentTextBox");
            this._commentTextBox.Name = "_commentTextBox";
            // 
            // _pictureBox
            // 
            resources.ApplyResources(this._pictureBox, "_pictureBox");
            this._pictureBox.Image = global::ILOG.Rules.Office.Common.Properties.Resources.RTSIcon64;
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "headerPanel");
            tableLayoutPanel1.Controls.Add(this._addCommentLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(this._updateMajorVersionCheckbox, 0, 0);
            tableLayoutPanel1.Name = "headerPanel";
            // 
            // _addCommentLabel
            // 
            resources.ApplyResources(this._addCommentLabel, "_addCommentLabel");
            this._addCommentLabel.Name = "_addCommentLabel";
            // 
            // _updateMajorVersionCheckbox
            // 
            resources.ApplyResources(this._updateMajorVersionCheckbox, "_updateMajorVersionCheckbox");
            this._updateMajorVersionCheckbox.Name = "_updateMajorVersionCheckbox";
            this._updateMajorVersionCheckbox.UseVisualStyleBackColor = true;
            // 
            // RsoCheckInCommentDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "RsoCheckInCommentDialog";
            this._centerPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            this._credentialsPanel.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
