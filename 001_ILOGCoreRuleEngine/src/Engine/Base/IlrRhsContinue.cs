namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Goes on with the next turn of the innermost enclosing loop.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsContinue : IlrRtBaseStatement
	{
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
