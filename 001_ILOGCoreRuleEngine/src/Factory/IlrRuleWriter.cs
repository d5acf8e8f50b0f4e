using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;


namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// A class responsible for writing IRL.
    /// </summary>
    public class IlrRuleWriter : IlrFactoryExplorer
    {
        /// <summary>
        /// Sorts hierarchies by name, using the default culture-sensitive string comparison.
        /// </summary>
        private class HierarchicalPropertyComparer : IComparer
        {
        	
            public int Compare(object o1, object o2)
            {
                IlrHierarchicalProperty p1 = (IlrHierarchicalProperty)o1;
                IlrHierarchicalProperty p2 = (IlrHierarchicalProperty)o2;
                return p1.GetName().CompareTo(p2.GetName());
            }
        }
    	
        /// <summary>
        /// The IRL keywords.
        /// </summary>
        internal static String[] IRL_KEYWORDS = new String[] 
			{
				"new", "not", "exists", "collect", "logical", "event", "until", "evaluate",
				"bind", "var", "return", "break", "continue", "if", "else", "timeout",
				"instanceof", "typeof", "timeof", "throw", "try", "catch", "finally",
				"isunknown", "isknown", "switch", "case", "fork", "goto", "instances", "hasher"
			};

        /// <summary>
        /// The first object of the current value being printed.
        /// </summary>
        public IlrValue currentObject;

        private IList userConflictClasses = null;
        private IList nameConflictClasses = null;

        /// <summary>
        /// The current indentation level.
        /// </summary>
        internal int indentNumber = 0;

        /// <summary>
        /// The value level: to know if parenthesis are needed.
        /// </summary>
        private int valueLevel = 0;

        /// <summary>
        /// A flag which indicates if a line has to be added at end of statement.
        /// </summary>
        private bool withStatementEol = true;

        /// <summary>
        /// A flag which indicates if "assert" statemeent has to be used.
        /// </summary>
        private Object usingAssert = null;

        /// <summary>
        /// A flag which indicates if class names in the output are fully qualified.
        /// </summary>
        private bool useFQN = false;

        /// <summary>
        /// A flag which must be set to <code>true</code> when the printed 
        /// code is not intended to be processed by the rule engine, but instead
        /// to be used for diagnostic by the end user.
        /// </summary>
        private bool debugMode = false;

        /// <summary>
        /// Flag that notably uses insert instead of assert since JSR94 CR7 MR1.
        /// </summary>
        private bool deprecationFree = false;

        /// <summary>
        /// The current package needed in sub-functions.
        /// </summary>
        internal IlrPackageFactory packageFactory;

        /// <summary>
        /// Current package static objects needed in sub-components
        /// such as functions and rules.
        /// </summary>
        internal IlrPackageObjectCollector currentPackageObjectCollector = null;

        /// <summary>
        /// The writer to the output stream
        /// </summary>
        private TextWriter writer = null;

        #region Public constructors
        /// <summary>
        /// Builds a <code>IlrRuleWriter</code> with the specified output writer.
        /// </summary>
        /// <param name="writer">The output of the text to print.</param>
        public IlrRuleWriter(System.IO.TextWriter writer)
            : base()
        {
            this.writer = writer;
        }

        /// <summary>
        /// Builds a <code>IlrRuleWriter</code> with the specified output stream.
        /// </summary>
        /// <param name="stream">The output stream of the text to print.</param>
        public IlrRuleWriter(System.IO.Stream stream)
            : base()
        {
            // With a null stream no writer is created, and every later Write throws.
            if (stream != null)
            {
                StreamWriter streamWriter = new StreamWriter(stream);
                // AutoFlush pushes text straight to the stream, because Flush here does nothing.
                streamWriter.AutoFlush = true;
                this.writer = streamWriter;
            }
        }
        #endregion

        /// <see cref="System.IO.TextWriter.Flush()"/>
        public virtual void Flush()
        {
        }

        /// <see cref="System.IO.TextWriter.WriteLine()"/>
        public virtual void WriteLine()
        {
            writer.WriteLine();
        }

        /// <see cref="System.IO.TextWriter.Write(Object)"/>
        public virtual void Write(Object o)
        {
            writer.Write(o);
        }

        /// <see cref="System.IO.TextWriter.WriteLine(Object)"/>
        public virtual void WriteLine(Object o)
        {
            writer.WriteLine(o);
        }

        /// <see cref="System.IO.TextWriter.Write(string)"/>
        public virtual void Write(string o)
        {
            writer.Write(o);
        }

        /// <see cref="System.IO.TextWriter.WriteLine(string)"/>
        public virtual void WriteLine(string o)
        {
            writer.WriteLine(o);
        }

        /// <summary>
        /// Sets the flag which indicates if the value being printed
        /// is intended for diagnostic purposes.
        /// </summary>
        /// <param name="debug">The state of the mode.</param>
        internal void SetDebugMode(bool debug)
        {
            debugMode = debug;
        }

        /// <summary>
        /// Indicates if called values must be printed between parenthesis.
        /// </summary>
        /// <returns>True if parenthesis are needed.</returns>
        public bool ParenthesisNeeded()
        {
            // True only when nested inside another value. Custom printers use this to decide on
            // parentheses, in the same way the built-in operators do.
            return valueLevel > 1;
        }

        /// <summary>
        /// Prints the given package in IRL.
        /// </summary>
        /// <param name="pkg">The package to print.</param>
        public void Print(IlrPackageFactory pkg)
        {
            packageFactory = pkg;
            valueLevel = 0;
            PrintFormalComment(pkg.formalComment);
            // Must run before BeginImports and PrintUses, which both read the collector it sets.
            BeginUses(pkg);

            // The default package has no package block. Its imports and uses are followed by the
            // ruleset header at top level.
            if (pkg.IsDefaultPackage())
            {
                BeginImports(pkg);
                PrintUses(pkg);
                PrintRulesetHeader(pkg.ruleset);
            }
            else
            {
                // package pkg
                Write("package ");
                WriteLine(pkg.name);
                OpenBlock();
                BeginImports(pkg);
                PrintUses(pkg);
            }

            // Hierarchies, property definitions and overriding are declared only in the default
            // package, and only after the ruleset header.
            if (pkg.IsDefaultPackage())
            {
                // Properties are printed in the default package.
                PrintHierarchicalPropertyDefinitions(pkg.ruleset);
                PrintPropertyDefinitions(pkg.ruleset);
                PrintGroupOverriding(pkg.ruleset);
            }

            // The package attributes.
            PrintPackageLocalVariables(pkg);
            if (pkg.initialRuleActions != null)
                PrintInitialRule(pkg.initialRuleActions);

            // The functions.
            int count = pkg.functions.Count;
            for (int j = 0; j < count; j++)
            {
                Print((IlrFunctionFactory)pkg.functions[j]);
            }

            // The rules.
            count = pkg.rules.Count;
            for (int j = 0; j < count; j++)
            {
                Print((IlrRuleFactory)pkg.rules[j]);
            }

            // The tasks.
            if (pkg.taskset != null)
            {
                ArrayList tasks = pkg.taskset.tasks;
                for (int j = 0, size = tasks.Count; j < size; j++)
                {
                    IlrTaskFactory task = (IlrTaskFactory)tasks[j];
                    Print(task);
                }
            }

            // Only a named package opened a block above, so only a named package closes one here.
            if (!pkg.IsDefaultPackage())
                CloseBlock(false);

            Flush();
            // packageFactory is cleared after printing, so function, variable and task references
            // made outside a package print run are all compared against null.
            packageFactory = null;
        }

        /// <summary>
        /// Indicates if the given id is an IRL keyword.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>True if it's a keyword.</returns>
        internal static bool IsKeyword(String id)
        {
            for (int j = IRL_KEYWORDS.Length - 1; j >= 0; j--)
            {
                if (IRL_KEYWORDS[j].Equals(id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Prints the given id by prepending a '@' sign if needed.
        /// </summary>
        /// <param name="id">The id.</param>
        internal void PrintIdentifier(String id)
        {
            // Keywords are escaped with '@', so that a rule or variable named like a keyword, for
            // example "event", is still read back as an identifier.
            if (IsKeyword(id))
                Write('@');
            Write(id);
        }

        /// <summary>
        /// Prints the specified rule.
        /// </summary>
        /// <param name="rule">The rule to print.</param>
        public void Print(IlrRuleFactory rule)
        {
            valueLevel = 0;
            PrintFormalComment(rule.formalComment);
            if (!rule.GetPackage().IsDefaultPackage())
                Indent();
            Write("rule ");
            PrintIdentifier(rule.GetShortName());
            WriteLine();
            OpenBlock();
            PrintPacketName(rule);
            PrintPriority(rule);
            PrintProperties(rule.reflect, rule.GetProperties().Elements());
            PrintBodyContent(rule);
            CloseBlock(true);
            Flush();
        }

        /// <summary>
        /// Prints the specified function.
        /// </summary>
        /// <param name="function">The function to print.</param>
        public void Print(IlrFunctionFactory function)
        {
            if (debugMode || !function.GetHidden())
            {
                valueLevel = 0;
                PrintFormalComment(function.GetFormalComment());
                if (!function.GetPackage().IsDefaultPackage())
                    Indent();
                Write("function ");
                PrintClass(function.GetReflectReturnType());
                Write(' ');
                PrintIdentifier(function.GetShortName());
                PrintFormalArguments(function.GetArguments());
                PrintStatements(function.GetStatements());
                WriteLine("");
                Flush();
            }
        }

        /// <summary>
        /// Prints the given rule, adding the necessary indentation.
        /// </summary>
        /// <param name="rule">The rule to print.</param>
        public void Print2(IlrRuleFactory rule)
        {
            // Lowers the indentation by 2 before printing, and nothing restores it afterwards. The
            // caller owns the indentation level from then on.
            indentNumber -= 2;
            Print(rule);
        }

        /// <summary>
        /// Sets the flag which indicates if generated text must use "assert" statement or not.
        /// </summary>
        /// <param name="free">False to use "assert".</param>
        public void SetDeprecationFree(bool free)
        {
            deprecationFree = free;
        }

        /// <summary>
        /// Finds the imports and conflicts classes using a given list of classes.
        /// </summary>
        /// <param name="classes">The list of classes.</param>
        /// <param name="imports">The list of imports, separated by package names.</param>
        /// <param name="conflictClasses">The classes conflicting in XOM and BOM models.</param>
        public static void GetImportsAndConflictClasses(IList classes, IList imports, IList conflictClasses)
        {
            // With an empty class list nothing is added at all, not even the two default
            // namespaces that are added temporarily.
            int size = classes.Count;
            if (size != 0)
            {
                // Gets the reflection model. Assume it is unique.
                IlrReflect reflect = ((IlrReflectClass)classes[0]).GetReflect();
                // Builds the packages and names lists.
                ArrayList pkgs = new ArrayList();
                ArrayList names = new ArrayList();
                // The two default namespaces take part in the conflict search only. They are
                // removed again at the end, so a class that clashes with one of them is still
                // marked as a conflict.
                imports.Add("System");
                imports.Add("Ilog.Rules.Engine");
                for (int j = 0; j < size; j++)
                {
                    IlrReflectClass clazz = (IlrReflectClass)classes[j];
                    String pname = clazz.GetPackageName();
                    String bsn = clazz.GetShortClassName();
                    pkgs.Add(pname);
                    names.Add(bsn);
                    // A class without a package name adds no import. Each namespace is added once,
                    // in order of first appearance.
                    if (pname != null && !imports.Contains(pname))
                        imports.Add(pname);
                }
                // Finds conflicts.
                for (int j = 0; j < size; j++)
                {
                    IlrReflectClass clazz = (IlrReflectClass)classes[j];
                    String pname = (String)pkgs[j];
                    String bsn = (String)names[j];
                    if (HasConflict(reflect, imports, pname, bsn))
                        conflictClasses.Add(clazz);
                }
                // Removes the two default namespaces added above. This relies on them still being
                // at positions 0 and 1, which holds because the loop only appends.
                imports.RemoveAt(0);
                imports.RemoveAt(0);
            }
        }

        /// <summary>
        /// A class conflicts if some other imported namespace also defines a class with the same
        /// short name. Its own namespace is skipped. For example, A.Order conflicts when B.Order
        /// exists and B is imported.
        /// </summary>
        private static bool HasConflict(IlrReflect reflect, IList list, String pkg, String basename)
        {
            // for each imports.
            int size = list.Count;
            for (int k = 0; k < size; k++)
            {
                String impt = (String)list[k];
                if (!impt.Equals(pkg))
                {
                    // If a class named like basename exists
                    // for this import.
                    String cname = impt + "." + basename;
                    if (reflect.FindClassByName(cname) != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prints the imports for the specified package, taking the bindings 
        /// variables types into account.
        /// </summary>
        /// <param name="pkg">The package to consider.</param>
        internal void BeginImports(IlrPackageFactory pkg)
        {
            BeginImports(pkg, true);
        }

        /// <summary>
        /// Finds the bindings variables types of the specified package.
        /// </summary>
        /// <param name="pkg">The package to consider.</param>
        /// <param name="printImports">Prints the using directives if true.</param>
        public void BeginImports(IlrPackageFactory pkg, bool printImports)
        {
            ArrayList classes = new ArrayList();

            if (pkg.IsDefaultPackage())
            {
                classes.AddRange(pkg.ruleset.GetReflectClasses());
            }
            // Throws if BeginUses has not run, because currentPackageObjectCollector is null until
            // then. Print(IlrPackageFactory) calls BeginUses first for that reason.
            IList collected = pkg.GetReflectClasses(currentPackageObjectCollector.GetAllFunctions());
            classes.AddRange(collected);
            BeginImports((IList)classes, printImports, pkg.IsDefaultPackage());
        }

        public void BeginImports(IList classes, bool printImports, bool defPck)
        {
            ArrayList imports = new ArrayList(5);
            ArrayList conflictClasses = new ArrayList(5);

            GetImportsAndConflictClasses(classes, imports, conflictClasses);
            int size = imports.Count;
            if (printImports && size > 0)
            {
                for (int j = 0; j < size; j++)
                {
                    String impt = (String)imports[j];
                    if (!defPck)
                    {
                        Indent();
                    }
                    // An empty namespace produces no using line, but still gets indentation in a
                    // named package.
                    if (!impt.Equals(""))
                    {
                        Write("using " + impt);
                        Endline();
                    }
                }
                WriteLine();
            }
            // Classes added by the user through AddConflictClass are always printed with their
            // full names, whatever the imports.
            if (userConflictClasses != null)
            {
                conflictClasses.AddRange(userConflictClasses);
            }
            // A null list means there are no conflicts, and PrintClass checks for it before
            // calling Contains.
            nameConflictClasses = conflictClasses.Count > 0 ? conflictClasses : null;

        }

        /// <summary>
        /// Ends the imports for the specified package.
        /// </summary>
        public void EndImports()
        {
            nameConflictClasses = null;
        }

        /// <summary>
        /// Prints the "use" statements for the given package.
        /// </summary>
        /// <param name="pkg">The importing package.</param>
        internal void BeginUses(IlrPackageFactory pkg)
        {
            currentPackageObjectCollector = pkg.GetUsedObjects(false);
        }

        /// <summary>
        /// Prints the "use" statements for the current package.
        /// </summary>
        /// <param name="pkg">The importing package.</param>
        internal void PrintUses(IlrPackageFactory pkg)
        {
            ICollection packages = currentPackageObjectCollector.GetNeededPackages();
            int sz = packages.Count;
            foreach (IlrPackageFactory icPkg in packages)
            {
                if (!icPkg.IsDefaultPackage())
                {
                    if (!pkg.IsDefaultPackage())
                    {
                        Indent();
                    }
                    Write("use " + icPkg.name + ".*");
                    Endline();
                }
                else
                {
                    // variables
                    ICollection c = currentPackageObjectCollector.GetVariablesForDefaultPackage();
                    int size = c.Count;
                    foreach (IlrVariable var in c)
                    {
                        if (!pkg.IsDefaultPackage())
                        {
                            Indent();
                        }
                        Write("use " + var.GetName());
                        Endline();
                    }

                    // functions
                    ICollection functions = currentPackageObjectCollector.GetFunctionsForDefaultPackage();
                    size = functions.Count;
                    foreach (IlrFunctionFactory decl in functions)
                    {
                        if (!pkg.IsDefaultPackage())
                        {
                            Indent();
                        }
                        Write("use " + IlrFunctionFactory.FormatIdentifier(decl.GetName(), (IlrType[])decl.GetArgumentTypes()));
                        Endline();
                    }
                    // rules
                    ICollection rules = currentPackageObjectCollector.GetRulesForDefaultPackage();
                    size = rules.Count;
                    foreach (String rlname in rules)
                    {
                        if (!pkg.IsDefaultPackage())
                        {
                            Indent();
                        }
                        Write("use " + rlname);
                        Endline();
                    }
                    // tasks
                    ICollection tasks = currentPackageObjectCollector.GetTasksForDefaultPackage();
                    size = tasks.Count;
                    foreach (IlrTaskFactory task in tasks)
                    {
                        if (!pkg.IsDefaultPackage())
                        {
                            Indent();
                        }
                        Write("use " + task.GetName());
                        Endline();
                    }
                }

            }
            if (sz > 0)
            {
                WriteLine();
            }
        }

        /// <summary>
        /// Ends the "use" statements for the given package.
        /// </summary>
        internal void EndUses()
        {
            this.currentPackageObjectCollector = null;
        }

        /// <summary>
        /// Prints the package name of the static object
        /// if it does not belongs to the current one.
        /// </summary>
        /// <param name="pkgF">The package providing the static object.</param>
        internal void Prefix(IlrPackageFactory pkgF)
        {
            if (!pkgF.IsDefaultPackage())
                Write((pkgF.name + "."));

        }

        /// <summary>
        /// Indicates if one of the used variable named name has a
        /// name conflict with an already used variable.
        /// </summary>
        /// <param name="name">The short name of the variable</param>
        /// <returns>true if there is a conflict, false otherwise.</returns>
        internal bool IsVariableNameInConflict(String name)
        {
            // With no collector present, every name is treated as a conflict, so references are
            // fully prefixed.
            if (currentPackageObjectCollector == null)
            {
                return true;
            }
            ICollection vars = currentPackageObjectCollector.GetVariables(name);
            // A conflict means more than one visible object has this name. A single match, or
            // none, is not a conflict.
            if (vars != null && vars.Count > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates if one of the used functions named "name" with the given types
        /// has a signature conflict with an already used function.
        /// </summary>
        /// <param name="fct">The function invocation.</param>
        /// <returns>true if there is a conflict, false otherwise.</returns>
        internal bool IsFunctionInvocationInConflict(IlrFunctionInvocation fct)
        {
            if (currentPackageObjectCollector == null)
            {
                return true;
            }
            ICollection fcts = currentPackageObjectCollector.GetFunctions(fct.GetName(), fct.GetReflectArgumentTypes());
            if (fcts != null && fcts.Count > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates if one of the rule invokations named "name" has a
        /// name conflict with an already used rule.
        /// </summary>
        /// <param name="name">The rule name</param>
        /// <returns>true if there is a conflict, false otherwise.</returns>
        internal bool IsRuleInvocationInConflict(String name)
        {
            if (currentPackageObjectCollector == null)
            {
                return true;
            }
            ICollection rules = currentPackageObjectCollector.GetRules(name);
            if (rules != null && rules.Count > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates if one of the task invocations named "name" has a
        /// name conflict with an already used task.
        /// </summary>
        /// <param name="name">The task name</param>
        /// <returns>true if there is a conflict, false otherwise.</returns>
        internal bool IsTaskInvocationInConflict(String name)
        {
            if (currentPackageObjectCollector == null)
            {
                return true;
            }
            ICollection tasks = currentPackageObjectCollector.GetTasks(name);
            if (tasks != null && tasks.Count > 1)
                return true;
            return false;
        }

        private void PrintUse(IlrPackageFactory pkg, String pkgName, String suffix)
        {
            if (!pkg.IsDefaultPackage())
            {
                Indent();
            }
            if (pkgName.Length == 0)
            {
                Write("use " + suffix);
            }
            else
            {
                Write("use " + pkgName + "." + suffix);
            }
            Endline();
        }

        /// <summary>
        /// Prints the "ruleset xyz" header from the specified factory.
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        public void PrintRulesetHeader(IlrRulesetFactory ruleset)
        {
            String ruleset_name = ruleset.GetName();
            String default_ctx = ((IlrModelElement)ruleset.GetReflectContextClass()).GetFullyQualifiedName();
            PropertyList props = ruleset.GetProperties();
            int propn = props.Count;
            ArrayList variables = ruleset.parameterBindingStatements;
            ArrayList returns = ruleset.returnBindingStatements;
            ArrayList classes = ruleset.instanceList;
            ArrayList hashers = ruleset.hashers;
            // Parameters and return bindings both count towards whether a block is needed.
            int varn = variables.Count + returns.Count;
            int classn = classes.Count;
            int hashern = hashers.Count;

            // The header is left out entirely when the ruleset has no content and its name equals
            // the context class's full name. A ruleset that has only a different name gets a
            // one-line "ruleset name;" below.
            if (propn == 0 && varn == 0 && classn == 0 && hashern == 0 && ruleset_name.Equals(default_ctx))
            {
                return;
            }
            Indent("ruleset ");
            Write(ruleset_name);
            if (propn == 0 && varn == 0 && classn == 0 && hashern == 0)
            {
                Endline();
                WriteLine("");
                return;
            }
            else if (propn != 0 || varn != 0 || classn != 0 || hashern != 0)
            {
                WriteLine();
                OpenBlock();
            }
            if (propn != 0)
            {
                PrintProperties(ruleset.GetReflect(), props.Elements());
            }

            if (varn != 0)
            {
                PrintRulesetParameters(ruleset, false);
            }
            if (classn != 0)
            {
                PrintRulesetClassInstances(ruleset);
            }
            if (hashern != 0)
            {
                PrintRulesetHashers(ruleset);
            }

            if (propn != 0 || varn != 0 || classn != 0 || hashern != 0)
            {
                CloseBlock(true);
            }
            WriteLine("");
        }

        /// <summary>
        /// Prints a setup name initial rule.
        /// </summary>
        /// <param name="actions">The actions</param>
        public void PrintInitialRule(IList actions)
        {
            valueLevel = 0;
            WriteLine("setup");
            OpenBlock();
            for (int j = 0, size = actions.Count; j < size; j++)
            {
                ((IlrStatement)actions[j]).ExploreStatement(this);
            }
            CloseBlock(true);
        }

        /// <summary>
        /// Prints the ruleset parameters found in the given context.
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        /// <param name="header">Prints a ruleset header if true.</param>
        public void PrintRulesetParameters(IlrRulesetFactory ruleset, bool header)
        {
            ArrayList variables = ruleset.parameterBindingStatements;
            ArrayList returns = ruleset.returnBindingStatements;
            if (header)
            {
                Indent("ruleset ");
                Write(ruleset.GetName());
                OpenBlock();
            }
            PrintVariables(variables);
            PrintVariables(returns);
            if (header)
            {
                CloseBlock(false);
            }
        }

        /// <summary>
        /// Prints the properties of the ruleset.
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        public void PrintRulesetProperties(IlrRulesetFactory ruleset)
        {
            var properties = ruleset.GetProperties();
            Indent("ruleset ");
            Write(ruleset.GetName());
            OpenBlock();
            PrintProperties(ruleset.GetReflect(), properties.Elements());
            CloseBlock(false);
        }

        /// <summary>
        /// Prints the local variables in the specified package.
        /// </summary>
        /// <param name="pkg">The package.</param>
        public void PrintPackageLocalVariables(IlrPackageFactory pkg)
        {
            if (!pkg.IsDefaultPackage())
            {
                Indent();
            }
            PrintLocalVariables(pkg.variableBindingStatements);
        }

        /// <summary>
        /// Prints the specified variable declared in the form of a list of
        /// 'bind' or 'var' statements.
        /// </summary>
        /// <param name="vars">The list of variable declarations.</param>
        public void PrintLocalVariables(IList vars)
        {
            int size = vars.Count;
            if (size > 0)
            {
                Write("variables");
                OpenBlock();
                PrintVariables(vars);

                CloseBlock(false);
            }
        }

        /// <summary>
        /// Prints the user declared properties, if any.
        /// propertydefinition
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        public void PrintPropertyDefinitions(IlrRulesetFactory ruleset)
        {
            IlrPropertyTypingFactory declarations = ruleset.GetPropertyDeclaration();
            if (declarations != null)
            {
                WriteLine("propertydefinition");
                OpenBlock();
                ArrayList propertyNames = declarations.GetProperties();
                ArrayList propertyTypes = declarations.GetPropertyTypes();
                IIterator nameIt = new IteratorAdapter(propertyNames.GetEnumerator());
                IIterator typeIt = new IteratorAdapter(propertyTypes.GetEnumerator());
                while (nameIt.HasNext())
                {
                    // Only advances the type iterator. The result is ignored, on the assumption
                    // that the two lists have the same length.
                    typeIt.HasNext(); // Must occur.
                    String name = (String)nameIt.Next();
                    object type = typeIt.Next();
                    Indent();
                    // A property type is either a reflected class or a hierarchy. For a hierarchy
                    // its name is printed in place of a class name.
                    if (type is IlrReflectClass)
                    {
                        IlrReflectClass clazz = (IlrReflectClass)type;
                        PrintClass(clazz);
                    }
                    else // instanceof IlrHierarchicalProperty
                    {
                        IlrHierarchicalProperty hp = (IlrHierarchicalProperty)type;
                        Write(hp.GetName());
                    }
                    Write(" " + name);
                    WriteLine(';');
                }
                CloseBlock(false);
            }
        }

        /// <summary>
        /// Prints the hierarchical properties, if any.
        /// propertydefinition
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        public void PrintHierarchicalPropertyDefinitions(IlrRulesetFactory ruleset)
        {
            IDictionary allHierarchicalProperties = ruleset.GetHierarchicalProperties();
            if (allHierarchicalProperties == null)
                return;
            // Sort them by alphabetical order.
            ArrayList properties = new ArrayList(allHierarchicalProperties.Values);
            // Sorting by name gives a stable output order, whatever order the dictionary holds its
            // values in.
            properties.Sort(new IlrRuleWriter.HierarchicalPropertyComparer());
            foreach (IlrHierarchicalProperty prop in properties)
            {
                PrintHierarchicalProperty(prop);
            }
        }

        private void PrintHierarchicalProperty(IlrHierarchicalProperty hp)
        {
            WriteLine("hierarchy " + hp.GetName());
            OpenBlock();
            PrintHierarchicalPropertyNode(hp.GetRoot());
            CloseBlock(false);
        }

        private void PrintHierarchicalPropertyNode(IlrHierarchicalPropertyNode node)
        {
            Indent();
            PrintString(node.GetName());
            WriteLine();
            ArrayList children = node.GetChildren(); ;
            // A node with no children list is a leaf and gets no braces.
            if (children != null)
            {
                OpenBlock();
                for (int i = 0, l = children.Count; i < l; i++)
                {
                    IlrHierarchicalPropertyNode child =
                        (IlrHierarchicalPropertyNode)children[i];
                    PrintHierarchicalPropertyNode(child);
                }
                CloseBlock(false);
            }
        }

        /// <summary>
        /// Prints the group overridings, if any.
        /// overriding
        /// xxx overrides aaa, bbb, ccc;
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        public void PrintGroupOverriding(IlrRulesetFactory ruleset)
        {
            IlrRuleOverridingFactory overrides = ruleset.GetRuleOverriding();
            if (overrides == null)
                return;
            ArrayList relations = overrides.GetRelations();
            int length = relations.Count;
            // An empty relation list prints nothing, so no empty "overriding" block appears.
            if (length == 0)
                return;
            WriteLine("overriding");
            OpenBlock();
            for (int i = 0; i < length; i++)
            {
                IlrRuleOverridingFactory.OverridingRelation relation =
                    (IlrRuleOverridingFactory.OverridingRelation)relations[i];
                String name = relation.GetName();
                ArrayList children = relation.GetChildren();
                Indent();
                Write(name + " overrides ");
                // A relation with no children prints "name overrides " and no terminating ';'.
                for (int j = 0, k = children.Count; j < k; j++)
                {
                    String child = (String)children[j];
                    Write(child);
                    if (j < k - 1)
                        Write(", ");
                    else
                        WriteLine(";");
                }
            }
            CloseBlock(false);
        }

        /// <summary>
        /// Prints the specified variable declared in the form of a list of
        /// 'bind' or 'var' statements.
        /// </summary>
        /// <param name="variables">The list of variable declarations.</param>
        public void PrintVariables(IList variables)
        {
            for (int j = 0, sz = variables.Count; j < sz; j++)
            {
                bool moduled = true;
                IlrBindStatement var = (IlrBindStatement)variables[j];
                IlrReflectClass xomType = var.GetType();
                int modifier = var.GetModifier();
                String name = var.GetName();
                // Bit 2 marks an input parameter and bit 4 an output parameter. Both bits give
                // "inout", neither bit gives a plain declaration.
                if ((modifier & 2) != 0)
                {
                    if ((modifier & 4) != 0)
                        Indent("inout ");
                    else
                        Indent("in ");
                }
                else if ((modifier & 4) != 0)
                    Indent("out ");
                else
                    moduled = false;
                // Modifier keywords already went through Indent(string), so the plain indentation
                // is needed only when there is no modifier.
                if (!moduled)
                    Indent();
                PrintClass(xomType);
                Write(' ');
                PrintIdentifier(name);
                Write(" = ");
                PrintValue(var.GetValue());
                WriteLine(';');
            }
        }

        /// <summary>
        /// Prints the specified instance declaration.
        /// </summary>
        /// <param name="ruleset">The ruleset factory.</param>
        public void PrintRulesetClassInstances(IlrRulesetFactory ruleset)
        {
            ArrayList props = ruleset.classList;
            ArrayList inst = ruleset.instanceList;
            // classList and instanceList are parallel lists. Entry j in instanceList is the class
            // and entry j in classList is its value, which is either a single value or a list
            // printed in braces.
            for (int j = 0, size = props.Count; j < size; j++)
            {
                Indent("instances(");
                IlrReflectClass pclass = (IlrReflectClass)inst[j];
                Write(((IlrModelElement)pclass).GetFullyQualifiedName());
                Write(") = ");
                Object value = props[j];
                if (value is IlrValue)
                {
                    IlrValue ivalue = (IlrValue)value;
                    PrintValue(ivalue);
                }
                else
                {
                    Write("{ ");
                    ArrayList coll = (ArrayList)value;
                    for (int k = 0, l = coll.Count; k < l; k++)
                    {
                        IlrValue item = (IlrValue)coll[k];
                        PrintValue(item);
                        if (l > 1 && k < l - 1)
                        {
                            Write(", ");
                        }
                    }
                    Write(" }");
                }
                WriteLine(';');
            }
        }

        /// <summary>
        /// Prints the specified hasher declaration.
        /// </summary>
        /// <param name="ruleset">The ruleset factory.</param>
        public void PrintRulesetHashers(IlrRulesetFactory ruleset)
        {
            ArrayList hs = ruleset.hashers;
            for (int j = 0, size = hs.Count; j < size; j++)
            {
                IlrHasher hash = (IlrHasher)hs[j];
                Indent("hasher(");
                IlrReflectClass pclass = hash.GetFormalVariable().GetReflectType();
                Write(((IlrModelElement)pclass).GetFullyQualifiedName() + ' ');
                Write(hash.GetFormalVariable().GetName() + ") = ");
                IlrValue hashm = hash.GetHashingExpression();
                PrintValue(hashm);
                // When the hasher has non-default properties, they are written out in a block.
                // Size is written only when it differs from 31; final, accurate and ordered are
                // always written inside the block.
                if (!hash.HasDefaultProperties())
                {
                    OpenBlock();
                    if (hash.GetSize() != 31)
                        WriteLine("property size = " + hash.GetSize() + ';');
                    WriteLine("property final = " + (hash.IsConstant() ? "true" : "false") + ';');
                    WriteLine("property accurate = " + (hash.IsAccurate() ? "true" : "false") + ';');
                    WriteLine("property ordered = " + (hash.IsOrdered() ? "true" : "false") + ';');
                    CloseBlock(false);
                }
                WriteLine(';');
            }
        }

        /// <summary>
        /// Prints the specified IlrValue.
        /// </summary>
        /// <param name="value">The value to print.</param>
        public void PrintValue(IlrValue value)
        {
            // valueLevel counts nesting depth. A top-level value is at 1 and prints no
            // parentheses; any value nested inside it is at 2 or more and does. Every increment is
            // matched by a decrement, so the level is back to its old value afterwards.
            valueLevel++;
            if (!debugMode && value.GetExtendedValue() != null && value.GetExtendedValue().GetPrinter() != null)
            {
                (value.GetExtendedValue().GetPrinter()).PrintValue(this, value);
            }
            else
            {
                value.ExploreValue(this);
            }
            valueLevel--;
        }

        /// <summary>
        /// Prints the value with parenthesis if needed.
        /// </summary>
        /// <param name="value">The value to print.</param>
        private void PrintParenValue(IlrValue value)
        {
            // Forces level 2 so a compound operand always prints in parentheses, then restores the
            // caller's level rather than decrementing it.
            int level = valueLevel;
            // Level 2 makes ParenthesisNeeded() true for the operand.
            valueLevel = 2;
            if (!debugMode && value.GetExtendedValue() != null && value.GetExtendedValue().GetPrinter() != null)
            {
                (value.GetExtendedValue().GetPrinter()).PrintValue(this, value);
            }
            else
            {
                value.ExploreValue(this);
            }
            valueLevel = level;
        }

        /// <summary>
        /// Prints the test with parenthesis if needed.
        /// </summary>
        /// <param name="test">The test to print.</param>
        private void PrintParenTest(IlrTest test)
        {
            int level = valueLevel;
            // Same forcing as PrintParenValue, so each operand of an n-ary test is parenthesised
            // when it is compound.
            valueLevel = 2;
            test.ExploreTest(this);
            valueLevel = level;
        }

        /// <summary>
        /// Prints the given type name.
        /// </summary>
        internal bool PrintType(global::ILOG.CoreRuleEngine.Bom.IlrType type, bool shortName)
        {
            return false;
        }

        /// <summary>
        /// Sets the statement end of line state.
        /// </summary>
        /// <param name="state">The new state.</param>
        internal void SetStatementEol(bool state)
        {
            withStatementEol = state;
        }

        /// <summary>
        /// Prints the given rule formal comment.
        /// </summary>
        /// <param name="formalComment">The text comment.</param>
        internal void PrintFormalComment(String formalComment)
        {
            if (formalComment != null)
            {
                Write("/**");
                Write(formalComment);
                WriteLine("*/");
            }
        }

        /// <summary>
        /// Prints the rule packet clause.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void PrintPacketName(IlrRuleFactory rule)
        {
            if (rule.packetName != null)
            {
                Indent("packet = ");
                Write(rule.packetName);
                Endline();
            }
        }

        /// <summary>
        /// Prints the rule priority clause.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void PrintPriority(IlrRuleFactory rule)
        {
            if (rule.priority != null)
            {
                Indent("priority = ");
                PrintValue(rule.priority);
                Endline();
            }
        }

        /// <summary>
        /// Prints the body of the rule: the 'when' and 'then' blocks.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void PrintBodyContent(IlrRuleFactory rule)
        {
            Indentln("when");
            OpenBlock();
            IIterator it = rule.EnumerateConditions();
            while (it.HasNext())
            {
                ((IlrCondition)it.Next()).ExploreCondition(this);
            }
            CloseBlock(false);
            Indentln("then");
            OpenBlock();
            it = rule.EnumerateStatements();
            while (it.HasNext())
            {
                ((IlrStatement)it.Next()).ExploreStatement(this);
            }
            CloseBlock(false);
            if (rule.UseElse())
            {
                Indentln("else");
                OpenBlock();
                it = rule.EnumerateElseStatements();
                while (it.HasNext())
                {
                    ((IlrStatement)it.Next()).ExploreStatement(this);
                }
                CloseBlock(false);
            }
        }


        /// <summary>
        /// Prints indentation spaces if needs be.
        /// </summary>
        private void Indent()
        {
            // When the end of statement is suppressed, for example inside a for or foreach header,
            // no indentation is printed either, so nested statements stay on the header line.
            if (withStatementEol)
            {
                for (int j = indentNumber - 1; j >= 0; j--)
                    Write(' ');
            }
        }

        /// <summary>
        /// Prints the indent and the specified characters if needs be.
        /// </summary>
        /// <param name="str">The text to print with indentation.</param>
        public void Indent(String str)
        {
            Indent();
            Write(str);
        }

        /// <summary>
        /// Prints indentation and a new line.
        /// </summary>
        /// <param name="str">The text.</param>
        private void Indentln(String str)
        {
            Indent();
            WriteLine(str);
        }

        /// <summary>
        /// Opens a bloc by printing a curly bracket.
        /// </summary>
        private void OpenBlock()
        {
            // The brace is printed at the outer level and the level is raised after it. CloseBlock
            // lowers the level first, so both braces line up. Every OpenBlock must be paired with
            // a CloseBlock, or the indentation drifts by 2 for the rest of the output.
            Indentln("{");
            indentNumber += 2;
        }

        /// <summary>
        /// Closes a bloc by printing a curly bracket.
        /// </summary>
        private void CloseBlock(bool semiColon)
        {
            // The level is lowered before the brace is printed, so "}" lines up with its matching
            // "{".
            indentNumber -= 2;
            Indent("}");
            if (semiColon)
                Endline();
            WriteLine();
        }

        /// <summary>
        /// Ends a statement by printing a semi colon.
        /// </summary>
        private void Endline()
        {
            // Inside for/foreach headers the separators are written by the caller (", " and "; "),
            // so the ';' and the newline are suppressed here.
            if (withStatementEol)
            {
                Write(';');
                WriteLine();
            }
        }

        /// <summary>
        /// Prints the specified character with prepended backslashes
        /// if needs be.
        /// </summary>
        /// <param name="c">The character to print.</param>
        private void PrintCharEscape(char c)
        {
            switch (c)
            {
                case '\n':
                    Write("\\n");
                    break;
                case '\t':
                    Write("\\t");
                    break;
                case '\b':
                    Write("\\b");
                    break;
                case '\r':
                    Write("\\r");
                    break;
                case '\f':
                    Write("\\f");
                    break;
                case '\\':
                    Write("\\\\");
                    break;
                case '\'':
                    Write("\\\'");
                    break;
                case '"':
                    Write("\\\"");
                    break;
                default:
                    Write(c);
                    break;
            }
        }

        /// <summary>
        /// Prints the specified character with quotes and
        /// takes backslashes into account.
        /// </summary>
        /// <param name="c">The character to print</param>
        private void PrintChar(char c)
        {
            Write('\'');
            PrintCharEscape(c);
            Write('\'');
        }

        /// <summary>
        /// Indicates if the class represents a primitive yype.
        /// </summary>
        /// <param name="c">The class.</param>
        /// <returns>True if c is a primitive type class, false otherwise.</returns>
        private bool IsPrimitive(System.Type c)
        {
            return (
                (Object.ReferenceEquals(c, typeof(int))) ||
                (Object.ReferenceEquals(c, typeof(long))) ||
                (Object.ReferenceEquals(c, typeof(bool))) ||
                (Object.ReferenceEquals(c, typeof(float))) ||
                (Object.ReferenceEquals(c, typeof(double))) ||
                (Object.ReferenceEquals(c, typeof(char))) ||
                (Object.ReferenceEquals(c, typeof(decimal))) ||
                (Object.ReferenceEquals(c, typeof(short))) ||
                (Object.ReferenceEquals(c, typeof(uint))) ||
                (Object.ReferenceEquals(c, typeof(ulong))) ||
                (Object.ReferenceEquals(c, typeof(ushort))));
        }

        /// <summary>
        /// Prints the value of a primitive type.
        /// </summary>
        /// <param name="obj">The primitive value: must be an instance of "Number" or "Boolean".</param>
        private void PrintPrimitiveTypeValue(Object obj)
        {
            System.Type objClass = obj.GetType();
            // Literal suffixes follow C#: l for long, f for float, d for double, u for uint, ul
            // for ulong, m for decimal. An int gets no suffix.
            if (Object.ReferenceEquals(objClass, typeof(long)))
            {
                writer.Write(obj); writer.Write('l');
            }
            else if (Object.ReferenceEquals(objClass, typeof(float)) || Object.ReferenceEquals(objClass, typeof(float)))
            {
                writer.Write(obj); writer.Write('f');
            }
            else if (Object.ReferenceEquals(objClass, typeof(double)))
            {
                writer.Write(obj); writer.Write('d');
            }
            else if (Object.ReferenceEquals(objClass, typeof(uint)))
            {
                writer.Write(obj); writer.Write('u');
            }
            else if (Object.ReferenceEquals(objClass, typeof(ulong)))
            {
                writer.Write(obj); writer.Write("ul");
            }
            else if (Object.ReferenceEquals(objClass, typeof(decimal)))
            {
                writer.Write(obj); writer.Write('m');
            }
            else if (Object.ReferenceEquals(objClass, typeof(Char)))
            {
                PrintChar(((System.Char)obj));
            }
            // Byte and short values are printed with an explicit cast, so that
            // arithmetic on them is not silently promoted to int when the
            // printed text is processed again.
            else if (Object.ReferenceEquals(objClass, typeof(Byte)))
            {
                writer.Write("(");
                writer.Write("(Byte)" + obj);
                writer.Write(")");
            }
            else if (Object.ReferenceEquals(objClass, typeof(Int16)))
            {
                writer.Write("(");
                writer.Write("(Int16)" + obj);
                writer.Write(")");
            }
            else if (Object.ReferenceEquals(objClass, typeof(System.Boolean)))
            {
                writer.Write(((System.Boolean)obj) ? "true" : "false");
            }
            else
            {
                // Int32 s are printed like this:
                writer.Write(obj);
            }
        }

        /// <summary>
        /// Prints the specified string with quotes and takes
        /// backslashes into account.
        /// </summary>
        /// <param name="s">The string to print.</param>
        private void PrintString(String s)
        {
            // A null string is printed as the bare keyword null, not as a quoted empty string.
            if (s == null)
            {
                Write("null");
                return;
            }
            char[] chars = s.ToCharArray();
            int length = chars.Length;
            Write('"');
            for (int i = 0; i < length; i++)
                PrintCharEscape(chars[i]);
            Write('"');
        }

        /// <summary>
        /// Prints the given object with class name.
        /// </summary>
        /// <param name="reflect">The reflection model.</param>
        /// <param name="value">The object.</param>
        private void FormatObject(IlrReflect reflect, Object value)
        {
            Write(reflect.GetFormat().FormatWithClassname(value));
        }

        /// <summary>
        /// Prints the properties collection.
        /// </summary>
        /// <param name="reflect">The reflection model.</param>
        /// <param name="properties">The iterator over properties.</param>
        internal void PrintProperties(IlrReflect reflect, IIterator properties)
        {
            while (properties.HasNext())
                PrintProperty(reflect, (PropertyListEntry)properties.Next());
        }

        /// <summary>
        /// Prints the property entry.
        /// </summary>
        /// <param name="reflect">The reflection model.</param>
        /// <param name="entry">The property entry.</param>
        public void PrintProperty(IlrReflect reflect, PropertyListEntry entry)
        {
            String name = entry.Key;
            Object value = entry.Value;
            System.Type c = value != null ? value.GetType() : null;
            Indent("property ");
            Write(name);
            Write(" = ");
            // Order of precedence: a list of static fields, then a single static field, then null,
            // primitives, strings, types, and finally the reflection model's formatter.
            if (entry.staticValues != null)
            {
                Write("{");
                for (int i = 0, size = entry.staticValues.Count; i < size; i++)
                {
                    IlrStaticFieldValue iv = (IlrStaticFieldValue)entry.staticValues[i];
                    ExploreValue(iv);
                    if (i < size - 1)
                        Write(",");
                }
                Write("}");
            }
            else if (entry.staticField != null)
            {
                ExploreValue(entry.staticField);
            }
            else if (value == null)
            {
                Write("null");
            }
            else if (IsPrimitive(c))
            {
                PrintPrimitiveTypeValue(value);
            }
            else if (Object.ReferenceEquals(c, typeof(string)))
            {
                PrintString((String)value);
            }
            else if (value is IlrType)
            {
                Write(((IlrType)value).GetFullyQualifiedName());
            }
            else
            {
                FormatObject(reflect, value);
            }
            Endline();
        }

        /// <summary>
        /// Compute a list of conflicting classes in a set of classes.
        /// </summary>
        /// <param name="classes">The set of XOM classes.</param>
        internal void ComputeConflictClasses(IList classes)
        {
            ArrayList classList = GetConflictClasses(classes);

            // Unlike BeginImports, this adds the computed classes into the user list, not the
            // other way round, so the user list grows with each call.
            if (userConflictClasses != null)
            {
                Collections.AddAll((ICollection)userConflictClasses, classList);
            }
            nameConflictClasses = (classList.Count > 0) ? classList : null;
        }

        public void AddConflictClass(IlrReflectClass clazz)
        {
            if (userConflictClasses == null)
            {
                userConflictClasses = (IList)new ArrayList();
            }
            if (!userConflictClasses.Contains(clazz))
            {
                Collections.Add((ICollection)userConflictClasses, clazz);
            }
        }

        internal void InstallConflictClasses(IList conflictClasses)
        {
            nameConflictClasses = conflictClasses;
        }

        /// <summary>
        /// Finds conflict classes in a list of classes.
        /// Two classes are in conflict if the have the same short name.
        /// </summary>
        /// <param name="classes">The list of classes.</param>
        /// <returns>A distinct list of conflicting classes.</returns>
        public static ArrayList GetConflictClasses(IList classes)
        {
            // Classes are compared by short name only. When a name repeats, both the first class
            // with that name and each later one are collected, with the first added only once. For
            // example, A.X, B.X, C.X gives [A.X, B.X, C.X].
            int size = classes.Count;
            ArrayList bshortnames = new ArrayList(size);
            ArrayList conflictClasses = new ArrayList(size);
            ArrayList firstClasses = new ArrayList(size);
            for (int j = 0; j < size; j++)
            {
                IlrReflectClass clazz = (IlrReflectClass)classes[j];
                String basename = clazz.GetShortClassName();
                int index = bshortnames.IndexOf(basename);
                if (index == -1)
                {
                    bshortnames.Add(basename);
                    firstClasses.Add(clazz);
                }
                else
                {
                    // firstClasses grows in step with bshortnames, so the same index gives the
                    // first class that had this short name.
                    Object prev = firstClasses[index];
                    if (!conflictClasses.Contains(prev))
                    {
                        conflictClasses.Add(prev);
                    }
                    conflictClasses.Add(clazz);
                }
            }
            return conflictClasses;
        }

        /// <summary>
        /// Prints the specified class.
        /// </summary>
        /// <param name="clazz">The class.</param>
        private void PrintClass(IlrReflectClass clazz)
        {
            IlrReflectClass xr = (IlrReflectClass)clazz;
            // Short names are used unless fully qualified names are requested or the class is in
            // the conflict list; conflicting classes are printed by their full class name.
            bool shortName = !useFQN && (nameConflictClasses == null || !nameConflictClasses.Contains(xr));
            // PrintType always returns false, so the code always carries on to the short or full
            // name branches below.
            if (PrintType(xr.GetXOMClass(), shortName))
                return;
            if (shortName)
            {
                // The void type is printed as the keyword "void" only in the short-name path. With
                // fully qualified names the class name is printed as it is.
                if (clazz.GetShortClassName() == "Void" || clazz.GetShortClassName() == "System.Void")
                {
                    Write("void");
                    return;
                }
                else
                {
                    Write(xr.GetShortClassName());
                }
            }
            else
            {
                Write(xr.GetClassName());
            }
        }

        /// <summary>
        /// Prints the specified class object.
        /// </summary>
        /// <param name="aclass">The class object.</param>
        internal void PrintClassObject(System.Type aclass)
        {
            string fullName = aclass.FullName;
            // For example, "System.Text.StringBuilder" gives typeof(StringBuilder).
            int index = fullName.LastIndexOf('.');
            Write("typeof(");
            Write(!(index == -1) ? fullName.Substring(index + 1) : fullName);
            Write(")");
        }

        /// <summary>
        /// Prints the variable binding.
        /// </summary>
        /// <param name="variable">The variable.</param>
        internal void PrintBinding(IlrVariable variable)
        {
            Write('?');
            Write(variable.GetName());
            Write(": ");
            PrintParenValue(variable.GetValue());
        }

        /// <summary>
        /// Prints bindings and tests of a condition.
        /// </summary>
        /// <param name="cond">The condition.</param>
        private void PrintBody(IlrTestCondition cond)
        {
            IlrVariable[] bindings = cond.GetBindings();
            IlrTest[] tests = cond.GetTests();
            PrintBindingsAndTests(bindings, tests);
        }

        /// <summary>
        /// Prints the two arrays of bindings and tests.
        /// </summary>
        /// <param name="bindings">The bindings.</param>
        /// <param name="tests">The tests.</param>
        private void PrintBindingsAndTests(IlrVariable[] bindings, IlrTest[] tests)
        {
            int bsize = bindings.Length;
            int size = tests.Length;
            for (int j = 0; j < bsize; j++)
            {
                PrintBinding(bindings[j]);
                // A "; " follows each binding unless it is the last binding and there are no
                // tests, so bindings and tests form one list separated by ';'.
                if (j != bsize - 1 || size > 0)
                    Write("; ");
            }
            for (int j = 0; j < size; j++)
            {
                tests[j].ExploreTest(this);
                if (j != size - 1)
                    Write("; ");
            }
        }

        /// <summary>
        /// Explores a list of statements.
        /// </summary>
        /// <param name="vector">The statements.</param>
        public void PrintStatements(IlrStatement[] vector)
        {
            PrintStatements(vector, true);
        }

        /// <summary>
        /// Explores a list of statements.
        /// </summary>
        /// <param name="vector">The statements.</param>
        /// <param name="braced">If true opens and closes a bloc.</param>
        private void PrintStatements(IlrStatement[] vector, bool braced)
        {
            int size = vector.Length;
            WriteLine();
            if (braced)
                OpenBlock();
            for (int j = 0; j < size; j++)
                vector[j].ExploreStatement(this);
            if (braced)
                CloseBlock(false);
        }

        /// <summary>
        /// Prints the invoked object followed by a dot.
        /// </summary>
        /// <param name="obj">The invoked object.</param>
        private void PrintInvokedObject(IlrValue obj)
        {
            // Inside a class condition or a modify/apply/assert block, the bound object itself is
            // printed as "?this" rather than its full expression.
            if (ReferenceEquals(obj, currentObject))
            {
                Write("?this.");
            }
            else
            {
                PrintValue(obj);
                Write(".");
            }
        }

        /// <summary>
        /// Prints the invoked object, optionally followed by a dot.
        /// </summary>
        /// <param name="obj">The invoked object.</param>
        /// <param name="dotted">True to print a trailing dot.</param>
        private void PrintInvokedObject(IlrValue obj, bool dotted)
        {
            if (ReferenceEquals(obj, currentObject))
            {
                Write("?this");
            }
            else
            {
                PrintValue(obj);
            }
            if (dotted)
                Write(".");
        }

        /// <summary>
        /// Prints the arguments of messages or functions calls.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        private void PrintArguments(IlrValue[] arguments)
        {
            // Each argument is reset to level 0, so PrintValue raises it to 1 and a top-level
            // argument prints without parentheses, since the commas already separate arguments.
            // The caller's level is restored after the closing parenthesis.
            int level = valueLevel;

            Write('(');
            for (int i = 0, sz = arguments.Length; i < sz; i++)
            {
                valueLevel = 0;
                PrintValue(arguments[i]);
                if (i != sz - 1)
                    Write(',');
            }
            Write(')');
            valueLevel = level;
        }

        /// <summary>
        /// Prints the formal arguments of a function definition.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        private void PrintFormalArguments(IlrVariable[] arguments)
        {
            Write('(');
            for (int i = 0, sz = arguments.Length; i < sz; i++)
            {
                PrintClass(arguments[i].GetReflectType());
                Write(' ');
                PrintValue(arguments[i]);
                if (i != sz - 1)
                    Write(',');
            }
            Write(')');
        }

        /// <summary>
        /// Prints the  dimensions of a new array instance.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        private void PrintDimensions(IlrValue[] arguments)
        {
            for (int i = 0, sz = arguments.Length; i < sz; i++)
            {
                Write('[');
                PrintValue(arguments[i]);
                Write(']');
            }
        }

        /// <summary>
        /// Prints the  dimensions of a new array instance.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        private void PrintDimensions(int dimension)
        {
            for (int i = 0; i < dimension; i++)
            {
                Write("[]");
            }
        }

        /// <summary>
        /// Prints the time interval clause.
        /// </summary>
        /// <param name="lowerBound">The lower bound.</param>
        /// <param name="upperBound">The upper bound.</param>
        private void PrintTimeInterval(IlrValue lowerBound, IlrValue upperBound)
        {
            Write('[');
            PrintTimeIntervalBound(lowerBound);
            // Separator
            Write(',');
            PrintTimeIntervalBound(upperBound);
            Write(']');
        }

        /// <summary>
        /// Prints one bound of a time interval into a local buffer first, so that a null bound can
        /// be replaced by the open marker '$' instead of the text "null".
        /// </summary>
        private void PrintTimeIntervalBound(IlrValue bound)
        {
            // The buffer is built with the invariant number format, so a long bound is printed
            // without culture-specific separators.
            StringWriter localOut = new StringWriter(NumberFormatInfo.InvariantInfo);
            TextWriter oldOut = writer;
            // Can be a long, which .ToString() representation uses the
            // current culture to print the "." in large numbers...
            // Thus, we set the ".Net" Invariant culture with the 'NumberFormatInfo' here:
            writer = localOut;
            // The writer is swapped only around the nested print and is always restored in the
            // finally block, even if printing throws.
            try
            {
                if (bound == null)
                    writer.Write("null");
                else
                    PrintValue(bound);
            }
            finally
            {
                writer = oldOut;
            }
            // The buffer holds everything printed for the bound.
            var buf = localOut.ToString();
            // Print time bounds:
            if (buf.Equals("null"))
            {
                Write('$');
            }
            else
            {
                Write(buf);
            }
        }

        /// <summary>
        /// Prints a class condition.
        /// </summary>
        /// <param name="cond">The IlrClassCondition to print.</param>
        private void PrintClassCondition(IlrClassCondition cond)
        {
            if (cond.IsEventCondition())
            {
                Write("event ");
            }
            PrintClass(cond.GetReflectClassScope());
            // currentObject is set only while the condition body is printed, so that references to
            // the matched object become "?this". It is cleared before the enumerator is printed,
            // because that value is outside the pattern.
            currentObject = cond.GetObject();
            Write("(");
            PrintBody(cond);
            Write(")");
            this.currentObject = null;
            IlrValue enumerator = cond.GetEnumerator();
            if (enumerator != null)
            {
                String clause = cond.GetEnumeratorClause();
                Write(' ');
                Write(clause);
                Write(' ');
                PrintValue(enumerator);
            }
        }

        #region IlrConditionExplorer

        public Object ExploreCondition(IlrEvaluateCondition cond)
        {
            Indent();
            Write("evaluate (");
            PrintBody(cond);
            WriteLine(");");
            return null;
        }

        public Object ExploreCondition(IlrSimpleCondition cond)
        {
            Indent();
            IlrVariable objectBinding = cond.GetObjectBinding();
            if (objectBinding != null)
            {
                Write("?" + objectBinding.GetName() + ": ");
            }
            PrintClassCondition(cond);
            WriteLine(';');
            return null;
        }

        public Object ExploreCondition(IlrNotCondition cond)
        {
            Indent("not ");
            PrintClassCondition(cond);
            WriteLine(';');
            return null;
        }

        public Object ExploreCondition(IlrExistsCondition cond)
        {
            Indent("exists ");
            PrintClassCondition(cond);
            WriteLine(';');
            return null;
        }

        public Object ExploreCondition(IlrCollectCondition cond)
        {
            Indent();
            IlrVariable objectBinding = cond.GetObjectBinding();
            if (objectBinding != null)
            {
                Write("?" + objectBinding.GetName() + ": ");
            }
            PrintCollect(cond);
            WriteLine(';');
            return null;
        }

        private void PrintCollect(IlrCollectCondition cond)
        {
            Write("collect ");
            IlrValue collector = cond.GetCollector();
            if (collector != null)
            {
                Write("(");
                PrintValue(collector);
                Write(") ");
            }
            PrintClassCondition(cond.GetCollectElement());
            IlrTest[] cTests = cond.GetTests();
            IlrVariable[] cBindings = cond.GetBindings();
            // A where clause is printed only when the collect itself has bindings or tests.
            if (cTests.Length != 0 || cBindings.Length != 0)
            {
                WriteLine();
                // The where clause goes on its own line, indented 2 further than the collect. The
                // level is restored afterwards without a block, so no braces are printed.
                indentNumber += 2;
                Indent("where");
                currentObject = cond.GetObject();
                Write(" (");
                PrintBody(cond);
                Write(")");
                this.currentObject = null;
                indentNumber -= 2;
            }
        }

        public Object ExploreCondition(IlrTimeCondition cond)
        {
            Indent();
            IlrVariable eventBinding = cond.GetObjectBinding();
            if (eventBinding != null)
                Write("?" + eventBinding.GetName() + ": ");
            Write("wait");
            // The form is: optional binding, "wait", optional "logical", an optional time with
            // "until" if it is absolute, then either ';' or a block of class conditions.
            if (cond.IsLogical())
            {
                Write(" logical");
            }
            IlrValue d = cond.GetTime();
            if (d != null)
            {
                Write(' ');
                if (cond.IsTimeAbsolute())
                {
                    Write("until ");
                }
                PrintValue(d);
            }
            IIterator eIt = cond.EnumerateConditions();
            if (!eIt.HasNext())
            {
                WriteLine(';');
            }
            else
            {
                WriteLine();
                OpenBlock();
                while (eIt.HasNext())
                {
                    ((IlrClassCondition)eIt.Next()).ExploreCondition(this);
                }
                CloseBlock(false);
            }
            return null;
        }
        #endregion


        #region IlrValueExplorer
        /// <summary>
        /// Explores an IlrConstantValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrConstantValue to explore.</param>
        /// <returns>The result of the visitor for this IlrConstantValue.</returns>
        public Object ExploreValue(IlrConstantValue value)
        {
            IlrReflectClass pclass = value.GetReflectType();
            Object obj = value.GetValue();
            // A null constant is printed as the keyword null, whatever its class.
            if (obj == null)
            {
                Write("null");
                return null;
            }
            if (pclass == null)
            {
                Write(obj);
            }

            else
            {
                if (pclass.IsPrimitive())
                {
                    PrintPrimitiveTypeValue(obj);
                }
                else
                {
                    String cname = ((IlrModelElement)pclass).GetFullyQualifiedName();
                    // Add cases.
                    if (cname.Equals("System.String"))
                    {
                        PrintString((String)obj);
                    }
                    else if (cname.Equals("System.Type") || cname.Equals("System.RuntimeType"))
                    {
                        PrintClassObject((System.Type)obj);
                    }
                    else
                    {
                        Write(obj);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrClassTypeValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrClassTypeValue to explore.</param>
        /// <returns>The result of the visitor for this IlrClassTypeValue.</returns>
        public Object ExploreValue(IlrClassTypeValue value)
        {
            PrintClass(value.GetReflectValue());
            return null;
        }

        /// <summary>
        /// Explores an IlrCastValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrCastValue to explore.</param>
        /// <returns>The result of the visitor for this IlrCastValue.</returns>
        public Object ExploreValue(IlrCastValue value)
        {
            Write('(');
            Write('(');
            PrintClass(value.GetReflectType());
            Write(')');
            PrintValue(value.GetValue());
            Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrAsValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrAsValue to explore.</param>
        /// <returns>The result of the visitor for this IlrAsValue.</returns>
        public Object ExploreValue(IlrAsValue value)
        {
            Write('(');
            PrintValue(value.GetValue());
            Write(" as ");
            PrintClass(value.GetReflectType());
            Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrVariable with the visitor.
        /// </summary>
        /// <param name="value">The IlrVariable to explore.</param>
        /// <returns>The result of the visitor for this IlrVariable.</returns>
        public Object ExploreValue(IlrVariable value)
        {
            String name = value.GetName();
            // A ruleset variable of the default package is reached through "?context.". One from
            // another package gets a package prefix only when its short name is ambiguous.
            if (value.rulesetVariable)
            {
                IlrPackageFactory pkgF = value.GetPackage();
                if (pkgF == null || pkgF.IsDefaultPackage())
                    Write("?context.");
                else if (!ReferenceEquals((value.GetPackage()), packageFactory)
                    && IsVariableNameInConflict(name))
                {
                    Prefix(pkgF);
                }
            }
            Write('?');
            Write(name);
            return null;
        }

        /// <summary>
        /// Explores an IlrContextValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrContextValue to explore.</param>
        /// <returns>The result of the visitor for this IlrContextValue.</returns>
        public Object ExploreValue(IlrContextValue value)
        {
            Write("?context");
            return null;
        }

        /// <summary>
        /// Explores an IlrInstanceValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrInstanceValue to explore.</param>
        /// <returns>The result of the visitor for this IlrInstanceValue.</returns>
        public Object ExploreValue(IlrInstanceValue value)
        {
            Write("?instance");
            return null;
        }

        /// <summary>
        /// Explores an IlrScopeValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrScopeValue to explore.</param>
        /// <returns>The result of the visitor for this IlrScopeValue.</returns>
        public Object ExploreValue(IlrScopeValue value)
        {
            Write("?scope");
            return null;
        }

        /// <summary>
        /// Explores an IlrObjectValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrObjectValue to explore.</param>
        /// <returns>The result of the visitor for this IlrObjectValue.</returns>
        public Object ExploreValue(IlrObjectValue value)
        {
            Write("?this");
            return null;
        }

        /// <summary>
        /// Explores an IlrEventTimeValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrEventTimeValue to explore.</param>
        /// <returns>The result of the visitor for this IlrEventTimeValue.</returns>
        public Object ExploreValue(IlrEventTimeValue value)
        {
            IlrValue eventval = value.GetEvent();
            if (ReferenceEquals(eventval, currentObject))
            {
                Write("?time");
            }
            else
            {
                Write("timeof(");
                if (eventval != null)
                {
                    PrintValue(eventval);
                }
                else
                {
                    Write("**not an event**");
                }
                Write(')');
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrUnaryValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrUnaryValue to explore.</param>
        /// <returns>The result of the visitor for this IlrUnaryValue.</returns>
        public Object ExploreValue(IlrUnaryValue value)
        {
            // Unary, binary and collect values parenthesise themselves only when nested, for
            // example "a + (b * c)".
            if (valueLevel > 1)
                Write('(');
            switch (value.GetKind())
            {
                case 10:
                    Write("+");
                    PrintValue(value.GetArgument());
                    break;
                case 11:
                    Write("-");
                    PrintValue(value.GetArgument());
                    break;
                case 12:
                    Write("!");
                    // Negation forces its operand into parentheses, so "!x == y" can never be
                    // printed; it always comes out as "!(x == y)".
                    PrintParenValue(value.GetArgument());
                    break;
                case 14:
                    Write("++");
                    PrintValue(value.GetArgument());
                    break;
                case 15:
                    Write("--");
                    PrintValue(value.GetArgument());
                    break;
                case 16:
                    PrintValue(value.GetArgument());
                    Write("++");
                    break;
                case 17:
                    PrintValue(value.GetArgument());
                    Write("--");
                    break;
                default:
                    break;
            }
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrCollectInSourceValueValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrCollectInSourceValueValue to explore.</param>
        /// <returns>The result of the visitor for this IlrCollectInSourceValueValue.</returns>
        public Object ExploreValue(IlrCollectInSourceValue value)
        {
            if (valueLevel > 1)
                Write('(');
            Write("collect ");
            IlrValue container = value.GetContainer();
            if (!value.GetDefaultContainer())
            {
                Write("(");
                PrintValue(container);
                Write(") ");
            }
            IlrTest[] cTests = value.GetObjectTests();
            IlrVariable[] cBindings = value.GetObjectBindings();
            PrintClass(value.GetCollectedType());
            Write("(");
            this.currentObject = value.GetCollectedObject();
            PrintBindingsAndTests(cBindings, cTests);
            this.currentObject = null;

            Write(") ");
            String clause = value.GetClause();
            IlrValue src = value.GetSource();
            Write(" " + clause + " ");
            // A nested collect is printed like any other source, except that parentheses may be
            // forced around it.
            if (!(src is IlrCollectInSourceValue))
            {
                PrintValue(src);
            }
            else
            {
                IlrCollectInSourceValue csrc = (IlrCollectInSourceValue)src;
                // Is the parenthesis needed ?
                // if the inner collect does not have a 'where' clause, this means
                // the 'where' clause of the outer collect applies to the inner one,
                // thus, we need to force the parenthesis, by lying about the value level:
                bool force = !csrc.HasWhereClause() && value.HasWhereClause();
                if (force)
                    valueLevel++;
                PrintValue(src);
                if (force)
                    valueLevel--;
            }
            IlrTest[] colTests = value.GetCollectionTests();
            IlrVariable[] colBindings = value.GetCollectionBindings();
            int size = colTests.Length;
            int bsize = colBindings.Length;
            if (size != 0 || bsize != 0)
            {
                WriteLine();
                indentNumber += 2;
                Indent("where");
                currentObject = value.GetContainer();
                Write(" (");
                PrintBindingsAndTests(colBindings, colTests);
                Write(")");
                this.currentObject = null;
                indentNumber -= 2;
            }
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrPropertyAccessValue with the visitor.
        /// </summary>
        /// <param name="arg">The IlrPropertyAccessValue to explore.</param>
        /// <returns>The result of the visitor for this IlrPropertyAccessValue.</returns>
        public Object ExploreValue(IlrPropertyAccessValue arg)
        {
            PrintInvokedObject(arg.GetObject());
            String prop = arg.GetProperty();
            Write("?" + prop);
            return null;
        }

        /// <summary>
        /// Explores an IlrBinaryValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrBinaryValue to explore.</param>
        /// <returns>The result of the visitor for this IlrBinaryValue.</returns>
        public Object ExploreValue(IlrBinaryValue value)
        {
            if (valueLevel > 1)
                Write('(');
            PrintValue(value.GetFirstArgument());
            switch (value.GetKind())
            {
                case 100:
                    Write(" + ");
                    break;
                case 101:
                    Write(" - ");
                    break;
                case 102:
                    Write(" * ");
                    break;
                case 103:
                    Write(" / ");
                    break;
                case 104:
                    Write(" % ");
                    break;
                default:
                    Write(" unknownOperator ");
                    break;
            }
            PrintValue(value.GetSecondArgument());
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        public Object ExploreValue(IlrArrayElement value)
        {
            PrintValue(value.GetArray());
            Write("[");
            for (int i = 0, sz = value.GetIndexes().Length; i < sz; i++)
            {
                PrintValue(value.GetIndexes()[i]);
                if (i < sz - 1)
                {
                    Write(",");
                }
            }
            Write("]");
            return null;
        }

        public Object ExploreValue(IlrArrayLength value)
        {
            PrintValue(value.GetArray());
            Write(".Length");
            return null;
        }

        /// <summary>
        /// Explores an IlrStaticFieldValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrStaticFieldValue to explore.</param>
        /// <returns>The result of the visitor for this IlrStaticFieldValue.</returns>
        public Object ExploreValue(IlrStaticFieldValue value)
        {
            if (value.GetObject() != null)
            {
                PrintInvokedObject(value.GetObject());
            }
            else
            {
                PrintClass(value.GetReflectField().GetDeclaringReflectClass());
                Write('.');
            }
            PrintIdentifier(value.GetName());
            return null;
        }

        /// <summary>
        /// Explores an IlrFieldValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrFieldValue to explore.</param>
        /// <returns>The result of the visitor for this IlrFieldValue.</returns>
        public Object ExploreValue(IlrFieldValue value)
        {
            PrintInvokedObject(value.GetObject());
            PrintIdentifier(value.GetName());
            return null;
        }

        /// <summary>
        /// Explores an IlrComponentPropertyValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrComponentPropertyValue to explore.</param>
        /// <returns>The result of the visitor for this IlrComponentPropertyValue.</returns>
        public Object ExploreValue(IlrComponentPropertyValue value)
        {
            if (value.IsStatic())
            {
                PrintClass(value.GetReflectProperty().GetDeclaringReflectClass());
                Write('.');
            }
            else
            {
                PrintInvokedObject(value.GetObject());
            }
            PrintIdentifier(value.GetName());
            return null;
        }

        /// <summary>
        /// Explores an IlrIndexedComponentPropertyValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrIndexedComponentPropertyValue to explore.</param>
        /// <returns>The result of the visitor for this IlrIndexedComponentPropertyValue.</returns>
        public Object ExploreValue(IlrIndexedComponentPropertyValue value)
        {
            PrintInvokedObject(value.GetObject(), false);
            Write("[");
            for (int i = 0, sz = value.arguments.Count; i < sz; i++)
            {
                PrintValue((IlrValue)value.arguments[i]);
                if (i < sz - 1)
                {
                    Write(",");
                }
            }
            Write("]");
            return null;
        }

        /// <summary>
        /// Explores an IlrTestValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrTestValue to explore.</param>
        /// <returns>The result of the visitor for this IlrTestValue.</returns>
        public Object ExploreValue(IlrTestValue value)
        {
            value.GetTest().ExploreTest(this);
            return null;
        }

        /// <summary>
        /// Explores an IlrStaticMethodInvocation with the visitor.
        /// </summary>
        /// <param name="value">The IlrStaticMethodInvocation to explore.</param>
        /// <returns>The result of the visitor for this IlrStaticMethodInvocation.</returns>
        public Object ExploreValue(IlrStaticMethodInvocation value)
        {
            if (ReferenceEquals(value, currentObject))
            {
                Write("?this");
            }
            else
            {
                if (value.GetObject() != null)
                {
                    PrintInvokedObject(value.GetObject());
                }
                else
                {
                    PrintClass(value.GetReflectMethod().GetDeclaringReflectClass());
                    Write('.');
                }
                PrintIdentifier(value.GetName());
                PrintArguments(value.GetArguments());
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrFunctionInvocation with the visitor.
        /// </summary>
        /// <param name="value">The IlrFunctionInvocation to explore.</param>
        /// <returns>The result of the visitor for this IlrFunctionInvocation.</returns>
        public Object ExploreValue(IlrFunctionInvocation value)
        {
            if (ReferenceEquals(value, currentObject))
            {
                Write("?this");
            }
            else
            {
                bool conflict = IsFunctionInvocationInConflict(value);
                // A function from the current package is never prefixed. One from another package
                // is prefixed only when its signature is ambiguous.
                if (!ReferenceEquals((value.GetFunction().GetPackage()), packageFactory))
                {
                    if (conflict)
                        Prefix(value.GetFunction().GetPackage());
                }
                PrintIdentifier(value.GetName());
                PrintArguments(value.GetArguments());
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrMethodInvocation with the visitor.
        /// </summary>
        /// <param name="value">The IlrMethodInvocation to explore.</param>
        /// <returns>The result of the visitor for this IlrMethodInvocation.</returns>
        public Object ExploreValue(IlrMethodInvocation value)
        {
            if (ReferenceEquals(value, currentObject))
            {
                Write("?this");
            }
            else
            {
                PrintInvokedObject(value.GetObject());
                PrintIdentifier(value.GetName());
                PrintArguments(value.GetArguments());
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrNewInstanceValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrNewInstanceValue to explore.</param>
        /// <returns>The result of the visitor for this IlrNewInstanceValue.</returns>
        public Object ExploreValue(IlrNewInstanceValue value)
        {
            if (ReferenceEquals(value, currentObject))
            {
                Write("?this");
            }
            else
            {
                // The constructor arguments are printed with currentObject cleared, so an argument
                // that equals the outer object is printed in full instead of as "?this". The saved
                // object is restored afterwards.
                IlrValue saveobj = currentObject;
                currentObject = null;
                Write("new ");
                PrintClass(value.GetReflectType());
                PrintArguments(value.GetArguments());
                currentObject = saveobj;
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrNewArrayInstanceValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrNewArrayInstanceValue to explore.</param>
        /// <returns>The result of the visitor for this IlrNewArrayInstanceValue.</returns>
        public Object ExploreValue(IlrNewArrayInstanceValue value)
        {
            if (ReferenceEquals(value, currentObject))
            {
                Write("?this");
            }
            else if (value.GetRealArray())
            {
                Write("new ");
                // Explicit dimension expressions are used when they are given. Otherwise empty
                // brackets are printed, one pair per dimension, which allows the form new int[] {
                // 1, 2, 3 }.
                PrintClass(value.GetComponentType());
                // Arguments are optional to handle new int[] { 1, 2, 3 };
                IlrValue[] arguments = value.GetArguments();
                if (arguments != null && arguments.Length > 0)
                {
                    PrintDimensions(value.GetArguments());
                }
                else
                {
                    PrintDimensions(value.GetDimension());
                }
            }
            // Init values are printed even for a value that is not a real array, so a bare
            // initializer list is printed on its own.
            IList initValues = value.GetInitValues();
            if (initValues != null)
            {
                Write(' ');
            }
            PrintInitValues(initValues);
            return null;
        }

        /// <summary>
        /// Prints the init values.
        /// </summary>
        /// <param name="initValues">The init values.</param>
        private void PrintInitValues(IList initValues)
        {
            if (initValues != null)
            {
                // An empty list prints nothing, not even the braces, because the opening brace is
                // written only at index 0. A nested ArrayList is printed recursively as an inner
                // brace list.
                for (int i = 0, sz = initValues.Count; i < sz; i++)
                {
                    if (i == 0)
                    {
                        Write("{");
                    }
                    Object valToPrint = initValues[i];

                    if (valToPrint is ArrayList)
                    {
                        // Multi-dim extension:
                        ArrayList nestedArray = (ArrayList)valToPrint;
                        PrintInitValues(nestedArray);
                    }
                    else
                    {
                        PrintValue((IlrValue)valToPrint);
                    }

                    if (i < (sz - 1))
                    {
                        Write(", ");
                    }
                    else
                    {
                        Write("}");
                    }
                }
            }
        }

        /// <summary>
        /// Explores an IlrIntervalValue with the visitor.
        /// </summary>
        /// <param name="value">The IlrIntervalValue to explore.</param>
        /// <returns>The result of the visitor for this IlrIntervalValue.</returns>
        public Object ExploreValue(IlrIntervalValue value)
        {
            // Interval brackets follow the open/closed convention: "]a, b[" excludes both ends,
            // "[a, b]" includes both.
            if (value.GetLeftOpen())
            {
                Write("]");
            }
            else
            {
                Write("[");
            }
            PrintValue(value.GetLeftValue());
            Write(", ");
            PrintValue(value.GetRightValue());
            if (value.GetRightOpen())
            {
                Write("[");
            }
            else
            {
                Write("]");
            }
            return null;
        }
        #endregion

        #region IlrTestExplorer
        /// <summary>
        /// Explores an IlrUnaryTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrUnaryTest to explore.</param>
        /// <returns>The result of the visitor for this IlrUnaryTest.</returns>
        public Object ExploreTest(IlrUnaryTest test)
        {
            if (!debugMode && test.GetExtendedValue() != null && test.GetExtendedValue().GetPrinter() != null)
            {
                test.GetExtendedValue().GetPrinter().PrintTest(this, test);
            }
            else
            {
                PrintValue(test.GetArgument());
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrBinaryTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrBinaryTest to explore.</param>
        /// <returns>The result of the visitor for this IlrBinaryTest.</returns>
        public Object ExploreTest(IlrBinaryTest test)
        {
            if (!debugMode && test.GetExtendedValue() != null && test.GetExtendedValue().GetPrinter() != null)
            {
                test.GetExtendedValue().GetPrinter().PrintTest(this, test);
            }
            else
            {
                if (valueLevel > 1)
                    Write('(');
                // Both operands of a comparison are forced into parentheses when compound, so
                // precedence in the printed text never depends on operator priority.
                PrintParenValue(test.GetFirstArgument());
                switch (test.GetKind())
                {
                    case 2:
                        Write(" == ");
                        break;
                    case 3:
                        Write(" != ");
                        break;
                    case 4:
                        Write(" > ");
                        break;
                    case 5:
                        Write(" >= ");
                        break;
                    case 6:
                        Write(" < ");
                        break;
                    case 7:
                        Write(" <= ");
                        break;
                    case 8:
                        Write(" in ");
                        break;
                    case 9:
                        Write(" !in ");
                        break;
                    default:
                        Write("unknowTest");
                        break;
                }
                PrintParenValue(test.GetSecondArgument());
                if (valueLevel > 1)
                    Write(')');
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrOccursinTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrOccursinTest to explore.</param>
        /// <returns>The result of the visitor for this IlrOccursinTest.</returns>
        public Object ExploreTest(IlrOccursinTest test)
        {
            IlrValue left = test.GetEvent();
            if (left != null)
            {
                PrintValue(left);
            }
            else
            {
                Write("**not an event**");
            }
            Write(" occursin");
            PrintTimeInterval(test.GetLowerBound(), test.GetUpperBound());
            return null;
        }

        /// <summary>
        /// Explores an IlrBeforeTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrBeforeTest to explore.</param>
        /// <returns>The result of the visitor for this IlrBeforeTest.</returns>
        public Object ExploreTest(IlrBeforeTest test)
        {
            if (valueLevel > 1)
                Write('(');
            IlrValue left = test.GetLeftEvent();
            if (left != null)
            {
                PrintValue(left);
            }
            else
            {
                Write("**not an event**");
            }
            Write(" before");
            PrintTimeInterval(test.GetLowerBound(), test.GetUpperBound());
            Write(' ');
            left = test.GetRightEvent();
            if (left != null)
            {
                PrintValue(left);
            }
            else
            {
                Write("**not an event**");
            }
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrAfterTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrAfterTest to explore.</param>
        /// <returns>The result of the visitor for this IlrAfterTest.</returns>
        public Object ExploreTest(IlrAfterTest test)
        {
            if (valueLevel > 1)
                Write('(');
            IlrValue left = test.GetLeftEvent();
            if (left != null)
            {
                PrintValue(left);
            }
            else
            {
                Write("**not an event**");
            }
            Write(" after");
            PrintTimeInterval(test.GetLowerBound(), test.GetUpperBound());
            Write(' ');
            left = test.GetRightEvent();
            if (left != null)
            {
                PrintValue(left);
            }
            else
            {
                Write("**not an event**");
            }
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrInstanceOfTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrInstanceOfTest to explore.</param>
        /// <returns>The result of the visitor for this IlrInstanceOfTest.</returns>
        public Object ExploreTest(IlrInstanceOfTest test)
        {
            if (valueLevel > 1)
                Write('(');
            PrintValue(test.GetValue());
            Write(" is ");
            PrintValue(test.GetType());
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrUnknownTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrUnknownTest to explore.</param>
        /// <returns>The result of the visitor for this IlrUnknownTest.</returns>
        public Object ExploreTest(IlrUnknownTest test)
        {
            if (valueLevel > 1)
                Write('(');
            PrintValue(test.GetValue());
            if (test.GetUnknown())
            {
                Write(" isunknown");
            }
            else
            {
                Write(" isknown");
            }
            if (valueLevel > 1)
                Write(')');
            return null;
        }

        /// <summary>
        /// Explores an IlrNotTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrNotTest to explore.</param>
        /// <returns>The result of the visitor for this IlrNotTest.</returns>
        public Object ExploreTest(IlrNotTest test)
        {
            Write("!(");
            test.GetArgument().ExploreTest(this);
            Write(")");
            return null;
        }

        /// <summary>
        /// Explores an IlrNaryTest with the visitor.
        /// </summary>
        /// <param name="test">The IlrNaryTest to explore.</param>
        /// <returns>The result of the visitor for this IlrNaryTest.</returns>
        public Object ExploreTest(IlrNaryTest test)
        {
            if (!debugMode && test.GetExtendedValue() != null && test.GetExtendedValue().GetPrinter() != null)
            {
                test.GetExtendedValue().GetPrinter().PrintTest(this, test);
            }
            else
            {
                IlrTest[] tests = test.GetTests();
                int size = tests.Length;

                Write('(');
                for (int j = 0; j < size; j++)
                {
                    PrintParenTest(tests[j]);
                    if (j != size - 1)
                    {
                        // Kind 0 joins the tests with "&&"; any other kind joins them with "||".
                        // The whole group is always parenthesised.
                        Write(test.GetKind() == 0
                            ? " && "
                            : " || ");
                    }
                }
                Write(')');
            }
            return null;
        }
        #endregion

        #region IlrAssignableExplorer

        public Object ExploreAssignable(IlrVariable assignable)
        {
            PrintValue(assignable);
            return null;
        }

        public Object ExploreAssignable(IlrArrayElement assignable)
        {
            PrintValue(assignable);
            return null;
        }

        public Object ExploreAssignable(IlrStaticFieldValue assignable)
        {
            PrintValue(assignable);
            return null;
        }

        public Object ExploreAssignable(IlrFieldValue assignable)
        {
            PrintValue(assignable);
            return null;
        }

        public Object ExploreAssignable(IlrComponentPropertyValue assignable)
        {
            PrintValue(assignable);
            return null;
        }

        public Object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
        {
            PrintValue(assignable);
            return null;
        }
        #endregion

        #region IlrStatementExplorer
        /// <summary>
        /// Explores a statement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrBindStatement action)
        {
            // In deprecation-free mode, untyped bind/var declarations are replaced by a typed
            // declaration, using the type of the value when no explicit type is given.
            if (!deprecationFree)
            {
                String decl = (action.IsBind()) ? "bind ?" : "var ?";
                if (!action.GetStrongTyping())
                {
                    Indent(decl);
                }
                else
                {
                    Indent();
                    PrintClass(action.GetType());
                    Write(" ?");
                }
            }
            else
            {
                IlrReflectClass bindClass = null;
                if (action.GetStrongTyping())
                {
                    bindClass = action.GetType();
                }
                else
                {
                    bindClass = action.GetValue().GetReflectType();
                }
                Indent();
                PrintClass(bindClass);
                Write(" ?");
            }
            Write(action.GetName());
            if (!action.HasDefaultValue())
            {
                Write(" = ");
                PrintValue(action.GetValue());
            }
            Endline();
            return null;
        }

        /// <summary>
        /// Explores an statement and returns an object.
        /// </summary>
        /// <param name="assign">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrAssignment assign)
        {
            Indent();
            assign.GetAssignable().ExploreAssignable(this);
            switch (assign.GetKind())
            {
                case 1:
                    Write(" = ");
                    break;
                case 100:
                    Write(" += ");
                    break;
                case 101:
                    Write(" -= ");
                    break;
                case 102:
                    Write(" *= ");
                    break;
                case 103:
                    Write(" /= ");
                    break;
                case 104:
                    Write(" %= ");
                    break;
                default:
                    Write(" unknownAssign ");
                    break;
            }
            PrintValue(assign.GetValue());
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrStaticMethodInvocation statement)
        {
            Indent();
            PrintValue(statement);
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrFunctionInvocation statement)
        {
            Indent();
            PrintValue(statement);
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrReturnStatement statement)
        {
            Indent();
            IlrValue rval = statement.GetValue();
            if (rval != null)
            {
                Write("return ");
                PrintValue(rval);
            }
            else
            {
                Write("return");
            }
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrThrowStatement statement)
        {
            Indent();
            IlrValue value = statement.GetValue();
            if (value != null)
            {
                Write("throw ");
                PrintValue(value);
            }
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrBreakStatement statement)
        {
            Indent();
            Write("break");
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrContinueStatement statement)
        {
            Indent();
            Write("continue");
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrUnaryValue statement)
        {
            Indent();
            PrintValue(statement);
            Endline();
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrForeachStatement statement)
        {
            Indent("foreach (");
            // The end of statement is switched off while the header is printed, and must be
            // switched back on before the body is printed, or the body statements would lose their
            // ';' and their indentation.
            SetStatementEol(false);
            Write(statement.GetType().GetClassName());
            Write(' ');
            Write(statement.GetName());
            Write(" in ");
            PrintValue(statement.GetCollection());
            SetStatementEol(true);
            Write(")");
            PrintStatements(statement.GetStatements());
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrForStatement statement)
        {
            Indent("for (");
            SetStatementEol(false);
            IlrStatement[] init = statement.GetInitBlock().GetStatements();
            int length;
            // The init statements are joined with ", ". Each one prints no ';' because the end of
            // statement is off.
            for (length = 0; length < init.Length; length++)
            {
                if (length > 0)
                {
                    Write(", ");
                }
                init[length].ExploreStatement(this);
            }
            Write("; ");
            IlrTest test = statement.GetContinueTest();
            if (test != null)
                test.ExploreTest(this);
            Write("; ");
            IlrStatement[] steps = statement.GetStepBlock().GetStatements();
            for (int j = 0; j < steps.Length; j++)
            {
                if (j > 0)
                {
                    Write(", ");
                }
                steps[j].ExploreStatement(this);
            }
            SetStatementEol(true);
            Write(")");
            PrintStatements(statement.GetStatements());
            return null;
        }

        /// <summary>
        /// Explore the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>Nothing.</returns>
        public Object ExploreStatement(IlrMethodInvocation statement)
        {
            Indent();
            PrintValue(statement);
            Endline();
            return null;
        }

        /// <summary>
        /// Explores a statement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrExecuteStatement action)
        {
            // In deprecation-free mode the execute block is flattened into its statements, with no
            // keyword and no braces.
            if (!deprecationFree)
            {
                Indent("execute");
            }
            PrintStatements(action.GetStatements(), !deprecationFree);
            return null;
        }

        /// <summary>
        /// Explores a statement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrIfStatement action)
        {
            Indent("if (");
            action.GetTest().ExploreTest(this);
            Write(")");
            PrintStatements(action.GetStatements());
            IlrIfStatement.ElseBlock elseBlock = action.GetElseBlock();
            if (elseBlock != null)
            {
                // "else " is indented although it follows a closing brace, so the else branch
                // starts on its own line.
                Indent("else ");
                PrintStatements(elseBlock.GetStatements());
            }
            return null;
        }

        /// <summary>
        /// Explores a statement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrTryCatchFinallyStatement action)
        {
            Indent("try ");
            PrintStatements(action.GetStatements());
            if (action.HasCatchClause())
            {
                ArrayList blocks = action.GetCatchBlocks();
                for (int j = 0; j < blocks.Count; j++)
                {
                    Indent("catch ");
                    IlrTryCatchFinallyStatement.CatchBlock block =
                        action.GetCatchBlockAt(j);
                    IlrVariable variable = block.GetVariable();
                    IlrVariable[] arguments = new IlrVariable[1];
                    arguments[0] = variable;
                    PrintFormalArguments(arguments);
                    PrintStatements(block.GetStatements());
                }
            }
            if (action.HasFinallyClause())
            {
                Indent("finally ");
                PrintStatements(action.GetFinallyBlock().GetStatements());
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrWhileStatement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrWhileStatement action)
        {
            Indent("while (");
            action.GetTest().ExploreTest(this);
            Write(")");
            PrintStatements(action.GetStatements());
            return null;
        }

        /// <summary>
        /// Explores a time statement and returns an object.
        /// </summary>
        /// <param name="action">The time statement to explore.</param>
        /// <returns>An object after exploring the time statement.</returns>
        public Object ExploreStatement(IlrTimeOutBlock action)
        {
            Indent("timeout " + action.GetLabel());
            PrintStatements(action.GetStatements());
            return null;
        }

        /// <summary>
        /// Indicates if class names are printed with the full qualified names.
        /// </summary>
        public bool IsUsingFullyQualifiedNames()
        {
            return useFQN;
        }

        /// <see cref="IlrRuleWriter.IsUsingFullyQualifiedNames()" />
        public void SetUsingFullyQualifiedNames(bool flag)
        {
            useFQN = flag;
        }

        /// <summary>
        /// Indicates if "assert" statement is used.
        /// </summary>
        /// <param name="reflect">The reflection model.</param>
        /// <returns>True if "assert" statement is used.</returns>
        public bool IsUsingAssert(IlrReflect reflect)
        {
            // usingAssert is read once from the resources and cached. After that only
            // SetUsingAssert changes it, and the reflect argument is ignored.
            if (usingAssert == null)
            {
                bool state = reflect.GetResources().GetBoolean("ilog.rules.engine.useAssert", false);
                usingAssert = state;
            }
            return (bool)usingAssert;
        }

        /// <summary>
        /// Sets the flag which indicates if "assert" statement is used.
        /// </summary>
        /// <param name="flag">True if "assert" statement is used.</param>
        public void SetUsingAssert(bool flag)
        {
            usingAssert = flag;
        }

        /// <summary>
        /// Explores a statement and returns an object.
        /// </summary>
        /// <param name="action">The statement to explore.</param>
        /// <returns>An object after exploring the statement.</returns>
        public Object ExploreStatement(IlrAssertAction action)
        {
            if (!debugMode && action.GetExtendedValue() != null && action.GetExtendedValue().GetPrinter() != null)
            {
                (action.GetExtendedValue().GetPrinter()).PrintStatement(this, action);
            }
            else
            {
                IlrValue obj = action.GetObject();
                // The useAssert resource picks "assert" over "insert", but deprecation-free mode
                // always forces "insert".
                String op = IsUsingAssert(obj.GetReflect()) ? "assert" : "insert";
                if (deprecationFree)
                {
                    op = "insert";
                }
                Indent(op);
                Write(' ');
                if (action.IsLogical())
                {
                    Write("logical ");
                }
                if (action.IsAssertEvent())
                {
                    Write("event");
                    IlrValue time = action.GetTimeExpression();
                    if (time != null)
                    {
                        Write('(');
                        PrintValue(time);
                        Write(')');
                    }
                    Write(' ');
                }
                // A new instance is printed without "new", as the class followed by its arguments.
                if (obj is IlrNewInstanceValue)
                {
                    IlrNewInstanceValue nivalue = (IlrNewInstanceValue)obj;
                    PrintClass(nivalue.GetReflectType());
                    PrintArguments(nivalue.GetArguments());
                }
                else
                {
                    PrintValue(obj);
                }
                // currentObject is set after the asserted object has been printed, so the object
                // itself is printed in full, while the statements of its initialisation block
                // refer to it as "?this".
                this.currentObject = obj;
                if (action.GetStatements().Length == 0)
                {
                    WriteLine(';');
                }
                else
                {
                    PrintStatements(action.GetStatements());
                }
                this.currentObject = null;
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrRetractAction and returns an object.
        /// </summary>
        /// <param name="action">The retract action to explore.</param>
        /// <returns>An object after exploring the retract action.</returns>
        public Object ExploreStatement(IlrRetractAction action)
        {
            if (!debugMode && action.GetExtendedValue() != null && action.GetExtendedValue().GetPrinter() != null)
            {
                (action.GetExtendedValue().GetPrinter()).PrintStatement(this, action);
            }
            else
            {
                Indent("retract ");
                PrintValue(action.GetObject());
                Endline();
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrApplyAction and returns an object.
        /// </summary>
        /// <param name="action">The apply action to explore.</param>
        /// <returns>An object after exploring the apply action.</returns>
        public Object ExploreStatement(IlrApplyAction action)
        {
            if (!debugMode && action.GetExtendedValue() != null && action.GetExtendedValue().GetPrinter() != null)
            {
                (action.GetExtendedValue().GetPrinter()).PrintStatement(this, action);
            }
            else
            {
                // In deprecation-free mode no "apply" keyword is printed. Only the inner
                // statements are printed, unbraced and without "?this" binding.
                if (!deprecationFree)
                {
                    Indent("apply ");
                    PrintValue(action.GetObject());
                    currentObject = action.GetObject();
                    PrintStatements(action.GetStatements());
                    currentObject = null;
                }
                else
                {
                    PrintStatements(action.GetStatements(), false);
                }
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrModifyAction and returns an object.
        /// </summary>
        /// <param name="action">The modify action to explore.</param>
        /// <returns>An object after exploring the modify action.</returns>
        public Object ExploreStatement(IlrModifyAction action)
        {
            if (!debugMode && action.GetExtendedValue() != null && action.GetExtendedValue().GetPrinter() != null)
            {
                (action.GetExtendedValue().GetPrinter()).PrintStatement(this, action);
            }
            else
            {
                IlrValue xr = action.GetObject();
                Indent("modify ");
                if (action.IsFlushing())
                {
                    Write("refresh ");
                }
                PrintValue(xr);
                currentObject = xr;
                PrintStatements(action.GetStatements());
                currentObject = null;
            }
            return null;
        }

        /// <summary>
        /// Explores an IlrUpdateAction and returns an object.
        /// </summary>
        /// <param name="action">The update action to explore.</param>
        /// <returns>An object after exploring the update action.</returns>
        public Object ExploreStatement(IlrUpdateAction action)
        {
            if (!debugMode && action.GetExtendedValue() != null && action.GetExtendedValue().GetPrinter() != null)
            {
                (action.GetExtendedValue().GetPrinter()).PrintStatement(this, action);
            }
            else
            {
                Indent("update ");
                if (action.IsFlushing())
                {
                    Write("refresh ");
                }
                PrintValue(action.GetObject());
                Endline();
            }
            return null;
        }
        #endregion

        #region IlrTaskExplorer

        public Object ExploreTask(IlrRuleTaskFactory task)
        {
            return null;
        }

        public Object ExploreTask(IlrFunctionTaskFactory task)
        {
            return null;
        }

        public Object ExploreTask(IlrFlowTaskFactory task)
        {
            return null;
        }

        /// <summary>
        /// Prints the given task.
        /// </summary>
        /// <param name="task">The task.</param>
        public void Print(IlrTaskFactory task)
        {
            PrintFormalComment(task.formalComment);
            if (!task.taskset.GetPackage().IsDefaultPackage())
                Indent();
            if (task.IsRuleTask())
            {
                Write("ruletask ");
            }
            else if (task.IsFunctionTask())
            {
                Write("functiontask ");
            }
            else if (task.IsFlowTask())
            {
                Write("flowtask ");
            }
            PrintIdentifier(task.GetShortName());
            WriteLine();
            OpenBlock();

            // Memory: initial, final 
            PrintActions(task.initialActions, true);
            PrintActions(task.finalActions, false);

            // Properties:
            PrintProperties(task.reflect, task.GetProperties().Elements());
            PrintCompletionFlagValue(task);

            // Body: (depends on the type)
            PrintTaskBody(task);

            CloseBlock(true);
        }

        /// <summary>
        /// Prints the task body.
        /// </summary>
        /// <param name="task">The task.</param>
        private void PrintTaskBody(IlrTaskFactory task)
        {
            // Double dispatch: the task calls back into the PrintTaskBody overload that matches
            // its concrete type.
            task.PrintTaskBody(this);
        }

        public void PrintTaskBody(IlrRuleTaskFactory task)
        {
            Indent("ordering = ");
            // Ordering codes 0, 1 and 2 map to dynamic, literal and sorted. Any other code leaves
            // "ordering = " without a value.
            if (task.GetOrdering() == 0)
            {
                WriteLine("dynamic;");
            }
            else if (task.GetOrdering() == 1)
            {
                WriteLine("literal;");
            }
            else if (task.GetOrdering() == 2)
            {
                WriteLine("sorted;");
            }
            Indent("firing = ");
            if (task.GetFiring() == 0)
            {
                WriteLine("rule;");
            }
            else if (task.GetFiring() == 1)
            {
                WriteLine("allrules;");
            }
            Indentln("firinglimit = " + task.GetFiringLimit() + ';');
            Indent("algorithm = ");
            if (task.GetAlgorithm() == 0)
            {
                WriteLine("default;");
            }
            else if (task.GetAlgorithm() == 1)
            {
                WriteLine("sequential;");
            }
            PrintRuleTaskBody(task);
            PrintRuleTaskScope(task);
            PrintAgendaFilter(task);
            PrintIterator(task);
            PrintMatchOnClasses(task);
        }

        public void PrintTaskBody(IlrFunctionTaskFactory task)
        {
            Indent("body ");
            PrintStatements(task.GetFunction().GetStatements());
        }

        public void PrintTaskBody(IlrFlowTaskFactory task)
        {
            Indent("body ");
            IlrFlowNodeStatement node = task.GetFlow().root;
            OpenBlock();
            // Each flow node prints itself and returns the next node, and the walk stops when it
            // returns null.
            while (node != null)
            {
                node = (IlrFlowNodeStatement)node.ExploreStatement(this);
            }
            CloseBlock(false);
        }

        private void PrintCompletionFlagValue(IlrTaskFactory task)
        {
            if (task.completionFlagValue != null)
            {
                Indent("completionflag = ");
                PrintValue(task.completionFlagValue);
                WriteLine(';');
            }
        }

        private void PrintRuleTaskScope(IlrRuleTaskFactory task)
        {
            ArrayList scope = task.GetScope();
            if (scope != null)
            {
                Indent("scope {");
                PrintRulesOrPkgList(scope, task, task.GetGroupsInScope());
                WriteLine("}");
            }
        }

        private void PrintRulesOrPkgList(ArrayList rulesOrPkgList, IlrRuleTaskFactory task, ArrayList groups)
        {
            IlrRulesetFactory cset = task.taskset.GetPackage().GetRuleset();
            for (int j = 0, sz = rulesOrPkgList.Count; j < sz; j++)
            {
                Object o = rulesOrPkgList[j];
                if (o is IlrPackageFactory)
                {
                    IlrPackageFactory pkg = (IlrPackageFactory)o;
                    if (!pkg.IsDefaultPackage())
                    {
                        Write(pkg.name);
                        Write(".*");
                    }
                    else
                    {
                        Write("*");
                    }
                }
                else
                {
                    String w = (String)o;
                    // Entries listed in groups are printed as quoted group selectors, not as rule
                    // names.
                    if (groups != null && groups.Contains(o))
                    {
                        Write("group(");
                        PrintString(w);
                        Write(")");
                    }
                    else
                    {
                        String pkg = "";
                        String name = w;
                        // Everything before the last dot is taken as the package. For example,
                        // "a.b.R" splits into "a.b" and "R"; a name without a dot keeps an empty
                        // package.
                        int i = w.LastIndexOf('.');
                        if (i != -1)
                        {
                            pkg = w.Substring(0, i);
                            name = w.Substring(i + 1);
                        }
                        bool conflict = IsRuleInvocationInConflict(name);
                        // The short rule name is used unless it is ambiguous and the rule is
                        // outside the task's package. In that case the qualified name "pkg.rule"
                        // is kept as given.
                        if (!conflict || pkg.Equals(task.GetPackage().name))
                        {
                            Write(name);
                        }
                        else
                        {
                            Write(w);
                        }
                    }
                }
                if (j != sz - 1)
                {
                    Write(",");
                }
            }
        }

        private void PrintRulesList(ArrayList rulesList, IlrRuleTaskFactory task)
        {
            IlrRulesetFactory cset = task.taskset.GetPackage().GetRuleset();
            for (int j = 0, sz = rulesList.Count; j < sz; j++)
            {
                String ucname = (String)rulesList[j];
                String pkg = "";
                String name = ucname;
                // The name is split only when package declarations are allowed, so otherwise a
                // dotted name is treated as a plain rule name.
                if (cset.allowPackageDeclaration)
                {
                    int i = ucname.LastIndexOf('.');
                    if (i != -1)
                    {
                        pkg = ucname.Substring(0, i);
                        name = ucname.Substring(i + 1);
                    }
                }
                bool conflict = IsRuleInvocationInConflict(name);
                if (!conflict || pkg.Equals(task.GetPackage().name))
                {
                    Write(name);
                }
                else
                {
                    Write(ucname);
                }
                if (j != sz - 1)
                {
                    Write(",");
                }
            }
        }

        private void PrintRuleTaskBody(IlrRuleTaskFactory task)
        {
            IlrFunctionFactory sfct = task.GetRuleSelector();
            if (sfct != null)
            {
                PrintRuleTaskSelector(task);
            }
            else
            {
                PrintRuleTaskList(task);
            }
        }

        private void PrintRuleTaskSelector(IlrRuleTaskFactory task)
        {
            IlrFunctionFactory sfct = task.GetRuleSelector();
            IlrValue domain = task.GetDomainValue();
            if (task.GetDynamicBody())
            {
                Indent("body = dynamicselect (");
            }
            else
            {
                Indent("body = select (");
            }
            // Only the first selector argument is printed. A selector without arguments prints
            // "select ()".
            int psize = sfct.GetArgumentCount();
            if (psize > 0)
            {
                IlrVariable arg = (IlrVariable)sfct.arguments[0];
                PrintValue(arg);
            }
            Write(")");
            PrintStatements(sfct.GetStatements());
            if (domain != null)
            {
                Indent("in ");
                PrintValue(domain);
                WriteLine(';');
            }
        }

        private void PrintRuleTaskList(IlrRuleTaskFactory task)
        {
            Indent("body {");
            PrintRulesOrPkgList(task.GetRulesBody(), task, task.GetGroups());
            WriteLine("}");
        }

        private void PrintAgendaFilter(IlrRuleTaskFactory task)
        {
            IlrFunctionFactory fct = task.GetAgendaFilterFunction();
            IlrValue expr = task.GetAgendaFilter();
            if (fct != null)
            {
                Indent("agendafilter = filter (");
                // An agenda filter function must have at least one argument, because arguments[0]
                // is read without a count check.
                IlrVariable arg = (IlrVariable)fct.arguments[0];
                PrintValue(arg);
                Write(")");
                PrintStatements(fct.GetStatements());
            }
            else if (expr != null)
            {
                Indent("agendafilter = ");
                PrintValue(expr);
                WriteLine(';');
            }
        }

        private void PrintIterator(IlrRuleTaskFactory task)
        {
            if (task.GetIterator() != null)
            {
                Indent("iterator = ");
                PrintValue(task.GetIterator());
                WriteLine(';');
            }
        }

        private void PrintMatchOnClasses(IlrRuleTaskFactory task)
        {

            // A match value takes priority over an explicit class list.
            if (task.GetMatchOnValue() != null || task.GetMatchOnClasses() != null)
            {
                Indent("matchedclasses");
                if (task.GetMatchOnValue() != null)
                {
                    Write(" = ");
                    PrintValue(task.GetMatchOnValue());
                }
                else
                {

                    Write(" { ");
                    ArrayList classes = task.GetMatchOnClasses();
                    for (int j = 0, size = classes.Count; j < size; j++)
                    {
                        IlrReflectClass pclass = (IlrReflectClass)classes[j];
                        Write(((IlrModelElement)pclass).GetFullyQualifiedName());
                        if (size > 1 && j < size - 1)
                        {
                            Write(", ");
                        }
                    }

                    Write(" }");
                }
                WriteLine(';');
            }
        }

        private void PrintActions(IlrFunctionFactory fct, bool initial)
        {
            if (fct != null)
            {
                if (initial)
                {
                    Indent("initialaction ");
                }
                else
                {
                    Indent("finalaction ");
                }
                PrintStatements(fct.GetStatements());
            }
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskInstanceStatement node)
        {
            String name = node.task.name;
            IlrPackageFactory pkg = node.task.GetPackage();
            bool conflict = IsTaskInvocationInConflict(name);
            if (node.name != null)
            {
                Indent(node.name);
                Write(":");
            }
            else
            {
                Indent();
            }
            // Tasks follow the same rule as functions: the package prefix is added only for a task
            // from another package whose name is ambiguous.
            if (!ReferenceEquals(pkg, packageFactory))
            {
                if (conflict)
                    Prefix(node.task.GetPackage());
            }
            Write(name);
            WriteLine(';');
            return node.outputNode;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskIfNodeStatement node)
        {
            IlrFlowNodeStatement next = null;
            if (node.name != null)
            {
                Indent(node.name);
                Write(": if (");
            }
            else
            {
                Indent("if (");
            }
            node.test.ExploreTest(this);
            Write(")");
            next = PrintBranch(node, node.trueNode);
            IlrFlowNodeStatement[] outputs = node.GetOutputNodes();
            // The else branch is printed only when there is a second output and it does not lead
            // straight to the join node, because an empty else would add nothing.
            if (outputs.Length > 1 && !node.falseNode.IsJoinNode())
            {
                Indent("else ");
                PrintBranch(node, node.falseNode);
            }
            return next;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskSwitchNodeStatement node)
        {
            IlrFlowNodeStatement next = null;
            if (node.name != null)
            {
                Indent(node.name);
                Write(": switch (");
            }
            else
            {
                Indent("switch (");
            }
            node.value_ren.ExploreValue(this);
            WriteLine(")");
            OpenBlock();
            for (int j = 0, size = node.alternatives.Count; j < size; j++)
            {
                IlrValue value = (IlrValue)node.alternatives[j];
                if (value == null)
                {
                    Indent("default: ");
                }
                else
                {
                    Indent("case ");
                    PrintValue(value);
                    Write(": ");
                }
                // next holds the node after the last alternative, which is where the flow
                // continues after the switch.
                next = PrintBranch(node, j);
            }
            CloseBlock(false);
            return next;
        }

        private IlrFlowNodeStatement PrintBranch(IlrSplitNodeStatement node, int index)
        {
            IlrFlowNodeStatement next = node.GetOutputNodes()[index];
            return PrintBranch(node, next);
        }

        private IlrFlowNodeStatement PrintBranch(IlrSplitNodeStatement node, IlrFlowNodeStatement next)
        {
            WriteLine();
            OpenBlock();
            // A branch holds only the nodes whose scope is this split node. The first node outside
            // it is returned for the caller to continue with.
            while (next != null && (ReferenceEquals(next.scope, node)))
            {
                next = (IlrFlowNodeStatement)next.ExploreStatement(this);
            }
            CloseBlock(false);
            return next;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The join node.</returns>
        public Object ExploreStatement(IlrTaskForkNodeStatement node)
        {
            if (node.name != null)
            {
                Indent(node.name);
                Write(": fork");
            }
            else
            {
                Indent("fork");
            }
            int size = node.outputNodes.Count;
            for (int j = 0; j < size; j++)
            {
                PrintBranch(node, j);
                if (j != size - 1)
                {
                    Indent("&&");
                }
            }
            // The flow continues from the join node, whatever PrintBranch returned for the fork's
            // branches.
            return node.joinNode;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskGotoNodeStatement node)
        {
            // Kind 0 is goto, 1 is break and 2 is continue. Any other kind prints nothing but
            // still moves on to the output node.
            switch (node.kind)
            {
                case 0:
                    Indentln("goto " + node.targetNode.GetName() + ';');
                    break;
                case 1:
                    Indentln("break;");
                    break;
                case 2:
                    Indentln("continue;");
                    break;
            }
            return node.outputNode;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskJoinNodeStatement node)
        {
            // A join node prints nothing. It only moves the walk on to the next node.
            return node.outputNode;
        }

        /// <summary>
        /// Explores the given statement.
        /// </summary>
        /// <param name="node">The statement.</param>
        /// <returns>The next flow node.</returns>
        public Object ExploreStatement(IlrTaskWhileNodeStatement node)
        {
            IlrFlowNodeStatement next = null;
            if (node.name != null)
            {
                Indent(node.name);
                Write(": while (");
            }
            else
            {
                Indent("while (");
            }
            node.test.ExploreTest(this);
            Write(")");
            next = PrintBranch(node, 0);
            return next;
        }
        #endregion
    }
}
