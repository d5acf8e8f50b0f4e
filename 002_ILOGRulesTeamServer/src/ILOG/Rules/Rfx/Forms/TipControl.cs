using System.Windows.Forms;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The tip shown next to a ruleflow element with errors: one item per error.
	/// </summary>
	public class TipControl : ToolStripDropDown
	{
		public TipControl()
		{
			ShowItemToolTips = false;
		}
	}
}
