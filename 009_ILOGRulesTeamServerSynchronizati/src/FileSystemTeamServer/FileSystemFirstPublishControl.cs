/*
 * Shows the first-publish description for the file-system channel. The label text comes from the
 * resources and is used as a composite format string, and when the control loads its placeholder
 * is filled with the owning factory's Directory parameter.
 */
using System;
using System.Globalization;

namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
    /// <summary>
    /// User control defining the synchornization specific settings.
    /// </summary>
    public class FileSystemFirstPublishControl : UI.FirstPublishSpecificControl
    {
        public FileSystemFirstPublishControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
         
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSystemFirstPublishControl));
            this._descriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.AccessibleDescription = null;
            this._descriptionLabel.AccessibleName = null;
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Font = null;
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // FileSystemFirstPublishControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this._descriptionLabel);
            this.Font = null;
            this.Name = "FileSystemFirstPublishControl";
            this.Load += new System.EventHandler(this.FileSystemFirstPublishControl_Load);

            this.ResumeLayout(false);
        }

        void FileSystemFirstPublishControl_Load(object sender, EventArgs e)
        {
            // This relies on InitializeComponent having already applied the resource text.
            // Directory is read only at load time, so a later change to it does not update the
            // label.
            _descriptionLabel.Text = string.Format(CultureInfo.CurrentUICulture, _descriptionLabel.Text, FileSystemDriverFactory.Directory);
        }
        #endregion

        private FileSystemDriverFactory FileSystemDriverFactory
        {
            get
            {
                // Throws InvalidCastException if Factory holds any other factory type.
                return (FileSystemDriverFactory)Factory;
            }
        }

        public override string GetValidationSummary()
        {
            return null;
        }
        
        private System.Windows.Forms.Label _descriptionLabel;
        private System.ComponentModel.IContainer components;
    }
}
