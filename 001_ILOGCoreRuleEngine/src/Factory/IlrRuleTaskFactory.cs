/*
 * Holds the setup of a rule task: a body list of rule names, package or group names and package
 * factories, a separate scope list built the same way, and settings for selection, agenda
 * filtering, ordering, firing, iteration and matching. Each string package or group is appended to
 * its body or scope list and also recorded in a side list. GetRules and GetRulesInScope use those
 * side lists to drop such names, and they expand package factories into the names of their rules.
 * The setters check only their own argument. CheckRuleTaskConsistency checks how the settings
 * combine, so it only means something once all the setters have run.
 */
namespace ILOG.CoreRuleEngine.Factory
{

	using ILOG.J2CsMapping;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Util.Prefs;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRuleTaskFactory : IlrTaskFactory
	{
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static int Count;

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList rules;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList packages;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList groups;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionFactory ruleSelector;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int firing;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ordering;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int firingLimit;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue agendaFilter;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionFactory agendaFilterFunction;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int algorithm;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue iterator;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue matchOnValue;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList matchOnClasses;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool dynamicBody;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue domainValue;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList scope;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList scopePackages;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList scopeGroups;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrScopeValue scopeValue;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool onlyRules;
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool noBodyDefined;

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleTaskFactory(IlrReflect reflect, string name):this(reflect,null,name)
		{
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public  IlrRuleTaskFactory(IlrReflect reflect, IlrPackageFactory pkg, string name):base(reflect, pkg, name)
		{
			this.noBodyDefined = false;
			this.onlyRules = true;
			this.domainValue = null;
			this.dynamicBody = false;
			this.algorithm = 0;
			this.ordering = 0;
			this.firing = 1;
			// CreateEmptyBody makes rules non-null here, and no shown code ever sets it back to
			// null. Reset, HasEmptyBody and the Add methods depend on that, since they use rules
			// without checking for null. firingLimit is not set here and keeps the int default of
			// 0.
			CreateEmptyBody();
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CreateEmptyBody()
		{
			rules = new ArrayList();
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetNoBodyDefined(bool noBody)
		{
			this.noBodyDefined = noBody;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasNoBodyDefined()
		{
			return noBodyDefined;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddPackageInRules(IlrPackageFactory pkgF)
        {
            // The factory object itself is stored and is not recorded in packages. GetRules
            // expands it into its rules' names each time it is called. onlyRules becomes false and
            // no shown code sets it back to true.
            rules.Add(pkgF);
            onlyRules = false;
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddPackageInRules(String pkgName)
        {
            // The name goes into rules to keep its position and also into packages. GetRules
            // checks packages to recognise the entry as a package name and leave it out of its
            // result.
            rules.Add(pkgName);
            onlyRules = false;
            if (packages == null)
            {
                packages = new ArrayList();
            }
            packages.Add(pkgName);
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddGroupInRules(String groupName)
        {
            // Groups are handled the same way as string packages: the name is kept in rules and
            // recorded in groups so that GetRules leaves it out.
            rules.Add(groupName);
            onlyRules = false;
            if (groups == null)
            {
                groups = new ArrayList();
            }
            groups.Add(groupName);
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRule(String rule)
        {
            // Adding a plain rule name leaves onlyRules unchanged. Duplicates are not checked, so
            // the same name can appear more than once.
            rules.Add(rule);
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveRule(String rule)
        {
            // Only the body list changes. If the removed string was a package or group name, it
            // stays in packages or groups.
            return ILOG.J2CsMapping.Collections.Collections.Remove(rules, rule);
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRules()
        {
            if (rules == null)
            {
                return null;
            }
            int l = rules.Count;
            ArrayList r = new ArrayList(l);
            for (int i = 0; i < l; i++)
            {
                // Example: rules holds [factory P with rules A and B, "pk" added through
                // AddPackageInRules(string), "r1"], which gives [A, B, r1]. A plain rule name that
                // equals a recorded package or group name is also left out, because the filter
                // compares strings only.
                Object rule = rules[i];
                if (rule is IlrPackageFactory)
                {
                    IlrPackageFactory pkg = (IlrPackageFactory)rule;
                    IlrRuleFactory[] rs = pkg.GetRules();
                    // j caches the array length and k walks the array. The order of the package's
                    // rules is kept.
                    for (int j = rs.Length, k = 0; k < j; k++)
                    {
                        r.Add(rs[k].name);
                    }
                }
                else
                {
                    if ((packages == null || !packages.Contains(rule)))
                    {
                        if ((groups == null || !groups.Contains(rule)))
                        {
                            r.Add(rule);
                        }
                    }
                }
            }
            return r;
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRulesInScope()
        {
            // scope stays null until one of the AddScope, AddPackageInScope or AddGroupInScope
            // methods runs. In that case the result is null, not an empty list.
            if (scope == null)
            {
                return null;
            }
            int l = scope.Count;
            ArrayList r = new ArrayList(l);
            for (int i = 0; i < l; i++)
            {
                Object rule = scope[i];
                if (rule is IlrPackageFactory)
                {
                    IlrPackageFactory pkg = (IlrPackageFactory)rule;
                    IlrRuleFactory[] rs = pkg.GetRules();
                    for (int j = rs.Length, k = 0; k < j; k++)
                    {
                        r.Add(rs[k].name);
                    }
                }
                else
                {
                    // This applies the same filter as GetRules, but with the scope side lists, so
                    // package and group names added to the scope as strings are dropped.
                    if ((scopePackages == null || !scopePackages.Contains(rule)))
                    {
                        if ((scopeGroups == null || !scopeGroups.Contains(rule)))
                        {
                            r.Add(rule);
                        }
                    }
                }
            }
            return r;
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetAllReferencedRules()
        {
            IList rulesBody = GetRules();
            IList rulesInScope = GetRulesInScope();
            // GetRules never returns null here, because rules is never null, so this branch is not
            // taken. The two lists are joined without removing duplicates: a rule both in the body
            // and in scope appears twice, body entries first.
            if (rulesBody == null && rulesInScope == null)
            {
                return null;
            }
            ArrayList l = new ArrayList();
            if (rulesBody != null)
            {
                l.AddRange(rulesBody);
            }
            if (rulesInScope != null)
            {
                l.AddRange(rulesInScope);
            }
            return l;
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRulesBody()
        {
            // The copy holds the raw body entries: package factories and package or group name
            // strings, not expanded. Changing the copy leaves the task unchanged.
            return new ArrayList(rules);
        }
        
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetPackages()
        {
            // These getters return the live side lists, not copies, and they may be null if
            // nothing of that kind was added.
            return packages;
        }
        
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetGroups()
        {
            return groups;
        }
        
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetPackagesInScope()
        {
            return scopePackages;
        }
        
        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetGroupsInScope()
        {
            return scopeGroups;
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRuleSelector(IlrFunctionFactory function)
		{
			// A null selector is rejected. Compare SetAgendaFilter(IlrFunctionFactory), where null
			// clears the function.
			if (function == null)
			{
				String text = IlrMessages.Format("messages.Task.52", new Object[]{"body", name});
				throw new System.ArgumentException(text);
			}
			IlrReflectClass returnType = function.GetReflectReturnType();
			IlrReflectClass rule = reflect.IlrRuleClass();
			String ruleName = rule.GetFullyQualifiedName();
			IlrReflectClass arrayClass = rule.GetReflectArrayClass();
			IlrReflectClass collectionClass = reflect.CollectionClass();
			IlrReflectClass booleanType = reflect.BooleanType();
			String arrayClassName = arrayClass.GetFullyQualifiedName();
			String collectionClassName = collectionClass.GetFullyQualifiedName();
			String orClasses = arrayClassName + " or " + collectionClassName;
			// Two shapes are accepted. One is a single argument of exactly the rule class with a
			// boolean return type. The other is no arguments with a return type of the rule array
			// class or the collection class. For example, a function with 2 arguments fails with
			// both messages joined by " or ".
			int argCount = function.GetArgumentCount();
			if (argCount == 1)
			{
				IlrReflectClass[] types = function.GetArgumentTypes();
				// Types are compared with Equals, not IsApplicable, so an argument typed as a
				// subclass of the rule class is rejected.
				if ((!(returnType.Equals(booleanType)) || !(types[0].Equals(rule))))
				{
					String text = IlrMessages.Format("messages.Task.53", new Object[]{"body", name, ruleName});
					throw new System.ArgumentException(text);
				}
			}
			else if (argCount == 0)
			{
				if (!(returnType.Equals(arrayClass)) && (!(returnType.Equals(collectionClass))))
				{
					String text = IlrMessages.Format("messages.Task.61", new Object[]{"body", name, orClasses});
					throw new System.ArgumentException(text);
				}
			}
			else
			{
				String text1 = IlrMessages.Format("messages.Task.53", new Object[]{"body", this.name, ruleName});
				String text2 = IlrMessages.Format("messages.Task.61", new Object[]{"body", this.name, orClasses});
				throw new System.ArgumentException(text1 + " or " + text2);
			}
			this.ruleSelector = function;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetRuleSelector()
		{
			return ruleSelector;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDomainValue(IlrValue value_ren)
		{
			// SetDynamicBody(true) must be called before this, or it throws. A null value_ren
			// passes this check and then throws a NullReferenceException at the GetReflectType
			// call.
			if (!dynamicBody)
			{
				String text = IlrMessages.Format("messages.Task.57", new Object[] { name });
			    throw new System.ArgumentException(text);
			}
			IlrReflectClass type = value_ren.GetReflectType();
			IlrReflectClass rule = reflect.IlrRuleClass();
			IlrReflectClass  arrayClass = rule.GetReflectArrayClass();
			// Here the value's type only has to be applicable to the rule array class, not equal
			// to it, unlike the exact checks in SetRuleSelector.
			if (!arrayClass.IsApplicable(type))
			{
				String text = IlrMessages.Format("messages.Task.56", new Object[] { name });
				throw new System.ArgumentException(text);
			}
			domainValue = value_ren;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetDomainValue()
		{
			return domainValue;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAgendaFilter(IlrValue agendaFilter_0)
		{
			// The value form and the function form of the agenda filter are kept in separate
			// fields, and each setter leaves the other field as it is. CheckRuleTaskConsistency
			// rejects either one when algorithm is 1.
			this.agendaFilter = agendaFilter_0;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetAgendaFilter()
		{
			return agendaFilter;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAgendaFilter(IlrFunctionFactory agendaFilter_0)
		{
		    // A null argument clears the function without any checks.
		    if (agendaFilter_0 == null)
		    {
		        this.agendaFilterFunction = agendaFilter_0;
		        return;
		    }
			// The checks run in this order: boolean return type, exactly one argument, then that
			// argument exactly equal to the rule instance class. Each failure throws with the same
			// message.
			IlrReflectClass returnType = agendaFilter_0.GetReflectReturnType();
			if (!returnType.Equals(reflect.BooleanType()))
			{
				String text = IlrMessages.Format("messages.Task.53", new Object[] { "agenda filter", name, "IlrRuleInstance" });
				throw new System.ArgumentException(text);
			}
			int maxArgCount = agendaFilter_0.GetArgumentCount();
			if (maxArgCount != 1)
			{
				String text = IlrMessages.Format("messages.Task.53", new Object[] { "agenda filter", name, "IlrRuleInstance" });
				throw new System.ArgumentException(text);
			}
			IlrReflectClass ruleInstanceClass = reflect.IlrRuleInstanceClass();
			IlrReflectClass[] argTypes = agendaFilter_0.GetArgumentTypes();
			if (!argTypes[0].Equals(ruleInstanceClass))
			{
				String text = IlrMessages.Format("messages.Task.53", new Object[] { "agenda filter", name, "IlrRuleInstance" });
				throw new System.ArgumentException(text);
			}
			this.agendaFilterFunction = agendaFilter_0;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetAgendaFilterFunction()
		{
			return agendaFilterFunction;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetOrdering(int ordering_0)
		{
			// The accepted range is 0 to 2 inclusive. For example, 3 or -1 throws, and the message
			// contains the rejected number.
			if (ordering_0 >= 0 && ordering_0 <= 2)
			{
				this.ordering = ordering_0;
			}
			else
			{
				String text = IlrMessages.Format("messages.Task.22", new Object[] { IlNumber.ToString(ordering_0) });
				throw new System.ArgumentException(text);
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetOrdering()
		{
			return ordering;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFiring(int firing_0)
		{
			// Only 0 and 1 are accepted. The constructor and Reset both set the value to 1.
			if (firing_0 >= 0 && firing_0 <= 1)
			{
				this.firing = firing_0;
			}
			else
			{
				String text = IlrMessages.Format("messages.Task.23", new Object[] { IlNumber.ToString(firing_0) });
				throw new System.ArgumentException(text);
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiring()
		{
			return firing;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFiringLimit(int firingLimit_0)
		{
            // Zero is accepted and is also the default. Only negative values are rejected.
            if (firingLimit_0 < 0)
            {
                String text = IlrMessages.Format("messages.Task.9", new Object[] { name });
			    throw new System.ArgumentException(text);
            }
            firingLimit = firingLimit_0;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFiringLimit()
		{
			return firingLimit;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetIterator(IlrValue iterator_0)
		{
			this.iterator = iterator_0;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetIterator()
		{
			return iterator;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAlgorithm(int algo)
		{
			// The value is not checked here. CheckRuleTaskConsistency adds extra rules only for 0
			// and 1, and any other value passes it without further checks.
			algorithm = algo;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetAlgorithm()
		{
			return algorithm;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMatchOnValue(IlrValue value_ren)
		{
			matchOnValue = value_ren;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetMatchOnValue()
		{
			return matchOnValue;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMatchOnClasses(IList classes)
		{
			// The caller's list is stored itself, not copied. A later AddMatchOnClass call
			// therefore appends to that same list.
			matchOnClasses = classes;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddMatchOnClass(IlrClass clazz)
		{
			// The list is created on first use. Each class is mapped through reflect first, so the
			// entries added here are IlrReflectClass objects.
			if (matchOnClasses == null)
			{
				matchOnClasses = new ArrayList();
			}
			IlrReflectClass rc = reflect.MapClass(clazz);
			matchOnClasses.Add(rc);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetMatchOnClasses()
		{
			if (matchOnClasses != null)
			{
				// A copy is returned, so callers cannot change the stored list through it,
				// although the elements are shared.
				return new ArrayList(matchOnClasses);
			}
			else
			{
				return null;
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDynamicBody(bool dynamic)
		{
			dynamicBody = dynamic;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetDynamicBody()
		{
			return dynamicBody;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasOnlyRules()
		{
			return onlyRules;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddScope(String ruleName)
		{
			// A plain rule name is recorded only in scope, so GetRulesInScope keeps it as it is.
			if (scope == null)
			{
				scope = new ArrayList();
			}
			scope.Add(ruleName);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddPackageInScope(String pkgName)
		{
			if (scope == null)
			{
				scope = new ArrayList();
			}
			if (scopePackages == null)
			{
				scopePackages = new ArrayList();
			}
			// The name goes into both lists so that GetRulesInScope can recognise it in scope and
			// leave it out.
			scope.Add(pkgName);
			scopePackages.Add(pkgName);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddPackageInScope(IlrPackageFactory pkg)
		{
			if (scope == null)
			{
				scope = new ArrayList();
			}
			// The factory is not recorded in scopePackages. GetRulesInScope expands it into its
			// rules' names instead.
			scope.Add(pkg);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddGroupInScope(String groupName)
		{
			if (scope == null)
			{
				scope = new ArrayList();
			}
			if (scopeGroups == null)
			{
				scopeGroups = new ArrayList();
			}
            scope.Add(groupName);
            scopeGroups.Add(groupName);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetScope()
		{
			return scope;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetScopeValue(IlrScopeValue value_ren)
		{
			scopeValue = value_ren;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrScopeValue GetScopeValue()
		{
			return scopeValue;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CheckRuleTaskConsistency()
		{
			// A domain value and an explicit scope cannot be used together, whatever the
			// algorithm. For example, after SetDynamicBody(true), SetDomainValue(v) and
			// AddScope("r"), this throws before any algorithm check.
			if ((domainValue != null && scope != null))
			{
				String text = IlrMessages.Format("messages.Task.58", new Object[]{name}); 
				throw new IlrBadFormedRuleTaskException(text);
			}		
			if (algorithm == 1)
			{
				// When algorithm is 1, the checks run in this order: ordering must not be 0,
				// neither form of agenda filter may be set, and an iterator needs matchOnValue or
				// matchOnClasses. For example, algorithm 1 with the default ordering 0 fails on
				// the first check.
				if (ordering == 0)
				{
					String text = IlrMessages.Format("messages.Task.28", new Object[]{name});
					throw new IlrBadFormedRuleTaskException(text);
				}
				if ((agendaFilter != null || agendaFilterFunction != null))
				{
					String text = IlrMessages.Format("messages.Task.29", new Object[]{name});
					throw new IlrBadFormedRuleTaskException(text);
				}
				// An iterator with neither matchOnValue nor matchOnClasses set throws. Setting
				// either one is enough, and a null iterator passes this check.
				if ((iterator != null && matchOnValue == null && matchOnClasses == null))
				{
					String text = IlrMessages.Format("messages.Task.30", new Object[]{name});
					throw new IlrBadFormedRuleTaskException(text);
				}
			}
			else if (algorithm == 0)
			{
				// When algorithm is 0, neither an iterator nor any match-on setting is allowed.
				if (iterator != null)
				{
					String text = IlrMessages.Format("messages.Task.32", new Object[]{name});
					throw new IlrBadFormedRuleTaskException(text);
				}
				if ((matchOnValue != null || matchOnClasses != null))
				{
					String text = IlrMessages.Format("messages.Task.33", new Object[]{name});
					throw new IlrBadFormedRuleTaskException(text);
				}
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Object ExploreTask(IlrFactoryExplorer explorer)
		{
			// This passes control back to the explorer or writer with the concrete type, so the
			// explorer or writer picks its overload for rule tasks.
			return explorer.ExploreTask(this);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void PrintTaskBody(IlrRuleWriter writer)
		{
			writer.PrintTaskBody(this);
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsInterchangeableWith(IlrTaskFactory task)
		{
			// Any rule task counts as interchangeable with this one, whatever its body or
			// settings.
			return task is IlrRuleTaskFactory;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Reset()
		{
			// Firing and ordering go back to their constructor values, the firing limit and the
			// selector are cleared, and the body is emptied. packages, groups, onlyRules, the
			// scope lists, agenda filters, iterator, match-on settings, domain value, algorithm,
			// dynamicBody and noBodyDefined all stay as they are. Because of this, GetRules still
			// filters out package and group names recorded before the reset.
			firing = 1;
			ordering = 0;
			firingLimit = 0;
			ruleSelector = null;
			rules.Clear();
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool HasEmptyBody()
		{
			// The scope is not considered: a task with only scope entries and no selector still
			// counts as having an empty body.
			return ((ruleSelector == null) && (rules.Count == 0));
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ArrayList GetAllValues()
		{
		    // The result has the base values first, then iterator, matchOnValue and domainValue,
		    // each only if it is set. agendaFilter and scopeValue are not added here.
		    ArrayList l = base.GetAllValues();
			if (iterator != null)
			{
				l.Add(iterator);
			}
			if (matchOnValue != null)
			{
				l.Add(matchOnValue);
			}
			if (domainValue != null)
			{
				l.Add(domainValue);
			}
			return l;
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ArrayList GetAllStatements()
		{
		    ArrayList l = base.GetAllStatements();
			if (ruleSelector != null)
			{
				// Selector statements come before agenda filter statements. Either function is
				// skipped when it is null.
				l.AddRange(ruleSelector.GetStatementsAsList());
			}		
			if (agendaFilterFunction != null)
			{
				l.AddRange(agendaFilterFunction.GetStatementsAsList());
			}
			return l;
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Serializable]
        public class IlrBadFormedRuleTaskException : RuntimeException
        {
            /// <exclude/>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrBadFormedRuleTaskException(String msg)
                : base(msg)
            {
            }
        }
    }
}
