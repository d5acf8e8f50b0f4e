/*
 * Shows the first-publish description for a server reached through the factory on the inherited
 * Factory property. InitializeComponent loads two labels and an error provider from resources and
 * hooks the Load handler. On Load, the description label's resource text is treated as a format
 * pattern and filled from the factory's settings. The data-source label's text is itself a
 * pattern, used to build an optional phrase. The control reports no validation message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using ILOG.Rules.TeamServer.Synchronization.UI;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
   internal class TeamServerForJavaFirstPublishControl : FirstPublishSpecificControl
   {
      private ErrorProvider _errorProvider;
      private Label _descriptionLabel;
      private ILOG.Rules.Windows.Forms.TextControlValidator _validator;
      private Label _dataSourceLabel;
      private IContainer components = null;

      public TeamServerForJavaFirstPublishControl()
         : base()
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

      private void InitializeComponent()
      {
         components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(TeamServerForJavaFirstPublishControl));
         _errorProvider = new ErrorProvider(components);
         _descriptionLabel = new Label();
         _dataSourceLabel = new Label();
         _validator = new ILOG.Rules.Windows.Forms.TextControlValidator(components);
         ((ISupportInitialize)_errorProvider).BeginInit();
         SuspendLayout();
         //
         // _errorProvider
         //
         _errorProvider.BlinkRate = 400;
         _errorProvider.ContainerControl = this;
         resources.ApplyResources(_errorProvider, "_errorProvider");
         //
         // _descriptionLabel
         //
         _descriptionLabel.AccessibleDescription = null;
         _descriptionLabel.AccessibleName = null;
         resources.ApplyResources(_descriptionLabel, "_descriptionLabel");
         _errorProvider.SetError(_descriptionLabel, resources.GetString("_descriptionLabel.Error"));
         _descriptionLabel.Font = null;
         _errorProvider.SetIconAlignment(_descriptionLabel, (ErrorIconAlignment)resources.GetObject("_descriptionLabel.IconAlignment"));
         _errorProvider.SetIconPadding(_descriptionLabel, (int)resources.GetObject("_descriptionLabel.IconPadding"));
         _descriptionLabel.Name = "_descriptionLabel";
         //
         // _dataSourceLabel
         //
         _dataSourceLabel.AccessibleDescription = null;
         _dataSourceLabel.AccessibleName = null;
         resources.ApplyResources(_dataSourceLabel, "_dataSourceLabel");
         _errorProvider.SetError(_dataSourceLabel, resources.GetString("_dataSourceLabel.Error"));
         _dataSourceLabel.Font = null;
         _errorProvider.SetIconAlignment(_dataSourceLabel, (ErrorIconAlignment)resources.GetObject("_dataSourceLabel.IconAlignment"));
         _errorProvider.SetIconPadding(_dataSourceLabel, (int)resources.GetObject("_dataSourceLabel.IconPadding"));
         _dataSourceLabel.Name = "_dataSourceLabel";
         //
         // _validator
         //
         _validator.ErrorProvider = _errorProvider;
         //
         // TeamServerForJavaFirstPublishControl
         //
         AccessibleDescription = null;
         AccessibleName = null;
         resources.ApplyResources(this, "$this");
         BackgroundImage = null;
         Controls.Add(_dataSourceLabel);
         Controls.Add(_descriptionLabel);
         _errorProvider.SetError(this, resources.GetString("$this.Error"));
         Font = null;
         _errorProvider.SetIconAlignment(this, (ErrorIconAlignment)resources.GetObject("$this.IconAlignment"));
         _errorProvider.SetIconPadding(this, (int)resources.GetObject("$this.IconPadding"));
         Name = "TeamServerForJavaFirstPublishControl";
         Load += new EventHandler(TeamServerForJavaFirstPublishControl_Load);
         ((ISupportInitialize)_errorProvider).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }

      /// <summary>
      /// The cast throws InvalidCastException if Factory holds another factory type, so this
      /// control only works with a JavaRuleTeamServerDriverFactory set before it loads.
      /// </summary>
      private JavaRuleTeamServerDriverFactory TSJFactory
      {
         get
         {
            return (JavaRuleTeamServerDriverFactory)Factory;
         }
      }

      /// <summary>
      /// Null means nothing to report; FirstPublishControl.ValidationSummary passes this value
      /// straight through.
      /// </summary>
      public override string GetValidationSummary()
      {
         return null;
      }

      private void TeamServerForJavaFirstPublishControl_Load(object sender, EventArgs e)
      {
         // Placeholders {0}, {1} and {2} in the description pattern receive the project name, the
         // server URL and the data-source phrase; a null or empty DataSource gives an empty third
         // argument, so the phrase drops out. After this runs, the label holds the result and no
         // longer the pattern.
         _descriptionLabel.Text = string.Format(CultureInfo.CurrentUICulture, 
                                                                          _descriptionLabel.Text,
                                                                          TSJFactory.ProjectName,
                                                                          TSJFactory.TeamServerURL,
                                                                          string.IsNullOrEmpty(TSJFactory.DataSource) ? "" : String.Format(CultureInfo.CurrentUICulture, _dataSourceLabel.Text,TSJFactory.DataSource));
      }

   }
}
