using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Factory
{

    /// <summary>
    /// Acts as an IlrFactoryExplorer whose Explore overloads all return null; results are read
    /// afterwards through the Get methods. An instance keeps its collections for its whole life, so
    /// each walk over a new target needs a fresh collector.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrPackageObjectCollector : IlrFactoryExplorer
    {
        /// <summary>
        /// Leaves onlyDefault false, so items from every package are collected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageObjectCollector(IlrPackageFactory pkgF, IlrRulesetRegistry registry_0) : this(pkgF, registry_0, false)
        {
        }

        /// <summary>
        /// The collections are created before the package fields are set; the Add methods depend on
        /// all of them being non-null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageObjectCollector(IlrPackageFactory pkgF, IlrRulesetRegistry registry_0, bool onlyDefault_1)
        {
            this.visitedNodes = new HashedSet();
            this.tasksFromDefPackage = new ArrayList();
            this.tasksByName = new IlrTaskCollection();
            this.rulesFromDefPackage = new HashedSet();
            this.rulesByName = new IlrShortnameCollection();
            this.functionsFromDefPackage = new ArrayList();
            this.functionsByName = new IlrFunctionCollection();
            this.variablesFromDefPackage = new ArrayList();
            this.variablesByName = new IlrVariableCollection();
            this.visitedPackages = new HashedSet();
            this.packages = new ArrayList();
            this.packageFactory = pkgF;
            this.registry = registry_0;
            // Without a registry, packageElementFactory stays null and GetPackageToCompare falls
            // back to packageFactory, so the two lookup modes never mix within one instance.
            if (registry_0 != null)
            {
                // Looks up the registry's own entry for this package by name. Comparisons that use
                // it then work with the registry's objects and not with pkgF.
                this.packageElementFactory = registry_0.GetPackage(pkgF.name);
            }
            this.onlyDefault = onlyDefault_1;
        }

        /// <summary>
        /// Two variables count as the same when they have the same package element (compared by
        /// reference) and the entry's short name equals the candidate's GetName() result. This
        /// check is used both for the default-package list and for a homonym group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool Contains(ICollection vars, IlrVariable var)
        {
            string shortName = var.GetName();
            IlrPackageElement pkg = var.GetPackageElement();
            IIterator enumeration = new IteratorAdapter(vars.GetEnumerator());
            while (enumeration.HasNext())
            {
                IlrVariable var2 = (IlrVariable)enumeration.Next();
                if (var2.GetPackageElement() == pkg && var2.GetShortName().Equals(shortName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records a ruleset variable found during the walk. Its package is resolved first, because
        /// the onlyDefault filter, the needed-packages list and the default-package list all depend
        /// on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddVariable(IlrVariable var)
        {
            string shortName = var.GetShortName();
            IlrPackageElement pkg = var.GetPackageElement();
            IlrPackageFactory pkgF = this.GetPackage(pkg);
            IlrPackageFactory pkgF2 = this.GetPackageToCompare();
            // With onlyDefault set, returning here leaves nothing recorded at all: no package, no
            // default-package entry and no by-name entry.
            if (this.onlyDefault && !pkgF.IsDefaultPackage())
            {
                return;
            }
            // visitedPackages keeps each package from being added twice, and packages keeps the
            // order in which they were first seen. The package being compared against is never
            // listed as needed.
            if (!Collections.Contains(pkgF, (IExtendedCollection)visitedPackages) && pkgF != pkgF2)
            {
                Collections.Add(packages, pkgF);
                Collections.Add((IExtendedCollection)visitedPackages, pkgF);
            }
            // A default-package variable goes into this list only when the default package is not
            // itself the comparison package. Contains keeps out entries with the same package and
            // name.
            if (pkgF.IsDefaultPackage() && pkgF != pkgF2 && !this.Contains(variablesFromDefPackage, var))
            {
                Collections.Add(variablesFromDefPackage, var);
            }
            // A null result means no variable with this short name has been filed yet. For
            // example, finding a.x creates the "x" group, b.x then joins that group, and a second
            // a.x is skipped by Contains.
            ICollection homonyms = variablesByName.GetHomonyms(shortName);
            if (homonyms == null)
            {
                Collections.Add((ICollection)variablesByName, var);
                return;
            }
            // An existing homonym group may already hold this same variable from an earlier
            // reference in the walk.
            if (!this.Contains(homonyms, var))
            {
                Collections.Add(homonyms, var);
            }
            return;
        }

        /// <summary>
        /// Functions also have to agree on argument types through Match, so overloads that share a
        /// short name and package stay separate entries.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool Contains(ICollection functions, IlrFunctionFactory fct)
        {
            string shortName = fct.GetShortName();
            IlrPackageElement pkg = fct.GetPackageElement();
            IlrReflectClass[] argTypes = fct.GetArgumentTypes();
            IIterator enumeration = new IteratorAdapter(functions.GetEnumerator());
            while (enumeration.HasNext())
            {
                IlrFunctionFactory fct_ = (IlrFunctionFactory)enumeration.Next();
                // The package check is by reference, as in the variable version, and argument
                // types are compared last.
                if (fct_.GetPackageElement() == pkg && fct_.GetShortName().Equals(shortName) && fct_.Match(argTypes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a package by its full name. Without a registry, the lookup goes through the
        /// ruleset that owns packageFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageFactory GetPackage(string name)
        {
            if (registry == null)
            {
                return packageFactory.GetRuleset().GetPackage(name);
            }
            return registry.GetPackage(name);
        }

        /// <summary>
        /// Without a registry the package element is cast directly, so in that mode every element
        /// met during the walk has to be an IlrPackageFactory, or the cast throws
        /// InvalidCastException. With a registry, the element's name is used to find the registry's
        /// entry instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageFactory GetPackage(IlrPackageElement pkgElt)
        {
            if (registry == null)
            {
                return (IlrPackageFactory)pkgElt;
            }
            return registry.GetPackage(pkgElt.GetName());
        }

        /// <summary>
        /// Returns the default package from whichever source the lookup mode selects, matching the
        /// choice made in GetPackage.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageFactory GetDefaultPackage()
        {
            if (registry == null)
            {
                return packageFactory.GetRuleset().GetDefaultPackage();
            }
            return registry.GetDefaultPackage();
        }

        /// <summary>
        /// Returns the package whose items count as local: they are never listed in packages or in
        /// the default-package collections. This is packageFactory itself without a registry, or
        /// the registry entry looked up in the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageFactory GetPackageToCompare()
        {
            if (registry == null)
            {
                return packageFactory;
            }
            return packageElementFactory;
        }

        /// <summary>
        /// Works like AddVariable, but duplicates are detected with the argument-type-aware
        /// Contains overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddFunction(IlrFunctionFactory fct)
        {
            IlrPackageElement pkgElt = fct.GetPackageElement();
            IlrPackageFactory pkgF = this.GetPackage(pkgElt);
            IlrPackageFactory pkgF2 = this.GetPackageToCompare();
            if (this.onlyDefault && !pkgF.IsDefaultPackage())
            {
                return;
            }
            if (!Collections.Contains(pkgF, (IExtendedCollection)visitedPackages) && pkgF != pkgF2)
            {
                Collections.Add(packages, pkgF);
                Collections.Add((IExtendedCollection)visitedPackages, pkgF);
            }
            if (pkgF.IsDefaultPackage() && pkgF != pkgF2 && !this.Contains(functionsFromDefPackage, fct))
            {
                Collections.Add(functionsFromDefPackage, fct);
            }
            string name = fct.GetShortName();
            ICollection homonyms = functionsByName.GetHomonyms(name);
            // This is the first function seen with this short name, so functionsByName itself
            // files it under the name from IlrFunctionCollection.GetName.
            if (homonyms == null)
            {
                functionsByName.Add(fct);
                return;
            }
            // Adds an overload that differs in package or argument types to the existing group.
            if (!this.Contains(homonyms, fct))
            {
                Collections.Add(homonyms, fct);
            }
            return;
        }

        /// <summary>
        /// Accepts a rule name that may be package-qualified, as found in task rule lists. Unlike
        /// the other Add methods, the package can fail to resolve, so every use of pkgF here is
        /// guarded against null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddRule(string ruleName)
        {
            packageFactory.GetRuleset();
            IlrPackageFactory pkgF = null;
            string shortName = ruleName;
            IlrPackageFactory pkgF2 = this.GetPackageToCompare();
            // The split is at the last dot, so "a.b.R" gives package "a.b" and short name "R". A
            // name with no dot, such as "R", belongs to the default package.
            int index = ruleName.LastIndexOf('.');
            if (index == -1)
            {
                pkgF = this.GetDefaultPackage();
            }
            else
            {
                string pkgName = ruleName.Substring(0, index);
                shortName = ruleName.Substring(index + 1);
                pkgF = this.GetPackage(pkgName);
            }
            // With onlyDefault set, a rule whose package cannot be found is dropped. Without the
            // flag, such a rule still reaches rulesByName at the end, but no package is recorded
            // for it.
            if (this.onlyDefault && (pkgF == null || !pkgF.IsDefaultPackage()))
            {
                return;
            }
            if (pkgF != null && !Collections.Contains(pkgF, (IExtendedCollection)visitedPackages) && pkgF != pkgF2)
            {
                Collections.Add(packages, pkgF);
                Collections.Add((IExtendedCollection)visitedPackages, pkgF);
            }
            // Only the short name goes into rulesFromDefPackage, and because it is a set, repeats
            // collapse to one entry.
            if (pkgF != null && pkgF.IsDefaultPackage() && pkgF != pkgF2)
            {
                Collections.Add((IExtendedCollection)rulesFromDefPackage, shortName);
            }
            // The full name as given is stored. IlrShortnameCollection derives its key from the
            // string with IlrPackageUtilities.GetName, and its CreateSubStructure override returns
            // a HashedSet.
            rulesByName.Add(ruleName);
        }

        /// <summary>
        /// Walks the list by index. A task matches when it has the same package element (by
        /// reference) and the same short name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool Contains(IList tasks, IlrTaskFactory task)
        {
            int size = tasks.Count;
            string name = task.GetShortName();
            IlrPackageElement pkg = task.GetPackageElement();
            for (int i = 0; i < size; i++)
            {
                IlrTaskFactory task2 = (IlrTaskFactory)tasks[i];
                if (task2.GetPackageElement() == pkg && task2.GetShortName().Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records a task reached through a flow graph; the task's own body is not explored here.
        /// The package handling follows the same steps as AddVariable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddTask(IlrTaskFactory task)
        {
            IlrPackageElement pkgE = task.GetPackageElement();
            IlrPackageFactory pkgF = this.GetPackage(pkgE);
            IlrPackageFactory pkgF2 = this.GetPackageToCompare();
            if (this.onlyDefault && !pkgF.IsDefaultPackage())
            {
                return;
            }
            if (!Collections.Contains(pkgF, (IExtendedCollection)visitedPackages) && pkgF != pkgF2)
            {
                Collections.Add(packages, pkgF);
                Collections.Add((IExtendedCollection)visitedPackages, pkgF);
            }
            if (pkgF.IsDefaultPackage() && pkgF != pkgF2 && !this.Contains(tasksFromDefPackage, task))
            {
                Collections.Add(tasksFromDefPackage, task);
            }
            // The task goes into tasksByName with no Contains check. Repeated flow nodes are
            // filtered earlier by the visitedNodes check in the task-instance handler.
            tasksByName.Add(task);
        }

        /// <summary>
        /// Returns the live list, in first-seen order. It holds only packages other than the
        /// comparison package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetNeededPackages()
        {
            return packages;
        }

        /// <summary>
        /// Returns null for a short name that no collected variable has. AddVariable depends on
        /// this same null to start a new group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetVariables(string name)
        {
            return variablesByName.GetHomonyms(name);
        }

        /// <summary>
        /// Returns the live list, so any change made by the caller also affects the collector.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetVariablesForDefaultPackage()
        {
            return variablesFromDefPackage;
        }

        /// <summary>
        /// Returns every collected function across all short-name groups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetAllFunctions()
        {
            return functionsByName.GetAll();
        }

        /// <summary>
        /// Selects, among functions with this short name, those whose Match accepts the given
        /// argument types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList GetFunctions(string name, IlrReflectClass[] types)
        {
            ICollection functions = functionsByName.GetHomonyms(name);
            if (functions == null)
            {
                // An unknown name gives the shared empty list. A known name whose overloads all
                // fail Match gives a new empty ArrayList.
                return Collections.EMPTY_LIST;
            }
            IList result = new ArrayList();
            IIterator enumeration = new IteratorAdapter(functions.GetEnumerator());
            while (enumeration.HasNext())
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)enumeration.Next();
                if (fct.Match(types))
                {
                    Collections.Add(result, fct);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetFunctionsForDefaultPackage()
        {
            return functionsFromDefPackage;
        }

        /// <summary>
        /// Looks up the group under the key IlrShortnameCollection derives from the stored rule
        /// names, and can return null for a name never added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetRules(string name)
        {
            return rulesByName.GetHomonyms(name);
        }

        /// <summary>
        /// Holds short rule names (strings), not rule objects, and only for the default package
        /// when that package is not the comparison package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetRulesForDefaultPackage()
        {
            return rulesFromDefPackage;
        }

        /// <summary>
        /// Looks up tasks by short name; the result may be null when no task with that name was
        /// added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetTasks(string name)
        {
            return tasksByName.GetHomonyms(name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection GetTasksForDefaultPackage()
        {
            return tasksFromDefPackage;
        }

        /// <summary>
        /// The entry point for every value. It accepts null, so callers can pass optional parts
        /// such as bounds or initial values without checking them first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeValue(IlrValue value_ren)
        {
            if (value_ren != null)
            {
                // The value's extended value (attached variables, tests, values and statements) is
                // walked before the value itself.
                this.MakeExtendedValue(value_ren.GetExtendedValue());
                // Double dispatch: the value calls back the ExploreValue overload for its own
                // runtime type.
                value_ren.ExploreValue(this);
            }
        }

        /// <summary>
        /// Walks the four child lists of an extended value in this order: variables, tests, values,
        /// statements. A null list is skipped. The loop bounds come from the matching GetNumberOf
        /// accessor, not from the list's Count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeExtendedValue(IlrExtendedValue extvalue)
        {
            if (extvalue != null)
            {
                ArrayList vars = extvalue.GetVariables();
                int n;
                int i;
                IlrVariable var;
                if (vars != null)
                {
                    for (n = extvalue.GetNumberOfVariables(), i = 0; i < n; i++)
                    {
                        var = extvalue.GetVariableAtIndex(i);
                        // Variables are routed through MakeValue, so a ruleset variable reaches
                        // ExploreValue(IlrVariable) and may be recorded.
                        this.MakeValue(var);
                    }
                }
                ArrayList tests = extvalue.GetTests();
                int n2;
                int i2;
                IlrTest test;
                if (tests != null)
                {
                    for (n2 = extvalue.GetNumberOfTests(), i2 = 0; i2 < n2; i2++)
                    {
                        test = extvalue.GetTestAtIndex(i2);
                        this.MakeTest(test);
                    }
                }
                ArrayList values = extvalue.GetValues();
                int nVal;
                int iVal;
                IlrValue val;
                if (values != null)
                {
                    for (nVal = extvalue.GetNumberOfValues(), iVal = 0; iVal < nVal; iVal++)
                    {
                        val = extvalue.GetValueAtIndex(iVal);
                        this.MakeValue(val);
                    }
                }
                ArrayList statements = extvalue.GetStatements();
                if (statements != null)
                {
                    int numberOfStatement = extvalue.GetNumberOfStatements();
                    for (int k = 0; k < numberOfStatement; k++)
                    {
                        IlrStatement st = extvalue.GetStatementAtIndex(k);
                        this.MakeStatement(st);
                    }
                }
            }
        }

        /// <summary>
        /// A null iterator is accepted and simply yields nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeValues(IIterator enumeration)
        {
            if (enumeration == null)
            {
                return;
            }
            while (enumeration.HasNext())
            {
                this.MakeValue((IlrValue)enumeration.Next());
            }
        }

        /// <summary>
        /// Same as the iterator version, for an ArrayList of IlrValue. A null list is ignored, and
        /// a null element is ignored by MakeValue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeValues(ArrayList values)
        {
            if (values == null)
            {
                return;
            }
            int count = values.Count;
            for (int i = 0; i < count; i++)
            {
                this.MakeValue((IlrValue)values[i]);
            }
        }

        /// <summary>
        /// Null tests are ignored; otherwise the test calls back the matching ExploreTest overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeTest(IlrTest test)
        {
            if (test != null)
            {
                test.ExploreTest(this);
            }
        }

        /// <summary>
        /// Unlike MakeValues, this does not accept a null iterator; passing one throws
        /// NullReferenceException. Callers pass enumerations taken from conditions and tests.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeTests(IIterator enumeration)
        {
            while (enumeration.HasNext())
            {
                this.MakeTest((IlrTest)enumeration.Next());
            }
        }

        /// <summary>
        /// Sends an assignment target to its ExploreAssignable overload, which in every case here
        /// ends up in MakeValue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeAssignable(IlrAssignable assignable)
        {
            if (assignable != null)
            {
                assignable.ExploreAssignable(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeStatement(IlrStatement statement)
        {
            if (statement != null)
            {
                statement.ExploreStatement(this);
            }
        }

        /// <summary>
        /// Like MakeTests, this expects a non-null iterator; null entries are handled inside
        /// MakeStatement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeStatements(IIterator enumeration)
        {
            while (enumeration.HasNext())
            {
                this.MakeStatement((IlrStatement)enumeration.Next());
            }
        }

        /// <summary>
        /// Explores bindings before tests, the same order every pattern condition below follows.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrEvaluateCondition cond)
        {
            MakeValues(cond.EnumerateBindings());
            MakeTests(cond.EnumerateTests());
            return null;
        }

        /// <summary>
        /// The matched object's value is explored first, then the bindings and the tests.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrSimpleCondition cond)
        {
            MakeValue(cond.GetObject());
            MakeValues(cond.EnumerateBindings());
            MakeTests(cond.EnumerateTests());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrNotCondition cond)
        {
            MakeValue(cond.GetObject());
            MakeValues(cond.EnumerateBindings());
            MakeTests(cond.EnumerateTests());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrExistsCondition cond)
        {
            MakeValue(cond.GetObject());
            MakeValues(cond.EnumerateBindings());
            MakeTests(cond.EnumerateTests());
            return null;
        }

        /// <summary>
        /// The collect element's object, bindings and tests are walked before those of the
        /// condition itself, so both pattern levels contribute references.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrCollectCondition cond)
        {
            IlrCollectElement ce = cond.GetCollectElement();
            MakeValue(ce.GetObject());
            MakeValues(ce.EnumerateBindings());
            MakeTests(ce.EnumerateTests());
            MakeValue(cond.GetObject());
            MakeValues(cond.EnumerateBindings());
            MakeTests(cond.EnumerateTests());
            return null;
        }

        /// <summary>
        /// Walks the optional time value, then calls ExploreCondition directly on each nested class
        /// condition instead of going through a Make helper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreCondition(IlrTimeCondition cond)
        {
            IlrValue time = cond.GetTime();
            if (time != null)
            {
                MakeValue(time);
            }
            IIterator enumeration = cond.EnumerateConditions();
            while (enumeration.HasNext())
            {
                ((IlrClassCondition)enumeration.Next()).ExploreCondition(this);
            }
            return null;
        }

        /// <summary>
        /// Like other tests that carry an extended value, this one walks it before the argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrUnaryTest test)
        {
            this.MakeExtendedValue(test.GetExtendedValue());
            this.MakeValue(test.GetArgument());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrBinaryTest test)
        {
            this.MakeExtendedValue(test.GetExtendedValue());
            this.MakeValue(test.GetFirstArgument());
            this.MakeValue(test.GetSecondArgument());
            return null;
        }

        /// <summary>
        /// The lower and upper bounds can be null; MakeValue skips them in that case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrOccursinTest test)
        {
            this.MakeValue(test.GetEvent());
            this.MakeValue(test.GetLowerBound());
            this.MakeValue(test.GetUpperBound());
            return null;
        }

        /// <summary>
        /// Walks the left event, the two bounds, then the right event; the after test below uses
        /// the same order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrBeforeTest test)
        {
            this.MakeValue(test.GetLeftEvent());
            this.MakeValue(test.GetLowerBound());
            this.MakeValue(test.GetUpperBound());
            this.MakeValue(test.GetRightEvent());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrAfterTest test)
        {
            this.MakeValue(test.GetLeftEvent());
            this.MakeValue(test.GetLowerBound());
            this.MakeValue(test.GetUpperBound());
            this.MakeValue(test.GetRightEvent());
            return null;
        }

        /// <summary>
        /// Here GetType is the test's own member returning an IlrValue, not object.GetType, because
        /// MakeValue accepts only IlrValue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrInstanceOfTest test)
        {
            this.MakeValue(test.GetValue());
            this.MakeValue(test.GetType());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrUnknownTest test)
        {
            this.MakeValue(test.GetValue());
            return null;
        }

        /// <summary>
        /// A negated test only wraps another test, so the walk just continues into it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrNotTest test)
        {
            this.MakeTest(test.GetArgument());
            return null;
        }

        /// <summary>
        /// Walks the extended value, then each sub-test of the n-ary test in turn.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTest(IlrNaryTest test)
        {
            this.MakeExtendedValue(test.GetExtendedValue());
            this.MakeTests(test.EnumerateTests());
            return null;
        }

        /// <summary>
        /// A test used as a value is explored as a test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrTestValue value_ren)
        {
            this.MakeTest(value_ren.GetTest());
            return null;
        }

        /// <summary>
        /// Constants contain no references, so there is nothing to collect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrConstantValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrClassTypeValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrCastValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrAsValue value_ren)
        {
            return null;
        }

        /// <summary>
        /// Only ruleset variables are collected. A local variable returns at once and its value is
        /// not walked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrVariable value_ren)
        {
            if (value_ren.IsRulesetVariable())
            {
                int modifier = value_ren.GetModifier();
                // A variable is recorded only when its modifier has neither the 2 nor the 4 mask
                // set. For example, modifier 1 gives 1&2 = 0 and 1&4 = 0, so it is added; modifier
                // 6 gives 6&2 = 2, so it is skipped.
                if ((modifier & 2) == 0 && (modifier & 4) == 0)
                {
                    AddVariable(value_ren);
                }
                // The initial value is explored whatever the modifier, so functions or variables
                // used in an initializer are collected even when the variable itself is not.
                if (value_ren.GetValue() != null)
                {
                    value_ren.GetValue().ExploreValue(this);
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrContextValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrInstanceValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrScopeValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrObjectValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrEventTimeValue value_ren)
        {
            return null;
        }

        /// <summary>
        /// Only the index expressions are walked; each one is passed to MakeValue, so null indexes
        /// are tolerated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrArrayElement value_ren)
        {
            int length = value_ren.GetIndexes().Length;
            for (int i = 0; i < length; i++)
            {
                this.MakeValue(value_ren.GetIndexes()[i]);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrArrayLength value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrStaticFieldValue value_ren)
        {
            return null;
        }

        /// <summary>
        /// Walks the object whose field is read, since that object can be a ruleset variable or a
        /// call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrFieldValue value_ren)
        {
            MakeValue(value_ren.GetObject());
            return null;
        }

        /// <summary>
        /// A static property has no target object, so there is nothing further to walk.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrComponentPropertyValue value_ren)
        {
            if (!value_ren.IsStatic())
            {
                MakeValue(value_ren.GetObject());
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrIndexedComponentPropertyValue value_ren)
        {
            MakeValue(value_ren.GetObject());
            MakeValues(value_ren.EnumerateArguments());
            return null;
        }

        /// <summary>
        /// GetObject is passed on as well; MakeValue ignores it when it is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrStaticMethodInvocation value_ren)
        {
            MakeValue(value_ren.GetObject());
            MakeValues(value_ren.EnumerateArguments());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrMethodInvocation value_ren)
        {
            MakeValue(value_ren.GetObject());
            MakeValues(value_ren.EnumerateArguments());
            return null;
        }

        /// <summary>
        /// Records the called function itself, then walks the argument expressions. The function's
        /// body is not explored from here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrFunctionInvocation value_ren)
        {
            AddFunction(value_ren.GetFunction());
            MakeValues(value_ren.EnumerateArguments());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrNewInstanceValue value_ren)
        {
            MakeValues(value_ren.EnumerateArguments());
            return null;
        }

        /// <summary>
        /// Walks the dimension arguments, then the initializer, which can be nested.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrNewArrayInstanceValue value_ren)
        {
            MakeValues(value_ren.EnumerateArguments());
            MakeInitValues(value_ren.GetInitValues());
            return null;
        }

        /// <summary>
        /// Multidimensional initializers arrive as nested lists and are handled by recursion. For
        /// example, [[a, b], [c]] visits a, b and c in that order. Any element that is not an IList
        /// has to be an IlrValue, or the cast throws InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void MakeInitValues(IList initValues)
        {
            if (initValues == null)
            {
                return;
            }
            int count = initValues.Count;
            for (int i = 0; i < count; i++)
            {
                object initValue = initValues[i];
                if (initValue is IList)
                {
                    MakeInitValues((IList)initValue);
                }
                else
                {
                    MakeValue((IlrValue)initValue);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrPropertyAccessValue arg)
        {
            MakeValue(arg.GetObject());
            return null;
        }

        /// <summary>
        /// Walks the container, the source, the tests on each object, then the tests on the
        /// resulting collection. Both test iterators have to be non-null, because MakeTests does
        /// not accept null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrCollectInSourceValue arg)
        {
            MakeValue(arg.GetContainer());
            MakeValue(arg.GetSource());
            MakeTests(arg.EnumerateObjectTests());
            MakeTests(arg.EnumerateCollectionTests());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrUnaryValue arg)
        {
            MakeValue(arg.GetArgument());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrBinaryValue value_ren)
        {
            MakeValue(value_ren.GetFirstArgument());
            MakeValue(value_ren.GetSecondArgument());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreValue(IlrIntervalValue value_ren)
        {
            MakeValue(value_ren.GetLeftValue());
            MakeValue(value_ren.GetRightValue());
            return null;
        }

        /// <summary>
        /// Assignment targets are sent back through MakeValue, so a ruleset variable that is
        /// written to is recorded the same way as one that is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrVariable assignable)
        {
            MakeValue(assignable);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrArrayElement assignable)
        {
            MakeValue(assignable);
            return null;
        }

        /// <summary>
        /// The owning object is walked first. ExploreValue(IlrStaticFieldValue) adds nothing
        /// itself, but MakeValue still walks the field's extended value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrStaticFieldValue assignable)
        {
            if (assignable.GetObject() != null)
            {
                MakeValue(assignable.GetObject());
            }
            MakeValue(assignable);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrFieldValue assignable)
        {
            MakeValue(assignable);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrComponentPropertyValue assignable)
        {
            MakeValue(assignable);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
        {
            MakeValue(assignable);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrBindStatement statement)
        {
            MakeValue(statement.GetValue());
            return null;
        }

        /// <summary>
        /// The collection expression is walked before the loop body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrForeachStatement statement)
        {
            MakeValue(statement.GetCollection());
            MakeStatements(statement.EnumerateStatements());
            return null;
        }

        /// <summary>
        /// Walks the init block, the continue test, the step block and then the body. The init and
        /// step blocks are dereferenced without a null check, so both have to exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrForStatement statement)
        {
            MakeStatements(statement.GetInitBlock().EnumerateStatements());
            MakeTest(statement.GetContinueTest());
            MakeStatements(statement.GetStepBlock().EnumerateStatements());
            MakeStatements(statement.EnumerateStatements());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrUnaryValue statement)
        {
            MakeValue(statement);
            return null;
        }

        /// <summary>
        /// Walks the target first and then the assigned value; both can yield ruleset variables.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrAssignment statement)
        {
            MakeAssignable(statement.GetAssignable());
            MakeValue(statement.GetValue());
            return null;
        }

        /// <summary>
        /// Invocations used as statements reuse the value handlers, so a function called this way
        /// is recorded the same way as in an expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrStaticMethodInvocation statement)
        {
            MakeValue(statement);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrFunctionInvocation statement)
        {
            MakeValue(statement);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrReturnStatement statement)
        {
            MakeValue(statement.GetValue());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrThrowStatement statement)
        {
            MakeValue(statement.GetValue());
            return null;
        }

        /// <summary>
        /// Break and continue have no operands to walk.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrBreakStatement statement)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrContinueStatement statement)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrMethodInvocation statement)
        {
            MakeValue(statement);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrExecuteStatement action)
        {
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        /// <summary>
        /// Walks the condition, the then-statements and, when there is one, the else block.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrIfStatement action)
        {
            MakeTest(action.GetTest());
            MakeStatements(action.EnumerateStatements());
            IlrIfStatement.ElseBlock elseBlock = action.GetElseBlock();
            if (elseBlock != null)
            {
                MakeStatements(elseBlock.EnumerateStatements());
            }
            return null;
        }

        /// <summary>
        /// Walks the try body, every non-null catch block and then the finally block. The catch
        /// count comes from GetCatchBlocks, while each block is fetched with GetCatchBlockAt.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTryCatchFinallyStatement action)
        {
            MakeStatements(action.EnumerateStatements());
            if (action.HasCatchClause())
            {
                ArrayList catchClauses = action.GetCatchBlocks();
                for (int i = 0; i < catchClauses.Count; i++)
                {
                    IlrTryCatchFinallyStatement.CatchBlock catchClause = action.GetCatchBlockAt(i);
                    if (catchClause != null)
                    {
                        MakeStatements(catchClause.EnumerateStatements());
                    }
                }
            }
            if (action.HasFinallyClause())
            {
                MakeStatements(action.GetFinallyBlock().EnumerateStatements());
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrWhileStatement action)
        {
            MakeTest(action.GetTest());
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTimeOutBlock action)
        {
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        /// <summary>
        /// Walks the extended value, the optional time expression, the asserted object and any
        /// attached statements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrAssertAction action)
        {
            MakeExtendedValue(action.GetExtendedValue());
            MakeValue(action.GetTimeExpression());
            MakeValue(action.GetObject());
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        /// <summary>
        /// Retract and update carry no statements, so only the extended value and the object are
        /// walked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrRetractAction action)
        {
            MakeExtendedValue(action.GetExtendedValue());
            MakeValue(action.GetObject());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrApplyAction action)
        {
            MakeExtendedValue(action.GetExtendedValue());
            MakeValue(action.GetObject());
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrModifyAction action)
        {
            MakeExtendedValue(action.GetExtendedValue());
            MakeValue(action.GetObject());
            MakeStatements(action.EnumerateStatements());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrUpdateAction action)
        {
            MakeExtendedValue(action.GetExtendedValue());
            MakeValue(action.GetObject());
            return null;
        }

        /// <summary>
        /// Walks the settings every task kind can have: the completion flag value, the initial
        /// actions and the final actions, each only when present.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreCommonTaskSettings(IlrTaskFactory task)
        {
            if (task.completionFlagValue != null)
            {
                MakeValue(task.completionFlagValue);
            }
            if (task.initialActions != null)
            {
                MakeStatements(task.initialActions.EnumerateStatements());
            }
            if (task.finalActions != null)
            {
                MakeStatements(task.finalActions.EnumerateStatements());
            }
        }

        /// <summary>
        /// Walks a rule task's settings and records the rule names it lists. A rule task is not
        /// itself added to tasksByName here; tasks are recorded only from flow-graph nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTask(IlrRuleTaskFactory task)
        {
            ExploreCommonTaskSettings(task);
            // An agenda filter value takes precedence; the filter function's statements are walked
            // only when no value is set.
            if (task.GetAgendaFilter() != null)
            {
                MakeValue(task.GetAgendaFilter());
            }
            else if (task.GetAgendaFilterFunction() != null)
            {
                MakeStatements(task.GetAgendaFilterFunction().EnumerateStatements());
            }

            IlrFunctionFactory selector = task.GetRuleSelector();
            if (selector != null)
            {
                int size = selector.GetArgumentCount();
                // A selector with no arguments has its statements skipped. When no selector
                // exists, the rule names from the rules body are added instead.
                if (size > 0)
                {
                    MakeStatements(selector.EnumerateStatements());
                }
            }
            else
            {
                // GetRulesBody is passed on without a null check, and AddRules needs a non-null
                // list.
                AddRules(task.GetRulesBody());
            }
            // The scope list goes through the same name handling as the rules body, so rules named
            // in either place are recorded.
            if (task.GetScope() != null)
            {
                IList rulesOrPkg = task.GetScope();
                AddRules(rulesOrPkg);
            }
            if (task.GetDomainValue() != null)
            {
                MakeValue(task.GetDomainValue());
            }
            if (task.GetIterator() != null)
            {
                MakeValue(task.GetIterator());
            }
            if (task.GetMatchOnValue() != null)
            {
                MakeValue(task.GetMatchOnValue());
            }
            return null;
        }
        /// <summary>
        /// Records each string entry as a rule name through AddRule; entries of any other type are
        /// skipped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRules(IList rulesOrPkg)
        {
            int count = rulesOrPkg.Count;
            for (int i = 0; i < count; i++)
            {
                object element = rulesOrPkg[i];
                if (element is string)
                {
                    AddRule((string)element);
                }
            }
        }

        /// <summary>
        /// Walks the task's function body when it has one, after the common settings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTask(IlrFunctionTaskFactory task)
        {
            ExploreCommonTaskSettings(task);
            if (task.GetFunction() != null)
            {
                MakeStatements(task.GetFunction().EnumerateStatements());
            }
            return null;
        }

        /// <summary>
        /// Starts the graph walk at the flow's root node; GetFlow is dereferenced without a null
        /// check, while a null root is ignored by MakeStatement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreTask(IlrFlowTaskFactory task)
        {
            ExploreCommonTaskSettings(task);
            IlrFlowNodeStatement root = task.GetFlow().GetRoot();
            MakeStatement(root);
            return null;
        }

        /// <summary>
        /// Accepts a null output node, which ends that branch of the walk, and otherwise lets the
        /// node dispatch to its own ExploreStatement overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private object MakeStatement(IlrFlowNodeStatement node)
        {
            if (node == null)
            {
                return null;
            }
            return node.ExploreStatement(this);
        }

        /// <summary>
        /// A task instance node records its task and continues with its single output. Several
        /// paths can lead to one node, and visitedNodes makes sure it is processed only once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskInstanceStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            AddTask(node.GetTask());
            // The node is marked only after AddTask and before its output is followed, so a cycle
            // that comes back here stops at the check above.
            Collections.Add((IExtendedCollection)visitedNodes, node);
            MakeStatement(node.outputNode);
            return null;
        }

        /// <summary>
        /// Marks the node before walking its test and branches, so a branch that loops back to this
        /// node ends at once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskIfNodeStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            Collections.Add((IExtendedCollection)visitedNodes, node);
            MakeTest(node.GetTest());
            IlrFlowNodeStatement[] outputNodes = node.GetOutputNodes();
            for (int i = 0; i < outputNodes.Length; i++)
            {
                MakeStatement(outputNodes[i]);
            }
            return null;
        }

        /// <summary>
        /// The switch value is walked once, then each output branch in array order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskSwitchNodeStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            Collections.Add((IExtendedCollection)visitedNodes, node);
            MakeValue(node.GetValue());
            IlrFlowNodeStatement[] outputNodes = node.GetOutputNodes();
            for (int i = 0; i < outputNodes.Length; i++)
            {
                MakeStatement(outputNodes[i]);
            }
            return null;
        }

        /// <summary>
        /// Each fork branch is followed in turn; a join node they share is explored only on the
        /// first arrival.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskForkNodeStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            Collections.Add((IExtendedCollection)visitedNodes, node);
            IlrFlowNodeStatement[] outputNodes = node.GetOutputNodes();
            for (int i = 0; i < outputNodes.Length; i++)
            {
                MakeStatement(outputNodes[i]);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskGotoNodeStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            Collections.Add((IExtendedCollection)visitedNodes, node);
            MakeStatement(node.outputNode);
            return null;
        }

        /// <summary>
        /// A join is reached from several branches, and only the first arrival continues past it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskJoinNodeStatement node)
        {
            if (Collections.Contains(node, (IExtendedCollection)visitedNodes))
            {
                return null;
            }
            Collections.Add((IExtendedCollection)visitedNodes, node);
            MakeStatement(node.outputNode);
            return null;
        }

        /// <summary>
        /// Unlike the other flow nodes, this one is neither checked against nor added to
        /// visitedNodes, so its test is walked again every time the node is reached. Recursion
        /// through a loop stops at the next node along it that is marked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExploreStatement(IlrTaskWhileNodeStatement node)
        {
            MakeTest(node.GetTest());
            IlrFlowNodeStatement[] outputNodes = node.GetOutputNodes();
            for (int i = 0; i < outputNodes.Length; i++)
            {
                MakeStatement(outputNodes[i]);
            }
            return null;
        }

        /// <summary>
        /// Groups collected functions by short name, so overloads and same-named functions from
        /// different packages share one group.
        /// </summary>
        [Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IlrFunctionCollection : IlrHomonymCollection
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string GetName(object o)
            {
                return ((IlrFunctionFactory)o).GetShortName();
            }
        }

        /// <summary>
        /// Stores rule names as plain strings and derives each key with
        /// IlrPackageUtilities.GetName. The CreateSubStructure override below supplies a HashedSet.
        /// </summary>
        [Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IlrShortnameCollection : IlrHomonymCollection
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string GetName(object o)
            {
                return IlrPackageUtilities.GetName((string)o);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected internal override ICollection CreateSubStructure()
            {
                return new HashedSet();
            }
        }

        /// <summary>
        /// Groups collected tasks by short name.
        /// </summary>
        [Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IlrTaskCollection : IlrHomonymCollection
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string GetName(object o)
            {
                return ((IlrTaskFactory)o).GetShortName();
            }
        }

        /// <summary>
        /// Groups collected variables by short name; the grouping key ignores the package.
        /// </summary>
        [Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IlrVariableCollection : IlrHomonymCollection
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string GetName(object o)
            {
                return ((IlrVariable)o).GetShortName();
            }
        }

        /// <summary>
        /// The package this collector works for. Without a registry it is both the comparison
        /// package and the way into the ruleset for lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageFactory packageFactory;

        /// <summary>
        /// Assigned only when a registry is given; it is then the package that GetPackageToCompare
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageElementFactory packageElementFactory;

        /// <summary>
        /// May be null. This field alone decides which lookup mode the GetPackage methods and
        /// GetDefaultPackage use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetRegistry registry;

        /// <summary>
        /// Needed packages in first-seen order. visitedPackages below holds the same entries and
        /// serves as the fast membership check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList packages;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ISet visitedPackages;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableCollection variablesByName;

        /// <summary>
        /// Default-package variables, each package and name pair at most once, filled only when the
        /// default package is not the comparison package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList variablesFromDefPackage;

        /// <summary>
        /// Holds every collected function; GetFunctions narrows a group by argument types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunctionCollection functionsByName;

        /// <summary>
        /// Default-package functions, deduplicated by package, short name and argument types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList functionsFromDefPackage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrShortnameCollection rulesByName;

        /// <summary>
        /// A set of short rule names, so a rule named several times appears once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ISet rulesFromDefPackage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTaskCollection tasksByName;

        /// <summary>
        /// Default-package tasks, deduplicated by package and short name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList tasksFromDefPackage;

        /// <summary>
        /// Flow-graph nodes already processed; it is shared across every flow task explored by this
        /// instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ISet visitedNodes;

        /// <summary>
        /// When true, every Add method returns early for items outside the default package, and a
        /// rule whose package cannot be resolved is dropped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool onlyDefault;
    }
}
