/*
 * Renders context menus in the RsoUITheme style. By default it uses a color table that differs
 * from RsoToolStripColors only in the selected menu item color. It also draws a divider at the
 * image margin's right edge and forces readable selected text in high contrast mode.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	public class RsoContextMenuRenderer : ToolStripProfessionalRenderer
	{
		public RsoContextMenuRenderer()
			: this(new RsoContextMenuColors())
		{
		}

		public RsoContextMenuRenderer(ProfessionalColorTable colorTable)
			: base(colorTable)
		{
		}

		protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
		{
			base.OnRenderImageMargin(e);
			using(Pen pen = new Pen(ColorTable.SeparatorLight))
			{
				Rectangle marginBounds = e.AffectedBounds;
				// The line is drawn after the base fill, one pixel inside the margin's top and
				// bottom, in the table's SeparatorLight color.
				e.Graphics.DrawLine(pen, marginBounds.Right, marginBounds.Top + 1, marginBounds.Right, marginBounds.Bottom - 1);
			}
		}

		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			if(SystemInformation.HighContrast)
			{
				if(e.Item.Selected)
					e.TextColor = SystemColors.HighlightText;
			}
			// TextColor must be set before the base call, because the base draws with whatever
			// color the event args hold.
			base.OnRenderItemText(e);
		}

		private class RsoContextMenuColors : RsoToolStripColors
		{
			public override Color MenuItemSelected
			{
				get { return RsoUITheme.MenuItemSelected; }
			}
		}
	}
}
