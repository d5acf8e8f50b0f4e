using System.Drawing;
using ILOG.Rules.Blx.Forms;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// Sets the look of the rule editors of decision tables.
	/// </summary>
	public static class DTRuleEditorConfiguration
	{
		public static void SetRuleEditorBackColor(RuleEditor editor, Color color)
		{
			editor.BackColor = color;
		}

		/// <summary>
		/// Gives the whole text the editor's font, keeping the colours of the syntax.
		/// </summary>
		public static void UpdateStyleSheet(RuleEditor editor)
		{
			int start = editor.SelectionStart;
			int length = editor.SelectionLength;
			editor.SelectAll();
			editor.SelectionFont = editor.Font;
			editor.Select(start, length);
		}
	}
}
