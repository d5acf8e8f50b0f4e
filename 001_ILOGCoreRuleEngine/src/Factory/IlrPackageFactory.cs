/*
 * Builds one rule package in memory: its rules, functions, variables, tasks, initial-rule actions
 * and the elements it imports, together with the lookups a parser or compiler runs against them.
 * Rules are kept in an ordered list and also in a map keyed by short name. Functions are grouped
 * by short name so that overloads can be resolved by argument type. Variables are kept by name
 * next to their ordered binding statements. Qualified names are split at the last dot and resolved
 * through a registry, while unqualified names are searched in imported packages and then in
 * individually imported elements. Class lookups go through a class finder that must be set with
 * SetClassFinder first, and several operations do nothing or return empty results when the package
 * has no owning ruleset.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Parser;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a package under construction
    /// and provides methods for setting its characteristics
    /// and adding elements to its declaration.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrPackageFactory : IlrPackageElement, IlrRulesetElement
    {
        /// <summary>
        /// Package name returned by GetName and GetShortName; Imports and
        /// GetAccessibleVariablesWithFQNName compare packages by this string, not by reference.
        /// </summary>
        public string name;

        public string formalComment;

        /// <summary>
        /// Maps declared types to reflected classes, as AddVariable does before it builds a
        /// binding.
        /// </summary>
        internal IlrReflect reflect;

        /// <summary>
        /// Owning ruleset, left null by the two-argument constructor; AddVariable, FindTasks and
        /// GetAccessibleVariablesWithFQNName then do nothing, and IsDefaultPackage answers false.
        /// </summary>
        internal IlrRulesetFactory ruleset;

        /// <summary>
        /// Ordered rule list kept in step with rulesByName by AddRule and RemoveRule; when two
        /// rules share a short name, the list holds both but the map holds only the later one.
        /// </summary>
        internal IList rules;
        private IDictionary rulesByName;
        /// <summary>
        /// Created lazily by the first AddTask; until then the task readers report no tasks and
        /// AddFlow is ignored.
        /// </summary>
        internal IlrTasksetFactory taskset;

        /// <summary>
        /// All functions in insertion order, while functionsByName maps a short name to the list of
        /// its overloads; a name entry is dropped once its last overload is removed.
        /// </summary>
        internal IList functions;
        private IDictionary functionsByName;

        /// <summary>
        /// Variables keyed by short name; bindingStatements maps a variable name to its binding and
        /// variableBindingStatements keeps the bindings in insertion order, and AddVariable fills
        /// all three.
        /// </summary>
        internal IDictionary variables;
        internal IDictionary bindingStatements;
        internal IList variableBindingStatements;

        /// <summary>
        /// The import lists stay null until the matching AddImported method runs, so their getters
        /// can return null and every reader checks for null first.
        /// </summary>
        private IList importedPackages = null;
        private IList importedVariables = null;
        private IList importedRules = null;
        private IList importedRuleNames = null;
        private IList importedTasks = null;
        private IList importedFunctions = null;

        /// <summary>
        /// One-slot output buffer that the class finder fills with a second base-name match; it is
        /// shared across calls and cleared before each lookup.
        /// </summary>
        protected internal IlrReflectClass[] other = new IlrReflectClass[1];

        /// <summary>
        /// Null means the package has no initial rule, which differs from an initial rule with zero
        /// actions: GetInitialActions returns null in the first case and an empty array in the
        /// second.
        /// </summary>
        internal IList initialRuleActions = null;

        /// <summary>
        /// Class finder behind all the import and class-lookup methods at the end of the class; it
        /// is dereferenced directly, so SetClassFinder must run before any of them.
        /// </summary>
        protected internal IlrClassFinder imanager;

        /// <summary>
        /// Serialization hook that writes all fields with default serialization.
        /// </summary>
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        /// <summary>
        /// Serialization hook that restores all fields with default serialization.
        /// </summary>
        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
        }

        /// <summary>
        /// Creates every owned collection empty; the import lists and initialRuleActions stay null
        /// until first used.
        /// </summary>
        public IlrPackageFactory(IlrReflect reflect,
                          IlrRulesetFactory ruleset,
                          string name)
        {
            this.name = name;
            this.reflect = reflect;
            this.ruleset = ruleset;
            this.variableBindingStatements = new ArrayList();
            this.bindingStatements = new Hashtable();
            this.variables = new Hashtable();
            this.functionsByName = new Hashtable();
            this.functions = new ArrayList();
            this.rulesByName = new Hashtable();
            this.rules = new ArrayList();
        }

        /// <summary>
        /// Same as the other constructor but leaves ruleset null, which turns variable creation,
        /// task search and fully qualified variable listing into no-ops.
        /// </summary>
        public IlrPackageFactory(IlrReflect reflect,
                string name)
        {
            this.name = name;
            this.reflect = reflect;
            this.variableBindingStatements = new ArrayList();
            this.bindingStatements = new Hashtable();
            this.variables = new Hashtable();
            this.functionsByName = new Hashtable();
            this.functions = new ArrayList();
            this.rulesByName = new Hashtable();
            this.rules = new ArrayList();
        }

        //
        // IlrRulesetPackage
        //

        /// <summary>
        /// Returns the name of the package.
        /// </summary>
        /// <returns>The package name.</returns>
        public virtual string GetName()
        {
            return name;
        }

        /// <summary>
        /// Compares by reference against the ruleset's default package, so a different package
        /// object with the same name does not count.
        /// </summary>
        public virtual bool IsDefaultPackage()
        {
            if (ruleset == null)
            {
                return false;
            }
            else
            {
                return (this == ruleset.defaultPackage);
            }
        }

        /// <summary>
        /// Returns the reflection object where all Java classes (or
        /// classes from other programming languages) used in this
        /// package are reflected.
        /// </summary>
        /// <returns>The reflection object.</returns>
        public IlrReflect GetReflect()
        {
            return reflect;
        }

        /// <summary>
        /// Returns the class finder used to resolve the classes
        /// imported in this package.
        /// </summary>
        /// <returns>The class finder.</returns>
        public IlrClassFinder GetClassFinder()
        {
            return imanager;
        }

        public IlrRulesetFactory GetRuleset()
        {
            return ruleset;
        }

        /// <summary>
        /// Returns the live list, or null if nothing has been imported yet.
        /// </summary>
        public IList GetImportedPackages()
        {
            return importedPackages;
        }

        /// <summary>
        /// Returns the live list, or null if no variable has been imported yet.
        /// </summary>
        public IList GetImportedVariables()
        {
            return importedVariables;
        }

        /// <summary>
        /// Returns the live list, or null if no rule has been imported yet.
        /// </summary>
        public IList GetImportedRules()
        {
            return importedRules;
        }

        /// <summary>
        /// Returns the live list of imported rule names, or null if none has been added.
        /// </summary>
        public IList GetImportedRuleNames()
        {
            return importedRuleNames;
        }

        /// <summary>
        /// Returns the live list, or null if no task has been imported yet.
        /// </summary>
        public IList GetImportedTasks()
        {
            return importedTasks;
        }

        /// <summary>
        /// Returns the live list, or null if no function has been imported yet.
        /// </summary>
        public IList GetImportedFunctions()
        {
            return importedFunctions;
        }

        //
        // Initial rule
        //

        /// <summary>
        /// Creates the initial rule with no actions.
        /// </summary>
        internal void CreateInitialRule()
        {
            // Replaces any existing action list, so calling it again throws away actions added
            // earlier.
            initialRuleActions = new ArrayList();
        }

        /// <summary>
        /// Creates the initial rule on the first action, so adding actions is enough to give the
        /// package an initial rule.
        /// </summary>
        public void AddInitialAction(IlrStatement action)
        {
            if (initialRuleActions == null)
            {
                CreateInitialRule();
            }

            initialRuleActions.Add(action);
        }

        /// <summary>
        /// Copies the actions into a new array, so changes to the result do not reach the package.
        /// </summary>
        public IlrStatement[] GetInitialActions()
        {
            if (initialRuleActions == null)
            {
                return null;
            }
            else
            {
                int nb = initialRuleActions.Count;
                IlrStatement[] res = new IlrStatement[nb];
                for (int i = 0; i < nb; i++)
                {
                    res[i] = (IlrStatement)initialRuleActions[i];
                }
                return res;
            }
        }

        //
        // Variables
        //

        /// <summary>
        /// Returns the binding statement associated with the specified variable.
        /// </summary>
        public IlrBindStatement GetBindStatementForVariable(string name)
        {
            // The Hashtable indexer yields null for an unknown name, so unbound variables give
            // null rather than an exception.
            return (IlrBindStatement)bindingStatements[name];
        }

        /// <summary>
        /// Records the fact that a variable of this name exists.
        /// </summary>
        public void RecordVariable(IlrVariable value_ren)
        {
            // Keyed by short name; recording a second variable with the same short name replaces
            // the first.
            variables[value_ren.GetShortName()] = value_ren;
        }

        /// <summary>
        /// Adds the binding statement of a package variable.
        /// </summary>
        public void AddVariableBindingStatement(IlrBindStatement stat)
        {
            // The list keeps every binding in order, while the map keeps only the latest binding
            // for a given name.
            variableBindingStatements.Add(stat);
            bindingStatements[stat.GetName()] = stat;
        }

        /// <summary>
        /// Creates a variable in this package.
        /// </summary>
        public void AddVariable(IlrType clazz,
                         string name,
                         IlrValue value_ren)
        {
            // Resolves the type, supplies a default value when none is given, and records both the
            // variable and its binding under the same name so later name lookups connect them.
            IlrReflectClass cl;
            IlrBindStatement binding;
            int modifier;

            // Without an owning ruleset, the variable is silently not created.
            if (ruleset == null)
            {
                return;
            }

            cl = reflect.MapClass(clazz);

            // A null value means no explicit initializer, so one is computed from the reflected
            // class.
            if (value_ren == null)
            {
                value_ren = IlrRulesetFactory.ComputeInitialValue(cl);
            }

            binding = new IlrBindStatement(name,
                                           cl,
                                           value_ren,
                                           true);

            // The same modifier value is set on the binding and on the variable so the two agree.
            modifier = 1;
            binding.SetModifier(modifier);

            IlrVariable var = new IlrVariable(name, this, cl, modifier);

            // Both records are needed: GetUsedObjects walks the bindings and looks each variable
            // up by the binding's name.
            RecordVariable(var);

            AddVariableBindingStatement(binding);
        }

        /// <summary>
        /// Returns the variable with given name in this package.
        /// </summary>
        public IlrVariable GetVariable(string name)
        {
            return (IlrVariable)variables[name];
        }

        /// <summary>
        /// Returns the variable with given name in this package.
        /// </summary>
        public virtual IlrVariableElement GetVariableElement(string name)
        {
            return GetVariable(name);
        }

        /// <summary>
        /// Returns a freshly created vector containing all the package variables.
        /// </summary>
        public virtual ArrayList GetVariables()
        {
            // A new list over the map's values, so the caller may change it freely; the order
            // follows the Hashtable, not the order of declaration.
            return new ArrayList(variables.Values);
        }


        /// <summary>
        /// Appends to the caller's list: first every variable of each imported package, with no
        /// duplicate check, then each individually imported variable that is not already present.
        /// </summary>
        public void GetAccessibleVariablesWithShortName(IList accessibleParams)
        {
            if (importedPackages != null)
            {
                for (IIterator e = new IteratorAdapter(importedPackages.GetEnumerator());
                     e.HasNext(); )
                {
                    IlrPackageElementFactory importedPackage = (IlrPackageElementFactory)e.Next();
                    Collections.AddAll(importedPackage.GetVariables(), accessibleParams);
                }
            }

            if (importedVariables != null)
            {
                for (IIterator e = new IteratorAdapter(importedVariables.GetEnumerator());
                     e.HasNext(); )
                {
                    IlrVariableElement var = (IlrVariableElement)e.Next();
                    if (!accessibleParams.Contains(var))
                    {
                        accessibleParams.Add(var);
                    }
                }
            }
        }

        /// <summary>
        /// Returns all variables accessible from this ruleset.
        /// The result is a vector of variable objects.
        /// FQN.
        /// </summary>
        public void GetAccessibleVariablesWithFQNName(IlrRulesetRegistry registry,
                                               ArrayList accessibleParams)
        {
            // Without an owning ruleset, nothing is added to the caller's list.
            if (ruleset == null)
            {
                return;
            }

            // This package's own variables go first, so the pass over the registry can skip them
            // when it reaches a package with the same name.
            Collections.AddAll(GetVariables(), accessibleParams);
            IlrPackageElementFactory[] packagesRef = registry.GetPackages();
            IlrPackageElementFactory currentPackage = null;
            for (int i = 0, packagesRefLength = packagesRef.Length; i < packagesRefLength; i++)
            {
                currentPackage = packagesRef[i];
                // Imported packages are skipped here because GetAccessibleVariablesWithShortName
                // adds their variables at the end of this method.
                if (!this.Imports(currentPackage))
                {
                    ArrayList refVariables = currentPackage.GetVariables();
                    // Packages with another name are appended in full; a package with this
                    // package's name, such as this package itself, adds only variables not already
                    // present. For package "p" with variable x, x is added at the start and then
                    // skipped here.
                    if (!currentPackage.name.Equals(this.name))
                    {
                        accessibleParams.AddRange(refVariables);
                    }
                    else
                    {
                        // Here j holds the count and c the index.
                        for (int j = refVariables.Count, c = 0; c < j; c++)
                        {
                            IlrVariableElement refVariableElement = (IlrVariableElement)refVariables[c];
                            if (!accessibleParams.Contains(refVariableElement))
                            {
                                accessibleParams.Add(refVariableElement);
                            }
                        }
                    }
                }
            }

            // Finishes with the variables reachable through imports, which adds imported packages'
            // variables and deduplicated imported variables.
            GetAccessibleVariablesWithShortName(accessibleParams);
        }

        /// <summary>
        /// A package counts as imported when any imported package has the same name; object
        /// identity is not compared.
        /// </summary>
        private bool Imports(IlrPackageFactory pkg)
        {
            IlrPackageElementFactory importedPkg = null;
            if (importedPackages == null)
            {
                return false;
            }

            for (IIterator it = new IteratorAdapter(importedPackages.GetEnumerator());
                 it.HasNext(); )
            {
                importedPkg = (IlrPackageElementFactory)it.Next();
                if (importedPkg.GetName().Equals(pkg.name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return all the binding statements for variables.
        /// </summary>
        /// <returns>The binding statements for variables.</returns>
        public IList GetVariableBindingStatements()
        {
            // Returns the live list, so callers see bindings added later.
            return variableBindingStatements;
        }

        //
        // Rules
        //

        /// <summary>
        /// Adds a rule to this package.
        /// </summary>
        public void AddRule(IlrRuleFactory rule)
        {
            // Sets the rule's back-reference to this package after indexing it, so the rule knows
            // its owner.
            rules.Add(rule);
            rulesByName[rule.GetShortName()] = rule;
            rule.SetPackage(this);
        }

        /// <summary>
        /// Removes a rule of this package.
        /// </summary>
        internal void RemoveRule(IlrRuleFactory rule)
        {
            // Removes the name entry by short name even when it now refers to a different rule
            // with the same short name, and clears the rule's back-reference.
            rules.Remove(rule);
            rulesByName.Remove(rule.GetShortName());
            rule.SetPackage(null);
        }

        /// <summary>
        /// Returns the rule whose name is name.
        /// </summary>
        public IlrRuleFactory GetRule(string name)
        {
            // A null name gives null up front, since a Hashtable lookup with a null key throws.
            if (name == null)
            {
                return null;
            }
            return (IlrRuleFactory)(rulesByName[name]);
        }

        /// <summary>
        /// Returns the rule whose name is name knowing that this package
        /// is used as a facade.
        /// </summary>
        public virtual IlrRuleElement GetRuleElement(string name)
        {
            return GetRule(name);
        }

        /// <summary>
        /// Returns the list of all rules knowing that this package is used as a facade.
        /// </summary>
        public virtual IList GetRuleElements()
        {
            // Unlike GetRules, this returns the live list rather than a copy.
            return rules;
        }

        /// <summary>
        /// Returns the number of rules in this package.
        /// </summary>
        internal int GetRuleCount()
        {
            return rules.Count;
        }

        /// <summary>
        /// Returns the list of rules of this package.
        /// </summary>
        public IlrRuleFactory[] GetRules()
        {
            // Copies into a new array sized to the current count, so the caller gets a snapshot.
            int nbRules = rules.Count;
            IlrRuleFactory[] res = new IlrRuleFactory[nbRules];
            rules.CopyTo(res, 0);
            return res;
        }

        /// <summary>
        /// Enumerates all the rules in this package.
        /// </summary>
        /// <returns>An enumeration of all the rules.</returns>
        internal IIterator EnumerateRules()
        {
            return new IteratorAdapter(rules.GetEnumerator());
        }

        //
        // Tasks
        //

        /// <summary>
        /// Returns the package tasks.
        /// </summary>
        /// <returns>the package tasks.</returns>
        public IlrTaskFactory[] GetTasks()
        {
            // Returns an empty array, never null, when no task has been added.
            if (taskset == null)
            {
                return new IlrTaskFactory[0];
            }
            else
            {
                return taskset.GetTasks();
            }
        }

        /// <summary>
        /// Returns the package tasks.
        /// </summary>
        /// <returns>the package tasks</returns>
        protected internal ArrayList GetTasksAsVector()
        {
            // Returns a new empty list, never null, when no task has been added.
            if (taskset == null)
            {
                return new ArrayList();
            }
            else
            {
                return taskset.GetTasksAsVector();
            }
        }

        /// <summary>
        /// Links tasks from the specified flow.
        /// </summary>
        /// <param name="flowF">the flow to be added to taskset.</param>
        public void AddFlow(IlrFlowFactory flowF)
        {
            // A flow given before any task exists is dropped, because only AddTask creates the
            // taskset.
            if (taskset != null)
            {
                taskset.AddFlow(flowF);
            }
        }

        /// <summary>
        /// Adds the given task
        /// </summary>
        /// <param name="task">The new task to add.</param>
        public void AddTask(IlrTaskFactory task)
        {
            // The first task creates the taskset, which is bound to this package.
            if (taskset == null)
            {
                taskset = new IlrTasksetFactory(this);
            }
            taskset.AddTask(task);
        }

        /// <summary>
        /// Returns the task with the given name.
        /// </summary>
        public IlrTaskFactory GetTask(string name)
        {
            // No taskset or a null name gives null without calling into the taskset.
            if (taskset == null || name == null)
            {
                return null;
            }
            return taskset.GetTask(name);
        }

        /// <summary>
        /// Returns the task with the given name knowing that this package
        /// is used as a facade.
        /// </summary>
        public virtual IlrTaskElement GetTaskElement(string name)
        {
            return GetTask(name);
        }

        /// <summary>
        /// Returns all task with the given name in this package.
        /// </summary>
        public ArrayList FindTasks(IlrRulesetRegistry registry, string name)
        {
            // Returns every task the name can refer to. A qualified name such as "a.b.t" is split
            // at its last dot into package "a.b" and task "t" and resolved only through the
            // registry. An unqualified name is looked up in each imported package, with no
            // duplicate check, and then among imported tasks with that short name that are not
            // already found. This package's own taskset is not searched in either case.
            ArrayList candidatesTask = new ArrayList();
            if (ruleset == null)
            {
                return candidatesTask;
            }

            int lastPointIndex = name.LastIndexOf('.');
            IlrTaskElement task = null;
            if (lastPointIndex != -1)
            {
                string pkgName = name.Substring(0, lastPointIndex);
                IlrPackageElementFactory pkg = registry.GetPackage(pkgName);
                // An unknown package prefix gives an empty list rather than null.
                if (pkg == null)
                {
                    return candidatesTask;
                }

                string rle = name.Substring(lastPointIndex + 1);
                task = pkg.GetTaskElement(rle);
                if (task != null)
                {
                    candidatesTask.Add(task);
                }

                return candidatesTask;
            }

            if (importedPackages != null)
            {
                for (IIterator e = new IteratorAdapter(importedPackages.GetEnumerator());
                     e.HasNext(); )
                {
                    IlrPackageElementFactory pkg = (IlrPackageElementFactory)e.Next();
                    task = pkg.GetTaskElement(name);
                    if (task != null)
                    {
                        candidatesTask.Add(task);
                    }
                }
            }

            if (importedTasks != null)
            {
                for (IIterator e = new IteratorAdapter(importedTasks.GetEnumerator());
                     e.HasNext(); )
                {
                    task = (IlrTaskElement)e.Next();
                    if (task.GetShortName().Equals(name) &&
                        !candidatesTask.Contains(task))
                    {
                        candidatesTask.Add(task);
                    }
                }
            }

            return candidatesTask;
        }

        public IlrTasksetFactory GetTaskset()
        {
            return taskset;
        }

        //
        // Functions
        //

        /// <summary>
        /// Adds the given function.
        /// </summary>
        public void AddFunction(IlrFunctionFactory function)
        {
            // Overloads share one list under their short name; the first function with a new name
            // creates that list.
            functions.Add(function);
            function.SetPackage(this);
            IList homonymousFunctions = GetHomonymousFunctions(function.GetShortName());
            if (homonymousFunctions == null)
            {
                homonymousFunctions = new ArrayList();
                functionsByName[function.GetShortName()] = homonymousFunctions;
            }

            homonymousFunctions.Add(function);
        }

        /// <summary>
        /// Once the last overload of a name is removed, the name entry is dropped, so lookups by
        /// that name go back to finding no candidates.
        /// </summary>
        internal void RemoveFunction(IlrFunctionFactory function)
        {
            functions.Remove(function);
            function.SetPackage(null);

            IList homonymousFunctions = GetHomonymousFunctions(function.GetShortName());
            if (homonymousFunctions != null)
            {
                Collections.Remove(homonymousFunctions, function);
                if (homonymousFunctions.Count == 0)
                {
                    functionsByName.Remove(function.GetShortName());
                }
            }
        }

        /// <summary>
        /// Returns the live overload list, or null when no function has that short name.
        /// </summary>
        private IList GetHomonymousFunctions(string shortName)
        {
            return (IList)functionsByName[shortName];
        }

        /// <summary>
        /// Returns the matching function with given argument types.
        /// </summary>
        public IlrFunctionFactory GetMatchingFunction(string name,
                                               IlrValue[] args)
        {
            // Keeps the overloads whose Match accepts the given values and then narrows them to
            // one result, or to null when none or several remain.
            if (name == null)
            {
                return null;
            }

            ArrayList matchingFunctions = new ArrayList();
            IList candidateFcts = GetHomonymousFunctions(name);

            if (candidateFcts == null)
            {
                return null;
            }

            for (int i = candidateFcts.Count, j = 0; j < i; j++)
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)candidateFcts[j];
                if (fct.Match(args))
                {
                    matchingFunctions.Add(fct);
                }
            }

            return FilterMatchingFunction(matchingFunctions);
        }

        private IlrFunctionFactory FilterMatchingFunction(ArrayList matchingFunctions)
        {
            // With several matches the most precise ones are selected, and anything other than
            // exactly one survivor counts as unresolved. If three overloads match and two stay
            // equally precise, the result is null.
            if (matchingFunctions.Count > 1)
            {
                ArrayList results = IlrRulesetFactory.FindMorePreciseFunction(matchingFunctions);
                if (results.Count != 1)
                {
                    return null;
                }

                return (IlrFunctionFactory)results[0];
            }
            else if (matchingFunctions.Count == 1)
            {
                return (IlrFunctionFactory)matchingFunctions[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses REGULAR as the default argument-matching mode.
        /// </summary>
        public virtual ArrayList GetMatchingFunctions(string name, IlrReflectClass[] args)
        {
            return GetMatchingFunctions(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }

        /// <summary>
        /// Returns the matching function with given argument types.
        /// </summary>
        public virtual ArrayList GetMatchingFunctions(string name,
                                               IlrReflectClass[] args,
                                               IlrReflectArgument.MatchKind matchKind)
        {
            // A null name gives null, but a name with no overloads gives an empty list. All
            // matches are returned without narrowing, each tested through its argument list with
            // the given mode.
            if (name == null)
            {
                return null;
            }

            ArrayList matchingFunctions = new ArrayList();
            IList candidateFcts = GetHomonymousFunctions(name);

            if (candidateFcts == null)
            {
                return matchingFunctions;
            }

            for (int i = candidateFcts.Count, j = 0; j < i; j++)
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)candidateFcts[j];
                if (fct.GetArgument().Match(args, matchKind))
                {
                    Collections.Add(matchingFunctions, fct);
                }
            }

            return matchingFunctions;
        }

        /// <summary>
        /// Returns the matching function with given argument types.
        /// </summary>
        internal IlrFunctionFactory GetMatchingFunction(string name,
                                                 Type[] args)
        {
            // Same narrowing as the other single-result lookups, but matches against runtime
            // types.
            if (name == null)
            {
                return null;
            }

            ArrayList matchingFunctions = new ArrayList();
            IList candidateFcts = GetHomonymousFunctions(name);

            if (candidateFcts == null)
            {
                return null;
            }

            for (int i = candidateFcts.Count, j = 0; j < i; j++)
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)candidateFcts[j];
                if (fct.Match(args))
                {
                    Collections.Add(matchingFunctions, fct);
                }
            }

            return FilterMatchingFunction(matchingFunctions);
        }

        /// <summary>
        /// Returns the matching function with given argument types.
        /// </summary>
        public IlrFunctionFactory GetMatchingFunction(string name,
                                               IlrReflectClass[] args)
        {
            // Same narrowing as the other single-result lookups, but matches against reflected
            // classes.
            if (name == null)
            {
                return null;
            }

            ArrayList matchingFunctions = new ArrayList();
            IList candidateFcts = GetHomonymousFunctions(name);

            if (candidateFcts == null)
            {
                return null;
            }

            for (int i = candidateFcts.Count, j = 0; j < i; j++)
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)candidateFcts[j];
                if (fct.Match(args))
                {
                    Collections.Add(matchingFunctions, fct);
                }
            }

            return FilterMatchingFunction(matchingFunctions);
        }

        /// <summary>
        /// Returns the matching function with given argument types.
        /// </summary>
        public virtual IlrFunctionElement GetMatchingFunctionElement(string name,
                                                              IlrReflectClass[] args)
        {
            // Returns the narrowed single match, or null when none or several remain.
            return GetMatchingFunction(name, args);
        }

        /// <summary>
        /// Returns all matching functions with given argument types
        /// in this package and imported packages.
        /// </summary>
        public ArrayList FindMatchingFunctions(IlrRulesetRegistry registry,
                                        string name, IlrReflectClass[] args,
                                        IlrReflectArgument.MatchKind matchKind)
        {
            // A qualified name is resolved only in the registry package named by its prefix, and
            // an unknown prefix gives an empty list. An unqualified name collects the matches of
            // every imported package, with no duplicate check, and then imported functions with
            // that short name whose arguments match and that are not already listed. Results are
            // not narrowed to the most precise function.
            ArrayList candidatesFct = new ArrayList();

            int lastPointIndex = name.LastIndexOf('.');
            if (lastPointIndex != -1)
            {
                string pkgName = name.Substring(0, lastPointIndex);
                IlrPackageElementFactory pkg = registry.GetPackage(pkgName);
                if (pkg == null)
                {
                    return candidatesFct;
                }

                string fct = name.Substring(lastPointIndex + 1);
                candidatesFct.AddRange(pkg.GetMatchingFunctions(fct, args, matchKind));
            }
            else
            {
                if (importedPackages != null)
                {
                    for (IIterator e = new IteratorAdapter(importedPackages.GetEnumerator());
                         e.HasNext(); )
                    {
                        IlrPackageElementFactory pkg = (IlrPackageElementFactory)e.Next();
                        candidatesFct.AddRange(pkg.GetMatchingFunctions(name, args, matchKind));
                    }
                }

                if (importedFunctions != null)
                {
                    for (IIterator e = new IteratorAdapter(importedFunctions.GetEnumerator());
                         e.HasNext(); )
                    {
                        IlrFunctionElement fct = (IlrFunctionElement)e.Next();
                        if (fct.GetShortName().Equals(name) &&
                            fct.GetArgument().Match(args, matchKind) &&
                            !candidatesFct.Contains(fct))
                        {
                            Collections.Add(candidatesFct, fct);
                        }
                    }
                }
            }
            return candidatesFct;
        }

        /// <summary>
        /// Returns all matching functions with given argument types
        /// in the current package and in imported packages.
        /// </summary>
        public ArrayList FindMatchingFunctions(IlrRulesetRegistry registry,
                                        string name, IlrReflectClass[] args)
        {
            return FindMatchingFunctions(registry, name, args, IlrReflectArgument.MatchKind.REGULAR);
        }

        /// <summary>
        /// Returns the function whose identifier is {name}({argTypes}).
        /// </summary>
        internal IlrFunctionFactory GetFunction(string name,
                                         Type[] argTypes)
        {
            // Looks up by exact identifier built from the name and argument types, not by argument
            // compatibility, so a subtype argument does not match here.
            if (name == null)
            {
                return null;
            }

            string id = IlrFunctionFactory.FormatIdentifier(name, argTypes);
            return GetFunction(name, id);
        }

        /// <summary>
        /// Returns the function whose identifier is {name}({argTypes}).
        /// </summary>
        public IlrFunctionFactory GetFunction(string name,
                                       IlrType[] argTypes)
        {
            // Exact-signature lookup for declared types; it builds the identifier the same way as
            // the runtime-type overload.
            if (name == null)
            {
                return null;
            }

            string id = IlrFunctionFactory.FormatIdentifier(name, argTypes);
            return GetFunction(name, id);
        }

        /// <summary>
        /// Scans only the overloads sharing the short name and returns the first whose identifier
        /// is equal, or null.
        /// </summary>
        private IlrFunctionFactory GetFunction(string shortName,
                                        string identifier)
        {
            IList candidateFcts = GetHomonymousFunctions(shortName);

            if (candidateFcts == null)
            {
                return null;
            }

            for (int i = candidateFcts.Count, j = 0; j < i; j++)
            {
                IlrFunctionFactory fct = (IlrFunctionFactory)candidateFcts[j];
                if (fct.GetIdentifier().Equals(identifier))
                {
                    return fct;
                }
            }
            return null;
        }

        //
        // Installation to rule engine
        //

        /// <summary>
        /// Returns the number of functions in this package.
        /// </summary>
        internal int GetFunctionCount()
        {
            return functions.Count;
        }

        /// <summary>
        /// Returns the list of functions of this package.
        /// </summary>
        public IlrFunctionFactory[] GetFunctions()
        {
            // Copies into a new array, so the caller gets a snapshot.
            int nbFunctions = functions.Count;
            IlrFunctionFactory[] res = new IlrFunctionFactory[nbFunctions];
            functions.CopyTo(res, 0);
            return res;
        }

        /// <summary>
        /// Iterates the live function list in insertion order.
        /// </summary>
        public IIterator EnumerateFunctions()
        {
            return
                new IlrIteratorEnumeration(new IteratorAdapter(functions.GetEnumerator()));
        }

        /// <summary>
        /// The list is created on first use, and packages already present by Equals are not added
        /// again.
        /// </summary>
        public void AddImportedPackage(IlrPackageElement pkg)
        {
            if (importedPackages == null)
            {
                importedPackages = new ArrayList();
            }
            if (!importedPackages.Contains(pkg))
            {
                importedPackages.Add(pkg);
            }
        }

        /// <summary>
        /// The list is created on first use, and variables already present are not added again.
        /// </summary>
        public void AddImportedVariable(IlrVariableElement var)
        {
            if (importedVariables == null)
            {
                importedVariables = new ArrayList();
            }
            if (!importedVariables.Contains(var))
            {
                importedVariables.Add(var);
            }
        }

        /// <summary>
        /// The list is created on first use, and rules already present are not added again.
        /// </summary>
        public void AddImportedRule(IlrRuleElement rule)
        {
            if (importedRules == null)
            {
                importedRules = new ArrayList();
            }
            if (!importedRules.Contains(rule))
            {
                importedRules.Add(rule);
            }
        }

        /// <summary>
        /// The list is created on first use, and names already present are not added again.
        /// </summary>
        public void AddImportedRuleName(string ruleName)
        {
            if (importedRuleNames == null)
            {
                importedRuleNames = new ArrayList();
            }
            if (!importedRuleNames.Contains(ruleName))
            {
                importedRuleNames.Add(ruleName);
            }
        }

        /// <summary>
        /// The list is created on first use, and tasks already present are not added again.
        /// </summary>
        public void AddImportedTask(IlrTaskElement task)
        {
            if (importedTasks == null)
            {
                importedTasks = new ArrayList();
            }
            if (!importedTasks.Contains(task))
            {
                importedTasks.Add(task);
            }
        }

        /// <summary>
        /// The list is created on first use, and functions already present are not added again.
        /// </summary>
        public void AddImportedFunction(IlrFunctionElement fct)
        {
            if (importedFunctions == null)
            {
                importedFunctions = new ArrayList();
            }
            if (!importedFunctions.Contains(fct))
            {
                importedFunctions.Add(fct);
            }
        }

        /// <summary>
        /// Hands the imported functions to the collecting pass so their signature classes are added
        /// to the package's own.
        /// </summary>
        internal IList GetReflectClasses()
        {
            // Without imported functions, only classes used by this package's own elements are
            // collected.
            if (importedFunctions != null)
            {
                return GetReflectClasses(importedFunctions);
            }
            else
            {
                return GetReflectClasses(new ArrayList());
            }
        }

        /// <summary>
        /// Feeds one collector, in a fixed order, with the classes reached from initial actions,
        /// rules, own functions, tasks, variable bindings and then the signatures of the given
        /// functions, and returns the collector's accumulated class list.
        /// </summary>
        internal IList GetReflectClasses(ICollection computedFctsImports)
        {
            IlrClassCollector collector = new IlrClassCollector();
            // Used as the loop bound for each pass in turn.
            int rulesNb = 0;
            int i;

            // collect all the classes pointed to by optional initial-rule actions
            if (initialRuleActions != null)
            {
                rulesNb = initialRuleActions.Count;
                for (i = 0; i < rulesNb; i++)
                {
                    IlrStatement a = (IlrStatement)initialRuleActions[i];
                    a.ExploreStatement(collector);
                }
            }

            // collect all the classes pointed to by the rules of the system.
            rulesNb = rules.Count;
            for (i = 0; i < rulesNb; i++)
            {
                IlrRuleFactory rule = (IlrRuleFactory)rules[i];
                rule.GetClasses(collector);
            }

            // collect all the classes pointed to by the functions
            rulesNb = functions.Count;
            for (i = 0; i < rulesNb; i++)
            {
                IlrFunctionFactory fun = (IlrFunctionFactory)functions[i];
                fun.GetClasses(collector);
            }

            // collect all the classes pointed to by the tasks
            if (taskset != null)
            {
                IlrTaskFactory[] tasksRef = taskset.GetTasks();
                rulesNb = tasksRef.Length;
                for (i = 0; i < rulesNb; i++)
                {
                    tasksRef[i].GetClasses(collector);
                }
            }

            // collect all the classes pointed to by the variable declarations
            rulesNb = variableBindingStatements.Count;
            for (i = 0; i < rulesNb; i++)
            {
                IlrBindStatement aBoundExpression = (IlrBindStatement)
                    variableBindingStatements[i];
                // Bindings add only their type through DoClass; their value expressions are not
                // explored here, unlike in GetUsedObjects.
                collector.DoClass(aBoundExpression.GetType());
            }

            // collect all the classes pointed to by the signature of the functions used
            for (IIterator iter = new IteratorAdapter(computedFctsImports.GetEnumerator()); iter.HasNext(); )
            {
                // Every element passed here is cast to IlrFunctionFactory, so the collection must
                // hold only such objects.
                IlrFunctionFactory aFct = (IlrFunctionFactory)iter.Next();
                aFct.GetClassesFromSignature(collector);
            }

            return collector.classes;
        }

        /// <summary>
        /// Registers each element with the collector before exploring what it references: variables
        /// with their bindings first, then initial actions, rules by name, functions and tasks. The
        /// owning ruleset is dereferenced to get the registry, so this needs a package created with
        /// a ruleset.
        /// </summary>
        internal IlrPackageObjectCollector GetUsedObjects(bool onlyDefault)
        {
            IlrPackageObjectCollector collector = new IlrPackageObjectCollector(this,
                                                                    ruleset.GetRulesetRegistry(),
                                                                    onlyDefault);
            int rulesNb = variableBindingStatements.Count;
            int i;
            for (i = 0; i < rulesNb; i++)
            {
                IlrBindStatement bs = (IlrBindStatement)variableBindingStatements[i];
                string vn = bs.GetName();
                // Each binding's name finds its variable in the map; AddVariable stores both under
                // the same name, but a binding added without a matching RecordVariable yields null
                // here.
                IlrVariable vb = (IlrVariable)variables[vn];
                collector.AddVariable(vb);

                bs.ExploreStatement(collector);
            }

            // Collect all the classes pointed to by the optional initial rule actions.
            if (initialRuleActions != null)
            {
                rulesNb = initialRuleActions.Count;
                for (i = 0; i < rulesNb; i++)
                {
                    IlrStatement a = (IlrStatement)initialRuleActions[i];
                    a.ExploreStatement(collector);
                }
            }

            // Collect all the classes pointed to by the rules of the system.
            rulesNb = rules.Count;
            for (i = 0; i < rulesNb; i++)
            {
                IlrRuleFactory rule = (IlrRuleFactory)rules[i];
                collector.AddRule(rule.name);
                rule.GetUsedObjects(collector);
            }

            // Collect all the classes pointed to by the functions.
            rulesNb = functions.Count;
            for (i = 0; i < rulesNb; i++)
            {
                IlrFunctionFactory fun = (IlrFunctionFactory)functions[i];
                collector.AddFunction(fun);
                fun.GetUsedObjects(collector);
            }

            // Collect all the classes pointed to by the tasks.
            if (taskset != null)
            {
                IlrTaskFactory[] tasksRef = taskset.GetTasks();
                rulesNb = tasksRef.Length;
                for (i = 0; i < rulesNb; i++)
                {
                    collector.AddTask(tasksRef[i]);
                    tasksRef[i].GetUsedObjects(collector);
                }
            }

            return collector;
        }

        public void SetClassFinder(IlrClassFinder finder)
        {
            // Must be called before any import or class lookup, since those methods use the finder
            // directly.
            imanager = finder;
        }

        public void ResetImports()
        {
            // Clears the finder's import state through the finder.
            imanager.Reset();
        }

        public void AddImportClass(IlrReflectClass clazz)
        {
            imanager.AddImportedClass(clazz);
        }

        public void RemoveImportClass(IlrReflectClass clazz)
        {
            imanager.RemoveImportedClass(clazz);
        }

        public IlrReflectClass FindImportClass(string name)
        {
            // Fully qualified lookup only; base names are not tried.
            return imanager.FindUsingFullName(name);
        }

        /// <summary>
        /// Find a class using the Lisp package semantic: if the name
        /// contains a dot ("."), matching is performed using only the full name;
        /// otherwise, matching is performed with the base name first, then
        /// with the full name.
        /// </summary>
        public IlrReflectClass FindClassByName(string name, bool withDot)
        {
            // With withDot set and a name whose prefix the finder recognizes as a package, only
            // the full name is tried; otherwise the base-name lookup runs, which can throw on an
            // ambiguous name.
            if (withDot && imanager.MatchPackage(name))
            {
                return imanager.FindUsingFullName(name);
            }

            return FindUsingBaseName(name);
        }

        /// <summary>
        /// Find a class using the Lisp package semantic: if the name
        /// contains a dot ("."), matching is performed using only the full name;
        /// otherwise, matching is performed with the base name first, then
        /// with the full name.
        /// </summary>
        public IlrReflectClass FindClassByName(string name,
                                        bool withDot,
                                        IlrType[] typeParameters)
        {
            // Same choice as the overload without type parameters, with the type parameters passed
            // to whichever lookup runs.
            if (withDot && imanager.MatchPackage(name))
            {
                return imanager.FindUsingFullName(name, typeParameters);
            }

            return FindUsingBaseName(name, typeParameters);
        }

        /// <summary>
        /// Returns the single class found by base name, or null when none is found. If the finder
        /// also reports a second class, the name is ambiguous and IlrMultipleMatchException is
        /// thrown with both fully qualified names, for example when two imported packages each hold
        /// a class with that base name.
        /// </summary>
        public IlrReflectClass FindUsingBaseName(string name)
        {
            // Cleared first so a value left from an earlier lookup cannot be mistaken for a second
            // match.
            other[0] = null;
            IlrReflectClass result = imanager.FindUsingBaseName(name, other);

            if (result == null)
            {
                return null;
            }

            if (other[0] == null)
            {
                return result;
            }

            // Both classes are cast to IlrModelElement to get their fully qualified names for the
            // exception.
            string[] opt = new string[] {((IlrModelElement)result).GetFullyQualifiedName(),
                                               ((IlrModelElement)other[0]).GetFullyQualifiedName()};
            throw new IlrMultipleMatchException(name, opt);
        }

        /// <summary>
        /// Generic form of the base-name lookup: no match gives null, one match is returned, and
        /// two matches raise IlrMultipleMatchException.
        /// </summary>
        public IlrReflectClass FindUsingBaseName(string name,
                                          IlrType[] typeParameters)
        {
            // Cleared first so a value left from an earlier lookup cannot be mistaken for a second
            // match.
            other[0] = null;
            IlrReflectClass result =
                imanager.FindUsingBaseName(name, other, typeParameters);

            if (result == null)
            {
                return null;
            }

            if (other[0] == null)
            {
                return result;
            }

            string[] opt = new string[] {((IlrModelElement)result).GetFullyQualifiedName(),
                                               ((IlrModelElement)other[0]).GetFullyQualifiedName()};
            throw new IlrMultipleMatchException(name, opt);
        }

        /// <summary>
        /// Use the ruleWriter to create all the textual part
        /// corresponding to this package in the rules of the ruleset.
        /// </summary>
        internal void ToLanguage(IlrRuleWriter ruleWriter)
        {
            // The package is printed first, and the uses and imports sections are closed
            // afterwards in this order.
            ruleWriter.Print(this);
            ruleWriter.EndUses();
            ruleWriter.EndImports();
        }

        public IlrPackageFactory GetPackage()
        {
            // As a ruleset element, a package has no enclosing package and returns null.
            return null;
        }

        public virtual IlrPackageElement GetPackageElement()
        {
            // A package has no enclosing package element, so this returns null.
            return null;
        }

        public virtual string GetShortName()
        {
            // A package's short name is its full name as stored.
            return name;
        }
    }
}
