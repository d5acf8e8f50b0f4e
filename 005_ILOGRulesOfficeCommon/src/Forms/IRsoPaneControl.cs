/*
 * Contract for pane controls that follow a layout orientation and refresh when the color scheme
 * changes.
 */
using System.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
    public interface IRsoPaneControl
    {
        void SetOrientation(Orientation orientation);

        void UpdateColorScheme();
    }
}
