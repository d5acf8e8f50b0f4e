namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// The predicate of a column as its editor form edits it.
	/// </summary>
	public class DTColumnPredicateDescriptor : DTColumnExpressionDescriptor
	{
		public DTColumnPredicateDescriptor(IDTColumn column) : base(column)
		{
		}

		public override string HelpKeyword
		{
			get { return "DTColumnPredicate"; }
		}
	}
}
