using System.Globalization;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Sets the expression of a column from its edited header.
	/// </summary>
	public class HeaderEditCommand : Command
	{
		private readonly DTColumnDescriptor _column;
		private readonly string _text;

		public HeaderEditCommand(DTColumnDescriptor column, string text, CultureInfo culture)
		{
			_column = column;
			_text = text == null ? string.Empty : text.Trim();
		}

		protected override void ExecuteCore()
		{
			Edit.GetDefinition(_column).SetExpressionText(_text, null);
		}
	}
}
