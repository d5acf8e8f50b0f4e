namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// A row (rule) of a decision-table view: its action set.
	/// </summary>
	public class DTRowDescriptor : DTableComponent
	{
		private readonly IDTable _table;
		private readonly DTActionSet _actionSet;

		public DTRowDescriptor(IDTable table, DTActionSet actionSet)
		{
			_table = table;
			_actionSet = actionSet;
		}

		public string Comment
		{
			get { return _actionSet.Comment; }
			set { _actionSet.Comment = value; }
		}

		public override string GetComponentName()
		{
			return DTUtilities.GetElementPath(_actionSet);
		}
	}
}
