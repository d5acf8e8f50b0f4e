namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Adds an "otherwise" row at the end of the partition of a cell's condition.
	/// </summary>
	public class AddRowElseCommand : Command
	{
		private readonly DTCellDescriptor _cell;

		public AddRowElseCommand(DTCellDescriptor cell)
		{
			_cell = cell;
		}

		protected override void ExecuteCore()
		{
			DTCondition added = GetCondition(_cell).Partition.AddCondition(null, null);
			added.Expression.IsOtherwisePredicate = true;
		}
	}
}
