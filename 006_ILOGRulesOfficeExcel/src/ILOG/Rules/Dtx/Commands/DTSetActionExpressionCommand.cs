using System;
using ILOG.Rules.Dtx.Forms;

namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// Sets the text of an action of a row, that is its parameters; the row gets the action if it
	/// has none. An action has no expression of its own: a text that does not read as its
	/// column's expression is refused.
	/// </summary>
	public class DTSetActionExpressionCommand : DTCommand
	{
		private readonly IDTable _table;
		private readonly DTActionSet _actionSet;
		private readonly int _index;
		private readonly string _text;

		public DTSetActionExpressionCommand(IDTable table, DTActionSet actionSet, int index, string text)
		{
			_table = table;
			_actionSet = actionSet;
			_index = index;
			_text = text;
		}

		protected override DTDocument Document
		{
			get { return _table.Document; }
		}

		protected override void ExecuteCore()
		{
			DTAction action = _actionSet.GetActionForDefinition(_index) ?? _actionSet.AddAction(_index);
			if (!SetInstanceText(action.Expression, _text))
			{
				throw new FormatException(_text);
			}
		}
	}
}
