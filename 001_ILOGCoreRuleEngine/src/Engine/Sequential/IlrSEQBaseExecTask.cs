using System;
using System.ComponentModel;
using System.Reflection;

using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;

using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// This class extends the <code>IlrExecTaskImpl</code> class and implements
    /// all the methods that are common to all the types of
    /// <code>IlrSEQExecTask</code>.
    /// </summary>
    /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQBaseExecTask : IlrExecTaskImpl
    {
        /// <summary>
        /// These values are compared with task.GetFiring() in ComputeTupleMatcher. Any other value
        /// leaves the matcher's matching-all flag and firing limit unchanged.
        /// </summary>
        private const int FiringMatchingRules = 1;

        private const int FiringOncePerObjectSet = 0;

        /// <summary>
        /// This public field holds the class driver passed to the
        /// constructor of the compiled tuple matcher.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrJitterClassDriver classDriver;
        
        /// <summary>
        /// This public field is used to access the debuggers for all the tasks
        /// when they are accessed via reflection.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrJitterDebuggerMap debuggerMap;

        /// <summary>
        /// This is the execution task corresponding to this
        /// compiled execution task.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecRuleTask task;

        /// <summary>
        /// This public field is used to distinguish a single task from a ruleset.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTupleMatcherRulesetJitter rulesetJitter;
        
        /// <summary>
        /// This public builder is the internal builder inherited from
        /// the jit tasks.
        /// </summary>
        /// 
        /// <param name="task_0">
        /// The execution task corresponding to this tuple matcher jitter.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQBaseExecTask(IlrExecRuleTask task_0)
        {
            classDriver = null;
            debuggerMap = null;
            task = task_0;
            rulesetJitter = null;
        }

        /// <summary>
        /// This protected internal function is used to compute the iterator
        /// from the action context defined in the task.
        /// </summary>
        /// 
        /// <param name="env">
        /// A pointer to the action context.
        /// </param>
        /// 
        /// <returns>
        /// The defined tuple iterator or null if the rule has no iterator value.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrTupleIterator ComputeIterator(IlrMatchContext env)
        {
            IlrExecValue iteratorValue = task.GetIteratorValue();
            if (iteratorValue != null) {
                // The cast throws if the value computed from the context is not an
                // IlrTupleIterator.
                return (IlrTupleIterator)iteratorValue.GetValue(env);
            }
            return null;
        }

        /// <summary>
        /// This public function is used to run the initial actions
        /// (clear, reset, etc) of the current task.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void RunInitialActions()
        {
            
        }

        /// <summary>
        /// This public function is used to run the matching body
        /// of the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int RunBody(RuleEngineBase context)
        {
            // The body runs only when a matcher could be found or built. If it can't, the task
            // reports zero firings.
            bool ok = ComputeTupleMatcher(context);
            if (ok) {
                return ExecuteBody(context);
            }
            return 0;
        }

        /// <summary>
        /// This public function is used to get the runner
        /// corresponding to the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        /// <returns>
        /// The runner of the current task.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTaskRunner GetRunner(RuleEngineBase context)
        {
            IlrTaskEngine eng = context.GetTaskEngine();
            return new IlrExecSequentialTaskRunner(task, eng);
        }

        /// <summary>
        /// This protected internal function is used to reset the activations
        /// of the rules corresponding to the currently associated task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        /// <param name="tupleMatcher">
        /// The tuple matcher of the compiled execution tasks.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void ActivateRules(
            RuleEngineBase context, IlrTupleMatcher tupleMatcher)
        {
            // A task without a rule selector has a dynamic body and skips activation. Otherwise
            // the matcher is assumed to be an IlrDynamicTupleMatcher, and the cast throws if it
            // isn't.
            bool isDynamicBodyTask = task.GetRuleSelector() == null;
            if (!isDynamicBodyTask) {
                RuleBase[] rules = task.GetRules(context);
                ((IlrDynamicTupleMatcher)tupleMatcher).ActivateRules(rules);
            }
        }

        /// <summary>
        /// This function is used to execute instructions on tuples.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal int ExecuteBody(RuleEngineBase context)
        {
            IlrExecValue iteratorValue = task.GetIteratorValue();
            // An iterator expression on the task takes priority. Working memory is scanned only
            // when the task defines no iterator.
            if (iteratorValue != null) {
                return ExecuteBodyOnIterator(context);
            } else {
                return ExecuteBodyOnWorkingMemory(context);
            }
        }

        /// <summary>
        /// This protected internal function is used to spread updated
        /// tuples into the processed rules.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal int ExecuteBodyOnIterator(
            RuleEngineBase context)
        {
            IlrTupleMatcher tupleMatcher = GetTupleMatcher(context);
            IlrTupleMatcherDefinition definition = 
                GetMatcherDefinition(context);
            int size = definition.GetObjectClassCount();
            // One array is reused for every tuple, sized to the number of object classes in the
            // definition. Next overwrites it on each step, so the matcher must not keep a
            // reference to it.
            object[] objects = new object[size];
            // The iterator is not checked for null here. This path is reached only when the task
            // has an iterator value, but a value that evaluates to null would throw on HasNext.
            IlrTupleIterator iter = ComputeIterator(context.GetActionContext());
            int limit = tupleMatcher.GetFiringLimit();
            int firings = 0;
            ActivateRules(context, tupleMatcher);
            // A limit of zero means no limit, and every tuple is matched.
            if (limit == 0) {
                while (iter.HasNext()) {
                    iter.Next(objects);
                    firings += tupleMatcher.MatchObjects(objects);
                }
            } else {
                while (iter.HasNext()) {
                    iter.Next(objects);
                    firings += tupleMatcher.MatchObjects(objects);
                    // The early stop applies only in matching-all mode, and it happens after the
                    // tuple that reaches the limit has been matched, so the count can go past the
                    // limit. In once-per-object-set mode the loop always runs to the end, and the
                    // limit is left to the matcher itself.
                    if (tupleMatcher.IsMatchingAll() &&
                        firings >= limit) { 
                        break;
                    }
                }
            }
            return firings;
        }

        /// <summary>
        /// This protected internal function is used to spread updated
        /// tuples into the processed tasks.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual int ExecuteBodyOnWorkingMemory(
            RuleEngineBase context)
        {
            IlrTupleMatcher tupleMatcher = GetTupleMatcher(context);
            IlrTupleMatcherDefinition definition = 
                GetMatcherDefinition(context);
            IlrReflectClass[] classes = definition.GetObjectClasses();
            IlrWorkingMemoryTupleIterator iter = 
                new IlrWorkingMemoryTupleIterator(classes, context, 
                                                  tupleMatcher);
            // Rules are activated before iteration starts, so the matcher sees the current rule
            // set for every tuple.
            ActivateRules(context, tupleMatcher);
            return iter.Iterate();
        }

        /// <summary>
        /// This public function is used to run the final actions
        /// (clear, reset, etc) of the current task.
        /// </summary>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void RunFinalActions()
        {
            
        }

        /// <summary>
        /// This public function is used to initialize the tuple matcher
        /// of the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool ComputeTupleMatcher(RuleEngineBase context)
        {
            IlrTupleMatcher tupleMatcher = (IlrTupleMatcher)
                context.GetTupleMatcher(task);
            // A cached matcher is reused unless the task has a dynamic body with neither a domain
            // value nor a scope. In that case a new matcher is built on every call and replaces
            // the cached one.
            if (tupleMatcher != null &&
                (!task.GetDynamicBody() ||
                 task.GetDomainValue() != null || task.GetScope() != null)) {
                return true;
            }
            // When no generated class is available, the task cannot run and the method returns
            // false.
            Type matcherClass = GetJitClass(context);
            if (matcherClass == null) {
                return false;
            }
            try {
                // GetJitConstructor may return null if no constructor fits. The invoke then fails
                // inside the try block, and the method returns false.
                ConstructorInfo constructor = 
                    GetJitConstructor(matcherClass, context);
                tupleMatcher = (IlrTupleMatcher)
                    Helper.Invoke(constructor, new object[] { context, classDriver });
                // The debugger is attached before the matcher is cached, so later lookups through
                // the context see it already in place.
                if (debuggerMap != null) {
                    // Attach a tuple matcher debugger.
                    IlrJitterDebugger debugger = 
                        new IlrJitterDebugger(debuggerMap, context);
                    tupleMatcher.SetDebugger(debugger);
                }
                context.SetTupleMatcher(task, tupleMatcher);
            } catch (Exception t) {
                Console.Error.WriteLine(t.StackTrace);
                return false;
            }
            // Matching is ordered when the task names a value or classes to match on, and
            // unordered otherwise.
            if (task.GetMatchOnValue() != null ||
                task.GetMatchOnClasses(context) != null) {
                tupleMatcher.SetOrderedMatch(true);
            } else {
                tupleMatcher.SetOrderedMatch(false);
            }
            // Firing options are set again each time the matcher is freshly built. A reused
            // matcher keeps the options it already has.
            switch (task.GetFiring()) {
                case FiringOncePerObjectSet: {
                    int limit = task.GetFiringLimit();
                    tupleMatcher.SetMatchingAll(false);
                    tupleMatcher.SetFiringLimit(limit);
                }
                    break;
                case FiringMatchingRules: {
                    int limit = task.GetFiringLimit();
                    tupleMatcher.SetMatchingAll(true);
                    tupleMatcher.SetFiringLimit(limit);
                }
                    break;
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ConstructorInfo GetJitConstructor(Type matcherClass, 
                                                  RuleEngineBase context)
        {
            ConstructorInfo[] constructors = matcherClass.GetConstructors();
            for (int i = 0; i < constructors.Length; i++) {
                ConstructorInfo constructor = constructors[i];
                Type[] types = new IlrMethodInfoAdapter(
                    constructor.GetParameters()).GetTypes();
                // Only a constructor with exactly two parameters can be chosen: one accepting the
                // context first and one accepting classDriver second. If classDriver is null,
                // IsInstanceOfType returns false, so no constructor matches.
                if (types.Length == 2) {
                    Type type_0 = types[0];
                    Type type_1 = types[1];
                    if (type_0.IsInstanceOfType(context) &&
                            type_1.IsInstanceOfType(classDriver)) {
                        return constructor;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// This public function is used get the tuple matcher
        /// corresponding to the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        /// <returns>
        /// The tuple matcher of the current task.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTupleMatcher GetTupleMatcher(RuleEngineBase context)
        {
            return (IlrTupleMatcher)context.GetTupleMatcher(task);
        }

        /// <summary>
        /// This public function is used get the jitter class
        /// corresponding to the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        /// <returns>
        /// The jitter class of the current task.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type GetJitClass(RuleEngineBase context)
        {
            return context.GetJitClass(task);
        }

        /// <summary>
        /// This public function is used get the tuple matcher definition
        /// corresponding to the current task.
        /// </summary>
        /// 
        /// <param name="context">
        /// The context main object.
        /// </param>
        /// 
        /// <returns>
        /// The tuple matcher definition of the current task.
        /// </returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTupleMatcherDefinition GetMatcherDefinition(
            RuleEngineBase context)
        {
            return (IlrTupleMatcherDefinition)
                context.GetMatcherDefinition(task);
        }
    }
}
