namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Adds a row before the condition of a cell: a new condition of its column, just before it.
	/// </summary>
	public class AddRowBeforeCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public AddRowBeforeCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			DTCondition condition = GetCondition(_cell);
			DTPartition partition = condition.Partition;
			DTCondition added = partition.AddCondition(null, null);
			partition.InsertBefore(added, condition);
		}
	}
}
