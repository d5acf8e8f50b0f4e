using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A panel set apart from what follows it by a line, at its bottom unless
	/// <see cref="BorderPanel.BorderSide"/> says otherwise.
	/// </summary>
	public class DividerPanel : BorderPanel
	{
		public DividerPanel()
			: base(Border3DSide.Bottom)
		{
		}
	}
}
