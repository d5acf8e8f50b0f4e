/*
 * Carries the ID of an invalidated ribbon control to event handlers. The parameterless
 * constructor, which COM needs in order to create the class, leaves ControlId null.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Properties;

namespace ILOG.Rules.Office.Common
{
    // Event object for notification of the invalidation of some controls
    [ComVisible(true)]
    public class RsoRibbonInvalidatedEventArgs : System.EventArgs
    {
        private readonly string _controlID;

        public RsoRibbonInvalidatedEventArgs()
            : this(null)
        {
        }

        public RsoRibbonInvalidatedEventArgs(string controlID)
        {
            _controlID = controlID;
        }
        public string ControlId
        {
            get { return _controlID; }
        }
    }
}
