using System.Windows.Forms;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// The rule editor of an edit bar: borderless, wrapping its lines, with a vertical scroll bar
	/// when the bar is too low for the text.
	/// </summary>
	public class EditBarRuleEditor : RuleEditor
	{
		/// <summary>
		/// Creates an empty edit bar editor.
		/// </summary>
		public EditBarRuleEditor()
		{
			BorderStyle = BorderStyle.None;
			Multiline = true;
			WordWrap = true;
			ScrollBars = RichTextBoxScrollBars.Vertical;
		}
	}
}
