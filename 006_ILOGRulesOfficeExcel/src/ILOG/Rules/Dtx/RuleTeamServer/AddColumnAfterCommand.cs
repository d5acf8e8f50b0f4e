namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Adds a column after the column of a cell.
	/// </summary>
	public class AddColumnAfterCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public AddColumnAfterCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			int index = Edit.GetDefinition(_cell).DefinitionIndex + 1;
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
