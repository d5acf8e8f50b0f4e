namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Leaves the innermost enclosing loop.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsBreak : IlrRtBaseStatement
	{
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
