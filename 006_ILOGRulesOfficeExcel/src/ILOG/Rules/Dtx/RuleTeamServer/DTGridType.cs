namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// The kind of a place of the decision-table grid. A column header is a condition or an
	/// action column; <see cref="Column"/> is a column given by its index over all columns.
	/// </summary>
	public enum DTGridType
	{
		Condition,
		Action,
		ConditionColumn = Condition,
		ActionColumn = Action,
		Column,
		ConditionCell,
		ActionCell,
		Argument
	}
}
