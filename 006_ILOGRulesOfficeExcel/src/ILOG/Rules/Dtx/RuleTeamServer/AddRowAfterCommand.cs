namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Adds a row after the condition of a cell: a new condition of its column, just after it.
	/// </summary>
	public class AddRowAfterCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public AddRowAfterCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			DTCondition condition = GetCondition(_cell);
			DTPartition partition = condition.Partition;
			DTCondition added = partition.AddCondition(null, null);
			partition.InsertAfter(added, condition);
		}
	}
}
