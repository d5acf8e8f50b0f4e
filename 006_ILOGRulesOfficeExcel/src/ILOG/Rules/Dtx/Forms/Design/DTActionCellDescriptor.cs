namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// An action cell of a decision-table view.
	/// </summary>
	public class DTActionCellDescriptor : DTCellDescriptor
	{
		private readonly DTAction _action;

		public DTActionCellDescriptor(IDTable table, DTAction action)
			: base(table, DTUtilities.GetIndexOfActionSet(action.ActionSet), action.DefinitionIndex + table.ConditionColumnCount)
		{
			_action = action;
		}

		public DTActionCellDescriptor(IDTable table, int row, int column)
			: base(table, row, column)
		{
			DTActionSet actionSet = table.GetActionSetAt(row);
			// A row with no action set leaves the cell without an action.
			_action = actionSet == null ? null : actionSet.GetActionForDefinition(column - table.ConditionColumnCount);
		}

		protected override DTExpressionInstanceHolder Holder
		{
			get { return _action; }
		}
	}
}
