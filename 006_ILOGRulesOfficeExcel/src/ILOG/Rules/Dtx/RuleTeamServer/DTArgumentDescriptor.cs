namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// One argument of a body cell, as a sheet cell indexed "row.column.argument" shows it; the
	/// column is counted over all columns, conditions then actions.
	/// </summary>
	public class DTArgumentDescriptor : DTGridDescriptor
	{
		private readonly int _row;
		private readonly int _argument;

		public DTArgumentDescriptor(int row, int column, int argument) : base(DTGridType.Argument, column)
		{
			_row = row;
			_argument = argument;
		}

		public int RowIndex
		{
			get { return _row; }
		}

		public int ArgumentIndex
		{
			get { return _argument; }
		}
	}
}
