namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Loop that runs initBlock once, then statements and stepBlock while test holds.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsFor : IlrRtBaseStatement
	{
		public IlrRtStatement[] initBlock;
		/// <summary>
		/// Loop condition; null loops until a break.
		/// </summary>
		public IlrRtTest test;
		public IlrRtStatement[] stepBlock;
		public IlrRtStatement[] statements;
		public IlrRhsFor(IlrRtStatement[] initBlock, IlrRtTest test, IlrRtStatement[] stepBlock, IlrRtStatement[] statements)
		{
			this.initBlock = initBlock;
			this.test = test;
			this.stepBlock = stepBlock;
			this.statements = statements;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
