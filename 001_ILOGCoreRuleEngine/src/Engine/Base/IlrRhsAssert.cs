namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Action that inserts objectValue into the working memory after running statements on it, as a logical or event insertion when asked.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsAssert : IlrRtBaseStatement
	{
		public IlrRtValue objectValue;
		public IlrRtStatement[] statements;
		public bool logical;
		public bool assertEvent;
		/// <summary>
		/// Time of an event insertion; null when none is given.
		/// </summary>
		public IlrRtValue timestamp;
		/// <summary>
		/// Holds whatever SetExtendedValue stored; nothing reads it back.
		/// </summary>
		internal IlrRtExtendedValue extendedValue;
		public IlrRhsAssert(IlrRtValue value_ren, IlrRtStatement[] statements, bool logical, bool assertEvent, IlrRtValue timestamp)
		{
			objectValue = value_ren;
			this.statements = statements;
			this.logical = logical;
			this.assertEvent = assertEvent;
			this.timestamp = timestamp;
		}
		public void SetExtendedValue(IlrRtExtendedValue extvalue)
		{
			extendedValue = extvalue;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
