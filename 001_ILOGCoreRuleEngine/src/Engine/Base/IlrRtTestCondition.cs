/*
 * Test condition that adds two lists, tests and bindings, both created empty with room for five
 * entries.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRtTestCondition : IlrRtCondition
	{
		public ArrayList bindings;
		public ArrayList tests;
        public IlrRtTestCondition(RuleBase rule, IlrReflectClass clazz, int index) : base(rule, clazz, index)
		{
			tests = new ArrayList(5);
			bindings = new ArrayList(5);
		}
	}
}
