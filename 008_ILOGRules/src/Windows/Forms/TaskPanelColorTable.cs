using System.Drawing;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// The colours of a <see cref="TaskPanel"/> header: a three stop gradient and a border.
	/// </summary>
	public class TaskPanelColorTable
	{
		public virtual Color GradientBegin
		{
			get { return SystemColors.ControlLightLight; }
		}

		public virtual Color GradientMiddle
		{
			get { return SystemColors.ControlLight; }
		}

		public virtual Color GradientEnd
		{
			get { return SystemColors.Control; }
		}

		public virtual Color Border
		{
			get { return SystemColors.ControlDark; }
		}
	}
}
