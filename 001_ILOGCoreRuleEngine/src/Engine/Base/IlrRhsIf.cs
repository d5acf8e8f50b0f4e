namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Runs statements when test holds, else elseBlock.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsIf : IlrRtBaseStatement
	{
		public IlrRtTest test;
		public IlrRtStatement[] statements;
		/// <summary>
		/// Statements run when the test fails; null when there is no else part.
		/// </summary>
		public IlrRtStatement[] elseBlock;
		public IlrRhsIf(IlrRtTest test, IlrRtStatement[] statements, IlrRtStatement[] elseBlock)
		{
			this.test = test;
			this.statements = statements;
			this.elseBlock = elseBlock;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
