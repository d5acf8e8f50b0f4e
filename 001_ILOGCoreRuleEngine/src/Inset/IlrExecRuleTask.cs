/*
 * Runs one rule task inside a task flow. Values bound when the flow is set up (rule selector,
 * agenda filter, match-on value, scope) sit in fields. Static settings such as firing, firing
 * limit, ordering and algorithm come from the runtime rule task held in rttask. Execute raises the
 * match context level and marks a rule firing, lets the engine context rerun the selector for a
 * dynamic body and compile the task, then takes either the interpreted path (ExecuteRules) or the
 * compiled path (ExecuteJITRules). ExecuteRules gets its filter from GetFilter and its rules from
 * GetRules, which cache their results in fields after the first call.
 */
using System;
using System.Collections;

using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Subclass of <code>IlrExecTask</code> which represents a rule task 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecRuleTask:IlrExecTask
    {
        /// <summary>
        /// When non-null, GetRules leaves rule selection to context.GetRules on every call instead
        /// of using the cached scope-filtered list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFunction ruleSelector;
        /// <summary>
        /// Value form of the agenda filter. GetFilter tests it before agendaFilterFunction, so it
        /// takes precedence when both are set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue agendaFilter;
        /// <summary>
        /// Function form of the agenda filter, used only when agendaFilter is null; GetFilter wraps
        /// it once into functionAgendaFilter.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFunction agendaFilterFunction;
        /// <summary>
        /// Built on the first GetFilter call from agendaFilterFunction and the match context passed
        /// at that time; later calls reuse it whatever env they pass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionAgendaFilter functionAgendaFilter;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue completionFlagValue;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue iteratorValue;
        /// <summary>
        /// When null, GetMatchOnClasses takes the classes from the runtime task; otherwise the
        /// engine context computes them for this task.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue matchOnValue;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue domainValue;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleBase[] domainRules;
        /// <summary>
        /// Rule list GetRules builds when there is no selector. It is filled once and not reset in
        /// this class, so a later SetScope does not change what GetRules returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleBase[] filteredRulesThroughScope;
        /// <summary>
        /// Optional list of RuleBase entries that restricts the task's rules; null means the task's
        /// full rule list is used.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArrayList scope;
        /// <summary>
        /// Array copy of scope made by GetScopeArray on first use; like the list cache it is not
        /// rebuilt when SetScope is called again.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleBase[] scopeArray;

        /// <summary> 
        /// Creates a new execution node for rule task. 
        /// </summary> 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecRuleTask(String name)
            : base(name)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRuleTask GetRtRuleTask()
        {
            // The cast requires the inherited rttask to hold an IlrRuleTask; any other runtime
            // task type throws InvalidCastException here.
            return ((IlrRuleTask)rttask);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetDynamicBody()
        {
            return (GetRtRuleTask().GetDynamicBody());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetFiring()
        {
            // ExecuteRules reads this value, and a firing of 0 is what makes it pass resetTime
            // true to the firing methods.
            return (GetRtRuleTask().GetFiring());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetFiringLimit()
        {
            return (GetRtRuleTask().GetFiringLimit());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecFunction GetRuleSelector()
        {
            return (ruleSelector);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetRuleSelector(IlrExecFunction selector)
        {
            ruleSelector = selector;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValue GetDomainValue()
        {
            return (domainValue);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetDomainValue(IlrExecValue value_renamed)
        {
            domainValue = value_renamed;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleBase[] GetDomainRules()
        {
            return (domainRules);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetDomainRules(RuleBase[] rules)
        {
            domainRules = rules;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValue GetMatchOnValue()
        {
            return (matchOnValue);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMatchOnValue(IlrExecValue matchOnValue_0)
        {
            matchOnValue = matchOnValue_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValue GetAgendaFilter()
        {
            return (agendaFilter);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetAgendaFilter(IlrExecValue agendaFilter_0)
        {
            agendaFilter = agendaFilter_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetAgendaFilter(IlrExecFunction agendaFilter_0)
        {
            // This overload fills agendaFilterFunction, not agendaFilter, so the value and
            // function forms of the filter are kept in separate fields.
            agendaFilterFunction = (IlrExecFunction)agendaFilter_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValue GetIteratorValue()
        {
            return iteratorValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetIteratorValue(IlrExecValue iterator)
        {
            iteratorValue = iterator;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleBase[] GetRules(RuleEngineBase context)
        {
            // Without a selector, the list is computed on the first call and reused. With a
            // selector, the context chooses the rules again on each call.
            if (ruleSelector == null)
            {
                if (filteredRulesThroughScope == null)
                {
                    RuleBase[] rs;
                    RuleBase[] allRules = GetRtRuleTask().GetRules();
                    // With a scope, only what FilterRulesThroughScope keeps from the task's rules
                    // goes on. Without one, all the task's rules pass unchanged.
                    if (scope != null)
                        rs = RuleEngineBase.FilterRulesThroughScope(scope, allRules);
                    else
                        rs = allRules;
                    // Overriding is applied after scope filtering, using the ruleset of the
                    // context given on the first call. Later calls with another context still get
                    // this cached array.
                    filteredRulesThroughScope = context.GetRuleset().ApplyRuleOverriding(rs);
                }
                return filteredRulesThroughScope;
            }
            else
                return (context.GetRules(this));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTaskImpl GetTaskExecImpl(RuleEngineBase context)
        {
            return (context.GetTaskExecImpl(this));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IList GetMatchOnClasses(RuleEngineBase context)
        {
            // No match-on value means the runtime task's static class list is returned without
            // consulting the context.
            if (matchOnValue == null)
                return GetRtRuleTask().GetMatchOnClasses();
            else
                return context.GetMatchOnClasses(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetOrdering()
        {
            return GetRtRuleTask().GetOrdering();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetAlgorithm()
        {
            return GetRtRuleTask().GetAlgorithm();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetScope(ArrayList scope_0)
        {
            scope = scope_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ArrayList GetScope()
        {
            return scope;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleBase[] GetScopeArray()
        {
            // Returns null when no scope is set. Otherwise the array is sized from scope.Count and
            // filled on the first call only.
            if (scope == null) return null;
            if (scopeArray == null)
            {
                int size = scope.Count;
                scopeArray = new RuleBase[size];
                ILOG.J2CsMapping.Collections.Collections.ToArray(scope, scopeArray);
            }
            return scopeArray;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleBase[] GetRulesToJit(RuleEngineBase context)
        {
            // With a scope set, the compiled path works on the scope entries themselves, skipping
            // the task's rule list and rule overriding.
            if (scope != null) return GetScopeArray();
            return GetRules(context);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrAgendaFilter GetFilter(RuleEngineBase context,
                                           IlrMatchContext env)
        {
            // The filter stays null when neither filter form is set, and ExecuteRules passes that
            // null on to the firing methods.
            IlrAgendaFilter filter = null;
            IlrRuleTask rttask = GetRtRuleTask();
            if (agendaFilter != null)
            {
                // For a dynamic body, the context recomputes the value filter on every call before
                // this task's filter is fetched.
                if (rttask.GetDynamicBody())
                    context.ComputeAgendaFilter(this);
                filter = (IlrAgendaFilter)context.GetAgendaFilter(this);
            }
            else if (agendaFilterFunction != null)
            {
                // The wrapper is created lazily and kept, so its env is the one passed on the
                // first call.
                if (functionAgendaFilter == null)
                    functionAgendaFilter =
                        new IlrFunctionAgendaFilter(agendaFilterFunction, env);
                filter = functionAgendaFilter;
            }
            return filter;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Execute(IlrTaskEngine engine,
                                     IlrWorkItem item,
                                     Boolean executeAll,
                                     Boolean onetask)
        {
            IlrMatchContext env = engine.GetMatchContext();
            IlrRuleTask rttask = GetRtRuleTask();
            RuleEngineBase context = engine.GetContext();
            // The level increment and the firing flag are undone at the end of this method, in
            // reverse order.
            env.IncrementLevel();
            env.isARuleFiring = true;
            // With a dynamic body, the selector is run again on every execution, and this happens
            // before CompileRuleTask.
            if (rttask.GetDynamicBody())
                context.ExecuteRuleSelector(this);
            context.CompileRuleTask(this);
            // An algorithm of 0 fires rules through the interpreted agenda or ordered path. Any
            // other value runs the task implementation from the context.
            if (rttask.GetAlgorithm() == 0)
                ExecuteRules(engine);
            else
                ExecuteJITRules(engine);
            env.isARuleFiring = false;
            env.DecrementLevel();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExecuteJITRules(IlrTaskEngine engine)
        {
            RuleEngineBase context = engine.GetContext();
            IlrExecTaskImpl impl = GetTaskExecImpl(context);
            // RunBody returns the number of rules fired, which is added to the task engine's
            // running total.
            int count = impl.RunBody(context);
            engine.AddFiredRules(count);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ExecuteRules(IlrTaskEngine engine)
        {
            IlrAgendaFilter filter;
            IlrMatchContext env = engine.GetMatchContext();
            RuleEngineBase context = engine.GetContext();
            IlrEngine rulesEngine = context.GetEngine();
            int count;
            IlrRuleTask rttask = GetRtRuleTask();
            int firingLimit = rttask.GetFiringLimit();
            // GetFilter, and any IlrFunctionAgendaFilter it creates with env, run while
            // env.debugger is null. The saved debugger is restored immediately afterwards.
            IlrExecNotifier savedDebugger = env.debugger;
            env.debugger = null;
            filter = GetFilter(context, env);
            env.debugger = savedDebugger;
            RuleBase[] rules = GetRules(context);
            try
            {
                // resetTime is true only when the runtime task's firing setting is 0, and it is
                // passed as-is to whichever firing method runs.
                int firing = rttask.GetFiring();
                bool resetTime = (firing == 0);
                // An ordering of 0 fires through FireAgendaRules. Any other ordering value uses
                // FireOrderedRules with the same rules, filter and limit.
                if (GetOrdering() == 0)
                    count = rulesEngine.FireAgendaRules(rules, filter,
                                                        firingLimit, resetTime);
                else
                    count = rulesEngine.FireOrderedRules(rules, filter,
                                                         firingLimit, resetTime);
            }
            catch (IlrRuntimeException rex)
            {
                // The trace entry names this task's body before the same exception is rethrown to
                // the caller.
                engine.AddCallStackTrace(rex, name + " rule task body", null);
                throw rex;
            }
            // Reached only when firing did not throw, so a failed body adds nothing to the
            // fired-rules count.
            engine.AddFiredRules(count);
        }
    }
}
