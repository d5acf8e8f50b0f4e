
/*
 * A continue statement with no state of its own; exploring it hands it to the explorer's
 * IlrContinueStatement overload for a result.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrContinueStatement : IlrBaseStatement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContinueStatement():base()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
