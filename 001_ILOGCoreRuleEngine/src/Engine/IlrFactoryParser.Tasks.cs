/*
 * Turns rule-task, function-task and flow-task factories into the runtime task objects already
 * registered in rttasks. It also builds the runtime flow graphs. Names of rules, packages and
 * groups are resolved against the ruleset and against the packages and groups created during this
 * parse in result. An unknown name is reported as an error or a warning according to
 * ruleset.isUnknownArtifactAnError. A rule task is filled in by fixed steps (scope, body, agenda
 * filter, iterator, match-on, common settings), and the first step that fails makes ExploreTask
 * return null. ExploreFlow walks node statements and memoises one runtime node per statement in
 * rtnodes, while LinkFlows reads rtflowtasks and rtflows to attach each flow task to its flow, so
 * it needs both maps filled first.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;
using System;
using System.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine {
    public partial class IlrFactoryParser : IlrFactoryExplorer {
        //---------------------------------------------------------------------
        // Rules

        [EditorBrowsable(EditorBrowsableState.Never)]
        void LookForPossibleRules(String ruleName,ArrayList possibleRules) {

            // Collects every rule the name could denote into possibleRules instead of choosing
            // one. FindRule then treats zero, one or several candidates differently, so the early
            // returns below decide which names count as ambiguous.
            RuleBase r = null;

            // When ImportRule returns true the name is treated as settled, and none of the
            // searches below run.
            Boolean b = ImportRule(ruleName,possibleRules);
            if(b) {
                return;
            }

            // search for a fully qualified rule name

            int i = ruleName.LastIndexOf('.');
            // A qualified name is split at its last dot. For example, "a.b.r" gives i = 3,
            // packageName "a.b" and filename "r".
            if(i != -1) {

                // the name contains "." --> cut the name into packageName + filename

                String packageName = ruleName.Substring(0,i);
                String filename    = ruleName.Substring(i + 1);

                // test if the corresponding package is a new one

                IlrPackage newPackage = (IlrPackage) Collections.Get(result.newPackages,packageName);
                // A package created in this parse is searched first. When it holds the rule, r
                // stays non-null, so the ruleset package of the same name is skipped and a
                // qualified name yields at most one candidate.
                if(newPackage != null) {
                    r = newPackage.GetRule(filename);
                    if(r != null) {
                        possibleRules.Add(r);
                    }
                }

                // look into already existing packages

                if(r == null) {
                    // Fallback for packages that already exist in the ruleset; a hit returns at
                    // once.
                    IlrPackage pkg = ruleset.GetPackage(packageName);
                    if(pkg != null) {
                        r = pkg.GetRule(filename);
                        if(r != null) {
                            possibleRules.Add(r);
                            return;
                        }
                    }
                }
            }
            else {

                // 1. look in the current package

                r = currentPackage.GetRule(ruleName);
                // A hit in the current package wins outright. Returning here means that same-named
                // rules in imported packages never produce an ambiguity.
                if(r != null) {
                    possibleRules.Add(r);
                    return;
                }

                // 2. look in already compiled rules (package + imports for this package)

                IlrPackage pkg2 = ruleset.GetPackage(currentPackage.GetName());
                // The ruleset may already hold a compiled package with the current package's name,
                // whose rules are absent from the package being parsed.
                if(pkg2 != null) {
                    r = pkg2.GetRule(ruleName);
                }
                if(r != null) {
                    possibleRules.Add(r);
                    return;
                }

                // 3. find all rules which are there in imported packages (imports by name).
                //    this is O(nx2).

                IList importedPackages = currentPackage.GetImportedPackages();
                int n = importedPackages.Count;
                // Unlike the steps above, this loop never returns early. Each imported package
                // that defines the name adds a candidate, so two imports both defining "r" give
                // two entries and an ambiguity error in FindRule.
                for(int j = 0; j < n; j++) {

                    IlrPackage importedPackage = (IlrPackage) importedPackages[j];
                    r = importedPackage.GetRule(ruleName);
                    if(r != null) {
                        possibleRules.Add(r);
                    }
                    else {
                        IlrPackage pkg3 = (IlrPackage)importedPackages[j];
                        // When the imported package object lacks the rule, the ruleset package of
                        // the same name is tried, so each import adds at most one candidate.
                        pkg3 = ruleset.GetPackage(importedPackage.GetName());
                        if(pkg3 != null) {
                            r = pkg3.GetRule(ruleName);
                            if(r != null) {
                                possibleRules.Add(r);
                            }
                        }
                    }
                }

                // 4. find the fully qualified rules which imports have already been resolved

                IList impRules = currentPackage.GetImportedRules();
                n = impRules.Count;

                // Rules imported one by one are matched on their short name and appended without a
                // duplicate check. FindRule counts entries, not distinct rules.
                for(int j = 0; j < n; j++) {
                    r = (RuleBase) impRules[j];
                    if(r.GetShortName().Equals(ruleName)) {
                        possibleRules.Add(r);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreRuleTaskScope(IlrRuleTaskFactory factory,IlrRuleTask task) {

            // Each scope entry is either a package factory or a plain name. A name is tried as a
            // package, then as a group, and otherwise treated as a rule, using the name lists the
            // factory recorded.
            IList scope                 = factory.GetScope();
            IList packagesInScope       = factory.GetPackagesInScope();
            IList groupsInScope         = factory.GetGroupsInScope();

            // With no declared scope, nothing is added to the task and the step succeeds.
            if(scope == null) {
                return true;
            }

            Int32 size = scope.Count;
            // Failures do not stop the loop, so every unknown name is reported. retval only
            // records whether at least one of them was an error.
            Boolean retval = true;

            for(Int32 i = 0; i < size; i++) {

                Object obj = scope[i];
                if(obj is IlrPackageFactory) {
                    IlrPackageFactory packageFactory = (IlrPackageFactory) obj;
                    String name = packageFactory.name;
                    Boolean found = AddPackageInScope(name,task);
                    if(!found) {
                        // A warning leaves retval unchanged; only the error setting makes this
                        // step fail.
                        if(ruleset.isUnknownArtifactAnError) {
                            AddError(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                            retval = false;
                        }
                        else {
                            AddWarning(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                        }
                    }
                }
                else {
                    String name = (String) obj;
                    // A name listed as both a package and a group is taken as a package. The group
                    // branch runs only when the name is absent from packagesInScope.
                    if(packagesInScope != null && packagesInScope.Contains(name) || groupsInScope != null && groupsInScope.Contains(name)) {
                        if(packagesInScope != null && packagesInScope.Contains(name)) {
                            Boolean found = AddPackageInScope(name,task);
                            if(!found) {
                                if(ruleset.isUnknownArtifactAnError) {
                                    AddError(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                                    retval = false;
                                }
                                else {
                                    AddWarning(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                                }
                            }
                        }
                        else if(groupsInScope != null && groupsInScope.Contains(name)) {
                            Boolean found = AddGroupInScope(name,task);
                            if(!found) {
                                if(ruleset.isUnknownArtifactAnError) {
                                    AddError(IlrMessages.Format("messages.Group.1",new Object[] { name }));
                                    retval = false;
                                }
                                else {
                                    AddWarning(IlrMessages.Format("messages.Group.1",new Object[] { name }));
                                }
                            }
                        }
                    }
                    else {
                        // FindRule has already reported any lookup problem, so an unresolved rule
                        // is skipped here and retval is not changed.
                        RuleBase rule = FindRule(name);
                        if(rule == null) {
                            continue;
                        }
                        task.AddScope(rule);
                    }
                }
            }
            return retval;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean AddPackageInScope(String name,IlrRuleTask task) {
            // The existing ruleset is searched before the packages created in this parse, so an
            // existing package of that name wins. A false result lets the caller choose between
            // error and warning.
            IlrPackage p = ruleset.GetPackage(name);
            if(p == null) {
                p = (IlrPackage) Collections.Get(result.newPackages,name);
            }
            if(p == null) {
                return false;
            }
            task.AddScope(p);
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean AddGroupInScope(String name,IlrRuleTask task) {
            // Same order as for packages: ruleset groups first, then the groups in result.groups.
            IlrGroup g = ruleset.GetGroup(name);
            if(g == null) {
                g = (IlrGroup) Collections.Get(result.groups,name);
            }
            if(g == null) {
                return false;
            }
            task.AddScope(g);
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        RuleBase FindRule(String ruleName) {

            var possibleRules = new ArrayList();
            LookForPossibleRules(ruleName,possibleRules);

            RuleBase rule = null;

            // Exactly one candidate is the answer. With more than one, only the first two are
            // named in the ambiguity error and null is returned, without the unknown-rule message.
            if(possibleRules.Count == 1) {
                rule = (RuleBase) possibleRules[0];
            }
            else if(possibleRules.Count > 1) {
                var r0 = (RuleBase) possibleRules[0];
                var r1 = (RuleBase) possibleRules[1];
                AddAmbiguousRuleError(r0,r1);
                return null;
            }
            // Only the zero-candidate case reaches here with rule still null.
            if(rule == null) {
                // no visible rule has been found
                var msg = IlrMessages.Format("messages.Task.6",new Object[] { ruleName });
                // Null is returned in both branches; only the severity of the message differs.
                if(ruleset.isUnknownArtifactAnError) {
                    // error
                    AddError(msg);
                    return null;
                }
                // warning
                AddWarning(msg);
            }
            return rule;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddAmbiguousRuleError(RuleBase r0,RuleBase r1) {
            var p0 = r0.GetPackage();
            var p1 = r1.GetPackage();
            var pn0 = p0.GetName();
            // An empty package name is shown as "default package" so the message never contains a
            // blank.
            if(pn0.Length == 0) {
                pn0 = "default package";
            }
            var pn1 = p1.GetName();
            if(pn1.Length == 0) {
                pn1 = "default package";
            }
            // The order here must match the placeholders of messages.Rule.30: r1's short name
            // appears twice and r0's once.
            var args = new[] { r1.GetShortName(),r0.GetShortName(),pn0,r1.GetShortName(),pn1 };
            var msg = IlrMessages.Format("messages.Rule.30",args);
            AddError(msg);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreRuleTaskBody(IlrRuleTaskFactory factory,IlrRuleTask task) {

            // onlyRules is copied before the body form is chosen, so it is set whichever branch
            // runs.
            task.onlyRules = factory.HasOnlyRules();

            Boolean retval;

            var selector = factory.GetRuleSelector();
            // A rule selector replaces the explicit list. When one is present, the listed rules,
            // packages and groups are not explored at all.
            if(selector != null) {
                retval = ExploreRuleTaskSelector(factory,task);
            }
            else {
                retval = ExploreRuleTaskBodyAsList(factory,task);
            }
            return retval;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreRuleTaskSelector(IlrRuleTaskFactory factory,IlrRuleTask task) {

            var selectorF = factory.GetRuleSelector();
            IlrPackage pkg = task.GetPackage();
            // The selector is compiled in the task's own package.
            IlrFunction selector = BuildFunction(selectorF,pkg);
            task.SetRuleSelector(selector);

            IlrValue domainValueF = factory.GetDomainValue();
            // The domain value is optional; without it the selector alone is installed and the
            // step succeeds.
            if(domainValueF != null) {
                IlrRtValue domainValue = MakeValue(domainValueF);
                if(domainValue != null) {
                    IlrReflectClass domainClass = Map(domainValue.type);
                    IlrReflectClass ruleClass = Map(reflect.IlrRuleClass());
                    IlrReflectClass ruleArrayClass = Map(ruleClass.GetReflectArrayClass());
                    // The domain's class must be applicable to an array of the rule class,
                    // otherwise messages.Task.56 is reported and the task fails.
                    if(!ruleArrayClass.IsApplicable(domainClass)) {
                        var msg = IlrMessages.Format("messages.Task.56",new Object[] { task.name });
                        AddError(msg);
                        // scopeValue is reset to null on every exit from this method, the failure
                        // paths included.
                        scopeValue = null;
                        return false;
                    }
                    task.SetDomainValue(domainValue);
                }
                else {
                    scopeValue = null;
                    // A null result from MakeValue fails the task without a message being added
                    // here.
                    return false;
                }
            }

            scopeValue = null;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreRuleTaskBodyAsList(IlrRuleTaskFactory factory,IlrRuleTask task) {

            // A fresh list of resolved packages, groups and rules is built in the factory's body
            // order; this list, not the factory's list, is handed to the task.
            ArrayList rulesorpkg            = new ArrayList();
            ArrayList rulesorpkgF           = factory.GetRulesBody();
            ArrayList packagesInBody        = factory.GetPackages();
            ArrayList groupsInBody          = factory.GetGroups();

            // rulesorpkgF is read without a null check, so the factory must supply a list even
            // when the body is empty.
            Int32 size                      = rulesorpkgF.Count;
            Boolean retval                  = true;

            for(Int32 i = 0; i < size; i++) {

                Object obj = rulesorpkgF[i];
                if(obj is IlrPackageFactory) {
                    IlrPackageFactory packageFactory    = (IlrPackageFactory) obj;
                    String name                         = packageFactory.name;
                    Boolean found                       = AddPackageInBody(name,rulesorpkg);
                    if(!found) {
                        if(ruleset.isUnknownArtifactAnError) {
                            AddError(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                            retval = false;
                        }
                        else {
                            AddWarning(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                        }
                    }
                }
                else {
                    String name = (String) obj;
                    // Same precedence as in the scope: package before group, and anything else is
                    // looked up as a rule.
                    if(packagesInBody != null && packagesInBody.Contains(name) || groupsInBody != null && groupsInBody.Contains(name)) {
                        if(packagesInBody != null && packagesInBody.Contains(name)) {
                            Boolean found = AddPackageInBody(name,rulesorpkg);
                            if(!found) {
                                if(ruleset.isUnknownArtifactAnError) {
                                    AddError(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                                    retval = false;
                                }
                                else {
                                    AddWarning(IlrMessages.Format("messages.Package.1",new Object[] { name }));
                                }
                            }
                        }
                        else if(groupsInBody != null && groupsInBody.Contains(name)) {
                            Boolean found = AddGroupInBody(name,rulesorpkg);
                            if(!found) {
                                if(ruleset.isUnknownArtifactAnError) {
                                    AddError(IlrMessages.Format("messages.Group.1",new Object[] { name }));
                                    retval = false;
                                }
                                else {
                                    AddWarning(IlrMessages.Format("messages.Group.1",new Object[] { name }));
                                }
                            }
                        }
                    }
                    else {
                        // An unresolved rule is left out of the list and does not change retval.
                        RuleBase rule = FindRule(name);
                        if(rule == null) {
                            continue;
                        }
                        Collections.Add(rulesorpkg,rule);
                    }
                }
            }

            // The list is installed even when retval is false; ExploreTask then discards the task
            // by returning null.
            task.SetRulesOrPkg(rulesorpkg);
            return retval;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean AddPackageInBody(String name,ArrayList rulesorpkgorgroups) {
            // Ruleset packages are searched before the packages created in this parse, and a found
            // package is appended to the caller's list.
            IlrPackage p = ruleset.GetPackage(name);
            if(p == null) {
                p = (IlrPackage) Collections.Get(result.newPackages,name);
            }
            if(p == null) {
                return false;
            }
            Collections.Add(rulesorpkgorgroups,p);
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean AddGroupInBody(String name,ArrayList rulesorpkgorgroups) {
            // Ruleset groups are searched before result.groups.
            IlrGroup g = ruleset.GetGroup(name);
            if(g == null) {
                g = (IlrGroup) Collections.Get(result.groups,name);
            }
            if(g == null) {
                return false;
            }
            Collections.Add(rulesorpkgorgroups,g);
            return true;
        }

        //-----------------------------------------------------------------
        // Agenda Filter

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreAgendaFilter(IlrRuleTaskFactory factory,IlrRuleTask task) {
            Boolean retval;
            // A filter value takes precedence over a filter function.
            if(factory.GetAgendaFilter() != null) {
                retval = ExploreAgendaFilterValue(factory,task);
            }
            else {
                // This branch also runs when no filter function exists. BuildFunction turns a null
                // factory into null, so the task's agenda filter is then set to null.
                retval = ExploreAgendaFilterFunction(factory,task);
            }
            return retval;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreAgendaFilterFunction(IlrRuleTaskFactory factory,IlrRuleTask task) {
            // get function factory
            IlrFunctionFactory functionF = factory.GetAgendaFilterFunction();
            // get package
            IlrPackage pkg = task.GetPackage();
            // create function
            IlrFunction function = BuildFunction(functionF,pkg);
            // link function with task
            task.SetAgendaFilter(function);
            // This path cannot fail, because function building reports no status here.
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreAgendaFilterValue(IlrRuleTaskFactory factory,IlrRuleTask task) {
            IlrValue agendaFilterF = factory.GetAgendaFilter();
            IlrRtValue agendaFilter = MakeValue(agendaFilterF);
            if(agendaFilter != null) {
                IlrReflectClass agendaFilterClass = Map(agendaFilter.type);
                IlrReflectClass filterClass = Map(reflect.IlrAgendaFilterClass());
                // The value's class must be assignable to the agenda filter class; otherwise
                // messages.Task.12 is reported.
                if(!filterClass.IsAssignableFrom(agendaFilterClass)) {
                    AddError(IlrMessages.GetMessage("messages.Task.12"));
                    return false;
                }
                task.SetAgendaFilter(agendaFilter);
            }
            else {
                // A value that MakeValue could not build fails the task.
                return false;
            }
            return true;
        }

        //-----------------------------------------------------------------
        // Iterator

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreIterator(IlrRuleTaskFactory factory,IlrRuleTask task) {
            IlrValue iteratorF = factory.GetIterator();
            // An absent iterator is not an error, and the task is left untouched.
            if(iteratorF != null) {
                IlrRtValue iterator = MakeValue(iteratorF);
                if(iterator != null) {
                    IlrReflectClass iteratorClass = Map(iterator.type);
                    IlrReflectClass tupleClass = Map(reflect.FindClassByName(IlrMeta.ILR_TUPLE_ITERATOR));
                    // The iterator's class must be assignable to the class named by
                    // ILR_TUPLE_ITERATOR.
                    if(!tupleClass.IsAssignableFrom(iteratorClass)) {
                        AddError(IlrMessages.GetMessage("messages.Task.25"));
                        return false;
                    }
                    task.SetIterator(iterator);
                }
                else {
                    return false;
                }
            }
            return true;
        }

        //-----------------------------------------------------------------
        // Match on classes

        [EditorBrowsable(EditorBrowsableState.Never)]
        Boolean ExploreMatchOnClasses(IlrRuleTaskFactory factory,IlrRuleTask task) {

            IlrValue               matchOnValueF   = factory.GetMatchOnValue();
            ArrayList              matchOnClassesF = factory.GetMatchOnClasses();

            // A match-on value wins over a class list. The list is used only when there is no
            // value, and with neither the task is unchanged.
            if(matchOnValueF != null) {
                IlrReflectClass      collectionClass = Map(reflect.CollectionClass());
                IlrRtValue           matchOnValue    = MakeValue(matchOnValueF);

                if(matchOnValue != null) {
                    // The value's type must be applicable to the collection class; the error
                    // message names that class.
                    if(!collectionClass.IsApplicable(matchOnValue.type)) {
                        var msg = IlrMessages.Format("messages.Task.27",new Object[] { collectionClass.GetFullyQualifiedName() });
                        AddError(msg);
                        return false;
                    }
                    task.SetMatchOnValue(matchOnValue);
                }
                else {
                    return false;
                }
            }
            else if(matchOnClassesF != null) {
                task.SetMatchOnClasses(matchOnClassesF);
            }
            return true;
        }

        //-----------------------------------------------------------------
        // Task

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTask(IlrRuleTaskFactory factory) {

            // Only tasks registered in rttasks for this factory are filled in. An unregistered
            // factory yields null without a message.
            var task = (IlrRuleTask) Collections.Get(rttasks,factory);
            if(task == null) {
                return null;
            }

            // Algorithm 1 combined with ordering 0 is rejected before any setting is copied to the
            // task.
            if(factory.GetAlgorithm() == 1 && factory.GetOrdering() == 0) {
                var msg = IlrMessages.Format("messages.Task.28",new Object[] { factory.GetName() });
                AddError(msg);
                return null;
            }

            task.algorithm      = factory.GetAlgorithm();
            task.dynamicBody    = factory.GetDynamicBody();
            task.firing         = factory.GetFiring();
            task.firingLimit    = factory.GetFiringLimit();
            task.ordering       = factory.GetOrdering();

            Boolean retval;

            // The steps run in a fixed order, and the first one that returns false makes the whole
            // task null. Later steps never run after a failure.
            retval = ExploreRuleTaskScope(factory,task);
            if(!retval) {
                return null;
            }
            retval = ExploreRuleTaskBody(factory,task);
            if(!retval) {
                return null;
            }
            retval = ExploreAgendaFilter(factory,task);
            if(!retval) {
                return null;
            }
            retval = ExploreIterator(factory,task);
            if(!retval) {
                return null;
            }
            retval = ExploreMatchOnClasses(factory,task);
            if(!retval) {
                return null;
            }
            // Common settings run last, so a task rejected here has already had its scope and body
            // installed.
            retval = ExploreCommonTaskSettings(task,factory);
            if(!retval) {
                return null;
            }

            return task;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTask(IlrFunctionTaskFactory factory) {

            // A function task needs its registered runtime counterpart, as rule tasks do.
            IlrFunctionTask task = (IlrFunctionTask) Collections.Get(rttasks,factory);
            if(task == null) {
                return null;
            }

            IlrPackage pkg = task.GetPackage();

            IlrFunctionFactory functionF = factory.GetFunction();
            // The function factory must be present here: BuildFunction returns null without one,
            // and the next line would then fail.
            IlrFunction function = BuildFunction(functionF,pkg);
            // Marks the built function as the body of this task.
            function.isFunctionTaskBody = true;
            task.SetFunction(function);

            Boolean retval;
            retval = ExploreCommonTaskSettings(task,factory);
            if(!retval) {
                return null;
            }

            return task;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrFunction BuildFunction(IlrFunctionFactory functionF,IlrPackage pkg) {

            // A null factory means the optional part is absent, and the caller receives null.
            if(functionF == null) {
                return null;
            }

            // The function is created against the ruleset's reflect context class and the given
            // package. Arguments are explored before actions.
            IlrFunction fun = CreateFunction(functionF,ruleset.GetReflectContextClass(),pkg);
            ExploreFunctionArguments(functionF,fun);
            ExploreFunctionActions(functionF,fun);

            return fun;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTask(IlrFlowTaskFactory factory) {

            var task = (IlrFlowTask) Collections.Get(rttasks,factory);
            if(task == null) {
                return null;
            }

            // Flow tasks only have common settings to resolve; their flow is attached later by
            // LinkFlows.
            Boolean retval = ExploreCommonTaskSettings(task,factory);
            if(!retval) {
                return null;
            }

            // Only flow tasks that pass common settings are recorded here, so only they are
            // visited by LinkFlows.
            Collections.Put(rtflowtasks,factory,task);
            return task;
        }

        //-----------------------------------------------------------------
        // Flow

        [EditorBrowsable(EditorBrowsableState.Never)]
        void LinkFlows() {

            IlrFlow flow;
            IlrFlowTask task;
            IlrFlowTaskFactory flowTaskF;
            IlrFlowFactory flowF;

            // Each recorded flow task receives the flow that ExploreFlow stored for its flow
            // factory. ExploreFlow must therefore have run for every such factory before this
            // loop.
            for(IIterator e = new IteratorAdapter(rtflowtasks.GetEnumerator());e.HasNext();)  {
                var entry       = (DictionaryEntry) e.Next();
                flowTaskF       = (IlrFlowTaskFactory) entry.Key;
                task            = (IlrFlowTask) entry.Value;
                flowF           = flowTaskF.GetFlow();
                flow            = (IlrFlow) Collections.Get(rtflows,flowF);
                task.SetFlow(flow);
            }
        }

        //-----------------------------------------------------------------
        // Utilities

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean ExploreCommonTaskSettings(TaskBase task,IlrTaskFactory factory) {
            // Comments and properties are copied as given, without validation.
            task.comments = factory.GetFormalComment();
            task.properties = factory.GetProperties();
            IlrPackage pkg = task.GetPackage();

            // Initial and final actions are optional; a missing one is set as null.
            IlrFunction function = BuildFunction(factory.GetInitialActions(),pkg);
            task.SetInitialActions(function);

            function = BuildFunction(factory.GetFinalActions(),pkg);
            task.SetFinalActions(function);

            IlrValue completionF = factory.GetCompletionFlagValue();
            // A completion flag is optional, but when present it must evaluate to a boolean.
            if(completionF != null) {
                IlrRtValue completionValue = MakeValue(completionF);
                if(completionValue != null) {
                    IlrReflectClass completionClass = Map(completionValue.type);
                    // The mapped class must be the boolean type itself; any other type reports
                    // messages.Task.13 and fails.
                    if(completionClass != reflect.BooleanType()) {
                        var msg = IlrMessages.Format("messages.Task.13",new Object[] { task.GetShortName() });
                        AddError(msg);
                        return false;
                    }
                    task.SetCompletionFlag(completionValue);
                }
                else {
                    return false;
                }
            }

            return true;
        }

        //-----------------------------------------------------------------
        // Flow

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrFlow ExploreFlow(IlrFlowFactory factory) {
            IlrFlowNodeStatement root = factory.GetRoot();
            IlrFlowNode rtRoot = null;
            // rtnodes memoises the nodes of one flow. Clearing it after the root is built stops
            // statements from one flow being reused as nodes of the next.
            if(root != null) {
                rtRoot = MakeNode(root);
                rtnodes.Clear();
            }
            // A flow without a root still gets an IlrFlow, with a null root, and is recorded in
            // rtflows.
            IlrFlow flow = new IlrFlow(rtRoot);
            Collections.Put(rtflows,factory,flow);
            return flow;
        }

        //-----------------------------------------------------------------
        // Nodes

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrFlowNode MakeNode(IlrFlowNodeStatement arg) {
            // A missing output statement produces no node.
            if(arg == null) {
                return null;
            }
            // Double dispatch: the statement calls back the matching ExploreStatement overload of
            // this parser, which builds and memoises the node. ExploreScopeNode then runs on the
            // result.
            var node = (IlrFlowNode) arg.ExploreStatement(this);
            ExploreScopeNode(node,arg);
            return node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void MakeOutputNodes(IlrFlowNodeStatement statement,IlrFlowNode node) {
            IlrFlowNodeStatement[] outputNodes = statement.GetOutputNodes();
            if(outputNodes != null) {
                for(Int32 j = 0,nutputNodeslength = outputNodes.Length;j < nutputNodeslength;j++) {
                    // rtnodes is checked first, so a node reached along several paths or through a
                    // loop is built once. j is passed so each connection keeps its output
                    // position.
                    IlrFlowNode n = (IlrFlowNode) Collections.Get(rtnodes,outputNodes[j]);
                    if(n == null) {
                        n = MakeNode(outputNodes[j]);
                    }
                    node.ConnectRtNodes(this,statement,n,j);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void MakeJoinNode(IlrSplitNodeStatement statement,IlrSplitNode node) {
            IlrTaskJoinNodeStatement join = statement.joinNode;
            // Split and join are linked both ways only when the join's node already exists in
            // rtnodes; otherwise nothing is linked.
            var j = (IlrRtTaskJoinNode) Collections.Get(rtnodes,join);
            if(j != null) {
                node.joinNode = j;
                j.splitNode = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrTaskInstanceStatement statement) {
            // test if that node already exists
            var task = (IlrRtTaskInstance) Collections.Get(rtnodes,statement);
            // A statement reached a second time returns the node built the first time.
            if(task != null) {
                return task;
            }
            // A statement whose task has no task factory produces no node.
            IlrTaskFactory taskF = statement.GetTask().AsTaskFactory();
            if(taskF == null) {
                return null;
            }
            var rtRule = (TaskBase) Collections.Get(rttasks,taskF);
            var name = statement.GetName();
            task = new IlrRtTaskInstance(name,rtRule);
            // Records this instance under its task in result.taskInstances.
            AddTaskInstanceReference(rtRule,task);
            task.flowIndex = statement.GetFlowIndex();
            task.flowLevel = statement.GetFlowLevel();
            // The node is stored before its outputs are built, so a cycle leading back to this
            // statement finds it in rtnodes instead of recursing without end.
            Collections.Put(rtnodes,statement,task);
            MakeOutputNodes(statement,task);
            return task;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddTaskInstanceReference(TaskBase task,IlrRtTaskInstance instance) {
            // The per-task list is created on first use. Every instance is appended, so a task
            // used by several flow nodes collects several instances.
            var ref1 = (IList) Collections.Get(result.taskInstances,task);
            if(ref1 == null) {
                ref1 = new ArrayList();
                Collections.Put(result.taskInstances,task,ref1);
            }
            Collections.Add(ref1,instance);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrTaskIfNodeStatement statement) {
            // test if that node already exists
            var node = (IlrRtTaskIfNode) Collections.Get(rtnodes,statement);
            if(node != null) {
                return node;
            }
            node = new IlrRtTaskIfNode(statement.GetName());
            node.flowIndex = statement.GetFlowIndex();
            node.flowLevel = statement.GetFlowLevel();
            // Storing the node before exploring its test and outputs lets cycles through this node
            // resolve to it.
            Collections.Put(rtnodes,statement,node);
            // The test is compiled by dispatching back to this parser.
            var rtTest = (IlrRtTest) statement.GetTest().ExploreTest(this);
            node.SetTest(rtTest);
            MakeOutputNodes(statement,node);
            // The join is linked after the outputs are built, so a join reachable from the
            // branches is already in rtnodes.
            MakeJoinNode(statement,node);
            return node;
        }
    }
}
