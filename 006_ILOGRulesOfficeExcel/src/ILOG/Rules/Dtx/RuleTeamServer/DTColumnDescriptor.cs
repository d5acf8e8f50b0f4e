namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// The header of a column of the decision-table grid: a cell above the rows (row -1).
	/// </summary>
	public class DTColumnDescriptor : DTCellDescriptor
	{
		/// <summary>
		/// A column given by its index over all columns, conditions then actions.
		/// </summary>
		public DTColumnDescriptor(int column) : base(DTGridType.Column, -1, column)
		{
		}

		public DTColumnDescriptor(DTGridType type, int column) : base(type, -1, column)
		{
		}
	}
}
