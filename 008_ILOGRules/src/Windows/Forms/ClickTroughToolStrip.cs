using System;
using System.Reflection;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A tool strip whose items react to the click that activates its window, so a click on an
	/// inactive pane or tip runs the item at once instead of only activating the window.
	/// </summary>
	public class ClickTroughToolStrip : ToolStrip
	{
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int MA_ACTIVATEANDEAT = 2;
		private const int MA_ACTIVATE = 1;

		/// <summary>
		/// The tip window that shows the items' tool tips (internal to the tool strip: .NET names
		/// it ToolTip, Mono ToolTipWindow); null if neither is found.
		/// </summary>
		protected ToolTip ToolTip
		{
			get
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
				PropertyInfo property = typeof(ToolStrip).GetProperty("ToolTip", flags) ?? typeof(ToolStrip).GetProperty("ToolTipWindow", flags);
				return property == null ? null : property.GetValue(this, null) as ToolTip;
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
				m.Result = (IntPtr)MA_ACTIVATE;
		}
	}
}
