using System;
using ILOG.Rules.Dtx.Forms;

namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// Sets the text of the condition of a cell.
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
			condition.Expression.SetExpressionText(_text, true);
		}
	}
}
