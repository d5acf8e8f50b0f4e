/*
 * Shows a ruleflow error explanation as a picture docked to the left beside a text label that
 * fills the rest. Both properties are write-only and replace what is displayed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Word.Properties;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    internal class RuleflowErrorExplanationControl : UserControl {

        IContainer components;  
        private System.Windows.Forms.PictureBox _explanationPicture;
        private System.Windows.Forms.Label _explanationLabel;

        public RuleflowErrorExplanationControl() {
            InitializeComponent();
        }
        public string ExplanationText {
            // Null text is shown as an empty label.
            set { _explanationLabel.Text = value ?? string.Empty; }
        }

        public Image ExplanationImage {
            // Setting null removes the picture, including the default icon assigned in
            // InitializeComponent.
            set { _explanationPicture.Image = value; }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._explanationPicture = new System.Windows.Forms.PictureBox();
            this._explanationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._explanationPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // _explanationPicture
            // 
            this._explanationPicture.BackColor = System.Drawing.Color.White;
            this._explanationPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._explanationPicture.Dock = System.Windows.Forms.DockStyle.Left;
            this._explanationPicture.Image = global::ILOG.Rules.Office.Word.Properties.Resources.RepairWizardWelcomeIcon;
            this._explanationPicture.Location = new System.Drawing.Point(0, 0);
            this._explanationPicture.Name = "_explanationPicture";
            this._explanationPicture.Size = new System.Drawing.Size(100, 100);
            this._explanationPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._explanationPicture.TabIndex = 0;
            this._explanationPicture.TabStop = false;
            // 
            // _explanationLabel
            // 
            this._explanationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._explanationLabel.Location = new System.Drawing.Point(100, 0);
            this._explanationLabel.Name = "_explanationLabel";
            this._explanationLabel.Padding = new System.Windows.Forms.Padding(4);
            this._explanationLabel.Size = new System.Drawing.Size(299, 100);
            this._explanationLabel.TabIndex = 1;
            // 
            // RuleflowErrorExplanationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._explanationLabel);
            this.Controls.Add(this._explanationPicture);
            this.Name = "RuleflowErrorExplanationControl";
            this.Size = new System.Drawing.Size(399, 100);
            ((System.ComponentModel.ISupportInitialize)(this._explanationPicture)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
