namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// An action column of a decision-table view.
	/// </summary>
	public class DTActionColumnDescriptor : DTColumnDescriptor
	{
		public DTActionColumnDescriptor(IDTColumn column) : base(column)
		{
		}

		/// <summary>
		/// The action of the column, its arguments as place holders.
		/// </summary>
		public string Statement
		{
			get { return ExpressionText; }
			set { ExpressionText = value; }
		}
	}
}
