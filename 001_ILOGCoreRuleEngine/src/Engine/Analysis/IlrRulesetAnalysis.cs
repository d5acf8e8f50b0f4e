using System.ComponentModel;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Analysis
{
	/// <summary>
	/// Analysis of a whole ruleset: which classes and members its actions insert, retract or
	/// update, and from that which rules can be iterated and which can run on a static agenda.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetAnalysis
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleSetBase ruleset;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrModelAnalysis modelAnalysis;

		/// <summary>
		/// Analyses the action parts, functions and tasks of the ruleset once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetAnalysis(RuleSetBase ruleset)
		{
			this.ruleset = ruleset;
			modelAnalysis = new IlrRuleBodyAnalyser().Analyse(ruleset);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrModelAnalysis GetModelAnalysis()
		{
			return modelAnalysis;
		}

		/// <summary>
		/// A rule is iterable when no action of the ruleset changes what its conditions match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsIterableRule(RuleBase rule)
		{
			return new IlrRuleConditionAnalyser().IsIteratedRule(rule, modelAnalysis);
		}

		/// <summary>
		/// The static agenda evaluates a rule's priority once for all its instances, so the
		/// priority must not read the objects matched by the conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SupportStaticAgenda(RuleBase rule)
		{
			IlrRtValue priority = rule.GetPriority();
			if (priority == null)
			{
				return true;
			}
			IlrRtConditionCollector collector = new IlrRtConditionCollector();
			collector.CollectValue(priority);
			return collector.Size() == 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SupportStaticAgenda()
		{
			RuleBase[] rules = ruleset.GetAllRules();
			for (int i = 0; i < rules.Length; i++)
			{
				if (!SupportStaticAgenda(rules[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
