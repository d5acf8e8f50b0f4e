namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A condition cell of a decision-table view.
	/// </summary>
	public interface IDTCell
	{
		DTCondition Condition { get; }

		DTConditionDefinition ConditionDefinition { get; }

		/// <summary>
		/// The condition on the same row in the column before; null in the first column.
		/// </summary>
		DTCondition ParentCondition { get; }

		/// <summary>
		/// The cell below this one (below its merged rows); null at the end of the table.
		/// </summary>
		IDTCell NextIDTCell { get; }

		int[] GetRows(IDTable table);
	}
}
