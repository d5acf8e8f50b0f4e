namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// A place of the decision-table grid: a column header or a body cell. Condition columns
	/// come first; an action place is indexed from the first action column.
	/// </summary>
	public abstract class DTGridDescriptor
	{
		private readonly DTGridType _type;
		private readonly int _column;

		protected DTGridDescriptor(DTGridType type, int column)
		{
			_type = type;
			_column = column;
		}

		public DTGridType ElementType
		{
			get { return _type; }
		}

		public int ColumnIndex
		{
			get { return _column; }
		}

		/// <summary>
		/// The index of the column over all columns, conditions then actions.
		/// </summary>
		internal int GetTableColumn(int conditionCount)
		{
			return _type == DTGridType.Action || _type == DTGridType.ActionCell ? _column + conditionCount : _column;
		}
	}
}
