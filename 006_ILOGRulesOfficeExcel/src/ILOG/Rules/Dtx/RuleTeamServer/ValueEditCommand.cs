using System;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Sets an argument of a body cell; an empty action cell gets its action.
	/// </summary>
	public class ValueEditCommand : Command
	{
		private readonly DTArgumentDescriptor _argument;
		private readonly string _text;

		public ValueEditCommand(DTArgumentDescriptor argument, string text)
		{
			_argument = argument;
			// Null text becomes empty, so SetParameterText never gets null.
			_text = text ?? string.Empty;
		}

		protected override void ExecuteCore()
		{
			DTExpressionInstance expression = Edit.GetExpressionInstance(_argument);
			// Columns at or past the condition count are action columns. An empty action cell gets
			// a new action for that definition.
			if (expression == null && _argument.ColumnIndex >= Edit.ConditionCount)
			{
				DTActionSet actionSet = Edit.GetActionSet(_argument.RowIndex);
				if (actionSet != null)
				{
					expression = actionSet.AddAction(_argument.ColumnIndex - Edit.ConditionCount).Expression;
				}
			}
			if (expression == null)
			{
				// Reached for an empty condition cell, or an action row with no action set.
				throw new InvalidOperationException();
			}
			expression.SetParameterText(_argument.ArgumentIndex, _text);
		}
	}
}
