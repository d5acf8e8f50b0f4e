namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// A cell of the decision-table grid: a row of the body (from 0) and a condition or action column.
	/// </summary>
	public class DTCellDescriptor : DTGridDescriptor
	{
		private readonly int _row;

		public DTCellDescriptor(DTGridType type, int row, int column) : base(type, column)
		{
			_row = row;
		}

		public int RowIndex
		{
			get { return _row; }
		}
	}
}
