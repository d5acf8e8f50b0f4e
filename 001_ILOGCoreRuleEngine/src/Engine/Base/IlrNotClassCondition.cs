using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrNotClassCondition : IlrRtClassCondition
	{
		public IlrNotClassCondition(RuleBase rule, IlrReflectClass clazz, int index) : base(rule, clazz, index)
		{
		}
		/// <summary>
		/// Double dispatch: the explorer picks its overload for a not condition.
		/// </summary>
		public override object ExploreCondition(IlrConditionExplorer explorer)
		{
			return explorer.ExploreCondition(this);
		}
	}
}
