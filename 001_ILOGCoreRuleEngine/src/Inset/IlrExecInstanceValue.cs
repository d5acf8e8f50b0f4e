/*
 * Value node that yields the instance held by the match context, env.instance, without evaluating
 * anything else. Explore hands the node to the explorer's ExploreValue.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecInstanceValue : IlrExecValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecInstanceValue()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			return env.instance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
      return explorer.ExploreValue(this);
		}
	}
}
