/*
 * Paints tooltips with the shared RsoUITheme colors, overriding only the background gradient
 * endpoints and the border and leaving all other drawing to the professional base renderer.
 */
using System.Drawing;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	public class OfficeToolTipRenderer : ProfessionalToolTipRenderer
	{
		public override Color GetBackroundGradientBegin(RichToolTipRenderEventArgs e)
		{
			return RsoUITheme.ToolTipGradientBegin;
		}

		public override Color GetBackroundGradientEnd(RichToolTipRenderEventArgs e)
		{
			return RsoUITheme.ToolTipGradientEnd;
		}

		public override Color GetBorderColor(RichToolTipRenderEventArgs e)
		{
			return RsoUITheme.ToolTipBorder;
		}
	}
}
