namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// When a rule task stops firing ("None", "Rule", "RuleInstance").
	/// </summary>
	public enum IlrRFExitCriteria
	{
		NONE,
		RULE,
		RULEINSTANCE
	}
}
