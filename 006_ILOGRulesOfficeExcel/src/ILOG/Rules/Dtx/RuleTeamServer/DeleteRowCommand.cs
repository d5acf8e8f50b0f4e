namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Deletes the row of a cell: the last condition of the row.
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
			Document.RemoveCondition(GetRowCondition(_cell));
		}
	}
}
