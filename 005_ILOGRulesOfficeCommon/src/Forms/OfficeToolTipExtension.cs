/*
 * Gives every tooltip a fixed text color and caps its size at 200 by 800.
 */
using System.Drawing;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	public class OfficeToolTipExtension : RichToolTipExtension
	{
		public OfficeToolTipExtension()
		{
			ForeColor = Color.FromArgb(66, 66, 66);
			MaxSize = new Size(200, 800);
		}
	}
}
