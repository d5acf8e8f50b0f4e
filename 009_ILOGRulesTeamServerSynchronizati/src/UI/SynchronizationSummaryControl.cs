/*
 * Shows the outcome of a synchronization in a panel built with WinForms. Its labels get their
 * texts from the resource file. Initialize uses one of the result labels as a template, fills in
 * the operation label and keeps the text for DescriptionLabel. Summary fills the read-only text
 * box, and clicking a link in that box opens it.
 */
using System.ComponentModel;
using System.Windows.Forms;
namespace ILOG.Rules.TeamServer.Synchronization.UI
{
    /// <summary>
    /// Shows the summary of a synchronization operation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SynchronizationSummaryControl : UserControl
    {
        /// <summary>
        /// Returned by HelpKeyword unless a subclass overrides that property.
        /// </summary>
        private const string HelpKey = "ilog.rules.vs.ruleproject.synchronization.connection";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _publishOperationLabel;
        private System.Windows.Forms.Label _updateOperationLabel;
        private System.Windows.Forms.Label _failureDescriptionLabel;
        private System.Windows.Forms.Label _successDescriptionLabel;
        private System.Windows.Forms.RichTextBox _summaryTextBox;
        /// <summary>
        /// Null until Initialize runs; a Cancel result sets it to an empty string.
        /// </summary>
        private string _descriptionLabel;

        /// <summary>
        /// The result of an operation.
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// The operation has been cancelled.
            /// </summary>
            Cancel,
            /// <summary>
            /// The operation has failed.
            /// </summary>
            Failure,
            /// <summary>
            /// The operation has succeeded.
            /// </summary>
            Success
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components can be null here, because InitializeComponent never assigns it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// ApplyResources sets each control's text, size and position from the resource file. That
        /// is where the Text values of the four labels come from, and Initialize reads those values
        /// as format templates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationSummaryControl));
            this._publishOperationLabel = new System.Windows.Forms.Label();
            this._updateOperationLabel = new System.Windows.Forms.Label();
            this._failureDescriptionLabel = new System.Windows.Forms.Label();
            this._successDescriptionLabel = new System.Windows.Forms.Label();
            this._summaryTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // _publishOperationLabel
            // 
            this._publishOperationLabel.AccessibleDescription = null;
            this._publishOperationLabel.AccessibleName = null;
            resources.ApplyResources(this._publishOperationLabel, "_publishOperationLabel");
            this._publishOperationLabel.Font = null;
            this._publishOperationLabel.Name = "_publishOperationLabel";
            // 
            // _updateOperationLabel
            // 
            this._updateOperationLabel.AccessibleDescription = null;
            this._updateOperationLabel.AccessibleName = null;
            resources.ApplyResources(this._updateOperationLabel, "_updateOperationLabel");
            this._updateOperationLabel.Font = null;
            this._updateOperationLabel.Name = "_updateOperationLabel";
            // 
            // _failureDescriptionLabel
            // 
            this._failureDescriptionLabel.AccessibleDescription = null;
            this._failureDescriptionLabel.AccessibleName = null;
            resources.ApplyResources(this._failureDescriptionLabel, "_failureDescriptionLabel");
            this._failureDescriptionLabel.Font = null;
            this._failureDescriptionLabel.Name = "_failureDescriptionLabel";
            // 
            // _successDescriptionLabel
            // 
            this._successDescriptionLabel.AccessibleDescription = null;
            this._successDescriptionLabel.AccessibleName = null;
            resources.ApplyResources(this._successDescriptionLabel, "_successDescriptionLabel");
            this._successDescriptionLabel.Font = null;
            this._successDescriptionLabel.Name = "_successDescriptionLabel";
            // 
            // _summaryTextBox
            // 
            this._summaryTextBox.AccessibleDescription = null;
            this._summaryTextBox.AccessibleName = null;
            resources.ApplyResources(this._summaryTextBox, "_summaryTextBox");
            this._summaryTextBox.BackColor = System.Drawing.SystemColors.Control;
            this._summaryTextBox.BackgroundImage = null;
            this._summaryTextBox.Font = null;
            this._summaryTextBox.Name = "_summaryTextBox";
            this._summaryTextBox.ReadOnly = true;
            this._summaryTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.SummaryTextBox_LinkClicked);
            // 
            // SynchronizationSummaryControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this._publishOperationLabel);
            this.Controls.Add(this._updateOperationLabel);
            this.Controls.Add(this._failureDescriptionLabel);
            this.Controls.Add(this._successDescriptionLabel);
            this.Controls.Add(this._summaryTextBox);
            this.Font = null;
            this.Name = "SynchronizationSummaryControl";
            this.ResumeLayout(false);

        }
 
        /// <summary>
        /// Creates the control.
        /// </summary>
        public SynchronizationSummaryControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Sets the summary text.
        /// </summary>
        public string Summary
        {
            set
            {
                _summaryTextBox.Text = value;
            }
        }

        /// <summary>
        /// Gets the description of the operation result.
        /// </summary>
        public virtual string DescriptionLabel
        {
            get
            {
                return _descriptionLabel;
            }
        }

        /// <summary>
        /// Shows the help of the control.
        /// </summary>
        public virtual void ShowHelp()
        {
        }
            
        /// <summary>
        /// Gets the help keyword of the control.
        /// </summary>
        public virtual string HelpKeyword
        {
            get
            {
                return HelpKey;
            }
        }
        
        /// <summary>
        /// Builds the description from the operation and its result.
        /// </summary>
        /// <param name="operation">The synchronization operation.</param>
        /// <param name="result">The result of the operation.</param>
        public void Initialize(SynchronizeOperation operation, Result result)
        {
            // Any operation other than Update takes the publish label.
            string operationLabel = 
                (operation == SynchronizeOperation.Update) ? _updateOperationLabel.Text : _publishOperationLabel.Text;
            switch (result)
            {
                case Result.Success:
                    // A {0} in the template receives the operation label; for example, a template
                    // of "{0} done" with the operation label "Update" gives "Update done".
                    _descriptionLabel = string.Format(_successDescriptionLabel.Text, operationLabel);
                    break;
                case Result.Failure :
                    _descriptionLabel = string.Format(_failureDescriptionLabel.Text, operationLabel);
                    break;
                // A Cancel result, or any other value, leaves the description empty.
                default:
                    _descriptionLabel = string.Empty;
                    break;
            }
        }

        private void SummaryTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The link text is handed to the shell, which opens it with its default handler, such
            // as a browser for a web address.
            System.Diagnostics.Process.Start(e.LinkText);
        }
    }
}
