/*
 * Hosts the first-publish step. Its resource layout places a placeholder control;
 * InitializeSpecificFields asks the driver factory for a server-specific control and gives it the
 * placeholder's size and location, so it appears in the placeholder's spot. ValidationSummary and
 * IsActionCancelled forward to that control. They throw NullReferenceException until
 * InitializeSpecificFields has run.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
   [EditorBrowsableAttribute(EditorBrowsableState.Never)]
   public class FirstPublishControl : UserControl
   {
      private IContainer components = null;
      private FirstPublishSpecificControl _hiddenConnectionSpecificControl;
      private FirstPublishSpecificControl _specificControl = null;
      private const string _helpKey = "ilog.rules.vs.synchronization.first";

      public FirstPublishControl()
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
         ComponentResourceManager resources = new ComponentResourceManager(typeof(FirstPublishControl));
         _hiddenConnectionSpecificControl = new FirstPublishSpecificControl();
         SuspendLayout();
         //
         // _hiddenConnectionSpecificControl
         //
         _hiddenConnectionSpecificControl.Driver = null;
         _hiddenConnectionSpecificControl.Factory = null;
         resources.ApplyResources(_hiddenConnectionSpecificControl, "_hiddenConnectionSpecificControl");
         _hiddenConnectionSpecificControl.Name = "_hiddenConnectionSpecificControl";
         //
         // FirstPublishControl
         //
         AutoScaleMode = AutoScaleMode.Inherit;
         Controls.Add(_hiddenConnectionSpecificControl);
         Name = "FirstPublishControl";
         resources.ApplyResources(this, "$this");
         ResumeLayout(false);
      }

      public virtual string HelpKeyword
      {
         get
         {
            return _helpKey;
         }
      }

      public string DescriptionLabel
      {
         get
         {
            return TeamServerSynchronizationResources.GetString("FirstPublishControl.Description");
         }
      }

      /// <summary>
      /// The placeholder only supplies bounds for the real control, so it is hidden rather than
      /// removed.
      /// </summary>
      public void Initialize()
      {
         _hiddenConnectionSpecificControl.Visible = false;
      }

      public void InitializeSpecificFields(TeamServerDriverFactory factory, ITeamServerDriver driver)
      {
         SuspendLayout();

         // A second call replaces the earlier control: it is hidden and taken out of Controls, but
         // not disposed here.
         if(_specificControl != null)
         {
            _specificControl.Visible = false;
            Controls.Remove(_specificControl);
         }

         _specificControl = factory.GetFirstPublishSpecificControl(driver);
         // Copying bounds from the placeholder lets the resource layout decide where every
         // server-specific control goes.
         _specificControl.Size = _hiddenConnectionSpecificControl.Size;
         _specificControl.Location = _hiddenConnectionSpecificControl.Location;
         Controls.Add(_specificControl);

         ResumeLayout();
      }

      public string ValidationSummary
      {
         get
         {
            return _specificControl.GetValidationSummary();
         }
      }

      /// <summary>
      /// Reflects the current specific control; the base control always answers false.
      /// </summary>
      public bool IsActionCancelled
      {
         get
         {
            return _specificControl.FirstPublishActionsCancelled;
         }
      }
   }
}
