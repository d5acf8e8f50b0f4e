/*
 * Adds a class builder and a sequential task field to IlrSEQBaseExecTask; both are internal, and
 * this constructor leaves them at their defaults.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Jit.CodeDom;
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQExecTask : IlrSEQBaseExecTask {
		internal ClassBuilder jitClassBuilder;
		internal IlrSEQTask seqTask;
		public IlrSEQExecTask(IlrExecRuleTask task) : base(task) {}
	}
}
