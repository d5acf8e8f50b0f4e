namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Adds a column before the column of a cell.
	/// </summary>
	public class AddColumnBeforeCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public AddColumnBeforeCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			int index = Edit.GetDefinition(_cell).DefinitionIndex ;
			if (_cell.ElementType == DTGridType.ConditionCell)
			{
				InsertConditionColumn(index);
			}
			else
			{
				Document.ActionDefinitions.Insert(index, null, string.Empty);
			}
		}
	}
}
