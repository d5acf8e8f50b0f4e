using ILOG.CoreRuleEngine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Compilation;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Lut.Runtime;
using ILOG.CoreRuleEngine.Parser;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Util.Resources;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;

namespace ILOG.Rules
{
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Engine;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Util.Engine;
    
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;

    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The RuleSetBase class represents a RuleSet, which holds rules
    /// and tasks.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RuleSetBase
    {
        #region Members

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflect reflect;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrReflectMessageHandler objectModelMessageHandler;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private string name;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrResources resources;
         [EditorBrowsable(EditorBrowsableState.Never)]
            public PropertyList properties;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtContextValue contextValue;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReteNetwork network;

         [EditorBrowsable(EditorBrowsableState.Never)]
        internal TextWriter messageWriter;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRulesetParser parser;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrFactoryParser fparser;
         [EditorBrowsable(EditorBrowsableState.Never)]
        private int factoryParsingErrors;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList errorMessages;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList warningMessages;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrPackage defaultPackage;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList packages;

         [EditorBrowsable(EditorBrowsableState.Never)]
            private Hashtable packageTable;

         [EditorBrowsable(EditorBrowsableState.Never)]
            private TaskBase mainTask;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList classList;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList instanceList;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList hashers;

         [EditorBrowsable(EditorBrowsableState.Never)]
            private bool clearingRuleset;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrTaskImplContext taskImplContext;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrTaskImplFactory ruleTaskImplFactory;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrTaskImplFactory functionTaskImplFactory;

         [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrPropertyTypingFactory propertyDeclaration;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private Hashtable hierarchicalProperties;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList inParameterBindings;
         [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList outParameterBindings;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private IDictionary parameterBindings;

         [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList groups;
         [EditorBrowsable(EditorBrowsableState.Never)]
            private IDictionary groupByNames;

         [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRuleOverridingGraph ruleOverridingGraph;

         [EditorBrowsable(EditorBrowsableState.Never)]
        private bool locked;

         [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool isUnknownArtifactAnError = true;

         [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRulesetFactory currentFactory = null;

         [EditorBrowsable(EditorBrowsableState.Never)]
        private const string SEQUENTIAL_JAR = "ilog.rules.engine.sequential.jar";

        private const int RULESET_PARAMETER_MODIFIER = 1;
        private const int INPUT_MODIFIER = 2;
        private const int OUTPUT_MODIFIER = 4;
        private const int ALGO_RETE = 0;

         [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrMutableLutPool lutPool;
        #endregion

        #region Serialization

        /// <summary>
        /// This method is used by the serialization mechanism and should not
        /// be called directly.
        /// </summary>
        /// <param name="stream">The stream to write to</param>
        /// <exception cref="IOException">In case of IO error</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            // The write order here is the contract for ReadObject. Reordering, adding or removing
            // an entry needs the same change there.
            stream.WriteObject(reflect);
            stream.WriteObject(inParameterBindings);
            stream.WriteObject(outParameterBindings);
            stream.WriteObject(packages);
            stream.WriteObject(instanceList);
            stream.WriteObject(classList);
            stream.WriteObject(lutPool);
            stream.DefaultWriteObject();
        }

         [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)        
        {
            // Fields must be read in exactly the order WriteObject wrote them: reflect, in
            // bindings, out bindings, packages, instances, classes, lut pool. Only then are the
            // default fields read.
            this.reflect = (IlrReflect)stream.ReadObject();
            this.inParameterBindings = (ArrayList)stream.ReadObject();
            this.outParameterBindings = (ArrayList)stream.ReadObject();
            this.packages = (ArrayList)stream.ReadObject();
            this.instanceList = (ArrayList)stream.ReadObject();
            this.classList = (ArrayList)stream.ReadObject();
            this.lutPool = (IlrMutableLutPool)stream.ReadObject();

            stream.DefaultReadObject();
            // After deserialization the writer, message handler and parsers are rebuilt, and tasks
            // are recompiled if a flow exists. Messages go to the console because no writer is
            // passed.
            InitTransientData(null);
        }
        #endregion  //  Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData(TextWriter writer)
        {
            // The context class must already be set, because the parser is built against it. Every
            // constructor sets contextValue before calling this.
            IlrReflectClass contextClass = this.contextValue.type;
            // A null writer falls back to the console, so messageWriter is never null after this
            // method.
            if (writer == null)
            {
                this.messageWriter = System.Console.Out;
            }
            else
            {
                this.messageWriter = writer;
            }

            // A new handler is created for the current writer and attached to the reflect, so
            // object-model messages go to the same writer as parse messages.
            this.objectModelMessageHandler = new IlrReflectMessageHandler(this.messageWriter);

            this.reflect.AddMessageHandler(this.objectModelMessageHandler);
            this.parser = new IlrRulesetParser(contextClass);
            this.fparser = new IlrFactoryParser(this);

            // When any package has a taskset, tasks are compiled straight away. Each error is both
            // kept in errorMessages and written out, followed by one summary line with the count.
            if (this.HasFlow())
            {
                IList jitErrors = this.CompileJITTasks();
                int n = jitErrors.Count;
                if (n > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        string message = (string)jitErrors[i];

                        this.errorMessages.Add(message);

                        this.messageWriter.WriteLine(message);
                    }

                    this.messageWriter.WriteLine(IlrMessages.Format("messages.Parsing.FailedWithErrors", new object[] { n }));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitReteImplementation(IlrReflect reflect)
        {
            // With "ilog.rules.engine.noExecution" true, no network is created and network stays
            // null. Callers that check network for null then skip all RETE work. The properties
            // list must already exist here, because GetBooleanProperty reads it first.
            if(GetBooleanProperty("ilog.rules.engine.noExecution", false))
                return;

            // The network type is loaded by name and built through a constructor taking this
            // ruleset. Any failure is reported on standard error and leaves network null instead
            // of failing construction.
            try
            {
                string reteImplClassName = IlrMeta.ILR_NETWORK;
                Type type = Helper.GetNativeType(reteImplClassName);
                Type[] ctorParamsType = new Type[] { typeof(RuleSetBase) };
                ConstructorInfo ctor = Helper.GetConstructor(type, ctorParamsType);
                object[] ctorParams = new object[] { this };
                network = (IlrReteNetwork) Helper.Invoke(ctor, ctorParams);
            }
            catch (Exception)
            {
                //No rete available
                System.Console.Error.WriteLine("** Error : RETE implementation not available");
            }

        }

        #region Construction
        /// <summary>
        /// Create a IlrRulesetBase instance if a IlrReflect and initialized IlrResources instance.
        /// </summary>
        /// <param name="reflect">The IlrReflect instance</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleSetBase(IlrReflect reflect)
        {
            this.parameterBindings = new Hashtable();
            this.outParameterBindings = new ArrayList();
            this.inParameterBindings = new ArrayList();
            this.clearingRuleset = false;
            this.hashers = new ArrayList();
            this.instanceList = new ArrayList(5);
            this.classList = new ArrayList(5);
            this.packageTable = new Hashtable();
            this.packages = new ArrayList(10);
            this.warningMessages = new ArrayList();
            this.errorMessages = new ArrayList();
            this.factoryParsingErrors = 0;
            
            this.properties = new PropertyList();
            this.reflect = reflect;
            // The order matters. The default package must be registered before InitTransientData,
            // because HasFlow walks packages. Properties must exist before InitReteImplementation
            // reads them.
            IlrReflectClass contextClass = reflect.BaseContextClass();
            this.contextValue = new IlrRtContextValue(contextClass);
            this.defaultPackage = new IlrPackage(contextClass, this, "");
            AddPackage(this.defaultPackage);
            this.lutPool = CreateLutPool(reflect);
            InitReteImplementation(reflect);
            InitTransientData(null);
        }

        /// <summary>
        /// Create a RuleSetBase instance and a IlrReflect from a type
        /// </summary>
        /// <param name="contextClass"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleSetBase(Type contextClass) :
            this(new IlrReflect().MapClass(contextClass))
        {
        }

        /// <summary>
        /// Constructs an empty ruleset whose default context class is the specified
        /// class.
        /// </summary>
        /// <param name="contextClass">The class of the context to execute on this ruleset</param>
        /// <exception cref="IlrBadContextException">if the contextClass is incompatible with
        /// the specified ruleset</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleSetBase(IlrClass contextClass) :
            this(((IlrReflect)contextClass.GetObjectModel()).MapClass(contextClass))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleSetBase(IlrReflectClass contextClass)
        {
            this.parameterBindings = new Hashtable();
            this.outParameterBindings = new ArrayList();
            this.inParameterBindings = new ArrayList();
            this.clearingRuleset = false;
            this.hashers = new ArrayList();
            this.instanceList = new ArrayList(5);
            this.classList = new ArrayList(5);
            this.packageTable = new Hashtable();
            this.packages = new ArrayList(10);
            this.warningMessages = new ArrayList();
            this.errorMessages = new ArrayList();
            this.factoryParsingErrors = 0;
            this.properties = new PropertyList();

            // Take the reflect of the context class.
            this.reflect = contextClass.GetReflect();

            // Assert the validity of the context class.
            IlrReflectClass argContextClass = contextClass;
            // The context class must derive from the reflect's base context class. Otherwise
            // construction stops before any package is created.
            IlrReflectClass ruleEngineBaseClass = this.reflect.BaseContextClass();

            if (!ruleEngineBaseClass.IsAssignableFrom(contextClass))
                throw new IlrBadContextException(ruleEngineBaseClass, argContextClass);

            this.contextValue = new IlrRtContextValue(argContextClass);

            this.defaultPackage = new IlrPackage(contextClass, this, "");
            AddPackage(this.defaultPackage);
            this.lutPool = CreateLutPool(this.reflect);
            InitReteImplementation(reflect);
            InitTransientData(null);
        }

        /// <summary>
        /// Constructs an empty ruleset that is a copy of an existing ruleset except
        /// that it is empty.
        /// </summary>
        /// <param name="ruleset">The Ruleset to copy</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleSetBase(RuleSetBase ruleset)
        {
            this.parameterBindings = new Hashtable();
            this.outParameterBindings = new ArrayList();
            this.inParameterBindings = new ArrayList();
            this.clearingRuleset = false;
            this.hashers = new ArrayList();
            this.instanceList = new ArrayList(5);
            this.classList = new ArrayList(5);
            this.packageTable = new Hashtable();
            this.packages = new ArrayList(10);
            this.warningMessages = new ArrayList();
            this.errorMessages = new ArrayList();
            this.factoryParsingErrors = 0;
            this.properties = new PropertyList();
            this.reflect = ruleset.reflect;
            // Only the reflect, context class and message writer are shared with the source
            // ruleset. Rules, packages, parameters and properties start empty.
            IlrReflectClass contextClass = ruleset.GetReflectContextClass();
            this.contextValue = new IlrRtContextValue(contextClass);
            this.defaultPackage = new IlrPackage(contextClass, this, "");
            AddPackage(this.defaultPackage);
            this.lutPool = CreateLutPool(this.reflect);
            InitReteImplementation(reflect);
            // The source ruleset's writer is reused here. If it is null, the console is used.
            InitTransientData(ruleset.messageWriter);
        }
        #endregion

        #region General stuff
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrMutableLutPool CreateLutPool(IlrReflect reflect)
        {
            // Both the compilation service and the pool are built from the reflect's resources,
            // not this ruleset's own resources.
            IlrLutCompilationService compileService
                            = ILOG.CoreRuleEngine.Lut.Service.IlrLutServiceProvider.CreateCompilationService(reflect.GetResources());
            return compileService.CreateLutPool(reflect.GetResources());
        }

        /// <summary>
        /// Specified whether the parser accepts/or not package declarations.
        /// </summary>
        /// <param name="ng">true if package declarations are accepted, false otherwise</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetAllowPackageDeclaration(bool ng)
        {
            ((IlrRulesetParser)this.parser).allowPackageDeclaration = ng;
        }

        /// <summary>
        /// Return the general parser used to parse this ruleset.
        /// </summary>
        /// <returns>The RuleParser associated to this ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParser GetRulesetParser()
        {
            return this.parser;
        }

        /// <summary>
        /// Same as <tt>getRulesetParser().getRegistry()</tt>
        /// </summary>
        /// <returns>The RulesetRegistry associated to the RuleParser of this ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetRegistry GetRulesetRegistry()
        {
            return this.parser.GetRulesetRegistry();
        }

        /// <summary>
        /// Return the reflection support used by this ruleset.
        /// </summary>
        /// <returns>The IlrReflect associated to this ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return this.reflect;
        }

        /// <summary>
        /// Get the name of the ruleset.
        /// </summary>
        /// <returns>the name of the ruleset.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public string GetName()
        {
            return name;
        }

        /// <summary>
        /// Set the name of the ruleset.
        /// </summary>
        /// <param name="name">the new name</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns the main task of this ruleset (the defaulttask).
        /// </summary>
        /// <returns>The main task of this ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public TaskBase GetMainTask()
        {
            return mainTask;
        }

        /// <summary>
        /// Returns the property list associated to this ruleset.
        /// </summary>
        /// <returns>the property list associated to the ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public PropertyList InternalGetProperties()
        {
            return properties;
        }

        /// <summary>
        /// Get the context class associated to this ruleset.
        /// </summary>
        /// <returns>the context class associated to this ruleset.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public Type GetContextClass()
        {
            return contextValue.type.GetNativeClass();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectContextClass()
        {
            return contextValue.type;
        }

        /// <summary>
        /// Set the context class associated to this ruleset.
        /// <br><font color='RED'> contextClass <b>should</b> be generated from current IlrReflect parameter
        /// of that ruleset, otherwise it will be incompatible and an exception will be raised.
        /// This can be done by:
        /// <pre>
        ///   IlrReflectClass c = myRuleset.getReflect().mapClass(myContextClass);
        /// </pre>
        /// </font>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetReflectContextClass(IlrReflectClass contextClass)
        {
            contextValue = new IlrRtContextValue(contextClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AcceptContextClass(IlrReflectClass contextClass)
        {
            IlrReflect reflect = GetReflect();
            IlrReflectClass extContext = this.contextValue.type;

            // For a native model the check uses .NET type assignability. Otherwise it uses the
            // reflect model's assignability. Either way, the given class must be assignable from
            // this ruleset's context class, so a rule written for a base context is accepted on a
            // derived one.
            if (reflect.GetKind() == IlrObjectModel_Constants.Kind.NATIVE)
            {
                if (!contextClass.GetNativeClass().IsAssignableFrom(extContext.GetNativeClass()))
                {
                    throw new IlrBadContextException(contextClass, extContext);
                }
            }
            else
            {
                if (!contextClass.IsAssignableFrom(extContext))
                {
                    throw new IlrBadContextException(contextClass, extContext);
                }
            }
        }

        /// <summary>
        /// Enables the Rete optimization scheme which is being used when running rules in sequential. This method
        /// is only useful when working with functions and wrong values are ignored when using it with rules.
        /// <br>
        /// Please note that this implies dynamically changing the Ruleset WME evaluation mechanism.
        /// </summary>
        /// <param name="flag">[in]: true to enable, false to disable</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetReteSharing(bool flag)
        {
            if(network != null)
                network.SetSharing(flag);
        }

        /// <summary>
        /// Returns all contexts known to this ruleset
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetAllContexts()
        {
            if (network == null)
            {
                return new ArrayList();
            }
            else
            {
                // The network's own list is copied so callers cannot alter it.
                return new ArrayList(network.GetAllContexts()); //make a copy because network returns result list
            }
        }

        /// <summary>
        /// Returns all hierarchical property definitions.
        /// <br>
        /// This method returns <tt>null</tt> if no property hierarchy was defined.
        /// </summary>
        /// <returns>a hash table with properties arranged hierarchically</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary GetHierarchicalProperties()
        {
            return hierarchicalProperties;
        }

        /// <summary>
        /// Returns the hierarchical property associated with a given name.
        /// <p>
        /// This method returns <code>null</code> if the property name does not exist in the ruleset.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalProperty GetHierarchicalProperty(string name)
        {
            // Before any property hierarchy is parsed the table is null, so the lookup answers
            // null.
            if (hierarchicalProperties == null)
            {
                return null;
            }
            return (IlrHierarchicalProperty)Collections.Get(hierarchicalProperties, name);
        }

        /// <summary>
        /// Returns the property declaration
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyTypingFactory GetPropertyDeclaration()
        {
            return propertyDeclaration;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasPropertyDeclaration()
        {
            return (propertyDeclaration != null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasHierarchicalProperties()
        {
            return (hierarchicalProperties != null);
        }
        #endregion

        #region Package
        /// <summary>
        /// The default package is always registered by the constructors, so only a count above one
        /// means declared packages exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasPackages()
        {
            // Ignores the defaultPackage
            return packages.Count > 1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrPackage GetPackage(string name)
        {
            return (IlrPackage)Collections.Get(packageTable, name);
        }

        /// <summary>
        /// Returns the package named ""
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackage GetDefaultPackage()
        {
            return defaultPackage;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrPackage[] GetPackages()
        {
            int n = packages.Count;
            IlrPackage[] pkgs = new IlrPackage[n];
            for(int i = 0; i < n; i++)
            {
                pkgs[i] = (IlrPackage)packages[i];
            }
            return pkgs;
        }

        /// <summary>
        /// Adds a package to this ruleset.
        /// </summary>
        /// <param name="pkg"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddPackage(IlrPackage pkg)
        {
            // A package already in the list is ignored. The name table maps each name to a
            // package, and the package's back-reference is set to this ruleset.
            if (!packages.Contains(pkg))
            {
                Collections.Add(packages, pkg);
                Collections.Put(packageTable, pkg.GetName(), pkg);
                pkg.ruleset = this;
            }
        }

        /// <summary>
        /// Finds the package this name belongs to in this ruleset.
        /// </summary>
        /// <param name="name">[in]: the name string to look the package name in it</param>
        /// <returns>the packet the name belongs to or null if not found</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrPackage FindPackageFromName(string name)
        {
            // The name is split into its package part, and that part is looked up among registered
            // packages. A name in an unknown package yields null.
            string packageName = IlrPackageUtilities.FindPackageName(name);
            return GetPackage(packageName);
        }

        /// <summary>
        /// Check if any package has variables.
        /// </summary>
        /// <returns>true if any package has variables.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool HasVariables()
        {
            // Ruleset parameters count as variables even when no package declares any.
            int n = inParameterBindings.Count + outParameterBindings.Count;

            if (n != 0)
                return true;

            n = packages.Count;
            for (int i = 0; i < n; i++)
            {
                IlrPackage pkg = (IlrPackage)packages[i];
                if (pkg.HasVariables())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the ruleset has input variables.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasInVariables()
        {
            return (inParameterBindings.Count > 0);
        }

        /// <summary>
        /// Get a parameter binding with its name.
        /// </summary>
        /// <param name="name">the parameter name</param>
        /// <returns>the parameter</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrVariableBinding GetRulesetParameter(string name)
        {
            IlrVariableBinding binding = GetInParameterBinding(name);
            if (binding == null)
                binding = GetOutParameterBinding(name);
            return binding;
        }

        /// <summary>
        /// Get the variable whose name is specified.
        /// </summary>
        /// <param name="name">The variable name</param>
        /// <returns>The variable whose name is specified.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRhsBind GetBindingForVariable(string name)
        {
            return (IlrRhsBind)Collections.Get(parameterBindings, name);
        }
        #endregion

        #region Variable bindings

        /// <summary>
        /// Adds an "in" parameter.
        /// </summary>
        /// <param name="binding"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddInParameterBinding(IlrRhsBind binding)
        {
            // In and out bindings share the parameterBindings map, keyed by variable name. A later
            // binding with the same name replaces the earlier map entry, but both lists keep their
            // entries.
            Collections.Add(inParameterBindings, binding);
            IlrVariableBinding var = binding.binding;
            Collections.Put(parameterBindings, var.name, binding);
            // This records the ruleset's current name, which is null until a name is set or
            // parsed.
            var.packageName = name;
        }

        /// <summary>
        /// Get an input variable binding, given its name.
        /// </summary>
        /// <param name="name">[in]: variable name</param>
        /// <returns>the variable binding with this name, null otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrVariableBinding GetInParameterBinding(string name)
        {
            // This searches the shared map, so it also returns a binding that was added as an out
            // parameter under that name.
            IlrRhsBind binding = GetBindingForVariable(name);
            if (binding != null)
                return binding.binding;
            return null;
        }

        /// <summary>
        /// Adds an "out" parameter.
        /// </summary>
        /// <param name="binding"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddOutParameterBinding(IlrRhsBind binding)
        {
            Collections.Add(outParameterBindings, binding);
            IlrVariableBinding var = binding.binding;
            Collections.Put(parameterBindings, var.name, binding);
            var.packageName = name;
        }

        /// <summary>
        /// Get an output variable binding, given its name.
        /// </summary>
        /// <param name="name">[in]: variable name</param>
        /// <returns>the variable binding with this name, null otherwise</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrVariableBinding GetOutParameterBinding(string name)
        {
            // Like the in lookup, this reads the shared map and is not limited to out bindings.
            IlrRhsBind binding = GetBindingForVariable(name);
            if (binding != null)
                return binding.binding;
            return null;
        }

        /// <summary>
        /// The "in" parameters of this ruleset.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetInParameterBindings()
        {
            return inParameterBindings;
        }

        /// <summary>
        /// The "out" parameters of this ruleset.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetOutParameterBindings()
        {
            return outParameterBindings;
        }

        /// <summary>
        /// Returns all variables that are bound to an expression
        /// in this ruleset.
        /// All its packages variable bindings are returned.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetVariableBindings()
        {
            int n = packages.Count;
            ArrayList lvb = new ArrayList();
            for (int pi = 0; pi < n; pi++)
            {
                IlrPackage pkg = (IlrPackage)packages[pi];
                lvb.AddRange(pkg.GetRhsVariableBindings());
            }
            return lvb;
        }

        /// <summary>
        /// The number of variable bindings in this ruleset.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetVariableBindingsCount()
        {
            int n = packages.Count;
            int sum = 0;
            for (int pi = 0; pi < n; pi++)
            {
                IlrPackage pkg = (IlrPackage)packages[pi];
                sum += pkg.GetRhsVariableBindings().Count;
            }
            return sum;
        }
        #endregion

        #region Rule
        /// <summary>
        /// The number of rules in this ruleset.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetRuleNumber()
        {
            int n = packages.Count;
            int sum = 0;
            for (int pi = 0; pi < n; pi++)
            {
                IlrPackage pkg = (IlrPackage)packages[pi];
                sum += pkg.GetRuleNumber();
            }
            return sum;
        }

        /// <summary>
        /// Finds a rule from its name.
        /// The name is the fully distinguished name of the rule.
        /// </summary>
        /// <param name="ruleName">the name of the rule to find</param>
        /// <returns>the rule with this fully distinguished name,
        /// or <tt>null</tt> if not found</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleBase GetRule(string ruleName)
        {
            // The rule name must be fully qualified. Its package part picks the package, and the
            // short part is looked up inside it.
            IlrPackage pkg = FindPackageFromName(ruleName);
            string shortname = IlrPackageUtilities.FindShortName(ruleName);
            return pkg != null ? pkg.GetRule(shortname) : null;
        }

        /// <summary>
        /// Returns an iterator with no mutator over all rules of this
        /// <tt>IlrRuleset</tt>.
        /// </summary>
        /// <returns>An iterator for all the rules</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator GetRuleIterator()
        {
            IList rules = GetRules();
            // The iterator walks a fresh list built by GetRules, so later changes to packages do
            // not affect it.
            IIterator allRules = new IteratorAdapter(rules.GetEnumerator());
            return new AnonymousIterator(allRules);
        }

        /// <summary>
        /// Returns a list of all rules.
        /// 
        /// Defined in Ruleset
        /// </summary>
        /// <returns>a list of all rules.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public System.Collections.IList GetRules()
        {
            int n = packages.Count;
            IList rules = new ArrayList();
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                // Rules are gathered package by package, in package registration order.
                Collections.AddAll(pkg.rules, rules);
            }
            return rules;
        }

        /// <summary>
        /// Checks if a rule belongs to this ruleset.
        /// 
        /// Defined in Ruleset
        /// </summary>
        /// <param name="rule">The rule to check.</param>
        /// <returns><tt>true</tt> if the rule belongs to this ruleset, otherwise <tt>false</tt>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ContainsRule(RuleBase rule)
        {
            if(rule == null) return false;
            int n = packages.Count;
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                if (pkg.ContainsRule(rule))
                    return true;
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void SetInitialRule(RuleBase initialRule)
        {
            // A null initial rule leaves the current one unchanged. Otherwise the default package
            // and the network are updated together.
            if(initialRule == null) return;
            defaultPackage.SetInitialRule(initialRule);
            network.SetInitialRule(initialRule);
        }

        /// <summary>
        /// Returns all rules in this ruleset.
        /// </summary>
        /// <returns>a list of all rules</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleBase[] GetAllRules()
        {
            int n = packages.Count;
            ArrayList rules = new ArrayList();
            for(int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                rules.AddRange(pkg.GetRules());
            }
            return (RuleBase[])Collections.ToArray(rules, new RuleBase[rules.Count]);
        }

        /// <summary>
        /// Adds a rule to this ruleset.
        /// </summary>
        /// <param name="rule">the Rule to add</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRule(RuleBase rule)
        {
            // A rule with no package goes into the default package.
            IlrPackage pkg = rule.GetPackage();    
            if (pkg == null)
                pkg = defaultPackage; 
            AddRule(pkg, rule);
        }
        /// <summary>
        /// Adds a rule to this ruleset.
        /// </summary>
        /// <param name="pkg">[in]: the package containing the rule</param>
        /// <param name="rule">[in]: the Rule to add</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            private void AddRule(IlrPackage pkg, RuleBase rule)
        {
            // Adding fails on a locked ruleset, and also when the rule's context class does not
            // fit this ruleset's context.
            CheckUnlocked();

            AcceptContextClass(rule.contextClass);

            if (pkg == null)            
                pkg = defaultPackage;

            // The same rule object is added only once. The network is told only when the package
            // reports a change.
            if (pkg.ContainsRule(rule))
                return;

            bool rulesetModified = pkg.AddRule(rule);
            if (rulesetModified && network != null)
                network.AddRule(rule);
        }

        /// <summary>
        /// Adds a list of rules to this ruleset.
        /// </summary>
        /// <param name="rules">the Rules to add</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRules(RuleBase[] rules)
        {
            int n = rules.Length;
            for (int rl = 0; rl < n; rl++)
                AddRule(rules[rl]);
        }

        /// <summary>
        /// Removes a rule from this ruleset.
        /// </summary>
        /// <param name="rule">the Rule to remove</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void RemoveRule(RuleBase rule)
        {
            // Work happens only if the package really removed the rule. The rule then leaves the
            // network, and every task that held it is recompiled.
            if (RemoveRuleEntry(rule))
            {
                if (network != null)
                    network.RemoveRule(rule);
                IList modifiedTasks = new ArrayList();
                RemoveRuleFromTasks(modifiedTasks, rule);
                for (int i = 0; i < modifiedTasks.Count; i++)
                {
                    IlrRuleTask t = (IlrRuleTask)modifiedTasks[i];
                    CompileJITTask(t);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private bool RemoveRuleEntry(RuleBase rule)
        {
            CheckUnlocked();

            IlrPackage pkg = rule.GetPackage();
            if (pkg == null)
            {
                pkg = defaultPackage;
            }
            return pkg.RemoveRuleEntry(rule);
        }

        /// <summary>
        /// Removes a list of rules from this ruleset.
        /// </summary>
        /// <param name="rules">List of the rules to remove.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void RemoveRules(RuleBase[] rules)
        {
            int n = rules.Length;
            for (int rl = 0; rl < n; rl++)
                RemoveRule(rules[rl]);
        }

        /// <summary>
        /// Replaces a rule with another version.
        /// If the rule does not exist then it is added.
        /// </summary>
        /// <param name="newRule"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void ReplaceRule(RuleBase newRule)
        {
            IlrPackage pkg = newRule.GetPackage();
            if (pkg == null)
                pkg = defaultPackage;            
            ReplaceRule(pkg, newRule);
        }

        /// <summary>
        /// Replaces a rule with another version.
        /// If the rule does not exist then it is added.
        /// </summary>
        /// <param name="pkg"></param>
        /// <param name="newRule"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            private void ReplaceRule(IlrPackage pkg, RuleBase newRule)
        {
            CheckUnlocked();

            AcceptContextClass(newRule.contextClass);

            // If the package already holds this exact rule object, only its package link is
            // refreshed. Nothing is removed or re-added to the network.
            if (pkg.ContainsRule(newRule))
            {
                newRule.SetPackage(pkg);
                return;
            }

            // Replacement is by short name within the package. A missing name makes this a plain
            // add.
            RuleBase rule = pkg.GetRule(newRule.name);
            if (rule != null)
                RemoveRule(rule);

            pkg.AddRule(newRule);
            if (network != null)
                network.AddRule(newRule);
        }

        /// <summary>
        /// Merges the rules of a ruleset inside another.
        /// </summary>
        /// <param name="ruleset">A ruleset.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void MergeRules(RuleSetBase ruleset)
        {
            // Merging needs an unlocked ruleset and a compatible context. The other ruleset's
            // initial rule is taken first, and only if it is not null.
            CheckUnlocked();
            AcceptContextClass(ruleset.contextValue.type);

            SetInitialRule(ruleset.defaultPackage.initialRule);

            int n = ruleset.packages.Count;
            for (int pi = 0; pi < n; pi++)
            {
                IlrPackage pkg = (IlrPackage)ruleset.packages[pi];
                IlrPackage curpkg = GetPackage(pkg.GetName());
                // A package of the same name merges rule by rule. An unknown package object is
                // adopted as it stands, and its owner is switched to this ruleset.
                if (curpkg != null)
                    ReplaceRules(curpkg, pkg);
                else
                    AddPackage(pkg);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void ReplaceRules(IlrPackage localpkg, IlrPackage newpkg)
        {
            IList rules = newpkg.rules;
            int n = rules.Count;
            for (int i = 0; i < n; i++)
            {
                ReplaceRule(localpkg, (RuleBase)rules[i]);
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// Tests if the ruleset has functions.
        /// </summary>
        /// <returns>true if the ruleset has functions.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasFunctions()
        {
            int n = packages.Count;
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                // Any package with at least one function counts, the default package included.
                if (pkg.functions.Count != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a map containing all the functions in this ruleset.
        /// </summary>
        /// <returns>a map of all functions</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrFunction[] GetAllFunctions()
        {
            return GetAllFunctions(false);
        }

        /// <summary>
        /// Returns a map containing all the functions in this ruleset.
        /// </summary>
        /// <param name="hidden">[in]: true to include functions in hidden package</param>
        /// <returns>a map of all functions</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrFunction[] GetAllFunctions(bool hidden)
        {            
            int n = packages.Count;
            ArrayList functions = new ArrayList();
            for (int pindex = 0; pindex < n; pindex++)
            {
                IlrPackage pkg = (IlrPackage)packages[pindex];
                functions.AddRange(pkg.GetFunctions(hidden));
            }
            return (IlrFunction[])Collections.ToArray(functions, new IlrFunction[functions.Count]);
        }

        /// <summary>
        /// Returns the function with a given name and an array of argument types.
        /// The result can be <tt>null</tt> if no function matches both parameters.
        /// </summary>
        /// <param name="name">[in]: the name of the function</param>
        /// <param name="argumentTypes">[in]: an array of argument classes</param>
        /// <returns>the function which has the given name and argument types</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrFunction GetFunction(string name, Type[] argumentTypes)
        {
            IlrPackage pkg = FindPackageFromName(name);
            string shortname = IlrPackageUtilities.FindShortName(name);
            if (pkg != null)
                return pkg.GetFunction(shortname, argumentTypes);
            return null;
        }

        /// <summary>
        /// Returns the function with a given name and an array of argument types.
        /// The result can be <tt>null</tt> if no function matches both parameters.
        /// </summary>
        /// <param name="name">[in]: the name of the function</param>
        /// <param name="argumentTypes">[in]: an array of argument types</param>
        /// <returns>the function which has the given name and argument types</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrFunction GetFunction(string name, IlrType[] argumentTypes)
        {
            IlrPackage pkg = FindPackageFromName(name);
            string shortname = IlrPackageUtilities.FindShortName(name);
            if (pkg != null)
                return pkg.GetFunction(shortname, argumentTypes);
            return null;
        }

        /// <summary>
        /// Returns all functions defined in a package.
        /// </summary>
        /// <param name="name">[in]: name of the package</param>
        /// <returns>an array of IlrFunction's objects</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrFunction[] GetPackageFunctions(string name)
        {
            IlrPackage pkg = FindPackageFromName(name);
            if (pkg != null)
                return pkg.GetAllFunctions();
            // An unknown package yields an empty array, not null.
            return new IlrFunction[0];
        }

        #endregion

        #region Flowtask
        /// <summary>
        /// Test if the ruleset has a flow definition.
        /// </summary>
        /// <returns>true if the ruleset has a flow definition.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasFlow()
        {
            int n = packages.Count;
            for(int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                // A flow exists when any package, not just the default one, has a taskset.
                if (pkg.taskset != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the taskset defined in the ruleset
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskset GetTaskset()
        {
            // Only the default package's taskset is returned, even when other packages define
            // tasksets.
            return this.defaultPackage.taskset;
        }

        /// <summary>
        /// Returns the task referred to by the name.
        /// the name is the fully distinguished name.
        /// </summary>
        /// <param name="name">[in]: the name of the task to look for.</param>
        /// <returns>the task referred to by the name.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public TaskBase GetTask(string name)
        {
            IlrPackage pkg = FindPackageFromName(name);
            string shortname = IlrPackageUtilities.FindShortName(name);
            if(pkg != null)
                return pkg.GetTask(shortname);
            return null;            
        }

        /// <summary>
        /// Returns the list of all tasks.
        /// </summary>
        /// <returns>a list of all tasks.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public TaskBase[] GetAllTasks()
        {          
            int n = packages.Count;
            ArrayList members = new ArrayList();
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                members.AddRange(pkg.GetTasks());
            }
            TaskBase[] tasks = new TaskBase[members.Count];
            Collections.ToArray(members, tasks);
            return tasks;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void RemoveRuleFromTasks(IList tasks, RuleBase rule)
        {
            // While Clear runs, task lists are left alone, because every rule is being dropped
            // anyway.
            if (clearingRuleset)
                return;

            int n = packages.Count;
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                IList localTasks = pkg.RemoveRuleFromTasks(rule);
                Collections.AddAll(localTasks, tasks);
            }
        }

        #endregion

        #region Ruleset methods
        /// <summary>
        /// Returns a <tt>ruleset signature</tt> of this ruleset.
        /// Each element in the returned array describes a
        /// parameter to a ruleset.
        /// <br>
        /// The returned array may be an empty array if the ruleset
        /// doesn't have a signature.
        /// </summary>
        /// <returns>the ruleset signature of this ruleset.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParameter[] GetSignature()
        {
            int n = inParameterBindings.Count;
            IlrRulesetParameter[] res = new IlrRulesetParameter[n];
            for (int i = 0; i < n; i++)
            {
                IlrRhsBind rhsbind = (IlrRhsBind)inParameterBindings[i];
                IlrVariableBinding vb = rhsbind.binding;
                // The ruleset-parameter bit, value 1, is masked off. For example, a modifier of 3
                // (parameter plus input) is reported as 2.
                res[i] = new IlrRulesetParameter(vb.type, vb.name, vb.modifier & (~RULESET_PARAMETER_MODIFIER));
            }
            return res;
        }

        /// <summary>
        /// Returns a <tt>ruleset signature</tt> of this ruleset.
        /// Each element in the returned array describes a
        /// parameter to a ruleset.
        /// <br>
        /// The returned array may be an empty array if the ruleset
        /// doesn't have a signature.
        /// </summary>
        /// <returns>the ruleset signature of this ruleset.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParameter[] GetRulesetSignature()
        {
            int l = inParameterBindings.Count;
            int l2 = outParameterBindings.Count;
            // In parameters come first and out parameters follow them. With 2 in and 1 out, the
            // out binding lands at index 2.
            int l3 = l + l2;
            IlrRulesetParameter[] res = new IlrRulesetParameter[l3];

            IlrRhsBind rhsbind;
            IlrVariableBinding vb;
            int i;
            for (i = 0; i < l; i++)
            {
                rhsbind = (IlrRhsBind)inParameterBindings[i];
                vb = rhsbind.binding;
                res[i] = new IlrRulesetParameter(vb.type, vb.name, vb.modifier & (~RULESET_PARAMETER_MODIFIER));
            }

            for (i = 0; i < l2; i++)
            {
                rhsbind = (IlrRhsBind)outParameterBindings[i];
                vb = rhsbind.binding;
                res[i + l] = new IlrRulesetParameter(vb.type, vb.name, vb.modifier & (~RULESET_PARAMETER_MODIFIER));
            }
            return res;
        }

        /// <summary>
        /// Returns information about the variables of this ruleset
        /// with the specified modifier.<p>
        /// The modifier value can be <tt>INPUT</tt> or <tt>OUTPUT</tt>.
        /// The returned array is ordered by declaration order.
        /// </summary>
        /// <param name="modifier">the variable modifier to match.</param>
        /// <returns>the array of variables matching
        /// the supplied modifier.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParameter[] GetRulesetVariables(int modifier)
        {
            // The ruleset-parameter bit is cleared from the reported modifier. For example, 7
            // becomes 6.
            int m = modifier & (~RULESET_PARAMETER_MODIFIER);
            IList libs = new ArrayList();
            // When the input bit is asked for, only in bindings are scanned. With the output bit
            // also set, modifier 6 returns in bindings marked both input and output. Input alone,
            // modifier 2, returns in bindings without the output bit.
            if ((INPUT_MODIFIER & modifier) != 0)
            {
                int n = inParameterBindings.Count;
                for (int i = 0; i < n; i++)
                {
                    IlrRhsBind rhsbind = (IlrRhsBind)inParameterBindings[i];
                    IlrVariableBinding vb = rhsbind.binding;
                    if ((OUTPUT_MODIFIER & modifier) != 0)
                    {
                        if ((vb.modifier & OUTPUT_MODIFIER) != 0 && (vb.modifier & INPUT_MODIFIER) != 0)
                            Collections.Add(libs, new IlrRulesetParameter(vb.type, vb.name, m));
                    }
                    else
                    {
                        if ((vb.modifier & OUTPUT_MODIFIER) == 0 && (vb.modifier & INPUT_MODIFIER) != 0)
                            Collections.Add(libs, new IlrRulesetParameter(vb.type, vb.name, m));
                    }
                }
            }
            else if ((OUTPUT_MODIFIER & modifier) != 0)
            {
                // Output without input, modifier 4, returns every out binding as it stands.
                if ((INPUT_MODIFIER & modifier) == 0)
                {
                    int n = outParameterBindings.Count;
                    for (int i = 0; i < n; i++)
                    {
                        IlrRhsBind rhsbind = (IlrRhsBind)outParameterBindings[i];
                        IlrVariableBinding vb = rhsbind.binding;
                        Collections.Add(libs, new IlrRulesetParameter(vb.type, vb.name, m));
                    }
                }
            }
            else
            {
                // With neither bit set, the variables of every package are returned. Each name is
                // prefixed with its package name through PrefixName, which changes the objects
                // returned by GetVariables.
                int n = packages.Count;
                for (int pi = 0; pi < n; pi++)
                {
                    IlrPackage p = (IlrPackage)packages[pi];
                    IlrRulesetParameter[] vars = p.GetVariables(); 
                    for (int i = 0; i < vars.Length; i++)
                    {
                        vars[i].PrefixName(p.GetName());
                        Collections.Add(libs, vars[i]);
                    }
                }
            }

            IlrRulesetParameter[] result = new IlrRulesetParameter[libs.Count];
            Collections.ToArray(libs, result);
            return result;
        }
        #endregion

        #region Compiled ruleset/taskset

        /// <summary>
        /// Returns a compiled task of a specific format, from an input stream.
        /// </summary>
        /// <param name="format">[in]: the compiled task format expected</param>
        /// <param name="stream">[in]: the input stream that reads the compiled task from</param>
        /// <param name="reflect">[in]: if not null, the compiled task will be refactored with this reflect</param>
        /// <param name="refactoring">[in]: additional refactoring to apply on the compiled task</param>
        /// <returns>an extended instance of IlrCompiledTask corresponding to the supplied format</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCompiledTask GetCompiledTask(string format, Stream stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
        {      
            // Only the sequential jar format is supported. Any other format, or a failed
            // generation, returns null.
            if (format.Equals(SEQUENTIAL_JAR))
            {
                // The framework is set up once for the rule task type. Later calls keep the first
                // factory.
                InitJITFramework(typeof(IlrRuleTask));
                IlrCompiledTask t = new IlrCompiledTask();
                IlrTaskImpl ti = GenerateTaskImpl(t, stream, reflect, refactoring);
                if (ti != null)
                {
                    t.SetTaskImpl(ti);
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a compiled task of a specific format, from an input stream.
        /// </summary>
        /// <param name="format">[in]: the compiled task format expected</param>
        /// <param name="stream">[in]: the input stream that reads the compiled task from</param>
        /// <param name="refactoring">[in]: additional refactoring to apply on the compiled task</param>
        /// <returns>an extended instance of IlrCompiledTask corresponding to the supplied format</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCompiledTask GetCompiledTask(string format, Stream stream, IlrCompiledTaskRefactoring refactoring)
        {
            return GetCompiledTask(format, stream, this.reflect, refactoring);
        }

        /// <summary>
        /// Returns a compiled task of a specific format, from an input stream.
        /// </summary>
        /// <param name="format">[in]: the compiled task format expected</param>
        /// <param name="stream">[in]: the input stream that reads the compiled task from</param>
        /// <returns>an extended instance of IlrCompiledTask corresponding to the supplied format</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCompiledTask GetCompiledTask(string format, Stream stream)
        {
            return GetCompiledTask(format, stream, (IlrCompiledTaskRefactoring)null);
        }

        /// <summary>
        /// Generates an implementation for a preexisting instance of IlrCompiledTask.
        /// </summary>
        /// <param name="task">[in]: the jit task</param>
        /// <param name="stream">[in]: the jar collection of compiled classes</param>
        /// <param name="reflect">[in]: if not null, the implementation will be refactored with this reflect</param>
        /// <param name="refactoring">[in]: references refactoring to apply on the generated class</param>
        /// <returns>an instance of the class IlrTaskImpl</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskImpl GenerateTaskImpl(IlrCompiledTask task, Stream stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
        {
            object ret = new AnonymousCallable23(task, stream, reflect, refactoring, this).Run();
            return (IlrTaskImpl)ret;
        }
        #endregion

        #region Custom methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetInstance(IlrReflectClass clazz, IlrRtValue instances)
        {
            // Both lists grow together, so index i of one always pairs with index i of the other.
            // GetFactoryInstances reads instanceList[i] as the class and classList[i] as the value
            // or value list.
            Collections.Add(instanceList, clazz);
            Collections.Add(classList, instances);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetInstances(IlrReflectClass clazz, IList instances)
        {
            Collections.Add(instanceList, clazz);
            Collections.Add(classList, instances);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddHasher(IlrRtHasher hasher)
        {
            Collections.Add(hashers, hasher);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void GetHashers(IlrReflectClass clazz, ArrayList hasherList)
        {
            // Only hashers that apply to the class are appended. Entries already in hasherList are
            // kept.
            int n = hashers.Count;
            for (int i = 0; i < n; i++)
            {
                IlrRtHasher h = (IlrRtHasher)hashers[i];
                if (h.IsApplicable(clazz))
                {
                    Collections.Add(hasherList, h);
                }
            }
        }

        /// <summary>
        /// Return an iterator over the hashers of this Ruleset.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator IterateHashers()
        {
            return new IteratorAdapter(hashers.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrResources GetResources()
        {
            // Resources are created lazily, so this getter never returns null.
            if (resources == null)
                resources = new IlrResources(false);
            return resources;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetResources(IlrResources resources)
        {
            // Null is refused, so GetResources keeps its non-null guarantee.
            if (resources == null)
                throw new NullReferenceException();
            this.resources = resources;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public string GetStringProperty(string propname, string def)
        {
            // Lookup order: ruleset properties, then this ruleset's resources, then the reflect's
            // resources, then a system property if access is granted, then the default. The first
            // non-null value wins.
            object obj = this.properties.Get(propname, null);
            if (obj != null)
            {
                return (string)obj;
            }
            obj = GetResources().Get(propname, null);
            if (obj != null)
            {
                return (string)obj;
            }
            obj = this.reflect.GetResources().Get(propname, null);
            if (obj != null)
            {
                return (string)obj;
            }
            string str = IlrSecureUtil.GetSystemPropertyWhenGranted(propname);
            if (str == null)
            {
                return def;
            }
            return str;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetIntProperty(string propname, int def)
        {
            object obj = this.properties.Get(propname, null);
            if (obj != null)
            {

                // A stored value goes through Convert.ToInt32. A system property string uses
                // int.Parse, which throws on text that is not an integer.
                return Convert.ToInt32(obj);
            }
            obj = GetResources().Get(propname, null);
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            obj = this.reflect.GetResources().Get(propname, null);
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            string str = IlrSecureUtil.GetSystemPropertyWhenGranted(propname);
            if (str == null)
            {
                return def;
            }
            return int.Parse(str);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public double GetDoubleProperty(string propname, double def)
        {
            object obj = this.properties.Get(propname, null);
            if (obj != null)
            {
                return Convert.ToDouble(obj);
            }
            obj = GetResources().Get(propname, null);
            if (obj != null)
            {
                return Convert.ToDouble(obj);
            }
            obj = this.reflect.GetResources().Get(propname, null);
            if (obj != null)
            {
                return Convert.ToDouble(obj);
            }
            string str = IlrSecureUtil.GetSystemPropertyWhenGranted(propname);
            if (str == null)
            {
                return def;
            }
            // Text from a system property is parsed with the shared number format, not the current
            // culture.
            return Double.Parse(str, NumberFormatProvider.NumberFormat);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public object GetProperty(string propname, object def)
        {
            object obj = this.properties.Get(propname, null);
            if (obj != null)
            {
                return obj;
            }
            obj = GetResources().Get(propname, null);
            if (obj != null)
            {
                return obj;
            }
            obj = this.reflect.GetResources().Get(propname, null);
            if (obj != null)
            {
                return obj;
            }
            string str = IlrSecureUtil.GetSystemPropertyWhenGranted(propname);
            if (str == null)
            {
                return def;
            }
            return str;
        }

        #endregion

        #region Messages
        /// <summary>
        /// Set the <tt>PrintStream</tt> for parsing messages.
        /// </summary>
        /// <param name="writer">[in]: the <tt>PrintStream</tt> where the parsing messages are displayed</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetMessageWriter(TextWriter writer)
        {
            messageWriter = writer;
            // The old handler is detached before the new one is attached, so object-model messages
            // are not written twice.
            this.reflect.RemoveMessageHandler(objectModelMessageHandler);
            this.objectModelMessageHandler = new IlrReflectMessageHandler(writer);
            this.reflect.AddMessageHandler(objectModelMessageHandler);
        }

        /// <summary>
        /// Get the <tt>PrintStream</tt> for parsing messages.
        /// </summary>
        /// <returns>The <tt>PrintStream</tt> for parsing messages.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public TextWriter GetMessageWriter()
        {
            return messageWriter;
        }

        /// <summary>
        /// Get the number of message returned by the parsing of the ruleset.
        /// </summary>
        /// <returns>the number of messages(warnings or errors) returned by the last parsing.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetMessageNumber()
        {
            // This is the parser's error count from the last parse. Warnings are not included.
            return this.parser.GetErrorCount();
        }

        /// <summary>
        /// Get the number of warning returned by the last parsing of the ruleset.
        /// </summary>
        /// <returns>the number of warnings returned by the last parsing the ruleset.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetWarningNumber()
        {
            return this.parser.GetWarningCount();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrMutableLutPool GetLookupTablePool()
        {
            return this.lutPool;
        }

        /// <summary>
        /// Get the number of error returned by the Factory parsing
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFactoryParsingErrorNumber()
        {
            return factoryParsingErrors;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void DisplayFactoryParserMessages(IList msgs, bool error)
        {
            int n = msgs.Count;
            for (int i = 0; i < n; i++)
            {
                String message = (String)msgs[i];
                if (error)
                    errorMessages.Add(message);
                else
                    warningMessages.Add(message);
                // Messages are kept in the matching list even with no writer. The summary line is
                // written only when a writer exists.
                if (messageWriter != null)
                {
                    messageWriter.WriteLine(message);
                }
            }
            if (messageWriter != null)
            {
                string str = "";
                if (error)
                {
                    str = IlrMessages.Format("messages.Parsing.FailedWithErrors", new object[] { n });
                }
                else
                {
                    str = IlrMessages.Format("messages.Parsing.Warnings", new object[] { n });
                }
                messageWriter.WriteLine(str);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void DisplayRulesetParserMessages(string inputName, bool error)
        {
            // With no errors or warnings to report, nothing is copied or printed.
            int n = (error) ? GetMessageNumber() : GetWarningNumber();
            if (n == 0)
            {
                return;
            }

            TextWriter cpwriter = messageWriter;

            // update internal error/warning messages list from parser list.
            if (error)
            {
                IlrParserError[] errs = this.parser.GetErrors();
                foreach (IlrParserError err in errs)
                {
                    string msg = err.Message;
                    errorMessages.Add(msg);
                }
            }
            else
            {
                IlrParserError[] warns = this.parser.GetWarnings();
                foreach (IlrParserError warn in warns)
                {
                    string msg = warn.Message;
                    warningMessages.Add(msg);
                }
            }

            // The messages are printed by the parser itself. Only errors get a summary line and a
            // flush.
            if (error)
                parser.PrintErrors(cpwriter, inputName);
            else
                parser.PrintWarnings(cpwriter, inputName);


            if (error)
            {
                cpwriter.WriteLine(IlrMessages.Format("messages.Parsing.FailedWithErrors", new object[] { n }));

                cpwriter.Flush();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void DisplayRulesetParserError(string inputName)
        {
            DisplayRulesetParserMessages(inputName, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void DisplayRulesetParserWarnings(string inputName)
        {
            DisplayRulesetParserMessages(inputName, false);
        }

        /// <summary>
        /// Get all the errors messages
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public string[] GetErrorMessages()
        {
            // A snapshot copy is returned, so later parses do not change arrays already handed
            // out.
            int n = errorMessages.Count;
            string[] msgs = new string[n];
            Collections.ToArray(errorMessages, msgs);
            return msgs;
        }

        /// <summary>
        /// Get all the warnings messages
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public string[] GetWarningMessages()
        {
            int n = warningMessages.Count;
            string[] msgs = new string[n];
            Collections.ToArray(warningMessages, msgs);
            return msgs;
        }
        #endregion

        #region XOM packet utilities

        /// <summary>
        /// Returns all XOM packet names present in this ruleset object
        /// </summary>
        /// <returns>An array of packet names</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public string[] GetAllPacketNames()
        {
            int n = packages.Count;
            ArrayList bag = new ArrayList(5);
            for (int p = 0; p < n; p++)
            {
                IlrPackage pckg = (IlrPackage)packages[p];
                bag.AddRange(pckg.GetAllPacketNames());
            }

            string[] packets = new string[bag.Count];
            Collections.ToArray(bag, packets);

            return packets;
        }

        /// <summary>
        /// Returns all rules matching a XOM packet name
        /// </summary>
        /// <param name="packetName">the name of the packet</param>
        /// <returns>the rules of this packet</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleBase[] GetPacketRules(String packetName)
        {
            int n = packages.Count;
            ArrayList bag = new ArrayList(5);
            for (int p = 0; p < n; p++)
            {
                IlrPackage pckg = (IlrPackage)packages[p];
                bag.AddRange(pckg.GetPacketRules(packetName));
            }

            RuleBase[] rules = new RuleBase[bag.Count];
            Collections.ToArray(bag, rules);

            return rules;
        }

        /// <summary>
        /// Build a factory of the current ruleset including
        /// ruleset parameters as variables of the returned factory.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetFactory BuildFactoryWithVariables()
        {
            IlrRulesetFactory factory = new IlrRulesetFactory(GetReflectContextClass());
            factory.SetName(name);
            // Each package gets its factory first. Only then are variables collected, so a
            // variable can refer to another package's factory.
            IDictionary pkgTable = new Hashtable();
            int n = packages.Count;
            for (int pin = 0; pin < n; pin++)
            {
                IlrPackage pkg = (IlrPackage)packages[pin];
                IlrPackageFactory pkgfactory = pkg.MakeFactory(factory);
                Collections.Put(pkgTable, pkg, pkgfactory);
            }

            IIterator it1 = new IteratorAdapter(pkgTable.GetEnumerator());
            while (it1.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)it1.Next();
                IlrPackage pkg = (IlrPackage)e.Key;
                IlrPackageFactory pkgfactory = (IlrPackageFactory)e.Value;
                pkg.GetFactoryVariables(pkgfactory);
            }
            return BuildRulesetParametersFactory(factory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory BuildRulesetParametersFactory(IlrRulesetFactory factory)
        {
            // In parameters are recorded as factory parameters, and out parameters as return
            // values. Each one also gets a bind statement carrying the binding's modifier.
            IList vars = inParameterBindings;
            IlrRhsBind rhsbind;
            IlrBindStatement stat;
            IlrVariable var;
            IlrFactoryMaker maker = new IlrFactoryMaker(factory);

            int n = vars.Count;
            for (int i = 0; i < n; i++)
            {
                rhsbind = (IlrRhsBind)vars[i];

                stat = MakeBindStatement(rhsbind, maker);
                var = MakeVariable(rhsbind, maker);
                factory.RecordParameter(var);

                factory.AddParameterBindingStatement(stat);
            }

            vars = outParameterBindings;
            n = vars.Count;
            for (int i = 0; i < n; i++)
            {
                rhsbind = (IlrRhsBind)vars[i];

                stat = MakeBindStatement(rhsbind, maker);
                var = MakeVariable(rhsbind, maker);
                factory.RecordReturnValue(var);

                factory.AddReturnBindingStatement(stat);
            }
            return factory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrBindStatement MakeBindStatement(IlrRhsBind rhsbind, IlrFactoryMaker maker)
        {
            IlrVariableBinding binding = rhsbind.binding;
            IlrBindStatement stat = (IlrBindStatement)maker.MakeStatement(rhsbind);
            stat.SetModifier(binding.modifier);
            return stat;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrVariable MakeVariable(IlrRhsBind rhsbind, IlrFactoryMaker maker)
        {
            IlrVariableBinding binding = rhsbind.binding;
            IlrRtValue val = binding.value_ren;
            IlrValue value = maker.MakeValue(val);
            IlrVariable var = new IlrVariable(binding.name, rhsbind.type, binding.modifier);
            var.SetValue(value);
            return var;
        }
        /// <summary>
        /// Returns an ruleset factory from this ruleset.
        /// </summary>
        /// <returns>A new rule set factory instance</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetFactory MakeFactory()
        {
            return MakeFactory(true);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory MakeFactory(bool complete)
        {
            // Factory building runs in passes over every package. Function declarations come
            // first, then ruleset parameters, then the first and second fill passes, so later
            // passes can refer to anything declared earlier.
            IlrRulesetFactory factory = new IlrRulesetFactory(GetReflectContextClass());
            factory.SetPropertyDeclaration(propertyDeclaration);
            factory.SetHierarchicalProperties(hierarchicalProperties);

            factory.SetName(name);
            factory.GetProperties().PutAll(properties);

            if (ruleOverridingGraph != null)
            {
                IlrRuleOverridingFactory rof = ruleOverridingGraph.MakeFactory();
                factory.SetRuleOverriding(rof);
            }
            IDictionary pkgTable = new Hashtable();
            int n = packages.Count;
            for (int pin = 0; pin < n; pin++)
            {
                IlrPackage pkg = (IlrPackage)packages[pin];
                IlrPackageFactory pkgfactory = pkg.MakeFactory(factory);
                Collections.Put(pkgTable, pkg, pkgfactory);
            }

            IIterator it1 = new IteratorAdapter(pkgTable.GetEnumerator());
            while (it1.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)it1.Next();
                IlrPackage pkg = (IlrPackage)e.Key;
                IlrPackageFactory pkgfactory = (IlrPackageFactory)e.Value;
                pkg.MakeFunctionDeclarations(factory, pkgfactory);
            }
            BuildRulesetParametersFactory(factory);

            IIterator it2 = new IteratorAdapter(pkgTable.GetEnumerator());
            while (it2.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)it2.Next();
                IlrPackage pkg = (IlrPackage)e.Key;
                IlrPackageFactory pkgfactory = (IlrPackageFactory)e.Value;
                pkg.FillFirstPassFactory(factory, pkgfactory, complete);
            }

            IIterator it3 = new IteratorAdapter(pkgTable.GetEnumerator());
            while (it3.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)it3.Next();
                IlrPackage pkg = (IlrPackage)e.Key;
                IlrPackageFactory pkgfactory = (IlrPackageFactory)e.Value;
                pkg.FillSecondPassFactory(factory, pkgfactory);
            }


            // Instances and hashers are exported only for a complete factory. The parsing factory
            // leaves them out.
            if (complete)
            {
                GetFactoryInstances(factory);
                GetFactoryHashers(factory);
            }


            return factory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRulesetFactory GetParsingFactory()
        {
            // With no functions, variables, declared packages, hierarchical properties or property
            // declaration there is nothing for new text to refer to, so null is passed to the
            // parser.
            if (!HasFunctions() && !HasVariables() && !HasPackages()
                && !HasHierarchicalProperties() && !HasPropertyDeclaration())            
                return null;

            return MakeFactory(false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void GetFactoryInstances(IlrRulesetFactory factory)
        {
            IlrFactoryMaker maker = new IlrFactoryMaker(factory);

            int n = classList.Count;
            
            // The loop runs over classList.Count and indexes instanceList the same way, which
            // relies on the two lists having equal length. A single value goes through
            // SetInstances, and a list goes value by value through AddInstance.
            for (int i = 0; i < n; ++i)
            {
                IlrReflectClass clazz = (IlrReflectClass)instanceList[i];
                object val = classList[i];

                if (val is IlrRtValue)
                {
                    IlrRtValue tVal = (IlrRtValue)val;
                    IlrValue value = maker.MakeValue(tVal);
                    factory.SetInstances(clazz, value);
                }
                else
                {
                    IList tlist = (IList)val;
                    int m = tlist.Count;                    
                    for(int j = 0; j < m; ++j)
                    {
                        IlrRtValue tVal = (IlrRtValue)tlist[j];
                        IlrValue value = maker.MakeValue(tVal);
                        factory.AddInstance(clazz, value);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal void GetFactoryHashers(IlrRulesetFactory factory)
        {
            IlrFactoryMaker maker = new IlrFactoryMaker(factory);
            int ni = hashers.Count;
            for (int i = 0; i < ni; ++i)
            {
                IlrRtHasher hasher = (IlrRtHasher)hashers[i];
                IlrVariableBinding varb = hasher.variable;

                IlrRtValue tVal = hasher.originalHashingValue;
                IlrValue fVal = maker.MakeValue(tVal);

                // The hasher's variable is resolved through the maker, so it refers to the
                // factory-side variable. Size, constancy, accuracy and ordering are copied over.
                IlrVariable var = (IlrVariable)maker.ExploreValue(varb);
                IlrHasher h = new IlrHasher(var, fVal);
                h.SetSize(hasher.size);
                h.SetConstant(hasher.IsConstant());
                h.SetAccurate(hasher.IsAccurate());
                h.SetOrdered(hasher.IsInequalitySupported());

                factory.AddHasher(h);
            }
        }

        #endregion

        #region General ruleset functions
        /// <summary>
        /// Empties this ruleset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void Clear()
        {
            Collections.Clear(inParameterBindings);
            Collections.Clear(outParameterBindings);

            parameterBindings.Clear();

            // The flag stays set for the whole clearing, and finally resets it even if clearing a
            // package throws. Parameter maps are emptied before packages, and the network is
            // cleared last.
            clearingRuleset = true;
            int n = packages.Count;
            try
            {
                for (int pi = 0; pi < n; pi++)
                {
                    IlrPackage pkg = (IlrPackage) packages[pi];
                    pkg.Clear();
                }
                if (network != null)
                    network.ClearRuleset();
            }
            finally
            {
                clearingRuleset = false;
            }
        }

        /// <summary>
        /// Reads a ruleset from an input stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ParseStream(Stream stream)
        {
            String inputName = stream.ToString();
            try
            {
                // The reader uses the reflect's resources to decode the stream. An IOException is
                // reported as file-not-found under the stream's ToString name.
                TextReader reader = reflect.GetResources().CreateReader(stream);
                this.currentFactory = this.parser.Parse(reader, GetParsingFactory());
                DisplayRulesetParserWarnings(inputName);

                // A null factory means the parse failed, and the parser's errors are then shown.
                // Warnings are shown either way.
                if (this.currentFactory != null)
                    return ParseFactory();

                DisplayRulesetParserError(inputName);
                return false;
            }
            catch (IOException)
            {
                TextWriter writer = this.messageWriter;
                writer.Write('"');
                writer.Write(inputName);
                writer.Write('"');
                writer.Write(": ");
                writer.WriteLine(IlrMessages.Format("messages.Parsing.FileNotFound", new object[] { inputName }));
                return false;
            }
        }
        /// <summary>
        /// Read rules from the specified input.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ParseReader(TextReader reader)
        {
            String inputName = reader.ToString();
            this.currentFactory = this.parser.Parse(reader, GetParsingFactory());
            DisplayRulesetParserWarnings(inputName);

            if (this.currentFactory != null)
                return ParseFactory();

            DisplayRulesetParserError(inputName);
            return false;
        }
        
        /// <summary>
        /// Read rules from the specified file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ParseFileName(System.String fileName)
        {
            String inputName = fileName;
            try
            {
                // The file stream is closed right after parsing and before messages are shown.
                FileStream fstream = IlrSecureUtil.NewFileInputStream(fileName);
                TextReader reader = reflect.GetResources().CreateReader(fstream);
                this.currentFactory = this.parser.Parse(reader, GetParsingFactory());
                fstream.Close();

                DisplayRulesetParserWarnings(inputName);

                if (this.currentFactory != null)
                    return ParseFactory();

                DisplayRulesetParserError(inputName);
                return false;
            }
            catch (IOException)
            {
                TextWriter writer = this.messageWriter;
                writer.Write('"');
                writer.Write(inputName);
                writer.Write('"');
                writer.Write(": ");
                writer.WriteLine(IlrMessages.Format("messages.Parsing.FileNotFound", new object[] { inputName }));
                return false;
            }
        }

        /// <summary>
        /// Reads a ruleset from a file.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ParseFile(FileInfo file)
        {
            String inputName = Path.GetFullPath(file.Name);
            try
            {
                FileStream fstream = file.OpenRead();
                TextReader reader = reflect.GetResources().CreateReader(fstream);
                this.currentFactory = this.parser.Parse(reader, GetParsingFactory());
                fstream.Close();

                DisplayRulesetParserWarnings(inputName);

                if (this.currentFactory != null)
                    return ParseFactory();

                DisplayRulesetParserError(inputName);
                return false;
            }
            catch (IOException)
            {
                TextWriter writer = this.messageWriter;
                writer.Write('"');
                writer.Write(inputName);
                writer.Write('"');
                writer.Write(": ");
                writer.WriteLine(IlrMessages.Format("messages.Parsing.FileNotFound", new object[] { inputName }));
                return false;
            }
        }

        /// <summary>
        /// Read rules from the specified string.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ParseString(String source)
        {
            // Messages from string parsing are labeled with the fixed name "parseString".
            String inputName = "parseString";
            this.currentFactory = this.parser.Parse(source, GetParsingFactory());
            DisplayRulesetParserWarnings(inputName);

            if (this.currentFactory != null)
                return ParseFactory();

            DisplayRulesetParserError(inputName);
            return false;
        }

        /// <summary>
        /// Parse a Ruleset factory.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool ParseFactory()
        {
            CheckUnlocked();

            // Only when the factory carries no package hierarchy does the parser build and fill
            // one. This runs before IlrFactoryParser.Parse, which reads the factory with the
            // hierarchy in place.
            if (this.currentFactory.GetHierarchicalProperty("ilog.rules.PackageHierarchy") == null)
            {
                // The following two methods are needed when the property
                // hierarchy hasn't been built but the property declaration
                // is specified (for instance build from an java interface)
                parser.BuildPackageHierarchy(this.currentFactory);
                parser.FillPackageHierarchy(this.currentFactory);
            }

            // The parse result is read in a fixed order: error count, name, properties, then
            // warnings. Warnings are shown even when errors follow. On errors currentFactory is
            // cleared and nothing from the result is merged into this ruleset.
            IlrFactoryParser.Result result = this.fparser.Parse(this.currentFactory);
            this.factoryParsingErrors = result.errors.Count;
            this.name = result.rulesetName;
            this.properties.PutAll(result.properties);

            if (result.warnings.Count > 0)
            {
                DisplayFactoryParserMessages(result.warnings, false);
            }

            if (this.factoryParsingErrors > 0)
            {
                DisplayFactoryParserMessages(result.errors, true);
                this.currentFactory = null;
                return false;
            }
            IList modifiedFunctions = new ArrayList();

            // These two are taken from currentFactory before it is nulled on the next line. After
            // that the factory is no longer reachable from this ruleset.
            this.propertyDeclaration = this.currentFactory.GetPropertyDeclaration();
            this.hierarchicalProperties = (Hashtable)this.currentFactory.GetHierarchicalProperties();
            this.currentFactory = null;
            // The first pass must run before the second. It registers parameter bindings, new
            // packages and functions, and it fills modifiedFunctions, which the second pass then
            // defines in the network.
            ResultFirstPassProcessing(result, modifiedFunctions);
            ResultSecondPassProcessing(result, modifiedFunctions);

            // The property name is used as it stands. When it is unset or false, the overriding
            // graph is merged before task bodies are rebuilt, so task compilation in
            // UpdateRuleTaskBody already sees the merged graph. When it is true, bodies are
            // rebuilt against the previous graph and the new graph is merged only afterwards.
            bool miss13621 = GetBooleanProperty("ilog.rules.engine.NO_13621_FIX", false);
            if (!miss13621)
            {
                UpdateRuleOverridingGraph(result.ruleOverridingGraph);
                UpdateRuleTaskBody();
            }
            else
            {
                UpdateRuleTaskBody();
                UpdateRuleOverridingGraph(result.ruleOverridingGraph);
            }
            return true;
        }

        /// <summary>
        /// Parse a Ruleset factory.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ParseFactory(IlrRulesetFactory factory)
        {
            // The given factory goes through the same path as parsed text, including the lock
            // check and message handling.
            this.currentFactory = factory;
            return ParseFactory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResultFirstPassProcessing(IlrFactoryParser.Result result,
            IList modifiedFunctions)
        {
            int n = 0;
            IList list = result.variables;
            n = list.Count;
            for (int vi = 0; vi < n; vi++)
            {
                IlrRhsBind binding = (IlrRhsBind)list[vi];
                // The input bit wins. A binding marked both input and output, modifier 6, is added
                // only as an in parameter. A binding with neither bit is not a ruleset parameter.
                int modifier = binding.binding.modifier;
                if ((modifier & INPUT_MODIFIER) != 0)
                {
                    AddInParameterBinding(binding);
                }
                else if ((modifier & OUTPUT_MODIFIER) != 0)
                {
                    AddOutParameterBinding(binding);
                }
            }

            IDictionary map = result.newPackages;
            IIterator newPackageIterator = new IteratorAdapter(map.GetEnumerator());
            while (newPackageIterator.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)newPackageIterator.Next();
                string name = (string)e.Key;
                IlrPackage pkg = (IlrPackage)e.Value;
                // A new package is adopted only when no package of that name exists. Otherwise the
                // local package keeps its identity, and the new one's content is merged into it
                // below.
                IlrPackage cpkg = GetPackage(name);
                if (cpkg == null)
                {
                    AddPackage(pkg);
                }
            }

            n = packages.Count;
            // The count is taken after new packages are added, so adopted packages are visited
            // too.
            for (int pid = 0; pid < n; pid++)
            {
                IlrPackage cpkg = (IlrPackage)packages[pid];

                String name = cpkg.GetName();
                // result.newPackages must hold an entry for every local package name, because pkg
                // is used without a null check. When cpkg and pkg are the same object, the package
                // was just adopted and its content is already in place.
                IlrPackage pkg = (IlrPackage)Collections.Get(result.newPackages, name);
                if (cpkg != pkg)
                {
                    cpkg.AddRhsVariableBindings(pkg.GetRhsVariableBindings());
                }

                IList newfuns = pkg.functions;
                if (newfuns != null)
                {
                    IlrFunction wf = null;
                    int len = newfuns.Count;
                    for (int fi = 0; fi < len; fi++)
                    {
                        wf = (IlrFunction)newfuns[fi];
                        if (cpkg != pkg)
                        {
                            try
                            {
                                cpkg.AddFunction(wf);
                            }
                            catch (IlrErrorException errex)
                            {
                                string[] errmsgs = errex.ToStringArray();
                                for (int i = 0; i < errmsgs.Length; i++)
                                {
                                    Collections.Add(result.errors, errmsgs[i]);
                                }
                            }
                        }
                        // Every new function is declared to the network, even for an adopted
                        // package. Its definition follows in the second pass.
                        if (this.network != null)
                        {
                            this.network.DeclareFunction(wf);
                        }
                    }
                }
                IList moddfuns = (IList)Collections.Get(result.modifiedFunctions, name);
                if (moddfuns != null)
                {
                    int len = moddfuns.Count;
                    IlrFunction myfun = null;
                    for (int fi = 0; fi < len; fi++)
                    {
                        IlrFunction fresh = (IlrFunction)moddfuns[fi];
                        myfun = cpkg.GetFunction(fresh.shortName, fresh.GetReflectArgumentTypes());
                        // The lut pool is notified before Set overwrites the old function, because
                        // the notification compares the old body with the new one.
                        NotifyFunctionModifToLutCache(myfun, fresh, result);
                        myfun.Set(fresh);
                        Collections.Add(modifiedFunctions, myfun);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void NotifyFunctionModifToLutCache(IlrFunction oldFunc,
                                                      IlrFunction newFunc,
                                                      IlrFactoryParser.Result result)
        {
            // The pool changes only when the body kind changes. Statement to table declares the
            // new table, and table to statement removes the old one. Two bodies of the same kind
            // leave the pool as it is.
            if (oldFunc.HasStatementBody() && !newFunc.HasStatementBody())
            {
                // The function had a body compiled as statements. It now has the lut.
                IlrLutModel model = ((IlrFunctionBody.LookupTableBody)newFunc.GetBody()).GetTableModel();
                try
                {
                    this.GetLookupTablePool().DeclareLut(model);
                }
                catch (IlrErrorException ilrerr)
                {
                    string[] strs = ilrerr.ToStringArray();
                    for (int i = 0; i < strs.Length; i++)
                    {
                        Collections.Add(result.errors, strs[i]);
                    }
                }
            }
            else if (!oldFunc.HasStatementBody() && newFunc.HasStatementBody())
            {
                // The function had a lut, that has been replaced by a new code body.
                IlrLutModel model = ((IlrFunctionBody.LookupTableBody)oldFunc.GetBody()).GetTableModel();
                this.GetLookupTablePool().RemoveLut(model);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResultSecondPassProcessing(IlrFactoryParser.Result result, IList modifiedFunctions)
        {
            // Variables are pushed to the network before functions are defined, and their
            // calculation is triggered after, so function definitions see the declared variables.
            NotifyRulesetVariables();

            bool rebuildTaskset = false;
            // The count is taken after the first pass has added packages, so both loops cover
            // adopted packages.
            int n = packages.Count;

            if (this.network != null)
            {
                for (int pid = 0; pid < n; pid++)
                {
                    IlrPackage cpkg = (IlrPackage)packages[pid];
                    String name = cpkg.GetName();
                    IlrPackage pkg = (IlrPackage)Collections.Get(result.newPackages, name);
                    IList newfuns = pkg.functions;
                    int len = newfuns.Count;
                    IlrFunction wf = null;
                    for (int fi = 0; fi < len; fi++)
                    {
                        wf = (IlrFunction)newfuns[fi];
                        network.DefineFunction(wf);
                    }
                }
                int mlen = modifiedFunctions.Count;
                IlrFunction mwf;
                for (int fi = 0; fi < mlen; fi++)
                {
                    mwf = (IlrFunction)modifiedFunctions[fi];
                    network.DefineFunction(mwf);
                }
            }
            NotifyRulesetVariablesCalculation();
            // The initial rule is taken from the result only when the result brought its own
            // default package.
            if (this.defaultPackage != result.defaultPackage)
                SetInitialRule(result.defaultPackage.initialRule);

            IDictionary newGroups = result.groups;
            IIterator git = new IteratorAdapter(newGroups.GetEnumerator());
            while (git.HasNext())
            {
                DictionaryEntry e = (DictionaryEntry)git.Next();
                String name = (String)e.Key;
                IlrGroup group = (IlrGroup)e.Value;

                // A group with a new name is added. An existing group receives the new rules in
                // place.
                IlrGroup curgroup = this.GetGroup(name);
                if (curgroup == null)
                    this.AddGroup(group);
                else
                    this.UpdateGroup(curgroup, group);
            }

            for (int pid = 0; pid < n; pid++)
            {
                IlrPackage cpkg = (IlrPackage)packages[pid];

                String name = cpkg.GetName();
                IlrPackage pkg = (IlrPackage)Collections.Get(result.newPackages, name);

                IlrTaskset localTaskset = cpkg.taskset;
                IlrTaskset newTaskset = pkg.taskset;
                if (newTaskset != null)
                    rebuildTaskset = true;

                // If the taskset does not exist in the left ruleset but exists
                // in the right one
                if ((cpkg != pkg) && (newTaskset != null) && (localTaskset == null))
                {
                    cpkg.CreateTaskset();
                    localTaskset = cpkg.taskset;
                }

                IList rules = pkg.GetRules();

                if (rules != null)
                {
                    int len = rules.Count;
                    RuleBase newrule = null;
                    RuleBase rule = null;
                    for (int ri = 0; ri < len; ri++)
                    {
                        newrule = (RuleBase)rules[ri];
                        if (cpkg != pkg)
                        {
                            // A local rule of the same name is removed fully, including from the
                            // network and tasks, before the new rule is entered. Every parsed rule
                            // is then added to the network, even in an adopted package.
                            rule = cpkg.GetRule(newrule.name);
                            if (rule != null)
                                RemoveRule(rule);
                            cpkg.AddRuleEntry(newrule);
                        }
                        if (this.network != null)
                        {
                            this.network.AddRule(newrule);
                        }

                    }
                }
                if (cpkg != pkg)
                    MergeTasksets(result, cpkg, pkg);
            }

            // The main task is reselected, and the network taskset redefined, only when some
            // parsed package brought a taskset.
            if (rebuildTaskset)
            {
                UpdateMainTask(result);
                if (network != null)
                    network.DefineTaskset();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void UpdateMainTask(IlrFactoryParser.Result result)
        {
            // Without a declared main task, the default package's task named "main" is used. It is
            // null if there is none.
            if (result.mainTaskDeclared == null)
            {
                this.mainTask = defaultPackage.GetTask("main");
                return;
            }

            string shortname = result.mainTaskDeclared.shortName;
            string packageame = result.mainTaskDeclared.definitionPackage.name;
            IlrPackage pckg = this.GetPackage(packageame);
            TaskBase task = pckg.GetTask(shortname);

            mainTask = task;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void MergeTasksets(IlrFactoryParser.Result result, IlrPackage pkg, IlrPackage newPkg)
        {
            IList newTasks = newPkg.GetTasks();
            int n = newTasks.Count;
            IlrTaskset localTaskset = pkg.taskset;
            IlrTaskset newTaskset = newPkg.taskset;
            for (int ti = 0; ti < n; ti++)
            {
                TaskBase newTask = (TaskBase)newTasks[ti];
                // Tasks are matched by short name within the package. An unknown task is moved in
                // as it stands, and a known one is updated in place.
                TaskBase localTask = pkg.GetTask(newTask.shortName);

                if (localTask == null)
                {
                    // The task doesn't exist in the local ruleset
                    MoveTaskToTaskset(result, localTaskset, newTaskset,
                        newTask);
                }
                else
                {
                    // The task exists in the local ruleset.
                    MergeTasks(result, localTaskset, newTaskset,
                        localTask, newTask);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void MoveTaskToTaskset(IlrFactoryParser.Result result,
            IlrTaskset localTaskset, IlrTaskset newTaskset, TaskBase newTask)
        {
            // A flow task's flow is registered together with the task, so the taskset can reach
            // it.
            localTaskset.AddTask(newTask);

            if (newTask is IlrFlowTask)
            {
                IlrFlowTask flowTask = (IlrFlowTask)newTask;
                IlrFlow flow = flowTask.flow;
                localTaskset.AddFlow(flow);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void MergeTasks(IlrFactoryParser.Result result,
            IlrTaskset localTaskset, IlrTaskset newTaskset, TaskBase localTask,
            TaskBase newTask)
        {
            UpdateTask(localTaskset, localTask, newTask);

            IDictionary taskInsts = result.taskInstances;
            // Task instances built by the parse still point to the new task object. They are
            // redirected to the surviving local task.
            IList inst = (IList)Collections.Get(taskInsts, newTask);
            if (inst != null)
            {
                int tcount = inst.Count;
                for (int j = 0; j < tcount; j++)
                {
                    IlrRtTaskInstance ti = (IlrRtTaskInstance)inst[j];
                    ti.task = localTask;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void UpdateTask(IlrTaskset localTaskset, TaskBase localTask, TaskBase newTask)
        {
            // For a flow task the old flow is swapped for the new one in the taskset before the
            // task takes the new content. Both tasks are then expected to be flow tasks.
            if (localTask is IlrFlowTask)
            {
                IlrFlowTask ft = (IlrFlowTask)localTask;
                IlrFlowTask newFt = (IlrFlowTask)newTask;

                IlrFlow oldFlow = ft.flow;
                localTaskset.RemoveFlow(oldFlow);

                IlrFlow newFlow = newFt.flow;
                localTaskset.AddFlow(newFlow);
            }

            localTask.UpdateFromTask(newTask);
            // The updated flag is set after every merge, including for non-flow tasks.
            localTask.updated = true;
        }

        #endregion

        #region Groups
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrGroup GetGroup(string name)
        {
            if (groupByNames == null)
                return null;

            return (IlrGroup)Collections.Get(groupByNames, name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public ArrayList GetGroups()
        {
            return groups;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddGroup(IlrGroup group)
        {
            // The group list and the name map are created together on the first add, so GetGroup
            // and GetGroups stay null until then.
            if (groups == null)
            {
                groups = new ArrayList();
                groupByNames = new Hashtable();
            }
            Collections.Add(groups, group);
            Collections.Put(groupByNames, group.GetName(), group);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal void UpdateGroup(IlrGroup oldGroup, IlrGroup newGroup)
        {
            ArrayList newrules = newGroup.GetRules();
            int n = newrules.Count;
            for (int i = 0; i < n; i++)
            {
                RuleBase r = (RuleBase)newrules[i];
                // Rules are matched by fully qualified name. An existing rule of that name is
                // replaced, and otherwise the rule is simply added.
                RuleBase curr = oldGroup.FindRuleWithFQN(r.GetName());
                if (curr != null)
                    oldGroup.RemoveRule(curr);
                oldGroup.AddRule(r);
            }
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void UpdateRuleTaskBody()
        {
            IlrPackage[] pkgs = GetPackages();

            foreach (IlrPackage pkg in pkgs)
            {
                IlrTaskset tks = pkg.taskset;
                if (tks != null)
                {
                    IList tasks = pkg.taskset.GetTasks();
                    int m = tasks.Count;
                    for (int j = 0; j < m; j++)
                    {
                        TaskBase task = (TaskBase)tasks[j];
                        if (task is IlrRuleTask)
                        {
                            IlrRuleTask t = (IlrRuleTask)task;
                            // Only rule tasks without a selector get their body rebuilt. Tasks
                            // with a selector take their rules from the scope when compiled.
                            if (t.ruleSelector == null)
                            {
                                t.UpdateBody();
                            }
                        }
                    }

                    IList errorMessages = pkg.CompileJITTasks();
                    int size = errorMessages.Count;
                    // Compilation stops at the first package that reports errors. Packages after
                    // it are neither updated nor compiled.
                    if (size > 0)
                    {
                        TextWriter writer = this.messageWriter;
                        for (int i = 0; i < size; i++)
                        {
                            string s = (string)errorMessages[i];
                            this.errorMessages.Add(s);
                            writer.WriteLine(s);
                        }
                        writer.WriteLine(IlrMessages.Format("messages.Parsing.FailedWithErrors", new object[] { size }));
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Updates the rule overriding graph
        /// </summary>
        /// <param name="graph"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void UpdateRuleOverridingGraph(IlrRuleOverridingGraph graph)
        {
            if (graph == null)
                return;

            // The first graph seen is kept as it is. Later graphs are merged into it.
            if (ruleOverridingGraph == null)
            {
                ruleOverridingGraph = graph;
                return;
            }

            ruleOverridingGraph.MergeWith(graph);
        }

        /// <summary>
        /// Return the rule overriding graph used for future ruleset execution
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleOverridingGraph GetRuleOverridingGraph()
        {
            return this.ruleOverridingGraph;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private bool ParseOptim(TextReader input)
        {
            TextWriter writer = GetMessageWriter();
            try
            {
                IlrOptimReader reader = new IlrOptimReader(input);
                IlrOptimReader.Error[] errs = reader.Read(GetReflect());
                int n = errs.Length;
                // No read errors means success. Otherwise every error is written and false is
                // returned.
                if (n == 0)
                {
                    return true;
                }
                
                for (int i = 0; i < n;i++)
                    writer.WriteLine(errs[i]);
                return false;
            }
            catch (IOException ex)
            {
                writer.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns with the associated optimized cfg string source.
        /// </summary>
        /// <param name="source">[in]:the optimized cfg string source.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ParseOptimString(String source)
        {
            StringReader reader = new StringReader(source);
            return ParseOptim(reader);
        }

        /// <summary>
        /// Returns with the associated optimized cfg source taken from a file.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool ParseOptimFile(System.String fileName)
        {
            try
            {
                // The stream is closed only after ParseOptim returns normally.
                FileStream fstream = File.OpenRead(fileName);
                TextReader reader = reflect.GetResources().CreateReader(fstream);
                bool res = ParseOptim(reader);
                fstream.Close();
                return res;
            }
            catch (IOException ex)
            {
                GetMessageWriter().WriteLine(ex.Message);
                return false;
            }       
        }

        /// <summary>
        /// Remove the metadatas of rules and rete.
        /// </summary>
        /// <param name="fromRules">[in]: indicates whether the metadata is removed from rule</param>
        /// <param name="fromRete">[in]: indicates whether the metadata is removed from rete</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void RemoveMetadata(bool fromRules, bool fromRete)
        {
            int n = packages.Count;
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                pkg.RemoveMetadata(fromRules, fromRete);
            }
            // The network's metadata is cut only when removal from the RETE is asked for and a
            // network exists.
            if (fromRete && network != null)
                network.CutMetadata();
        }

        /// <summary>
        /// Remove the metadatas of rules and rete
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveMetadata()
        {
            RemoveMetadata(true, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal void CheckJitRules(RuleBase[] rules)
        {
            int arity = rules.Length;
            for (int i = 0; i < arity; i++)
            {
                RuleBase rule = rules[i];
                // The first rule without metadata stops the check with an exception naming that
                // rule.
                if (!rule.HasMetadata())
                {
                    string rulename = rules[i].GetName();
                    throw new InvalidOperationException("Error : Rule " + rulename + " has no metadata and thus cannot be jitted");
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal IList CompileJITTasks()
        {
            // Returns an empty list, not null, for business models or when
            // "ilog.rules.engine.noExecution" is true. That lets callers read Count without a null
            // check.
            if (reflect.GetKind() == IlrObjectModel_Constants.Kind.BUSINESS ||
                GetBooleanProperty("ilog.rules.engine.noExecution", false))
                return new ArrayList(0);

            ArrayList res = new ArrayList();
            int n = packages.Count;
            for (int p = 0; p < n; p++)
            {
                IlrPackage pkg = (IlrPackage)packages[p];
                if (pkg.taskset != null)
                {
                    IList messages = pkg.CompileJITTasks();
                    res.AddRange(messages);
                }
            }
            return res;
        }

        /// <summary>
        /// Compile a task's rules into the rete.
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="contextsNotified"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void CompileToNetwork(RuleBase[] rules, bool contextsNotified)
        {
            int n = rules.Length;
            for (int ruleIndex = 0; ruleIndex < n; ruleIndex++)
            {
                RuleBase rule = rules[ruleIndex];
                // Rules that already have a node in the network are skipped, so calling this again
                // does not add a rule twice.
                if (rule.ruleNode == null)
                {
                    network.AddRuleInternal(rules[ruleIndex],
                                    contextsNotified,
                                    false);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleBase[] ApplyRuleOverriding(RuleBase[] arrayRules)
        {
            IlrRuleOverridingGraph graph = this.GetRuleOverridingGraph();

            // With no overriding graph every rule is kept. Otherwise the result keeps the input
            // order, minus rules whose group was dropped.
            if (graph == null)
                return arrayRules;

            ArrayList ruleGroups = GetGroups(arrayRules);
            HashedSet hset = graph.ApplyOverridingRelations(ruleGroups);
            int ruleArraySize = arrayRules.Length;
            ArrayList selection = new ArrayList();
            for (int i = 0; i < ruleArraySize; i++)
            {
                RuleBase r = arrayRules[i];
                // The group comes from the rule property "ilog.rules.group". A rule whose group is
                // unknown resolves to a null group.
                string groupName = (string)r.GetPropertyValue("ilog.rules.group");
                IlrGroup group = GetGroup(groupName);
                if (Collections.Contains(group, hset))
                    Collections.Add(selection, r);
            }
            int selectionSize = selection.Count;
            RuleBase[] selected = new RuleBase[selectionSize];
            Collections.ToArray(selection, selected);
            return selected;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList GetGroups(RuleBase[] rules)
        {
            ArrayList ruleGroups = new ArrayList();
            for (int i = 0; i < rules.Length; i++)
            {
                RuleBase r = (RuleBase)rules[i];
                string groupName = (string)r.GetPropertyValue("ilog.rules.group");
                IlrGroup group = GetGroup(groupName);
                // Each group is listed once, in the order of first appearance.
                if (!ruleGroups.Contains(group))
                    Collections.Add(ruleGroups, group);
            }
            return ruleGroups;
        }

        /// <summary>
        /// Compile a task's rules into what is needed for the task to execute, helper for the dynamicaly updated ruleset case.
        /// </summary>
        /// <param name="task"></param>
        /// <param name="rules"></param>
        /// <param name="format"></param>
        /// <param name="stream"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void CompileTaskImpl(IlrRuleTask task, RuleBase[] rules, string format, Stream stream)
        {
            int algorithm = task.algorithm;
            // Only algorithm 1 with the sequential jar format can be compiled to a stream.
            // Anything else throws ArgumentException.
            if (algorithm == 1 && format.Equals(SEQUENTIAL_JAR))
            {
                InitJITFramework(task.GetType());
                ruleTaskImplFactory.Compile(task, rules, stream);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Generate a task's implementation by jitting it.
        /// </summary>
        /// <param name="task"></param>
        /// <param name="rules"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrTaskImpl GenerateTaskImpl(IlrRuleTask task, RuleBase[] rules)
        {
            Object ret = new AnonymousCallable15(task, rules, this).Run();
            return (IlrTaskImpl)ret;
        }

        /// <summary>
        /// Initializes the JIT compilation framework.
        /// <br>
        /// <b>Do not use</b>.
        /// </summary>
        /// <param name="clazz"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void InitJITFramework(System.Type clazz)
        {
            // Set-up happens once. A second call, even with another task type, keeps the first
            // context and factory.
            if (taskImplContext != null)
                return;

            taskImplContext = new IlrTaskImplContext();
            taskImplContext.SetTaskImplFactoryClassName(clazz, IlrMeta.ILR_SEQ_FACTORY);
            if (ruleTaskImplFactory == null)
                ruleTaskImplFactory = taskImplContext.NewTaskImplFactory(clazz, this);
        }

        #region Ruleset variables
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void NotifyRulesetVariables()
        {
            IlrRulesetFactory factory = BuildFactoryWithVariables();
            if (network != null)
                network.NotifyRulesetVariables(factory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            private void NotifyRulesetVariablesCalculation()
        {
            if (network != null)
                network.NotifyRulesetVariablesCalculation();
        }
        #endregion

        /// <summary>
        /// Optimize the ruleset for fast execution.
        /// <br>
        /// <b>Warning</b>: This method <b>must not</b> be called <b>twice</b> and calling it renders
        /// the ruleset unusable for subsequent parsing.
        /// </summary>
        /// <param name="config">[in]: the optimization configuration to use, can be null if the default
        /// configuration is okay.</param>
        /// <returns><tt>true</tt> if the ruleset is already locked, <tt>false</tt> if there is no network,
        /// else the result of the network optimization</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Optimize(IlrRulesetOptimConfig config)
        {
            // Without a network nothing can be optimized. A second call returns true without
            // optimizing again.
            if (network == null)
                return false;
            if (IsLocked())
                return true;
            if (config == null)
                config = new IlrRulesetOptimConfig();
            // The lock is set before the network optimizes. From then on, adding, removing or
            // replacing rules, merging, and parsing all throw IlrRulesetLockedException.
            locked = true;
            return network.OptimizeRuleset(config.wmModifiedByCode, config.hasherGeneration);
        }

        /// <summary>
        /// Tests if the ruleset is locked.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsLocked()
        {
            return locked;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CheckUnlocked()
        {
            if (locked)
                throw new IlrRulesetLockedException();
        }

        #region Static getter and private methods

        #region Import methods

        /// <summary>
        /// Adds a class to the set of imports.
        /// </summary>
        /// <param name="clazz"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddImport(IlrReflectClass clazz)
        {
            parser.AddImportClass(clazz);
        }

        /// <summary>
        /// Removes a class from the set of imports.
        /// </summary>
        /// <param name="clazz"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]

            public void RemoveImport(IlrReflectClass clazz)
        {
            parser.RemoveImportClass(clazz);
        }

        /// <summary>
        /// Clears all the import class list, of the ruleset.
        /// This method only alters current parsing and has no effect on already parsed rules (and thus their compilation).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void ResetImports()
        {
            parser.ResetImports();
        }

        /// <summary>
        /// Find and returns a class imported in this ruleset.
        /// This method is used for example to find the appropriate class
        /// for qualifying unqualified function calls.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrReflectClass FindImport(String name)
        {
            return parser.FindImportClass(name);
        }

        #endregion

        #region Versioning methods

        [EditorBrowsable(EditorBrowsableState.Never)]
            private static String GetProductVersion()
        {
            return "7.0.0.6";
        }
        #endregion

        /// <summary>
        /// Whether to report unknown ruleset artifacts as errors or not.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsUnknownArtifactAnError()
        {
            return isUnknownArtifactAnError;
        }

        /// <summary>
        /// Whether to report unknown ruleset artifacts as errors or not.
        /// </summary>
        /// <param name="unknownArtifactAnError"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetUnknownArtifactAnError(bool unknownArtifactAnError)
        {
            this.isUnknownArtifactAnError = unknownArtifactAnError;
        }
        #endregion

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetCallingModule(string module)
        {
        }

        /// <summary>
        /// Returns a new instance of a RuleSet whose context class is RuleEngineBase.
        /// </summary>
        public RuleSetBase() :
            this(Helper.GetNativeType("ILOG.Rules.RuleEngineBase"))
        {
        }







        #region .NET

        /// <summary>
        /// This method compiles the ruleset + rules source string.
        /// </summary>
        /// <param name="chunk">[in]: the ruleset source + rules source string.</param>
        /// <returns>false if an error occurs, true otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool LoadCompiledCode(string chunk)
        {
            return ParseString(chunk);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void RemoveRules(string[] names)
        {
            // A null array does nothing. Names without a matching rule are skipped.
            if (names != null)
            {
                RuleBase r;
                foreach (string name in names)
                {
                    r = GetRule(name);
                    if (r != null)
                    {
                        RemoveRule(r);
                    }
                }
            }
        }

        /// <summary>
        /// Method used to decode identifiers encoded by the generator.
        /// By default, this method just returns the identifier.
        /// </summary>
        /// <param name="identifier">The identifier to decode</param>
        /// <returns>The decoded identifier</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual string DecodeIdentifier(string identifier)
        {
            return identifier;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void LoadFrom(string baseName, Assembly assembly, string rulesetKey)
        {
            ResourceManager rm = new ResourceManager(baseName, assembly);
            string ruleset = rm.GetString(rulesetKey);
            string rule = null;

            string key;
            // The resource under rulesetKey is a semicolon-separated list of resource keys, each
            // naming rule text. For "a;b;c", the text under a and b is parsed in the loop and c
            // after it. Empty text is skipped, and the first failed parse throws with the parser's
            // errors.
            int c = ruleset.IndexOf(";");
            while (c >= 0)
            {
                key = ruleset.Substring(0, c);
                rule = rm.GetString(key);

                // Text that is the empty string is not parsed. A null from a missing key is still
                // passed to ParseString.
                if (String.Empty != rule && !ParseString(rule))
                {
                    throw new ParsingException(String.Format("An error has occured while loading: {0}", rule), parser.GetErrors());
                }
                ruleset = ruleset.Substring(c + 1);
                c = ruleset.IndexOf(";");
            }

            rule = rm.GetString(ruleset);
            if (String.Empty != rule && !ParseString(rule))
            {
                throw new ParsingException(String.Format("An error has occured while loading: {0}", rule), parser.GetErrors());
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void LoadAssemblies(string baseName, Assembly assembly, string assemblyKey)
        {
            ResourceManager rm = new ResourceManager(baseName, assembly);
            String assemblies = rm.GetString(assemblyKey);

            if (assemblies == null)
                return;

            try
            {
                // Assembly names are separated by semicolons, and the last one follows the final
                // separator. Any load failure is rethrown as a SystemException naming the key,
                // assembly and resource.
                int c = assemblies.IndexOf(";");

                while (c >= 0)
                {
                    AssemblyLoader.LoadAssembly(assemblies.Substring(0, c));
                    assemblies = assemblies.Substring(c + 1);
                    c = assemblies.IndexOf(";");
                }

                AssemblyLoader.LoadAssembly(assemblies);

            }
            catch (Exception)
            {
                throw new SystemException(String.Format("An error has occured while loading the assemblies: {0} within the assembly {1}, resource: {2}",
                    assemblyKey, assembly, baseName));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected RuleSetBuilder CreateRuleSetBuilder()
        {
            // The builder starts from the same parsing factory as text parsing, so built rules can
            // refer to existing functions, variables and packages.
            return new RuleSetBuilder(this.contextValue.type, GetParsingFactory());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            protected bool LoadRuleSet(RuleSetBuilder builder)
        {
            return ParseFactory(builder.GetRulesetFactory());
        }

        /// <summary>
        /// Compiles a task's code to prepare it for execution.
        /// </summary>
        /// <returns>A null string upon success, else the cause of the failure, may that be target or source related</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
            public string CompileJITTask(IlrRuleTask task)
        {
            // A business object model is never compiled or executed here, so every task counts as
            // compiled successfully.
            if (reflect.GetKind() == IlrObjectModel_Constants.Kind.BUSINESS)
            {
                return null;
            }

            // A task with a rule selector but no scope yet has nothing to compile. It returns
            // success without touching task.rules.
            if (task.ruleSelector != null && task.scope == null)
                return null;

            RuleBase[] rules = null;
            if (task.ruleSelector == null)
            {
                rules = task.GetRules();
            }
            else
            {
                ArrayList ruleslist = task.GetRulesInScope();
                int size = ruleslist.Count;
                rules = new RuleBase[size];
                rules = (RuleBase[])ruleslist.ToArray(typeof(RuleBase));
            }

            // Overriding is applied before the rules are stored on the task. task.rules therefore
            // holds only the rules whose group survives the overriding graph, not the full
            // selection.
            RuleBase[] remainingRules = ApplyRuleOverriding(rules);
            task.rules = remainingRules;

            int algorithm = task.algorithm;
            // Algorithm 0 compiles into the shared RETE network. Other algorithms are jitted
            // unless matchOnValue is set, in which case nothing is compiled here.
            if (algorithm == ALGO_RETE)
            {
                CompileToNetwork(remainingRules, true);
            }
            else if (task.matchOnValue != null)
                return null;
            else
            {
                InitJITFramework(task.GetType());
                IlrTaskImpl impl = GenerateTaskImpl(task, remainingRules);
                // A null implementation is reported as an error only when the factory recorded
                // errors, and only the first message is returned. If impl is null with no errors,
                // the task gets a null implementation and the method returns null as success.
                if (impl == null && ruleTaskImplFactory.HasErrors())
                    return ruleTaskImplFactory.GetErrorAt(0);
                else
                    task.SetTaskImpl(impl);
            }
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetApplication(String samAppName)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool CheckLicense()
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public static bool IsAfterCurrentDate(String s)
        {
            return true;
        }

        private static int GetMonth(String str)
        {
            String tmp = str.ToLower();
            if (tmp.Equals("jan"))
                return 0;
            if (tmp.Equals("feb"))
                return 1;
            if (tmp.Equals("mar"))
                return 2;
            if (tmp.Equals("apr"))
                return 3;
            if (tmp.Equals("may"))
                return 4;
            if (tmp.Equals("jun"))
                return 5;
            if (tmp.Equals("jul"))
                return 6;
            if (tmp.Equals("aug"))
                return 7;
            if (tmp.Equals("sep"))
                return 8;
            if (tmp.Equals("oct"))
                return 9;
            if (tmp.Equals("nov"))
                return 10;
            if (tmp.Equals("dec"))
                return 11;
            throw new FormatException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            public bool GetBooleanProperty(string propname, bool def)
        {
            // A string property is parsed with Boolean.Parse, so only "true" or "false" in any
            // case is accepted. Resource values must already be boxed booleans. The last fallback
            // is the application settings, not a system property.
            object o = properties.Get(propname, null);
            if (o != null)
            {
                if (o is String)
                {
                    return Boolean.Parse((String)o);
                }
                else
                {
                    return (Boolean)o;
                }
            }
            o = GetResources().Get(propname, null);
            if (o != null)
            {
                return (Boolean)o;
            }
            o = GetReflect().GetResources().Get(propname, null);
            if (o != null)
            {
                return (Boolean)o;
            }
            return IlrResources.GetCurrentConfiguration().GetBoolFromAppSettings(propname, def);
        }

        #endregion .NET

        /// <summary>
        /// Read-only iterator over the rules of a ruleset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class AnonymousIterator : IIterator
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IIterator f_rules;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasNext()
            {
                return f_rules.HasNext();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Next()
            {
                return f_rules.Next();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Remove()
            {
                // Removal is refused, so callers cannot change the rule list through this
                // iterator.
                throw new System.NotSupportedException();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public AnonymousIterator(IIterator allRules)
            {
                f_rules = allRules;
            }
        }

        /// <summary>
        /// Builds the implementation of a compiled task from a stream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class AnonymousCallable23
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleSetBase outer_IlrRuleset;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrCompiledTask f_task;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly System.IO.Stream f_stream;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrReflect f_reflect;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrCompiledTaskRefactoring f_refactoring;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                // A factory that reports errors yields null, even if it also produced an object.
                IlrTaskImplFactory factory = outer_IlrRuleset.ruleTaskImplFactory;
                IlrTaskImpl result = factory.NewTaskImpl(f_task, f_stream, f_reflect, f_refactoring);
                if (factory.HasErrors())
                {
                    return null;
                }
                return result;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public AnonymousCallable23(IlrCompiledTask task, System.IO.Stream stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring,
                                  RuleSetBase ilrRuleset)
            {
                outer_IlrRuleset = ilrRuleset;
                f_task = task;
                f_stream = stream;
                f_reflect = reflect;
                f_refactoring = refactoring;
            }
        }

        /// <summary>
        /// Initializes the JIT framework and generates a rule task implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class AnonymousJitCallable
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleSetBase outer_IlrRuleset;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrRuleTask f_task;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleBase[] f_rules;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                // The framework is initialized before generation, because generation uses
                // ruleTaskImplFactory.
                outer_IlrRuleset.InitJITFramework(f_task.GetType());
                return outer_IlrRuleset.GenerateTaskImpl(f_task, f_rules);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public AnonymousJitCallable(IlrRuleTask task, RuleBase[] remainingRules, RuleSetBase ilrRuleset)
            {
                outer_IlrRuleset = ilrRuleset;
                f_task = task;
                f_rules = remainingRules;
            }
        }

        /// <summary>
        /// Generates the implementation of a rule task from its rules.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class AnonymousCallable15
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleSetBase outer_IlrRuleset;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrRuleTask f_task;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleBase[] f_rules;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                IlrTaskImplFactory factory = outer_IlrRuleset.ruleTaskImplFactory;
                object val = f_task.GetProperty("ilog.rules.engine.sequential.fastpath");
                int a = f_task.GetOrdering();
                // The sort applies only when ordering is 2 and the task property
                // "ilog.rules.engine.sequential.fastpath" is a boxed true. Array.Sort works in
                // place, so the rules array handed in by the caller is reordered too, and the task
                // keeps that same array as task.rules.
                if (a == 2 && val != null && ((System.Boolean)val))
                {
                    Array.Sort((Array)f_rules, new IlrRuleTask.PriorityComparator());
                }
                IlrTaskImpl result = factory.NewTaskImpl((TaskBase)f_task, f_rules);
                if (factory.HasErrors())
                {
                    return null;
                }
                return result;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public AnonymousCallable15(IlrRuleTask task, RuleBase[] rules, RuleSetBase ilrRuleset)
            {
                outer_IlrRuleset = ilrRuleset;
                f_task = task;
                f_rules = rules;
            }
        }
    }
}
