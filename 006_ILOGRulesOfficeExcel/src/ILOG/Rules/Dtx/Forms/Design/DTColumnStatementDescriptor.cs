namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// The statement of a column as its editor form edits it.
	/// </summary>
	public class DTColumnStatementDescriptor : DTColumnExpressionDescriptor
	{
		public DTColumnStatementDescriptor(IDTColumn column) : base(column)
		{
		}

		public override string HelpKeyword
		{
			get { return "DTColumnStatement"; }
		}
	}
}
