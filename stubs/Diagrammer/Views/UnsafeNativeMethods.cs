// Stands in for the maker's separate tree-table component library (ILOG.Views.Internal): screen helpers.
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Views.Internal
{
  public static class UnsafeNativeMethods
  {
    /// <summary>The working area of the screen that holds <paramref name="point"/>.</summary>
    public static Rectangle GetWorkingArea(Point point) { return Screen.FromPoint(point).WorkingArea; }
  }
}
