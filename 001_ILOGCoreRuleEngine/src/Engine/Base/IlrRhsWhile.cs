namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Loop that runs statements while test holds.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsWhile : IlrRtBaseStatement
	{
		/// <summary>
		/// The test is checked before each pass, so the statements may never run.
		/// </summary>
		public IlrRtTest test;
		public IlrRtStatement[] statements;
		public IlrRhsWhile(IlrRtTest test, IlrRtStatement[] statements)
		{
			this.test = test;
			this.statements = statements;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
