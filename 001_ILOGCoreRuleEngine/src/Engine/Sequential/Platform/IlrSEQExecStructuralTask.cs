/*
 * Extends the dynamic task so that its matcher runs a structural program. Once the inherited check
 * succeeds, the matcher is cast to IlrAbstractStructuralTupleMatcher and given the program, and
 * body execution activates rules before matching working memory through it.
 */
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQExecStructuralTask : IlrSEQExecDynamicTask {
		private IlrSEQRTProgram program;
		public IlrSEQExecStructuralTask(IlrExecRuleTask task, IlrSEQRTProgram program):base(task) {
			this.program = program;
		}
		public override bool ComputeTupleMatcher(RuleEngineBase context) {
			bool res = base.ComputeTupleMatcher(context);
			if (res) {
				IlrTupleMatcher matcher = GetTupleMatcher(context);
				// The cast throws InvalidCastException if the matcher obtained for this context is
				// not a structural one.
				IlrAbstractStructuralTupleMatcher tupleMatcher = ((IlrAbstractStructuralTupleMatcher) matcher);
				tupleMatcher.SetProgram(program);
			}
			return res;
		}
		protected internal override int ExecuteBodyOnWorkingMemory(RuleEngineBase context) {
			IlrTupleMatcher matcher = GetTupleMatcher(context);
			IlrAbstractStructuralTupleMatcher tupleMatcher = ((IlrAbstractStructuralTupleMatcher) matcher);
			ActivateRules(context, tupleMatcher);
			return tupleMatcher.MatchWorkingMemory();
		}
	}
}
