/*
 * Reports a usable tuple matcher when GetTupleMatcher returns one for the context; only when it
 * returns null does the base class decide.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	internal class IlrSEQExecStaticTask : IlrSEQExecTask {
		internal IlrSEQExecStaticTask(IlrExecRuleTask task):base(task) {}
		public override bool ComputeTupleMatcher(RuleEngineBase context) {
			IlrTupleMatcher matcher = GetTupleMatcher(context);
			return matcher != null || base.ComputeTupleMatcher(context);
		}
	}
}
