/*
 * Adds two test lists to a test condition, discs and joins, filled by NewDiscTest and NewJoinTest.
 * It also holds an enumerator value paired with a clause string.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using ILOG.J2CsMapping.Collections;
using System.Collections;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrRtClassCondition : IlrRtTestCondition
	{
		public bool eventCondition;
		public string clause;
		public IlrRtValue enumerator;
		public ArrayList discs;
		public ArrayList joins;
		public IlrRtClassCondition(RuleBase rule, IlrReflectClass clazz, int index) : base(rule, clazz, index)
		{
			joins = new ArrayList(5);
			discs = new ArrayList(5);
		}
		public void NewDiscTest(IlrRtTest test)
		{
			Collections.Add(discs, test);
		}
		public void NewJoinTest(IlrRtTest test)
		{
			Collections.Add(joins, test);
		}
		/// <summary>
		/// The clause and the enumerator are always replaced as a pair, so neither is left over
		/// from an earlier call.
		/// </summary>
		public void SetEnumerator(string clause_0, IlrRtValue enumerator_1)
		{
			clause = clause_0;
			enumerator = enumerator_1;
		}
	}
}
