namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// A condition column of a decision-table view.
	/// </summary>
	public class DTConditionColumnDescriptor : DTColumnDescriptor
	{
		public DTConditionColumnDescriptor(IDTColumn column) : base(column)
		{
		}

		/// <summary>
		/// The test of the column, its arguments as place holders.
		/// </summary>
		public string Predicate
		{
			get { return ExpressionText; }
			set { ExpressionText = value; }
		}
	}
}
