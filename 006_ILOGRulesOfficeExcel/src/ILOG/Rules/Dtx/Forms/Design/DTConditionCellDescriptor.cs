namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// A condition cell of a decision-table view.
	/// </summary>
	public class DTConditionCellDescriptor : DTCellDescriptor
	{
		private readonly DTCondition _condition;

		public DTConditionCellDescriptor(IDTable table, DTCondition condition)
			: base(table, DTUtilities.GetIndexOfActionSet(condition.GetFirstActionSet()), condition.Partition.DefinitionIndex)
		{
			_condition = condition;
		}

		public DTConditionCellDescriptor(IDTable table, int row, int column)
			: base(table, row, column)
		{
			_condition = table.GetCellAt(row, column).Condition;
		}

		protected override DTExpressionInstanceHolder Holder
		{
			get { return _condition; }
		}

		/// <summary>
		/// The test of the condition, its arguments left as place holders.
		/// </summary>
		public string Operator
		{
			get { return _condition.Expression.ExpressionText; }
			set { _condition.Expression.SetExpressionText(value, true); }
		}
	}
}
