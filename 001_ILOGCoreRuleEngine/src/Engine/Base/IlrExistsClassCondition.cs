/*
 * Class condition with no state of its own; it differs from its base only in sending explorers to
 * the ExploreCondition overload for this type.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrExistsClassCondition : IlrRtClassCondition
	{
        public IlrExistsClassCondition(RuleBase rule, IlrReflectClass clazz, int index) : base(rule, clazz, index)
		{
		}
		public override object ExploreCondition(IlrConditionExplorer explorer)
		{
			return explorer.ExploreCondition(this);
		}
	}
}
