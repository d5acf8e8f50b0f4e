namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Deletes the column of a cell.
	/// </summary>
	public class DeleteColumnCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public DeleteColumnCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			// The index counts within one list only: condition definitions for a condition cell,
			// action definitions for any other cell.
			int index = Edit.GetDefinition(_cell).DefinitionIndex;
			if (_cell.ElementType == DTGridType.ConditionCell)
			{
				Document.ConditionDefinitions.RemoveAt(index);
			}
			else
			{
				Document.ActionDefinitions.RemoveAt(index);
			}
		}
	}
}
