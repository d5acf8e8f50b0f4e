namespace ILOG.CoreRuleEngine.Engine
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.Rules;
    using ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Engine.Base;

	/// <summary>
	/// A rule task represents an action to perform
	/// built up with a set of rule packages and
	/// additional indications of the way to execute them.
	/// This class is used to instantiate a rule task object
	/// at runtime.
	///
	/// @since Ilog Rules 3.0
	/// </summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRuleTask:TaskBase
	{
        /// <summary>
        /// Firing mode of the task; the constructor starts it at 1, and it is copied unchanged into
        /// the factory by FillFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int firing;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int ordering;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int firingLimit;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue agendaFilter = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction agendaFilterFunction = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int algorithm;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue iterator;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass[] computedMatchOnClasses = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue matchOnValue;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass[] matchOnClassesAsArray = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList matchOnClasses = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction ruleSelector = null;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList rulesOrPkgs;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool dynamicBody;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool onlyRules;
        /// <summary>
        /// Flattened rule body built by UpdateBody; it stays null until UpdateBody runs with a
        /// non-null rulesOrPkgs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleBase[] rules;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool noBodyDefined;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue domainValue = null;
        /// <summary>
        /// Mixed list of rules, packages and groups added through AddScope; it stays null until the
        /// first AddScope call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList scope;
        /// <summary>
        /// Counter behind ComputeJITClassName; it only grows, so each generated name on one task
        /// gets a distinct suffix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jitCount = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskImpl taskImpl;
        
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleTask(IlrReflectClass contextClass, String name):this(contextClass, null, name)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRuleTask(IlrReflectClass contextClass, IlrPackage pkg, String name)
            : base(contextClass, pkg, name)
		{
            
			// Defaults for a fresh task: no domain, a body made of rules only, static body,
			// algorithm 0, ordering 0, firing 1.
			this.domainValue = null;
			this.noBodyDefined = false;
			this.onlyRules = true;
			this.dynamicBody = false;
			this.algorithm = 0;
			this.ordering = 0;
			this.firing = 1;
		}

        /// <summary>
        /// Returns the rule term of this rule task.
        /// </summary>
        /// <returns>Returns the rule term of this rule task.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleBase[] GetRules()
        {
            // The explicit body wins; an absent or empty body falls back to the rules flattened
            // from the scope.
            if (rules == null || rules.Length == 0)
            {
                IList lr = GetRulesInScope();
                // With no body and no scope this returns the rules field itself, which may be null
                // or an empty array.
                if (lr != null)
                {
                    RuleBase[] lr1 = new RuleBase[lr.Count];
                    int i = 0;
                    foreach (Object rule in lr)
                    {
                        lr1[i++] = (RuleBase)rule;
                    }
                    return lr1;
                }
            }
            return rules;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetRules(ArrayList rules_Renamed)
        {
            RuleBase[] rules0 = new RuleBase[rules_Renamed.Count];
            // The rules are copied into a new array, so sorting under ordering 2 leaves the
            // caller's list in its original order.
            Collections.ToArray(rules_Renamed, rules0);
            if (ordering == 2)
            {
                Array.Sort(rules0, new PriorityComparator());
            }
            rules = rules0;
        }

        /// <summary>
        /// Returns the list of rules or packages that can be considered
        /// when executing this task, if any has been specified. 
        /// </summary>
        /// <returns>A list of rules or packages. If no rule or package has
        /// been specified, a null value is returned.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRulesOrPkgs()
        {
            return (ArrayList) rulesOrPkgs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetRulesOrPkg(ArrayList rulesOrPkgs_Renamed)
        {
            this.rulesOrPkgs = rulesOrPkgs_Renamed;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateBody()
        {
            // A task with no rules or packages keeps whatever rules array it already had.
            if (rulesOrPkgs == null) return;
            // When onlyRules is set every entry is cast to RuleBase as is; a package or group in
            // the list would fail that cast.
            if (onlyRules)
            {
                SetRules((ArrayList)rulesOrPkgs);
                return;
            }
            ArrayList rlist = new ArrayList();
            int num = rulesOrPkgs.Count;
            for (int i = 0; i < num; i++)
            {
                Object o = (Object)rulesOrPkgs[i];
                if (o is IlrPackage)
                {
                    IlrPackage pkg = (IlrPackage)o;
                    IList pkg_rules = pkg.GetRules();
                    rlist.AddRange(pkg_rules);
                }
                else
                    if (o is IlrGroup)
                    {
                        IlrGroup group = (IlrGroup)o;
                        ArrayList rs = group.GetRules();
                        rlist.AddRange(rs);
                    }
                    else
                    {
                        // Any entry that is neither a package nor a group is treated as a single
                        // rule, so it keeps its position in the order.
                        Collections.Add(rlist,o);
                    }
            }
            // Rules shared by two packages or groups are not deduplicated and appear once for each
            // source.
            SetRules(rlist);
        }

        /// <summary>
        /// Returns the rule selector of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>Returns the rule selector of this rule task or null if 
        /// no rule selector has been specified.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunction GetRuleSelector()
        {
            return ruleSelector;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetRuleSelector(IlrFunction fct)
        {
            this.ruleSelector = fct;
        }

        /// <summary>
        /// Returns the domain value of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The domain value of this rule task or null if
        /// no domain has been specified.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetDomainValue()
        {
            return domainValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetDomainValue(IlrRtValue value_ren)
        {
            this.domainValue = value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetAgendaFilter(IlrRtValue agendaFilter_Renamed)
        {
            this.agendaFilter = agendaFilter_Renamed;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetAgendaFilter(IlrFunction agendaFilter_Renamed)
        {
            this.agendaFilterFunction = agendaFilter_Renamed;
        }

        /// <summary> 
        /// Returns the iterator of this rule task, if any has been specified. 
        /// </summary>
        /// <returns>The iterator of this rule task or null if no iterator 
        /// has been specified.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetIterator()
        {
            return iterator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetIterator(IlrRtValue iterator_Renamed)
        {
            this.iterator = iterator_Renamed;
        }

        /// <summary> 
        /// Return the value for fast match evaluation, if any has been specified. 
        /// </summary>
        /// <returns>The value for fast match evaluation of  this rule task 
        /// or null if no value for fast match evaluation has been specified.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetMatchOnValue()
        {
            return this.matchOnValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetMatchOnValue(IlrRtValue value_ren)
        {
            this.matchOnValue = value_ren;
        }

        /// <summary>
        /// Returns the classes for fast match evaluation,
        /// if any has been specified.
        /// </summary>
        /// <returns>list of classes for which this rule task applies for 
        /// fast match evaluation
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetMatchOnClasses()
        {
            return this.matchOnClasses;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetMatchOnClasses(IList classes)
        {
            this.matchOnClasses = classes;
            // The array copy keeps GetComputedMatchOnClasses from rebuilding it on every call;
            // null clears it so computed classes apply again.
            if (matchOnClasses != null)
            {
                var num_clas = matchOnClasses.Count;
                this.matchOnClassesAsArray = new IlrReflectClass[num_clas];
                Collections.ToArray(this.matchOnClasses, this.matchOnClassesAsArray);
            }
            else
            {
                this.matchOnClassesAsArray = null;
            }
        }

        /// <summary>
        /// Returns the firingLimit of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The firing limit of this rule task.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiringLimit()
		{
			return this.firingLimit;
		}

        /// <summary>
        /// Returns the firing behavior of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The firing behavior of this rule task.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFiring()
        {
            return firing;
        }

        /// <summary>
        /// Returns the ordering of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The ordering of this rule task.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetOrdering()
        {
            return this.ordering;
        }

        /// <summary>
        /// Returns the boolean value activating DynamicRule evaluation.
        /// </summary>
        /// <returns>The boolean value activating DynamicRule evaluation.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetDynamicBody()
        {
            return this.dynamicBody;
        }

        /// <summary>
        /// This method is used internally by the system.  You should not call it.
        /// Explores the content of this task, using the specified explorer.
        /// This method dispatches the exploration, while the explorer defines
        /// the processing performed on each element of the data structure.
        /// This may be used, for instance, to load or store task components,
        /// or for any kind of processing.
        /// </summary>
        /// <param name="explorer">The explorer used to compute the task.
        /// </param>
        /// <returns>An object, resulting from the exploration, or null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreTask(IlrTaskExplorer explorer)
        {
            return explorer.ExploreTask(this);
        }


		/// <summary>
		/// Returns the classes for match on process: the explicitly
		/// specified match-on classes if any, otherwise the computed ones.
		/// </summary>
		/// <returns> List of classes the WM will match according to rules in task </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass[] GetComputedMatchOnClasses ()
        {
            // Explicit match-on classes take precedence; the computed ones are used only when none
            // were set.
            return matchOnClassesAsArray != null ? matchOnClassesAsArray : computedMatchOnClasses;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetComputedMatchOnClasses (IList classes)
        {
            // A null list throws here; an empty list gives an empty array, which still hides
            // nothing because explicit classes are checked first.
            var num_clas = classes.Count;
            this.computedMatchOnClasses = new IlrReflectClass[num_clas];
            Collections.ToArray (classes, computedMatchOnClasses);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddScope(Object pkgOrRuleOrGroup)
        {
            if (scope == null)
            {
                scope = new ArrayList();
            }
            Collections.Add(scope, pkgOrRuleOrGroup);
        }

        /// <summary>
        /// Returns the scope of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The scope of this rule task object or null if no 
        /// scope has been specified.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetScope()
        {
            return (ArrayList)scope;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRulesInScope()
        {
            if (scope == null)
            {
                return null;
            }
            // Returns a new list on each call, so callers may change it freely; duplicates across
            // packages and groups are kept.
            ArrayList nr = new ArrayList();
            int num = scope.Count;
            for (int i = 0; i < num; i++)
            {
                Object item = (Object)scope[i];
                if (item is RuleBase)
                {
                    Collections.Add(nr, (RuleBase)item);
                }
                else
                    if (item is IlrPackage)
                    {
                        IlrPackage pkg = (IlrPackage)item;
                        nr.AddRange(pkg.GetRules());
                    }
                    else
                    {
                        // Every item that is neither a rule nor a package is cast to IlrGroup, so
                        // any other type throws InvalidCastException.
                        IlrGroup group = (IlrGroup)item;
                        nr.AddRange(group.GetRules());
                    }
            }
            return nr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetTaskImpl(IlrTaskImpl taskImpl)
        {
            this.taskImpl = taskImpl;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskImpl GetTaskImpl()
        {
            return taskImpl;
        }
		/// <summary>
		/// This method is used internally by the system.  You should not call it. 
		/// Creates the module factory that corresponds to this task, 
		/// in the module factory.
		/// </summary>
		/// <param name="pkgF">The module factory that owns this task.
		/// </param>
		/// <returns>The created task factory object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrTaskFactory MakeFactory(IlrPackageFactory pkgF)
		{
			IlrReflect reflect = pkgF.GetReflect();
			IlrRuleTaskFactory taskF;
			taskF = new IlrRuleTaskFactory(reflect, pkgF, shortName);
			pkgF.AddTask(taskF);
			return taskF;
		}

		/// <summary>
		/// This method is used internally by the system.  You should not call it. 
		/// Fills the specified module factory, with components located this module.
		/// This method is used when creating a module factory in a bottom-up way,
		/// for instance from the translator component.
		/// Unlike the method makeFactory, this method will not add automatically
		/// the created modules factories in the module factory.
		/// </summary>
		/// <param name="pkgF">The module factory containing this task.
		/// </param>
		/// <param name="factory">The module factory to fill.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillFactory(IlrPackageFactory pkgF, IlrTaskFactory factory)
		{
			// Common task settings are applied before the rule-specific parts.
			this.MakeTaskCommonSettings(pkgF, factory);
			IlrRuleTaskFactory taskF = (IlrRuleTaskFactory) factory;
			IlrFactoryMaker fMaker = new IlrFactoryMaker(this, taskF, pkgF);
			
			this.MakeRuleBody(pkgF, taskF);
			this.MakeRuleScope(pkgF, taskF);

			taskF.SetDynamicBody(dynamicBody);
			if (domainValue != null)
			{
				IlrValue value_ren = fMaker.MakeValue(domainValue);
				taskF.SetDomainValue(value_ren);
			}

            // A function filter takes precedence over a value filter when both are set.
            if (agendaFilter != null && agendaFilterFunction == null)
            {
                IlrValue af = fMaker.MakeValue(agendaFilter);
                taskF.SetAgendaFilter(af);
            }
            else if (agendaFilterFunction != null)
            {
                MakeAgendaFilter(pkgF, taskF);
            }
			if (iterator != null)
			{
				IlrValue it = fMaker.MakeValue(iterator);
				taskF.SetIterator(it);
			}
			// A match-on value hides the match-on classes; only one of the two reaches the
			// factory.
			if (matchOnValue != null)
			{
				IlrValue value_ren = fMaker.MakeValue(matchOnValue);
				taskF.SetMatchOnValue(value_ren);
			}
			else
			    if (matchOnClasses != null)
			    {
			        taskF.SetMatchOnClasses(matchOnClasses);
			    }
			taskF.SetAlgorithm(algorithm);
			taskF.SetOrdering(ordering);
			taskF.SetFiring(firing);
			taskF.SetFiringLimit(firingLimit);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeRuleBody(IlrPackageFactory pkgF, IlrRuleTaskFactory task)
        {
            // A rule selector replaces the explicit body entirely; the listed rules and packages
            // are then ignored.
            if (ruleSelector == null && rulesOrPkgs != null)
            {
                int nbre = rulesOrPkgs.Count;
                for (int i = 0; i < nbre; i++)
                {
                    Object o = rulesOrPkgs[i];
                    if (o is IlrPackage)
                    {
                        IlrPackage pkg = (IlrPackage)o;
                        IlrRulesetFactory rulesetF = pkgF.GetRuleset();
                        // Packages are resolved by name in the ruleset factory, so the package
                        // factory must already exist there.
                        IlrPackageFactory pkgF1 = rulesetF.GetPackage(pkg.GetName());
                        task.AddPackageInRules(pkgF1);
                    }
                    else
                    {
                        if (o is IlrGroup)
                        {
                            IlrGroup group = (IlrGroup)o;
                            task.AddGroupInRules(group.GetName());
                        }
                        else
                        {
                            RuleBase rule = (RuleBase)o;
                            task.AddRule(rule.GetName());
                        }
                    }
                }
            }
            else
                if (ruleSelector != null)
                {
                    MakeRuleSelector(pkgF, task);
                }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		private void MakeRuleScope(IlrPackageFactory pkgF, IlrRuleTaskFactory task)
		{
			if (scope == null)
			{
				return ;
			}
			// Unlike GetRulesInScope, unknown item types are skipped here rather than cast.
			int num = scope.Count;
			IlrRulesetFactory rulesetF = pkgF.GetRuleset();
			for (int i = 0; i < num; i++)
            {
                Object o = scope[i];
                if (o is RuleBase)
                {
                    RuleBase rule = (RuleBase)o;
                    task.AddScope(rule.GetName());
                }
                else if (o is IlrPackage)
                {
                    IlrPackage pkg = (IlrPackage)o;
                    IlrPackageFactory pkgF1 = rulesetF.GetPackage(pkg.GetName());
                    task.AddPackageInScope(pkgF1);
                }
                else if (o is IlrGroup)
                {
                    IlrGroup group = (IlrGroup)o;
                    task.AddGroupInScope(group.GetName());
                }
            }
        }

        /// <summary>
        /// Returns the algorithm of this rule task, if any has been
        /// specified.
        /// </summary>
        /// <returns>The algorithm of this rule task.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAlgorithm()
        {
            return algorithm;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void MakeRuleSelector(IlrPackageFactory pkgF, IlrRuleTaskFactory task)
        {
            // Builds a standalone function factory whose arguments and statements come from the
            // runtime selector, in their order.
            IlrFunctionFactory f = new IlrFunctionFactory(ruleSelector.GetName(), pkgF, ruleSelector.GetReflectReturnType());
            IlrFactoryMaker fMaker = new IlrFactoryMaker(ruleSelector, f, pkgF);

            // arguments
            IList params_Renamed = ruleSelector.arguments;
            int num = params_Renamed.Count;
            for (int i = 0; i < num; i++)
            {
                IlrVariableBinding v = (IlrVariableBinding)params_Renamed[i];
                f.AddArgument((IlrVariable)fMaker.MakeValue(v));
            }

            // body
            IList actions = ruleSelector.GetActions();
            num = actions.Count;
            for (int i = 0; i < num; i++)
            {
                IlrRtStatement act = (IlrRtStatement)actions[i];
                f.AddStatement(fMaker.MakeStatement(act));
            }
            task.SetRuleSelector(f);
            // Closes the maker's value scope only after the function is complete and attached.
            fMaker.EndScopeValue();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void MakeAgendaFilter(IlrPackageFactory pkgF, IlrRuleTaskFactory task)
        {
            IlrFunctionFactory f = new IlrFunctionFactory(agendaFilterFunction.GetName(), pkgF, agendaFilterFunction.GetReflectReturnType());
            IlrFactoryMaker fMaker = new IlrFactoryMaker(agendaFilterFunction, f, pkgF);
            // arguments
            IList params_Renamed = agendaFilterFunction.arguments;
            int num = params_Renamed.Count;
            for (int i = 0; i < num; i++)
            {
                IlrVariableBinding v = (IlrVariableBinding)params_Renamed[i];
                f.AddArgument((IlrVariable)fMaker.MakeValue(v));
            }

            // body
            IList actions = agendaFilterFunction.GetActions();
            num = actions.Count;
            for (int i = 0; i < num; i++)
            {
                IlrRtStatement act = (IlrRtStatement)actions[i];
                f.AddStatement(fMaker.MakeStatement(act));
            }
            // Unlike MakeRuleSelector, this method does not call EndScopeValue.
            task.SetAgendaFilter(f);
        }

        /// <summary>
        /// This method is used internally by the system.  You should not call it. 
        /// Removes the specified rule from this rule task. 
        /// </summary>
        /// <param name="rule">The rule to remove.
        /// </param>
        /// <returns> Returns true if the rule has been removed from this rule task,
        /// or false if the rule was not found.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool RemoveRule(RuleBase rule)
        {
            // Removes every occurrence of the rule by reference; the array is rebuilt only when
            // something was taken out.
            bool found = false;
            if (rules != null)
            {
                IList rs = new ArrayList();
                int num = rules.Length;
                for (int i = 0; i < num; i++)
                {
                    if (rules[i] != rule)
                    {
                        Collections.Add(rs, rules[i]);
                    }
                    else
                    {
                        found = true;
                    }
                }
                // Even when a rule is removed, scope and rulesOrPkgs keep their own entries for
                // it.
                if (rs.Count < num)
                {
                    this.rules = new RuleBase[rs.Count];
                    Collections.ToArray(rs, this.rules);
                }
            }
            return found;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsRuleTask()
        {
            return true;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateFromTask(TaskBase newTask)
		{
			// The lists are shared with newTask rather than copied; match-on classes go through
			// the setter so the array stays in step.
			base.UpdateFromTask(newTask);
			IlrRuleTask rtask = (IlrRuleTask) newTask;
			this.firing = rtask.firing;
			this.firingLimit = rtask.firingLimit;
			this.ordering = rtask.ordering;
            this.agendaFilter = rtask.agendaFilter;
            this.agendaFilterFunction = rtask.agendaFilterFunction;
			this.algorithm = rtask.algorithm;
			this.iterator = rtask.iterator;
			this.matchOnValue = rtask.matchOnValue;
			// The rules array is not updated here, so callers must call UpdateBody after this to
			// rebuild the body.
			this.SetMatchOnClasses(rtask.matchOnClasses);
			this.scope = rtask.scope;
			this.domainValue = rtask.domainValue;
			this.dynamicBody = rtask.dynamicBody;
			this.ruleSelector = rtask.ruleSelector;
			this.rulesOrPkgs = rtask.rulesOrPkgs;
			this.onlyRules = rtask.onlyRules;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsInterchangeableWith(IlrTaskFactory task)
		{
			return (task is IlrRuleTaskFactory);
		}

		/// <summary>
		/// This method is internal to the system. You should not call it.
		/// Returns a unique name for the next class that will be JIT'ed.
		/// </summary>
		/// <returns> Returns a unique name for the next JIT class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public String ComputeJITClassName()
		{
			// Example: a task named "a#b" gives "a_b_0", then "a_b_1"; '#' and '$' are replaced by
			// underscores.
			String name0 = "" + name + "_" + (jitCount++);
			name0 = name0.Replace('#','_');
			name0 = name0.Replace('$','_');
			return name0;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PriorityComparator:IComparer
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int ExtractPriority(IlrRtValue rtvalue)
            {
                // A missing or non-final static field leaves the priority at 0.
                int p = 0;
                if (rtvalue is IlrRtStaticFieldValue)
                {
                    try
                    {
                        IlrRtStaticFieldValue rtfv = (IlrRtStaticFieldValue)rtvalue;
                        Object value_Renamed = rtfv.field.GetStaticFinalFieldValue();
                        // An unboxing cast: any non-int value, including a long, throws
                        // InvalidCastException.
                        p = (int)value_Renamed;
                    }
                    catch (MemberAccessException)
                    {
                    }
                }
                else if (rtvalue is IlrRtConstantValue)
                {
                    IlrRtConstantValue rtfv = (IlrRtConstantValue)rtvalue;
                    Object value_Renamed = rtfv.GetValue();
                    p = (int)value_Renamed;
                }
                else
                {
                    // Any other priority form must be a variable bound to a cast of a constant, or
                    // a cast exception follows.
                    IlrVariableBinding vb = (IlrVariableBinding)rtvalue;
                    IlrRtCastValue casted_value = (IlrRtCastValue)vb.GetValue();
                    IlrRtConstantValue rtfv = (IlrRtConstantValue)casted_value.GetValue();
                    Object value_Renamed = rtfv.GetValue();
                    p = (int)value_Renamed;
                }
                return p;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual int Compare(Object obj1, Object obj2)
            {
                RuleBase r1 = (RuleBase)obj1;
                RuleBase r2 = (RuleBase)obj2;
                IlrRtValue prioritee1 = r1.GetPriority();
                IlrRtValue prioritee2 = r2.GetPriority();
                int p1 = (prioritee1 == null)?0:ExtractPriority(prioritee1);
                int p2 = (prioritee2 == null)?0:ExtractPriority(prioritee2);
                // Higher priority sorts first, and ties fall back to ordinal name order. Example:
                // priorities 5 and 3 return 3 - 5 = -2, so the 5 comes first.
                return (p1 != p2) ? p2 - p1 : String.CompareOrdinal(r1.GetName(), r2.GetName());
            }
        }
	}
}
