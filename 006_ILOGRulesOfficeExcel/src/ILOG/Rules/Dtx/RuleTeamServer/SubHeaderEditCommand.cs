using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Renames an argument of a column from its edited sub-header: the text of the argument's
	/// place holder is replaced in the column's expression.
	/// </summary>
	public class SubHeaderEditCommand : Command
	{
		private readonly DTColumnDescriptor _column;
		private readonly int _argument;
		private readonly string _text;

		public SubHeaderEditCommand(DTColumnDescriptor column, int argument, string text, CultureInfo culture)
		{
			_column = column;
			_argument = argument;
			_text = text == null ? string.Empty : text.Trim();
		}

		protected override void ExecuteCore()
		{
			DTDefinition definition = Edit.GetDefinition(_column);
			IList<IlrDTExpressionPlaceHolder> placeHolders = definition.ExpressionDefinition.PlaceHolders;
			string expression = definition.ExpressionDefinition.ExpressionText;
			// The place holders come in the order of the text: skip those before the argument.
			int start = 0;
			for (int i = 0; i < _argument; i++)
			{
				start = expression.IndexOf(placeHolders[i].GetText(), start) + placeHolders[i].GetText().Length;
			}
			string oldText = placeHolders[_argument].GetText();
			int index = expression.IndexOf(oldText, start);
			definition.SetExpressionText(expression.Substring(0, index) + _text + expression.Substring(index + oldText.Length), null);
		}
	}
}
