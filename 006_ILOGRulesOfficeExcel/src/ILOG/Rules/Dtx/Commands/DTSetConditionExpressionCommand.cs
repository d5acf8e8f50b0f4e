using System;
using ILOG.Rules.Dtx.Forms;

namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// Sets the text of the condition of a cell: its parameters when the text reads as its
	/// expression, else the text becomes the cell's own expression.
	/// </summary>
	public class DTSetConditionExpressionCommand : DTCommand
	{
		private readonly IDTable _table;
		private readonly IDTCell _cell;
		private readonly string _text;

		public DTSetConditionExpressionCommand(IDTable table, IDTCell cell, string text)
		{
			_table = table;
			_cell = cell;
			_text = text;
		}

		protected override DTDocument Document
		{
			get { return _table.Document; }
		}

		protected override void ExecuteCore()
		{
			DTCondition condition = _cell.Condition;
			if (condition == null)
			{
				throw new InvalidOperationException();
			}
			if (!SetInstanceText(condition.Expression, _text))
			{
				condition.Expression.SetExpressionText(_text, true);
			}
		}
	}
}
