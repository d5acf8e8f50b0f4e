/*
 * Supplies the task panel's three gradient stops and its border from RsoUITheme; the middle stop
 * is also used for RsoPropertyGrid's grid lines and RsoToolStripColors' toolbar gradient.
 */
using System.Drawing;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	public class RsoTaskPanelColorTable : TaskPanelColorTable
	{
		public override Color GradientBegin
		{
			get { return RsoUITheme.TaskPanelGradientBegin; }
		}

		public override Color GradientMiddle
		{
			get { return RsoUITheme.TaskPanelGradientMiddle; }
		}

		public override Color GradientEnd
		{
			get { return RsoUITheme.TaskPanelGradientEnd; }
		}

		public override Color Border
		{
			get { return RsoUITheme.TaskPanelBorderColor; }
		}
	}
}
