namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// A column of a decision-table view.
	/// </summary>
	public interface IDTColumn
	{
		DTDefinition Definition { get; }

		IDTable IDTable { get; }

		int ParametersCount { get; }

		DTExpressionInstance GetExpressionInstanceAtRow(int rowIndex);

		/// <summary>
		/// Sets the expression of a row, or of the column itself for a negative row.
		/// </summary>
		void SetExpressionText(int rowIndex, string newText);

		void ShowHelp(string helpKeyword);
	}
}
