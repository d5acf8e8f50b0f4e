/*
 * Base for the server-specific panels shown during first publish, and also the plain placeholder
 * type used by FirstPublishControl. It only stores the driver and factory that subclasses read.
 * Its virtual members default to no validation message and no cancellation.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
   [EditorBrowsableAttribute(EditorBrowsableState.Never)]
   public class FirstPublishSpecificControl : UserControl
   {
      private IContainer _components = null;

      //
      // Public property
      //
      
      public ITeamServerDriver Driver
      {
         get;
         set;
      }
      
      public TeamServerDriverFactory Factory
      {
         get;
         set;
      }

      public FirstPublishSpecificControl()
         : base()
      {
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (_components != null))
         {
            _components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(FirstPublishSpecificControl));
         SuspendLayout();
         //
         // FirstPublishSpecificControl
         //
         Name = "FirstPublishSpecificControl";
         resources.ApplyResources(this, "$this");
         ResumeLayout(false);
      }

      //
      // Public methods
      //

      public virtual string GetValidationSummary()
      {
         return null;
      }

      /// <summary>
      /// Subclasses override this to report that the user cancelled the first-publish actions.
      /// </summary>
      public virtual bool FirstPublishActionsCancelled
      {
         get
         {
            return false;
         }
      }
   }
}
