/*
 * Runs a sequential task whose matcher class, class driver, structural program and properties come
 * from an IlrSEQExecJarTask. Construction creates the matcher by reflection with the context and
 * driver and applies the firing-all and firing-limit settings. It also fixes how RunBody works: a
 * structural matcher receives the program and matches working memory itself, and any other matcher
 * is driven by an IlrWorkingMemoryTupleIterator over the matched classes. Rule activation works
 * only when the matcher is an IlrDynamicTupleMatcher; otherwise those methods throw
 * NotSupportedException.
 */
using System;
using System.Reflection;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrExecSequentialJarRunner : IlrRuleTaskRunner, IlrTaskRunner {
		private RuleEngineBase context;
		private IlrTupleMatcher tupleMatcher;
		private IlrDynamicTupleMatcher dynamicTupleMatcher;
		private IlrAbstractStructuralTupleMatcher structuralTupleMatcher;
		private IlrWorkingMemoryTupleIterator wmTupleIterator;
		private IlrExecSequentialJarRunner() {
			context = null;
			tupleMatcher = null;
			dynamicTupleMatcher = null;
			structuralTupleMatcher = null;
			wmTupleIterator = null;
		}
		public IlrExecSequentialJarRunner(IlrSEQExecJarTask execJarTask, RuleEngineBase context) {
			this.context = context;
			tupleMatcher = null;
			dynamicTupleMatcher = null;
			structuralTupleMatcher = null;
			wmTupleIterator = null;
			Initialize(execJarTask, context);
		}
		private void Initialize(IlrSEQExecJarTask execJarTask, RuleEngineBase context) {
			try {
				IlrReflect reflect = execJarTask.GetReflect();
				IlrSEQJarFile.SEQProperties props = execJarTask.GetJarProperties();
				Type matcherClass = execJarTask.GetNativeMatcherClass();
				IlrJitterClassDriver driver = execJarTask.GetClassDriver();
				IlrSEQRTProgram program = execJarTask.GetStructuralProgram();
				// This local shadows the field, which is assigned only after the firing settings
				// have been applied.
				IlrTupleMatcher tupleMatcher = NewMatcher(matcherClass, context, driver);
				bool all = props.GetFiringAll();
				int limit = props.GetFiringLimit();
				IlrReflectClass[] matchedClasses = props.GetMatchedClasses(reflect);
				tupleMatcher.SetMatchingAll(all);
				tupleMatcher.SetFiringLimit(limit);
				this.tupleMatcher = tupleMatcher;
				if (tupleMatcher is IlrDynamicTupleMatcher) {
					dynamicTupleMatcher = ((IlrDynamicTupleMatcher) tupleMatcher);
				}
				if (tupleMatcher is IlrAbstractStructuralTupleMatcher) {
					structuralTupleMatcher = ((IlrAbstractStructuralTupleMatcher) tupleMatcher);
					structuralTupleMatcher.SetProgram(program);
				}
				else {
					wmTupleIterator = new IlrWorkingMemoryTupleIterator(matchedClasses, context, tupleMatcher);
				}
			}
			catch (Exception exc) {
				UserRuntimeException error = new UserRuntimeException(exc);
				throw error;
			}
		}
		private static IlrTupleMatcher NewMatcher(Type clazz, RuleEngineBase context, IlrJitterClassDriver classDriver) {
			// The matcher class needs a public constructor that accepts the context's runtime type
			// and an IlrJitterClassDriver, in that order.
			Type[] signature = new Type[] { context.GetType(), typeof(IlrJitterClassDriver) };
			ConstructorInfo constructor = clazz.GetConstructor(signature);
			object[] parameters = new object[] { context, classDriver };
			IlrTupleMatcher matcher = ((IlrTupleMatcher) constructor.Invoke(parameters));
			return matcher;
		}
		public void Reset(){
            throw new NotSupportedException();
		}
		public void SelectActiveRules() {
			if (dynamicTupleMatcher == null) {
				throw new NotSupportedException();
			}
			// Selection starts from the matcher's domain rules, and the selected subset is then
			// activated through SetActiveRules.
			RuleBase[] rules = dynamicTupleMatcher.GetDomainRules();
			RuleBase[] active = dynamicTupleMatcher.SelectRules(rules);
			SetActiveRules(active);
		}
		public void SetActiveRules(RuleBase[] rules) {
			if (dynamicTupleMatcher == null) {
				throw new NotSupportedException();
			}
			dynamicTupleMatcher.ActivateRules(rules);
		}
		public RuleEngineBase GetContext() {
			return context;
		}
		public TaskBase GetTask() {
			throw new NotSupportedException();
		}
		public void RunInitialActions() {
			tupleMatcher.RunInitialActions();
		}
		public void RunFinalActions() {
			tupleMatcher.RunFinalActions();
		}
		public int RunBody() {
			// Initialize sets either structuralTupleMatcher or wmTupleIterator, depending on
			// whether the matcher is structural; the count returned is whatever that target
			// reports.
			if (structuralTupleMatcher == null) {
				return wmTupleIterator.Iterate();
			}
			else {
				return structuralTupleMatcher.MatchWorkingMemory();
			}
		}
		public void SetActiveRules(String[] names) {
			if (dynamicTupleMatcher == null) {
				throw new NotSupportedException();
			}
			dynamicTupleMatcher.ActivateNamedRules(((System.String[]) names));
		}
		/// <summary>
		/// Matches the given objects with the matcher directly, without going through the
		/// working-memory iterator.
		/// </summary>
		public int RunBody(object[] objects) {
			return tupleMatcher.MatchObjects(((Object[]) objects));
		}
	}
}
