/*
 * Shows one description label for first publish to a document library. The label's resource text
 * is a format pattern that the Load handler fills from the factory on the inherited Factory
 * property. The control reports no validation message and never reports a cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using ILOG.Rules.TeamServer.Synchronization.UI;

namespace ILOG.Rules.TeamServer.Synchronization.WSSTeamServer
{
   internal class WSSTeamServerFirstPublishControl : FirstPublishSpecificControl
   {
      private Label _descriptionLabel;
      private IContainer components = null;

      public WSSTeamServerFirstPublishControl()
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
         ComponentResourceManager resources = new ComponentResourceManager(typeof(WSSTeamServerFirstPublishControl));
         _descriptionLabel = new Label();
         SuspendLayout();
         //
         // _descriptionLabel
         //
         _descriptionLabel.AccessibleDescription = null;
         _descriptionLabel.AccessibleName = null;
         resources.ApplyResources(_descriptionLabel, "_descriptionLabel");
         _descriptionLabel.Font = null;
         _descriptionLabel.Name = "_descriptionLabel";
         //
         // WSSTeamServerFirstPublishControl
         //
         AccessibleDescription = null;
         AccessibleName = null;
         resources.ApplyResources(this, "$this");
         BackgroundImage = null;
         Controls.Add(_descriptionLabel);
         Font = null;
         Name = "WSSTeamServerFirstPublishControl";
         Load += new EventHandler(WSSTeamServerFirstPublishControl_Load);
         ResumeLayout(false);
      }

      /// <summary>
      /// The cast throws InvalidCastException if Factory is another factory type, and Factory must
      /// be set before Load runs.
      /// </summary>
      private WindowsSharePointServicesDriverFactory WSSFactory
      {
         get
         {
            return (WindowsSharePointServicesDriverFactory)Factory;
         }
      }

      public override string GetValidationSummary()
      {
         return null;
      }

      public override bool FirstPublishActionsCancelled
      {
         get
         {
            return false;
         }
      }

      private void WSSTeamServerFirstPublishControl_Load(object sender, EventArgs e)
      {
         // Placeholder {0} receives the document library and {1} the site URL. Formatting replaces
         // the pattern, so it is done once, when the control loads.
         _descriptionLabel.Text = string.Format(CultureInfo.CurrentUICulture, 
                                                                          _descriptionLabel.Text,
                                                                          WSSFactory.DocumentLibrary,
                                                                          WSSFactory.SiteUrl);
      }
   }
}
