/*
 * Serializable base of rule conditions: each one knows its rule, its position index and its class,
 * and creates an object value that refers back to it.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Serializable]
	public abstract class IlrRtCondition
	{
		public RuleBase rule;
		public int index;
		public IlrReflectClass clazz;
		public IlrRtObjectValue currentObject;
		public abstract object ExploreCondition(IlrConditionExplorer explorer);
		public IlrRtCondition(RuleBase rule_0, IlrReflectClass clazz_1, int index_2)
		{
			rule = rule_0;
			index = index_2;
			clazz = clazz_1;
			currentObject = new IlrRtObjectValue(this, clazz_1);
		}
		/// <summary>
		/// Positive when this condition's index is above cond's; for example, indexes 3 and 1 give
		/// 2.
		/// </summary>
		public int GetPrecedence(IlrRtCondition cond)
		{
			return index - cond.index;
		}
	}
}
