/*
 * Decides whether a rule task has a usable tuple matcher: with a domain value or scope, a non-null
 * matcher from GetTupleMatcher is enough and the base check is skipped; otherwise only the base
 * class decides.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQExecDynamicTask : IlrSEQExecTask {
		internal IlrSEQExecDynamicTask(IlrExecRuleTask task):base(task) {}
		public override bool ComputeTupleMatcher(RuleEngineBase context) {
			if (task.GetDomainValue() != null || task.GetScope() != null) {
				IlrTupleMatcher matcher = GetTupleMatcher(context);
				return matcher != null || base.ComputeTupleMatcher(context);
			}
			else {
				return base.ComputeTupleMatcher(context);
			}
		}
	}
}
