/*
 * Runs the body of a sequential rule task by feeding tuples of objects to a tuple matcher and
 * totalling the rule firings that MatchObjects reports. Reset builds the shared state from the
 * task: the matcher and its firing settings, the class for each tuple slot, and one object source.
 * That source is either a working-memory iterator or a tuple iterator that the task supplies. The
 * constructor runs Reset(false), so every public method finds the matcher ready. The
 * rule-selection methods either hand the rules to a dynamic matcher or store them on the context
 * and then call Reset, which rebuilds everything from the recompiled task. RunBody runs the main
 * loop, adds the task name to any exception's call stack trace, and brackets the run with debugger
 * calls when a debugger is present.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;

    /// <summary>
    /// Class IlrExecSequentialTaskRunner
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrExecSequentialTaskRunner : IlrExecRuleTaskRunner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IlrExecSequentialTaskRunner"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrExecSequentialTaskRunner()
        {
            this.tupleMatcher = null;
            this.dynamicTupleMatcher = null;
            this.abstractActionRunner = null;
            this.tupleClasses = null;
            this.tupleIterator = null;
            this.wmIterator = null;
            this.tuple = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IlrExecSequentialTaskRunner"/> class.
        /// </summary>
        /// <param name="execRuleTask">The exec rule task.</param>
        /// <param name="taskEngine">The task engine.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecSequentialTaskRunner(IlrExecRuleTask execRuleTask, IlrTaskEngine taskEngine)
            : base(execRuleTask, taskEngine)
        {
            this.tupleMatcher = null;
            this.dynamicTupleMatcher = null;
            this.abstractActionRunner = null;
            this.tupleClasses = null;
            this.tupleIterator = null;
            this.wmIterator = null;
            this.tuple = null;
            // Passing false builds the matcher and iterators without recompiling the task first,
            // while the public Reset passes true.
            this.Reset(false);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Reset()
        {
            // SelectActiveRules and both SetActiveRules overloads call this after the rules
            // change, so the matcher and iterators are rebuilt from the recompiled task.
            this.Reset(true);
        }

        /// <summary>
        /// Resets the specified recompile.
        /// </summary>
        /// <param name="recompile">if set to <c>true</c> [recompile].</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Reset(bool recompile)
        {
            // The firing mode, the match-on classes and the iterator value are read before any
            // recompilation, and the code below uses these values.
            ILOG.Rules.RuleEngineBase context = this.taskEngine.GetContext();
            IlrRuleTask rtRuleTask = this.execRuleTask.GetRtRuleTask();
            int firing = rtRuleTask.GetFiring();
            System.Collections.IList matchOnClasses = this.execRuleTask.GetMatchOnClasses(context);
            IlrExecValue iteratorValue = this.execRuleTask.GetIteratorValue();
            if (recompile)
            {
                // Compiling comes before GetTaskExecImpl and GetTupleMatcher, so both are fetched
                // after any recompilation.
                context.CompileRuleTask(this.execRuleTask);
            }

            IlrSEQBaseExecTask taskExecImpl = (IlrSEQBaseExecTask)context.GetTaskExecImpl(this.execRuleTask);
            // The runner only supports tasks whose execution implementation computes a tuple
            // matcher, and it throws NotSupportedException when ComputeTupleMatcher returns false.
            if (!(taskExecImpl.ComputeTupleMatcher(context) != false))
            {
                throw new System.NotSupportedException();
            }

            this.tupleMatcher = (IlrTupleMatcher)context.GetTupleMatcher(this.execRuleTask);
            // A firing mode of 1 sets matching-all to true and a mode of 0 sets it to false, and
            // both apply the task's firing limit. Any other value leaves the matcher's
            // matching-all flag and firing limit unchanged.
            switch (firing)
            {
                case 1:
                    {
                        int firingLimit = rtRuleTask.GetFiringLimit();
                        this.tupleMatcher.SetMatchingAll(true);
                        this.tupleMatcher.SetFiringLimit(firingLimit);
                        break;
                    }

                case 0:
                    {
                        int firingLimit1 = rtRuleTask.GetFiringLimit();
                        this.tupleMatcher.SetMatchingAll(false);
                        this.tupleMatcher.SetFiringLimit(firingLimit1);
                        break;
                    }
            }

            // The slot classes come from the task's match-on list when it has one, and otherwise
            // from the matcher definition. The tuple array gets one slot per class, so three
            // classes give a three-element tuple for the iterators to fill.
            if (matchOnClasses != null)
            {
                int count = matchOnClasses.Count;
                this.tupleClasses = new IlrReflectClass[count];

                for (int i = 0; i < count; i++)
                {
                    // Each list element must be an IlrReflectClass, and any other element makes
                    // this cast throw.
                    IlrReflectClass rc = (IlrReflectClass)matchOnClasses[i];
                    this.tupleClasses[i] = rc;
                }

                this.tuple = new object[count];
            }
            else
            {
                IlrTupleMatcherDefinition tupleMatcherDefinition = (IlrTupleMatcherDefinition)context.GetMatcherDefinition(this.execRuleTask);
                int objectClassCount = tupleMatcherDefinition.GetObjectClassCount();
                this.tupleClasses = new IlrReflectClass[objectClassCount];

                for (int i = 0; i < objectClassCount; i++)
                {
                    IlrReflectClass objectClassAt = tupleMatcherDefinition.GetObjectClassAt(i);
                    this.tupleClasses[i] = objectClassAt;
                }

                this.tuple = new object[objectClassCount];
            }

            // Exactly one of the two iterators is left non-null, and RunBodyAux chooses its path
            // by checking tupleIterator. Without an iterator value, the working-memory iterator
            // walks objects of the tuple classes itself. With one, the value is evaluated in the
            // engine's match context to get the tuple iterator.
            if (iteratorValue == null)
            {
                this.tupleIterator = null;
                this.wmIterator = new IlrWorkingMemoryTupleIterator(this.tupleClasses, context, this.tupleMatcher);
            }
            else
            {
                IlrMatchContext matchContext = this.taskEngine.GetMatchContext();
                this.tupleIterator = (IlrTupleIterator)iteratorValue.GetValue(matchContext);
                this.wmIterator = null;
            }

            // A non-null dynamicTupleMatcher lets the rule-selection methods change the active
            // rules directly. A null one sends them through the context, which requires a dynamic
            // body.
            if (this.tupleMatcher is IlrDynamicTupleMatcher)
            {
                this.dynamicTupleMatcher = (IlrDynamicTupleMatcher)this.tupleMatcher;
            }
            else
            {
                this.dynamicTupleMatcher = null;
            }

            // This reference is used only by RunBody, to fetch the debugger.
            if (this.tupleMatcher is IlrAbstractActionRunner)
            {
                this.abstractActionRunner = (IlrAbstractActionRunner)this.tupleMatcher;
            }
            else
            {
                this.abstractActionRunner = null;
            }
        }

        /// <summary>
        /// Selects the active rules.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void SelectActiveRules()
        {
            // With a dynamic matcher, the selector filters the domain rules and the result goes
            // through SetActiveRules, which takes its dynamic branch again. Without one, the
            // context runs the task's rule selector and Reset recompiles the task.
            if (this.dynamicTupleMatcher != null)
            {
                ILOG.Rules.RuleBase[] domainRules = this.dynamicTupleMatcher.GetDomainRules();
                ILOG.Rules.RuleBase[] s = this.dynamicTupleMatcher.SelectRules(domainRules);
                this.SetActiveRules(s);
            }
            else
            {
                IlrRuleTask rtRuleTask = this.execRuleTask.GetRtRuleTask();
                // A task without a dynamic body has no fallback here and throws
                // NotSupportedException.
                if (!(rtRuleTask.GetDynamicBody() != false))
                {
                    throw new System.NotSupportedException();
                }

                ILOG.Rules.RuleEngineBase context = this.GetContext();
                context.ExecuteRuleSelector(this.execRuleTask);
                this.Reset();
            }
        }

        /// <summary>
        /// Sets the active rules.
        /// </summary>
        /// <param name="rules">The rules.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void SetActiveRules(ILOG.Rules.RuleBase[] rules)
        {
            if (this.dynamicTupleMatcher != null)
            {
                this.dynamicTupleMatcher.ActivateRules(rules);
            }
            else
            {
                IlrRuleTask rtRuleTask = this.execRuleTask.GetRtRuleTask();
                if (!(rtRuleTask.GetDynamicBody() != false))
                {
                    throw new System.NotSupportedException();
                }

                ILOG.Rules.RuleEngineBase context = this.taskEngine.GetContext();
                ILOG.Rules.RuleBase[] currentRules = context.GetCurrentRules(this.execRuleTask);
                // A null current set always causes an update. An identical set skips SetRules and
                // the costly Reset. Otherwise the context receives the result of Copy(rules)
                // rather than the caller's array.
                if (currentRules == null || !AreIdentical(rules, currentRules))
                {
                    ILOG.Rules.RuleBase[] ruleArray = Copy(rules);
                    context.SetRules(this.execRuleTask, ruleArray);
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Runs the body.
        /// </summary>
        /// <returns>a number which represents the number of fired rules during calculation</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override int RunBody()
        {
            // A debugger exists only when the matcher is also an IlrAbstractActionRunner whose
            // GetDebugger returns non-null.
            IlrJitterDebugger debugger = this.abstractActionRunner == null ? null : this.abstractActionRunner.GetDebugger();
            if (debugger == null)
            {
                // On this path an IlrRuntimeException is rethrown after the entry "<task name>
                // body" is added to its call stack trace. Any other exception is first wrapped in
                // a UserRuntimeException, so callers only see the engine's runtime exception
                // types.
                try
                {
                    return this.RunBodyAux();
                }
                catch (IlrRuntimeException runtimeException)
                {
                    string name = this.execRuleTask.GetName();
                    this.taskEngine.AddCallStackTrace(runtimeException, name + " body", null);
                    throw runtimeException;
                }
                catch (System.Exception exception)
                {
                    ILOG.Rules.UserRuntimeException userRuntimeException = new ILOG.Rules.UserRuntimeException(exception);
                    string name = this.execRuleTask.GetName();
                    this.taskEngine.AddCallStackTrace(userRuntimeException, name + " body", null);
                    throw userRuntimeException;
                }
            }
            else
            {
                // The action key marks the task itself, with both numeric fields zero, on the
                // debugger's action stack for the length of the run.
                string name = this.execRuleTask.GetName();
                ILOG.CoreRuleEngine.Data.IlrActionKey actionKey = new ILOG.CoreRuleEngine.Data.IlrActionKey(name, 0, 0, ILOG.CoreRuleEngine.Data.IlrActionKey.Task);

                try
                {
                    // The push and the current-task setting come before the run, and the finally
                    // block undoes both even when RunBodyAux throws, so the debugger stack stays
                    // balanced.
                    debugger.PushActionKey(actionKey);
                    this.taskEngine.SetCurrentExecTask(this.execRuleTask);
                    return this.RunBodyAux();
                }
                catch (IlrRuntimeException runtimeException)
                {
                    this.taskEngine.AddCallStackTrace(runtimeException, name + " body", null);
                    throw runtimeException;
                }
                catch (System.Exception exception)
                {
                    ILOG.Rules.UserRuntimeException userRuntimeException = new ILOG.Rules.UserRuntimeException(exception);
                    this.taskEngine.AddCallStackTrace(userRuntimeException, name + " body", null);
                    throw userRuntimeException;
                }
                finally
                {
                    debugger.PopActionKey();
                    this.taskEngine.SetCurrentExecTask(null);
                }
            }
        }

        /// <summary>
        /// Runs the body aux.
        /// </summary>
        /// <returns>a number which represents the number of fired rules during calculation</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int RunBodyAux()
        {
            int iterate;
            if (this.tupleIterator == null)
            {
                // The working-memory iterator does its own matching and returns the number of
                // firings it counted.
                iterate = this.wmIterator.Iterate();
            }
            else
            {
                // This limit is the value that Reset read from the task and applied to the
                // matcher.
                int firingLimit = this.tupleMatcher.GetFiringLimit();
                int num = 0;
                try
                {
                    // A limit of zero means no limit, so every tuple the iterator yields is
                    // matched.
                    if (firingLimit == 0)
                    {
                        while (this.tupleIterator.HasNext())
                        {
                            this.tupleIterator.Next(this.tuple);
                            num += this.tupleMatcher.MatchObjects(this.tuple);
                        }
                    }
                    else
                    {
                        while (true)
                        {
                            if (!this.tupleIterator.HasNext())
                            {
                                break;
                            }
                            this.tupleIterator.Next(this.tuple);
                            num += this.tupleMatcher.MatchObjects(this.tuple);
                            // The limit is checked only after each tuple, so the total can go past
                            // it. For example, with a limit of 2 and tuples that fire 1 and then 3
                            // rules, the loop stops after the second tuple and returns 4.
                            if (num >= firingLimit)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // The finally block empties the reused tuple even when matching throws, so the
                    // array holds no objects between runs.
                    this.ClearTuple();
                }

                iterate = num;
            }

            return iterate;
        }

        /// <summary>
        /// Clears the tuple.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearTuple()
        {
            // The tuple is never null here, because both Reset branches allocate it.
            int length = this.tuple.Length;
            for (int i = 0; i < length; i++)
            {
                this.tuple[i] = null;
            }
        }

        /// <summary>
        /// Sets the active rules.
        /// </summary>
        /// <param name="names">The names.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void SetActiveRules(string[] names)
        {
            // Names are handed straight to a dynamic matcher. Otherwise they are resolved against
            // the context's ruleset, and the task is updated and reset only when the resolved
            // rules differ from the current ones.
            if (this.dynamicTupleMatcher != null)
            {
                this.dynamicTupleMatcher.ActivateNamedRules(names);
            }
            else
            {
                IlrRuleTask rtRuleTask = this.execRuleTask.GetRtRuleTask();
                if (!(rtRuleTask.GetDynamicBody() != false))
                {
                    throw new System.NotSupportedException();
                }

                ILOG.Rules.RuleEngineBase context = this.taskEngine.GetContext();
                ILOG.Rules.RuleSetBase ruleset = context.GetRuleset();
                ILOG.Rules.RuleBase[] namedRules = GetNamedRules(ruleset, names);
                ILOG.Rules.RuleBase[] currentRules = context.GetCurrentRules(this.execRuleTask);
                if (currentRules == null || !AreIdentical(namedRules, currentRules))
                {
                    // Unlike the RuleBase[] overload, this stores the array that GetNamedRules
                    // returned without copying it first.
                    context.SetRules(this.execRuleTask, namedRules);
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Runs the body.
        /// </summary>
        /// <param name="objects">The objects.</param>
        /// <returns>number of fired rules</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override int RunBody(object[] objects)
        {
            // Matches one caller-supplied tuple directly. This skips the iterators, the
            // firing-limit loop, the tuple clearing and the call-stack reporting that RunBody()
            // performs.
            return this.tupleMatcher.MatchObjects(objects);
        }

       #region Fields
        /// <summary>
        /// The tuple matcher
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTupleMatcher tupleMatcher;

        /// <summary>
        /// The dynamic tuple matcher
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDynamicTupleMatcher dynamicTupleMatcher;

        /// <summary>
        /// The abstract action runner
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrAbstractActionRunner abstractActionRunner;

        /// <summary>
        /// The tuple classes
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass[] tupleClasses;

        /// <summary>
        /// The tuple iterator
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTupleIterator tupleIterator;

        /// <summary>
        /// The wm iterator
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrWorkingMemoryTupleIterator wmIterator;

        /// <summary>
        /// The tuple
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private object[] tuple;
       #endregion
    }

    /// <summary>
    /// Class IlrFiringLimitReachedException
    /// </summary>
    [System.Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrFiringLimitReachedException:ILOG.J2CsMapping.RuntimeException{/// <summary>
 /// Initializes a new instance of the <see cref="IlrFiringLimitReachedException"/> class.
 /// </summary>
 [EditorBrowsable(EditorBrowsableState.Never)]
 public IlrFiringLimitReachedException(){
  }
/// <summary>
/// Fills in the stack trace.
/// </summary>
/// <returns>System.Exception</returns>
[EditorBrowsable(EditorBrowsableState.Never)]
 public System.Exception FillInStackTrace(){return this;
  }
}// end of class IlrFiringLimitReachedException
}// end of namespace ILOG.CoreRuleEngine.Engine.Sequential
