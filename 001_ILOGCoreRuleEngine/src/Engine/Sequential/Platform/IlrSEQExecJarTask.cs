/*
 * Exposes a compiled sequential task's reflect, properties, class driver, structural program and
 * matcher type by delegating to the wrapped IlrSEQJarTask. The task is not run directly: its run
 * methods throw NotSupportedException. Execution goes through GetRunner, which builds a new
 * IlrExecSequentialJarRunner on each call.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQExecJarTask : IlrExecTaskImpl {
		private IlrSEQJarTask jarTask;
		private IlrSEQExecJarTask():this(null) {}
		public IlrSEQExecJarTask(IlrSEQJarTask jarTask) {
			this.jarTask = jarTask;
		}
		public IlrSEQJarTask GetJarTask() {
			return jarTask;
		}
		internal IlrSEQTaskFactory GetTaskFactory() {
			return jarTask.GetTaskFactory();
		}
		public IlrReflect GetReflect() {
			return jarTask.GetReflect();
		}
		public IlrSEQJarFile.SEQProperties GetJarProperties() {
			return jarTask.GetJarProperties();
		}
		public IlrJitterClassDriver GetClassDriver() {
			return jarTask.GetClassDriver();
		}
		public IlrSEQRTProgram GetStructuralProgram() {
			return jarTask.GetStructuralProgram();
		}
		public Type GetNativeMatcherClass() {
			return jarTask.GetNativeMatcherClass();
		}
		public void RunInitialActions() {
			throw new NotSupportedException();
		}
		public int RunBody(RuleEngineBase context) {
			throw new NotSupportedException();
		}
		public void RunFinalActions() {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Every call builds a separate runner, which creates and configures its own matcher for
		/// the given context.
		/// </summary>
		public IlrTaskRunner GetRunner(RuleEngineBase context) {
			return new IlrExecSequentialJarRunner(this, context);
		}
	}
}
