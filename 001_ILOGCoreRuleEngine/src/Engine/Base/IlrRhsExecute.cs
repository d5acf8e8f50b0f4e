namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Block of statements run in order, with its own scope.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsExecute : IlrRtBaseStatement
	{
		public IlrRtStatement[] statements;
		public IlrRhsExecute(IlrRtStatement[] statements)
		{
			this.statements = statements;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
