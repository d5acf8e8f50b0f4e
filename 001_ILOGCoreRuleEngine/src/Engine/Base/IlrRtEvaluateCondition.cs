/*
 * Represents a test condition on the given rule at the given index that is built with no test.
 * Condition explorers reach it through their overload for this type.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtEvaluateCondition : IlrRtTestCondition
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtEvaluateCondition(RuleBase rule, int index) : base(rule, null, index)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreCondition(IlrConditionExplorer explorer)
		{
			return explorer.ExploreCondition(this);
		}
	}
}
