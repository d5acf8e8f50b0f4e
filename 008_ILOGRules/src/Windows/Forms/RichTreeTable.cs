using System.Drawing;
using System.Windows.Forms;
using ILOG.Views.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A tree table with the toolkit's look: full-width last column, flat border, header font in bold.
	/// </summary>
	public class RichTreeTable : TreeTable
	{
		public RichTreeTable()
		{
			AutoResizeColumns = true;
			PreferredRowHeight = 20;
			HeaderFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
