/*
 * Reads a named property from a rule object. GetValue evaluates obj0, casts the result to RuleBase
 * and asks it for the value of property.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecPropertyAccessValue : IlrExecValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string property;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue obj0;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecPropertyAccessValue(IlrExecValue obj0, string property)
		{
			this.property = property;
			this.obj0 = obj0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
            // The value must be a RuleBase. Any other type fails the cast with
            // InvalidCastException, and null fails at the call that follows.
            RuleBase ruleBase =  (RuleBase) this.obj0.GetValue(env);
            return ruleBase.GetPropertyValue(this.property);
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override object Explore(IlrExecValueExplorer explorer)
    {
      return explorer.ExploreValue(this);
    }
	}
}
