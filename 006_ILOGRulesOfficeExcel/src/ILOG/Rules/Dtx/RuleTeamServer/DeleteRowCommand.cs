namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Deletes the rows of a cell: its condition with the rows under it; for an action cell, the last
	/// condition of its row.
	/// </summary>
	public class DeleteRowCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public DeleteRowCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			Document.RemoveCondition(GetCondition(_cell));
		}
	}
}
