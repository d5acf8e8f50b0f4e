/*
 * Acts as a rule engine context. It attaches to a ruleset's network and owns the working memory,
 * the rule engine, the ruleflow task engine and the arrays that hold ruleset in, out and local
 * variables, and it exposes insert, retract, update, fire and execute operations over them.
 * Construction and SetRuleset follow the same path: check the context class, attach to the
 * network, build helpers and bindings, create the engine, explore the ruleflow, then possibly run
 * the initial actions. Ruleflow runs go through the task engine, which calls back into per-task
 * tables here for selected rules, agenda filters and compiled task implementations; ruleflow
 * resets prune or clear those tables. Results come from GetReturnValues, which reads the in and
 * out arrays plus the fired rule count. Most state-changing members are synchronized on the
 * instance, and the events use compare-and-swap loops on their backing fields.
 */
using System.Reflection;

namespace ILOG.Rules
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Security;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Engine.Base;
	using ILOG.CoreRuleEngine.Engine.Util;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Inset;
	using ILOG.CoreRuleEngine.Util;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.CoreRuleEngine.Util.Resources;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Reflect;
	using ILOG.J2CsMapping.IO;
	using ILOG.J2CsMapping.Util;
    /// <summary>
    /// Marked serializable; the private WriteObject and ReadObject methods below define the stream
    /// layout through the library's object stream types, writing only the network, the default
    /// fields and the engine.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RuleEngineBase
    {
        /// <summary>
        /// Writes the network before the default fields and the engine after them. ReadObject reads
        /// in exactly this order, so the three writes cannot be reordered without changing both
        /// methods the same way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.WriteObject(network);
            stream.DefaultWriteObject();
            stream.WriteObject(engine);
        }

        /// <summary>
        /// Restores the network first because GetRuleset reads the ruleset through it, and
        /// InitTransientData needs that ruleset to rebuild the executer, compiler, match contexts
        /// and dispatcher, which are not part of the stream. Only after that are the default fields
        /// and the engine read back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            network = (IlrNetwork)stream.ReadObject();
            InitTransientData();
            stream.DefaultReadObject();
            engine = (IlrEngine)stream.ReadObject();
            RuleSetBase ruleset = GetRuleset();
            // Rebuilds the executable taskset data inside the freshly made compiler, since that
            // data lives in transient state and was not serialized.
            InitRuleflow(ruleset);
            // Clearing this flag makes the next ResetTaskTables read the cacheRuleflowData
            // property from the ruleset again before it prunes or clears the per-task tables.
            cacheRuleflowDataInitialized = false;
            // When the network does not keep its attached contexts in the stream, the restored
            // context registers itself with the network again.
            if (network.dontSerializeAttachedContexts)
            {
                network.AddContext(this);
            }
        }

        /// <summary>
        /// Rebuilds every helper that depends on the current ruleset and is not part of the
        /// serialized state; Initialize and ReadObject both call it after network has been set. The
        /// order follows dependencies: the compiler needs the executer, the match contexts need the
        /// adapter and the dispatcher, and the bindings and initial actions need the compiler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            RuleSetBase ruleset = GetRuleset();
            //// Transient data.
            IlrReflect reflect = ruleset.GetReflect();
            execSupport = reflect.GetExecSupport();
            InitOut(reflect.GetResources());
            // A fresh handler list starts with the shared default handler, so notes reach the Out
            // writer until RemoveNoteHandler or RemoveAllNoteHandlers takes it away.
            noteHandlers = new List<IlrNoteHandler>();
            ILOG.J2CsMapping.Collections.Generics.Collections.Add<IlrNoteHandler, IlrNoteHandler>(noteHandlers, GetDefaultNoteHandler());
            // Reset so that the next GetOptimizerProtected call looks the optimizer up again for
            // this ruleset.
            optimizerInitDone = false;
            executer = new IlrFunctionExecuter(this);
            execCompiler = new IlrExecCompiler(executer, ruleset.GetLookupTablePool());
            adapter = new IlrExecAdapter(this);
            eventDispatcher = new IlrEventDispatcher(this);
            eclipseDebugger = null;
            // Registers the dispatcher with the reflect layer, tries to attach a profiler tool and
            // connects a ToolEventDispatcher. The dispatcher must exist before the two match
            // contexts below are built around it.
            InitEventDispatcher();
            // matchContext is built with true and actionContext with false as the third argument;
            // debug notification is switched off on the matching context only.
            matchContext = new IlrMatchContext(adapter, eventDispatcher, true);
            matchContext.debugNotification = false;
            actionContext = new IlrMatchContext(adapter, eventDispatcher, false);
            // Binding actions and return-value locations are recreated empty before
            // MakeRulesetBindings, which clears the return locations and has the compiler build
            // the bindings again.
            rulesetBindingActions = new ArrayList();
            IlrExecCompiler cp = execCompiler;
            returnValueLocations = new ArrayList();
            MakeRulesetBindings();
            collectValuesObjects = null;
            // Class lists come from the ruleset, and functions are built for both values of
            // GetAllFunctions' flag, false first and then true.
            cp.MakeRulesetClassList(this, ruleset.classList, ruleset.instanceList);
            executer.MakeFunctions(ruleset.GetAllFunctions(false));
            executer.MakeFunctions(ruleset.GetAllFunctions(true));
            // Compiles the network's initial rule into initialActions. A null initial rule leaves
            // initialActions null, which turns InternalExecuteInitialRule into a no-op.
            SetInitialRule(network.initialRule);
        }

        /// <summary>
        /// One IlrExecRhsVariable per ruleset binding. Bit 2 of modifier marks an in parameter and
        /// bit 4 an out parameter, and neither bit marks a local variable; index is the slot in the
        /// matching array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList rulesetBindingActions = new ArrayList();

        /// <summary>
        /// Maps each in parameter name to its slot in inGlobalObjects. ComputeRulesetBindings fills
        /// it, and SetParameters reads it to reject unknown names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable rulesetParameters = new Hashtable();

        /// <summary>
        /// Same slots as rulesetParameters, keyed by the fully qualified parameter name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable rulesetFQNParameters = new Hashtable();

        /// <summary>
        /// Special locations whose values GetReturnValues reports. AddReturnValueLocation fills the
        /// list, and MakeRulesetBindings clears it first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList returnValueLocations = new ArrayList();

        /// <summary>
        /// Entries read by ComputeClassInstances: each one is either a single IlrExecValue yielding
        /// a collection or a list of IlrExecValue items.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList classList = new ArrayList();

        /// <summary>
        /// Construct a rule engine context with the given ruleset.
        /// </summary>
        /// <param name="ruleset">the ruleset</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleEngineBase(RuleSetBase ruleset) : this()
        {
            // The chained parameterless constructor has already initialized the context once with
            // a ruleset built from GetType(); this call then initializes it again with the given
            // ruleset.
            Initialize(ruleset);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleEngineBase(RuleSetBase ruleset, Boolean pooling) : this()
        {
            // Set before Initialize because DoesExecuteInitialRule, at the end of Initialize,
            // skips the initial actions when pooling is true.
            this.pooling = pooling;
            Initialize(ruleset);
        }

        /// <summary>
        /// Builds a new working memory bound to the current ruleset's reflect layer; Initialize
        /// stores it in memory before the engine is created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrContextMem MakeContextMem()
        {
            return new IlrContextMem(GetRuleset().GetReflect());
        }

        /// <summary>
        /// Build a rule context with default ruleset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleEngineBase(int code) : this()
        {
            // Builds a default ruleset from the runtime type of the context and initializes with
            // it, on top of the initialization already done by the chained constructor.
            RuleSetBase ruleset = new RuleSetBase(GetType());
            Initialize(ruleset);
        }

        /// <summary>
        /// Get the event dispatcher.
        /// </summary>
        /// <returns>the event dispatcher</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEventDispatcher GetEventDispatcher()
        {
            return eventDispatcher;
        }

        /// <summary>
        /// Get the exec support defined for this context.
        /// </summary>
        /// <returns>exec support</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecXOMSupport GetExecSupport()
        {
            return execSupport;
        }

        /// <returns>the executer</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionExecuter GetExecuter()
        {
            return executer;
        }

        /// <summary>
        /// Gets the engine associated to this context.
        /// </summary>
        /// <returns>the engine</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEngine GetEngine()
        {
            return engine;
        }

        /// <summary>
        /// Tool management is delegated to the dispatcher. These methods lock the context so they
        /// do not interleave with the other synchronized engine operations.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectTool(IlrTool tool)
        {
            return eventDispatcher.ConnectTool(tool);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectTool(IlrToolFactory toolFactory)
        {
            // A null name is passed explicitly; the cast selects the (factory, name) overload.
            return ConnectTool(toolFactory, (String)null);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectTool(IlrToolFactory toolFactory, String name)
        {
            return eventDispatcher.ConnectTool(toolFactory, name);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetConnectedToolNumber()
        {
            return eventDispatcher.GetConnectedToolNumber();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisconnectTool(int toolID)
        {
            eventDispatcher.DisconnectTool(toolID);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisconnectTools()
        {
            eventDispatcher.DisconnectTools();
        }

        /// <summary>
        /// Prints a message. This allows to send notes from a rule or from a rule flow action.
        /// </summary>
        /// <param name="note">the message to print</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Note(String note)
        {
            // Each handler receives the context and the message in list order. With only the
            // default handler in place, the note is written as one line to Out.
            foreach (IlrNoteHandler handler in noteHandlers)
            {
                handler.Note(this, note);
            }
        }

        /// <summary>
        /// Adds an object to the note handler list. All the note handlers are invoked during
        /// the rule execution, when the <code>Note</code> method is called, either from an action
        /// part of a rule or the action part of a <code>RuleTask</code>.
        /// </summary>
        /// <param name="handler">the new note handler</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddNoteHandler(IlrNoteHandler handler)
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Add<IlrNoteHandler, IlrNoteHandler>(noteHandlers, handler);
        }

        /// <summary>
        /// Removes the object from the note handler list.
        /// </summary>
        /// <param name="handler">the note handler to remove</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveNoteHandler(IlrNoteHandler handler)
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Remove<IlrNoteHandler>(noteHandlers, handler);
        }

        /// <summary>
        /// Removes all note handlers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveAllNoteHandlers()
        {
            ILOG.J2CsMapping.Collections.Generics.Collections.Clear<IlrNoteHandler>(noteHandlers);
        }

        /// <summary>
        /// Shared by every context. Its Note writes to the Out writer of the context passed in, so
        /// setting Out on a context redirects that context's default notes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrNoteHandler DEFAULT_NOTE_HANDLER
            = new OutNoteHandler(Console.Out);

        /// <returns>the default note handler</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrNoteHandler GetDefaultNoteHandler()
        {
            return DEFAULT_NOTE_HANDLER;
        }

        /// <summary>
        /// Sets a ruleset into the context.
        /// </summary>
        /// <param name="ruleset">the ruleset to set</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRuleset(RuleSetBase ruleset)
        {
            // Passing true lets SetRuleset finish with DoesExecuteInitialRule, which runs the
            // initial actions when its conditions allow.
            SetRuleset(ruleset, true);
        }

        /// <summary>
        /// Sets a ruleset into the context.
        /// </summary>
        /// <param name="ruleset">the ruleset to set</param>
        /// <param name="exInitialRule">if true, executes the initial rule</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRuleset(RuleSetBase ruleset, bool exInitialRule)
        {
            // A ruleset names the context class it was built for, and a context that is not an
            // instance of that class is rejected before any state changes.
            Type contextClass = ruleset.GetContextClass();
            if (!contextClass.IsInstanceOfType(this))
            {
                throw new IlrBadContextException(
                    GetType(), contextClass);
            }
            // Clears the previous binding actions and variable arrays without notifying tools; the
            // dispatcher hears about the new variables in NotifyRulesetVariables below.
            ClearRuleset(false);
            // A new task engine drops the previous ruleflow state, including its main task, so
            // InitRuleflow below takes the new ruleset's main task.
            taskEngine = new IlrTaskEngine(this);
            // Detaches from the old network before attaching to the new one. GetRuleset reads
            // through this.network, so every following call sees the new ruleset.
            this.network.RemoveContext(this);
            IlrNetwork network = (IlrNetwork)ruleset.network;
            this.network = network;
            network.AddContext(this);
            // Forces the optimizer to be looked up again for the new ruleset.
            optimizerInitDone = false;
            rulesetBindingActions = new ArrayList();
            IlrExecCompiler cp = execCompiler;
            // Rebuilds the binding actions with slot counters at zero and notifies tools. Their
            // values are computed later by NotifyRulesetVariablesCalculation, after the class
            // lists and functions have been built.
            NotifyRulesetVariables();
            cp.MakeRulesetClassList(this, ruleset.classList, ruleset.instanceList);
            executer.MakeFunctions(ruleset.GetAllFunctions(false));
            executer.MakeFunctions(ruleset.GetAllFunctions(true));
            NotifyRulesetVariablesCalculation();
            SetInitialRule(network.initialRule);
            // A new engine is built for the new network and its rules are initialized; the working
            // memory object in memory is kept.
            engine = new IlrEngine(this);
            engine.InitRules();

            InitRuleflow(ruleset);
            InitCacheRuleflowData(ruleset);
            // With exInitialRule false, the initial actions are left for the caller to run.
            if (exInitialRule)
            {
                DoesExecuteInitialRule();
            }
        }

        /// <summary>
        /// Initializes the context with the ruleset.
        /// </summary>
        /// <param name="ruleset">the ruleset to use</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(RuleSetBase ruleset)
        {
            // Same context class check as SetRuleset.
            Type contextClass = ruleset.GetContextClass();
            if (!contextClass.IsInstanceOfType(this))
            {
                throw new IlrBadContextException(
                    GetType(), contextClass);
            }

            // network must be set first, because GetRuleset, used by InitTransientData and every
            // later step, reads the ruleset from it.
            IlrNetwork network = (IlrNetwork)ruleset.network;
            this.network = network;
            network.AddContext(this);

            InitTransientData();
            taskEngine = new IlrTaskEngine(this);
            // Fills the in, out and local arrays with initial values and records in parameter
            // names, from the binding actions that InitTransientData just built.
            ComputeRulesetBindings();
            // The working memory is created before the engine, which is built next around this
            // context.
            memory = MakeContextMem();
            engine = new IlrEngine(this);
            engine.InitRules();
            InitRuleflow(ruleset);
            InitCacheRuleflowData(ruleset);
            // Runs the initial actions right away only when the ruleset has no in variables,
            // pooling is off and no ruleflow is used.
            DoesExecuteInitialRule();
        }

        /// <summary>
        /// Sets a ruleflow.
        /// </summary>
        /// <param name="ruleset">the ruleset to use</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitRuleflow(RuleSetBase ruleset)
        {
            // Makes two full passes over all packages: the first registers every taskset, and the
            // second builds the references between tasks, so a task can refer to one from a later
            // package. currentPackage is set only for the duration of each call.
            IlrPackage[] packages = ruleset.GetPackages();
            int count = packages.Length;
            //// 1) Examine the taskset tree and put them in execTaskset table.
            //// 2) Build tasks references. As action tasks reference to execTask,
            ////    the taskset tree has to be explored.
            for (int p = 0; p < count; p++)
            {
                IlrTaskset taskset = packages[p].GetTaskset();
                if (taskset != null)
                {
                    execCompiler.currentPackage = packages[p];
                    execCompiler.TasksetFirstPassExploration(taskset);
                    execCompiler.currentPackage = null;
                }
            }
            for (int p = 0; p < count; p++)
            {
                IlrTaskset taskset = packages[p].GetTaskset();
                if (taskset != null)
                {
                    execCompiler.currentPackage = packages[p];
                    execCompiler.TasksetSecondPassExploration(taskset);
                    execCompiler.currentPackage = null;
                }
            }
            // Drops the compiler's temporary exploration tables once both passes are done.
            execCompiler.ClearTasksetExplorationEnv();
            //// 3)Overwrites the static main task
            if (taskEngine.GetMainTask() == null)
            {
                // With no main task yet, for example after SetRuleset created a new task engine,
                // the ruleset's main task is taken.
                taskEngine.SetMainTask(ruleset.GetMainTask());
            }
            else
            {
                // Otherwise the stored main task is looked up again by name in its package and
                // replaced when the package returns a different object, so the main task matches
                // the package's current instance.
                TaskBase task = taskEngine.GetMainTask();
                IlrPackage pack = task.GetPackage();
                TaskBase tmp = pack.GetTask(task.GetName());
                if ((Object)task != (Object)tmp)
                {
                    taskEngine.SetMainTask(tmp);
                }
            }
            // Evaluates rule task domain expressions into scopes now that the executable rule
            // tasks exist.
            ComputeRuleTaskDomains();
            //// 4) Notifies the introspection layer of the tasksets
            for (int p = 0; p < count; p++)
            {
                // Tools are told about each package's taskset after all tasksets are prepared.
                IlrTaskset taskset = packages[p].GetTaskset();
                eventDispatcher.NotifyAddTaskset(taskset);
            }
        }

        /// <summary>
        /// Runs only when the ENGINE_PROFILER_PROPERTY environment variable is set, and passes its
        /// value to the report. The listener is cast to IlrEngineProfiler, and any failure,
        /// including a failed cast, is printed to standard error instead of propagating.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void NotifyEngineListenerEnd()
        {
            String prop = Environment.GetEnvironmentVariable(ENGINE_PROFILER_PROPERTY);
            if (prop != null)
            {
                try
                {
                    ((IlrEngineProfiler)listener).GenerateReport(this, prop);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Same guard as NotifyEngineListenerEnd; initializes the profiler listener and prints any
        /// failure to standard error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void NotifyEngineListenerBegin()
        {
            String prop = Environment.GetEnvironmentVariable(ENGINE_PROFILER_PROPERTY);
            if (prop != null)
            {
                try
                {
                    ((IlrEngineProfiler)listener).Initialize();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// When the environment variable is set, instantiates the default profiler type by
        /// reflection and lets it connect itself to this context. A missing type, a target failure
        /// or a security refusal is ignored silently, and access and other failures are printed, so
        /// profiler problems never escape this method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ConnectEngineProfiler()
        {
            try
            {
                if (Environment.GetEnvironmentVariable(ENGINE_PROFILER_PROPERTY) != null)
                {
                    Type profiler = Helper.GetNativeType(IlrMeta.ILR_DEFAULT_PROFILER);
                    IlrEngineProfiler obj =
                        (IlrEngineProfiler)Activator.CreateInstance(profiler);
                    obj.Connect(this);
                }
            }
            catch (TypeLoadException)
            {
                // It must not be necessary to trace that we didn't find the profiler tool
            }
            catch (MemberAccessException e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }
            catch (TargetException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetEclipseDebugger()
        {
            return eclipseDebugger;
        }

        /// <summary>
        /// Activation creates the debugger object once, through the static CreateEclipseDebugger
        /// factory that takes the context, and adds it to the dispatcher's connected tools; load
        /// and invocation failures leave it unconnected. Deactivation only removes it from the
        /// dispatcher and keeps the object, so a later activation reuses it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDebuggerActivation(bool activate)
        {
            if (activate)
            {
                try
                {
                    if (eclipseDebugger == null)
                    {
                        Type tool = Helper.GetNativeType(IlrMeta.ILR_ECLIPSE_DEBUGGER);
                        MethodInfo make = Helper.GetMethod(tool, "CreateEclipseDebugger", new Type[] { Helper.GetNativeType(IlrMeta.ILR_CONTEXT) });
                        eclipseDebugger = Helper.Invoke(make, null, new Object[] { this });
                    }
                    eventDispatcher.AddConnectedTool(eclipseDebugger);
                }
                catch (TypeLoadException)
                {
                }
                catch (AmbiguousMatchException e)
                {
                    Console.Error.WriteLine(e.StackTrace);
                }
                catch (MemberAccessException e)
                {
                    Console.Error.WriteLine(e.StackTrace);
                }
                catch (TargetInvocationException)
                {
                }
            }
            else if (eclipseDebugger != null)
            {
                eventDispatcher.RemoveConnectedTool(eclipseDebugger);
            }
        }

        /// <summary>
        /// Connects the debugger only when the IlrEclipseDebugger environment variable is exactly
        /// the string true. Reflection exceptions are not caught here and reach the caller.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ConnectEclipseDebugger()
        {
            String property = Environment.GetEnvironmentVariable("IlrEclipseDebugger");
            if (property == null || !property.Equals("true"))
            {
                return;
            }
            Type tool = Helper.GetNativeType(IlrMeta.ILR_ECLIPSE_DEBUGGER);
            MethodInfo make = Helper.GetMethod(tool, "CreateEclipseDebugger", new Type[] { Helper.GetNativeType(IlrMeta.ILR_CONTEXT) });
            eclipseDebugger = Helper.Invoke(make, null, new Object[] { this });
            if (eclipseDebugger != null)
            {
                eventDispatcher.AddConnectedTool(eclipseDebugger);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreContext(this);
        }

        /// <summary>
        /// Gets the listener connected to the context (maybe <code>null</code>).
        /// </summary>
        /// <returns>the listener of the context, <code>null</code> if no listener is connected</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrContextListener GetListener()
        {
            return listener;
        }

        /// <summary>
        /// Sets a listener to the context.
        /// </summary>
        /// <param name="listener">the listener to set (can be <code>null</code>)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetListener(IlrContextListener listener)
        {
            // The listener is read by the profiler notification methods, which cast it to
            // IlrEngineProfiler.
            this.listener = listener;
        }

        /// <summary>
        /// Gets the current ruleset.
        /// </summary>
        /// <returns>the current ruleset</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleSetBase GetRuleset()
        {
            // The ruleset is not stored on the context. It comes from the attached network, so it
            // changes as soon as network is reassigned.
            return (RuleSetBase)network.ruleset;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalEnd()
        {
            Finalize();
        }

        /// <summary>
        /// Disconnects every tool, detaches from the network and unregisters the dispatcher from
        /// the reflect layer, undoing the registrations made by Initialize and InitEventDispatcher.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void Finalize()
        {
            eventDispatcher.DisconnectTools();
            network.RemoveContext(this);
            GetRuleset().GetReflect().RemoveListener(eventDispatcher);
        }

        /// <summary>
        /// Empties working memory and the agenda, rebuilds the variable arrays with default values,
        /// applies again the in parameters last given to SetParameters, resets the ruleflow and
        /// runs the initial actions. RestoreInValues must come after CleanRulesetVariables,
        /// otherwise the recomputed defaults would overwrite the restored values.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalReset()
        {
            eventDispatcher.NotifyReset();
            InternalRetractAll();
            firedRulesCount = 0;
            CleanRulesetVariables();
            RestoreInValues();
            InternalResetRuleflow();
            InternalExecuteInitialRule();
        }

        /// <summary>
        /// Prepares the context for reuse. Unlike InternalReset, it resets both match contexts
        /// directly, forgets the stored in parameters instead of restoring them, restores the
        /// ruleset's main task and does not run the initial actions.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetForPool()
        {
            eventDispatcher.NotifyReset();
            matchContext.Reset();
            actionContext.Reset();
            memory.ResetMemory();
            engine.Reset(false);
            firedRulesCount = 0;
            // ResetInValues runs before CleanRulesetVariables, so no in parameter from the
            // previous use survives this reset.
            ResetInValues();
            CleanRulesetVariables();
            InternalResetRuleflow();
            taskEngine.SetMainTask(GetRuleset().GetMainTask());
        }

        /// <summary>
        /// Like InternalReset, but without restoring stored in parameters; the caller decides
        /// whether the initial actions run again.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetToInitialState(bool executeInitActions)
        {
            eventDispatcher.NotifyReset();
            InternalRetractAll();
            firedRulesCount = 0;
            CleanRulesetVariables();
            InternalResetRuleflow();
            if (executeInitActions)
                InternalExecuteInitialRule();
        }

        /// <summary>
        /// Always throws. A rule or ruleflow action calls it to abort execution and carry obj out
        /// to the caller inside the exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Send(Object obj)
        {
            throw new IlrUserActionException(obj);
        }

        /// <summary>
        /// Same as Send(obj), with a message added to the exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Send(String message, Object obj)
        {
            throw new IlrUserActionException(message, obj);
        }

        /// <summary>
        /// Gets the exception handler.
        /// </summary>
        /// <returns>the exception handler</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExceptionHandler GetExceptionHandler()
        {
            return exceptionHandler;
        }

        /// <summary>
        /// Sets the exception handler.
        /// If a runtime exception occurs during the evaluation
        /// of a conditionial element, during the evaluation of a rule action,
        /// or during the execution of the initial action,
        /// the handler is used to manage it.
        /// </summary>
        /// <param name="handler">the handler</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExceptionHandler(IlrExceptionHandler handler)
        {
            exceptionHandler = handler;
        }

        /// <summary>
        /// Runs the compiled initial actions in order in a fresh match context set to setup mode,
        /// with no dispatcher, instead of actionContext. A runtime exception gets a setup stack
        /// element and goes to the exception handler only when a handler is set and the exception
        /// is a UserRuntimeException; otherwise it is rethrown. Either way, the remaining actions
        /// are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalExecuteInitialRule()
        {
            if (initialActions == null)
            {
                return;
            }
            IlrMatchContext mc = new IlrMatchContext(adapter, null, false);
            mc.SetSetupMode();
            int count = initialActions.Length;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    initialActions[i].Execute(mc);
                }
            }
            catch (IlrRuntimeException e)
            {
                e.AddStackElement(2, new String[] { "setup" });
                if (exceptionHandler == null || !(e is UserRuntimeException))
                {
                    throw e;
                }
                else
                {
                    exceptionHandler.HandleException((UserRuntimeException)e);
                }
            }
        }

        /// <summary>
        /// Each call builds a new interpreter and runs the named function with actionContext as its
        /// context.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object InvokeFunction(String name, Object[] arguments)
        {
            IlrInterpreter interpreter = new IlrInterpreter(this);
            return interpreter.InvokeFunction(name, arguments, actionContext);
        }

        /// <summary>
        /// Wraps arg as the single argument of the main function of the ruleset's default package;
        /// an array passed as arg stays one element and is not spread.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object InternalExecuteMain(Object arg)
        {
            Object[] arg3 = new Object[]{arg};
            return InvokeIlrMainFunction(GetRuleset().GetDefaultPackage(),
                arg3);
        }

        /// <summary>
        /// Looks the package up by name and runs its main function with arg as the single argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExecuteMain(String pkgName, Object arg)
        {
            RuleSetBase rset = GetRuleset();
            IlrPackage pkg = rset.GetPackage(pkgName);
            Object[] arg3 = new Object[]{arg};
            return InvokeIlrMainFunction(pkg, arg3);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Object InvokeIlrMainFunction(IlrPackage pkg, Object[] arguments)
        {
            IlrInterpreter interpreter = new IlrInterpreter(this);
            return interpreter.InvokeIlrMainFunction(pkg, arguments,
                actionContext);
        }

        /// <summary>
        /// The context clock and the engine's clock are changed together, and every time change
        /// goes through this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ChangeTime(long newTime)
        {
            time = newTime;
            engine.ChangeTime(newTime);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Time()
        {
            return time;
        }

        /// <summary>
        /// Advances by one: from time 5 it returns 6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long NextTime()
        {
            ChangeTime(time + 1);
            return time;
        }

        /// <summary>
        /// increment must be positive. From time 5, NextTime(3) returns 8, and NextTime(0) throws
        /// ArgumentException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long NextTime(long increment)
        {
            if (increment <= 0)
            {
                throw new ArgumentException();
            }
            ChangeTime(time + increment);
            return time;
        }

        /// <summary>
        /// Time only moves forward. With time 8, SetTime(4) throws, SetTime(8) returns without
        /// touching the engine, and SetTime(10) advances both clocks.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTime(long newTime)
        {
            if (time > newTime)
            {
                throw new ArgumentException();
            }
            if (time == newTime)
            {
                return;
            }
            ChangeTime(newTime);
        }

        /// <summary>
        /// A null object is ignored. An object that implements IlrEvent is flagged as an event;
        /// then the engine computes the asserted object and performs the assertion.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Insert(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            IlrAssertContext ac = new IlrAssertContext(obj);
            if (obj is IlrEvent)
                ac.asEvent = true;
            engine.ComputeAssertedObject(ac);
            engine.PerformAssert(ac);

        }

        /// <summary>
        /// Uses the two-argument IlrAssertContext constructor with a null second argument and
        /// returns ac.assertedObject as set by the engine. Unlike Insert, obj is not checked for
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object InsertLogical(Object obj)
        {
            IlrAssertContext ac = new IlrAssertContext(obj, (Object)null);
            if (obj is IlrEvent) ac.asEvent = true;
            engine.ComputeAssertedObject(ac);
            engine.PerformAssert(ac);
            return ac.assertedObject;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object AssertLogical(Object obj)
        {
            return InsertLogical(obj);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEvent AssertEvent(Object obj)
        {
            return InsertEvent(obj);
        }

        /// <summary>
        /// Returns the event the engine recorded in ac.evt0; unlike Insert, no event flag is set on
        /// the context beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEvent InsertEvent(Object obj)
        {
            IlrAssertContext ac = new IlrAssertContext(obj, (Object)null);
            engine.ComputeAssertedObject(ac);
            engine.PerformAssert(ac);
            return ac.evt0;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEvent AssertEvent(long timestamp, Object obj)
        {
            return InsertEvent(timestamp, obj);
        }

        /// <summary>
        /// The timestamp is boxed into the assert context. An error recorded by
        /// ComputeAssertedObject is thrown before PerformAssert, so nothing is asserted in that
        /// case.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEvent InsertEvent(long timestamp, Object obj)
        {
            IlrAssertContext ac = new IlrAssertContext(obj, (ValueType)timestamp);
            engine.ComputeAssertedObject(ac);
            if (ac.error != null)
            {
                throw ac.error;
            }
            engine.PerformAssert(ac);
            return ac.evt0;
        }

        /// <summary>
        /// Objects not found in working memory are ignored. A runtime exception raised while
        /// retracting gets a call stack entry naming the object and is rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalRetract(Object obj)
        {
            try
            {
                IlrInfo info = memory.GetObject(obj);
                if (info != null)
                {
                    engine.RetractObject(info);
                }
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "update", obj);
                throw e;
            }
        }

        /// <summary>
        /// An IlrEvent is retracted directly. For any other object, the event GetEvent finds for it
        /// is retracted, and nothing happens when there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RetractEvent(Object obj)
        {
            if (obj is IlrEvent)
            {
                InternalRetract(obj);
            }
            else
            {
                IlrEvent evt = GetEvent(obj);
                if (evt != null)
                {
                    InternalRetract(evt);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalUpdate(Object obj)
        {
            InternalUpdate(obj, false);
        }

        /// <summary>
        /// The working memory entry for obj is looked up and passed to the engine together with
        /// obj, and then enumerators over obj are updated; refresh is forwarded to both calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalUpdate(Object obj, bool refresh)
        {
            try
            {
                IlrInfo info = memory.GetObject(obj);
                engine.UpdateObject(info, obj, refresh);
                engine.UpdateEnumerators(obj, refresh);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "update", obj);
                throw e;
            }
        }

        /// <summary>
        /// Calls the engine with refresh false. Unlike UpdateContext(bool), runtime exceptions pass
        /// through without an added call stack entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateContext()
        {
            engine.UpdateContext(false);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateContext(bool refresh)
        {
            try
            {
                engine.UpdateContext(refresh);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "updateContext", null);
                throw e;
            }
        }

        /// <summary>
        /// Tools are notified before anything is removed; then the matching context, the working
        /// memory and the engine are reset. actionContext and the ruleset variables are left
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalRetractAll()
        {
            eventDispatcher.NotifyRetractAll();
            matchContext.Reset();
            memory.ResetMemory();
            engine.Reset(false);
        }

        /// <summary>
        /// Scans every key of working memory until the iterator returns null. With
        /// includeSubClasses false, only objects whose runtime type is exactly clazz are kept; with
        /// true, any instance of clazz or of a subtype is kept. For clazz Animal, a Dog object is
        /// returned only when includeSubClasses is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object[] GetObjects(Type clazz, bool includeSubClasses)
        {
            IlrVector v = new IlrVector(100);
            IlrIterator it = memory.IterateKeys();
            Object obj;
            while ((obj = it.Next()) != null)
            {
                if ((!includeSubClasses && obj.GetType() == clazz) ||
                    (includeSubClasses && clazz.IsInstanceOfType(obj)))
                {
                    v.AddElement(obj);
                }
            }
            v.TrimToSize();
            return v.Array();
        }

        /// <summary>
        /// Classes with a native type go through GetObjects(Type, true). Classes without one are
        /// matched with the tester that the class driver supplies for that class.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object[] GetObjects(IlrClass clazz)
        {
            Type cls = clazz.GetNativeClass();
            if (cls != null)
            {
                return GetObjects(cls, true);
            }
            IlrReflect refl = (IlrReflect)clazz.GetObjectModel();
            IlrReflectClass reflclass = refl.MapClass((IlrType)clazz);
            IlrClassDriver driver = reflclass.GetDriver();
            IlrClassDriver_Constants.ClassTester cls1 = driver.GetTester(clazz);
            IlrVector v = new IlrVector(100);
            IlrIterator it = memory.IterateKeys();
            Object obj;
            while ((obj = it.Next()) != null)
            {
                if (cls1.IsInstance(obj))
                {
                    v.AddElement(obj);
                }
            }
            v.TrimToSize();
            return v.Array();
        }

        /// <summary>
        /// For an IlrEvent, the working memory entry of the event itself is used; for any other
        /// object, the engine's default event info is used. The result is the object stored in that
        /// entry, or null when there is no entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEvent GetEvent(Object obj)
        {
            IlrInfo info;
            if (obj is IlrEvent)
            {
                info = memory.GetObject(obj);
            }
            else
            {
                info = engine.GetDefaultEventInfo(obj);
            }
            if (info != null)
            {
                return (IlrEvent)info.obj0;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateObjects()
        {
            return new IlrEnumerator(memory.IterateKeys());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAgendaNotEmpty()
        {
            return !engine.agenda.IsEmpty();
        }

        /// <summary>
        /// Looks at the first agenda instance without firing or removing it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleInstance GetFirstInstance()
        {
            return engine.agenda.PeekInstance();
        }

        /// <summary>
        /// A rule without a node reports false. Otherwise the engine must hold a rule memory for
        /// it, which is the same test IsRuleActivated uses, and that memory must not be empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasInstances(RuleBase rule)
        {
            if (rule.ruleNode == null)
            {
                return false;
            }
            IlrRuleMem rulem = engine.GetRuleMem((IlrRuleNode)rule.ruleNode);
            return rulem != null && !rulem.IsMemoryEmpty();
        }

        /// <summary>
        /// Null rules and rules without a node are ignored. Otherwise the rule memory takes its
        /// instances off the agenda, and the rule memory itself stays in the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveInstances(RuleBase rule)
        {
            if (rule == null)
            {
                return;
            }
            if (rule.ruleNode == null)
            {
                return;
            }
            IlrRuleMem rulem = engine.GetRuleMem((IlrRuleNode)rule.ruleNode);
            if (rulem != null)
            {
                rulem.RemoveMemoryInAgenda();
            }
        }

        /// <summary>
        /// Tools are notified first, then every instance is removed through the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveAllInstances()
        {
            eventDispatcher.NotifyRemoveAllInstances();
            engine.RemoveAllInstances();
        }

        /// <summary>
        /// The instance is removed from its rule memory and from the agenda.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveInstance(RuleInstance instance)
        {
            instance.ruleMem.RemoveInstance(instance);
            engine.agenda.RemoveInstance(instance);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateInstances()
        {
            return new IlrEnumerator(engine.agenda.Iterate());
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RefreshAgenda()
        {
            engine.RefreshAgenda();
        }

        /// <summary>
        /// Fires at most one instance. firedRulesCount grows only when an instance was fired, and a
        /// null return means nothing fired. Runtime exceptions get a fireRule call stack entry and
        /// are rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleInstance FireRule()
        {
            try
            {
                RuleInstance instance = engine.FireRule();
                if (instance != null)
                {
                    firedRulesCount++;
                }
                return instance;
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "fireRule", null);
                throw e;
            }
        }

        /// <summary>
        /// Same as FireRule, with the filter handed to the engine and recorded in the call stack
        /// entry on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleInstance FireRule(IlrAgendaFilter filter)
        {
            try
            {
                RuleInstance instance = engine.FireRule(filter);
                if (instance != null)
                {
                    firedRulesCount++;
                }
                return instance;
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "fireRule(IlrAgendaFilter)", filter);
                throw e;
            }
        }

        /// <summary>
        /// Adds this call's firings to firedRulesCount but returns only this call's count. After
        /// two calls that fire 3 and then 2 rules, the second call returns 2 and firedRulesCount is
        /// 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FireAllRules()
        {
            try
            {
                int fired = engine.FireAllRules();
                firedRulesCount += fired;
                return fired;
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "fireAllRules", null);
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FireAllRules(IlrAgendaFilter filter)
        {
            try
            {
                int fired = engine.FireAllRules(filter);
                firedRulesCount += fired;
                return fired;
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "fireAllRules(IlrAgendaFilter)", filter);
                throw e;
            }
        }

        /// <summary>
        /// Activates the rules of the named packet, fires the whole agenda, then deactivates those
        /// same rules. The count comes from FireAllRules, so firings of other activated rules are
        /// included.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FirePacket(String packetName)
        {
            try
            {
                ActivatePacket(packetName);
                int fired = FireAllRules();
                DeactivatePacket(packetName);
                return fired;
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "firePacket", packetName);
                throw e;
            }
        }

        /// <summary>
        /// initialActions is rebuilt from the node through the compiler, or set to null when there
        /// is no initial rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetInitialRule(IlrRuleNode initial)
        {
            if (initial == null)
            {
                initialActions = null;
            }
            else
            {
                initialActions = initial.MakeInitialActions(execCompiler);
            }
            // Tools hear about the change only when at least one is connected; they receive the
            // initial statements built by a new ruleset factory, or null when there is no initial
            // rule.
            if (eventDispatcher.GetConnectedToolNumber() != 0)
            {
                if (initial == null)
                {
                    eventDispatcher.NotifySetInitialRule(null);
                }
                else
                {
                    IlrRulesetFactory rf = GetRuleset().MakeFactory();
                    IlrStatement[] acs = rf.GetInitialActions();
                    ArrayList v = new ArrayList(acs.Length);
                    for (int i = 0; i < acs.Length; i++)
                        v.Add(acs[i]);
                    eventDispatcher.NotifySetInitialRule(v);
                }
            }
        }

        /// <summary>
        /// The dispatcher is notified before the executer records the function; FunctionDefined
        /// below uses the same order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FunctionDeclared(IlrFunction function)
        {
            eventDispatcher.NotifyDeclareFunction(function);
            executer.MakeFunctionDeclared(function);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FunctionDefined(IlrFunction function)
        {
            eventDispatcher.NotifyDefineFunction(function);
            executer.MakeFunctionDefined(function);
        }

        /// <summary>
        /// Adds the rule node to the engine's network. Tools are notified first only when notify is
        /// true, and RulesAdded passes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InternalRuleAdded(IlrRuleNode ruleNode, bool notify)
        {
            if (notify)
            {
                eventDispatcher.NotifyAddRule(ruleNode.rule);
            }
            engine.AddToNetwork(ruleNode);
        }

        /// <summary>
        /// Removes the node from the engine when there is one, notifies tools, then recomputes task
        /// domains and recompiles the rule tasks that have cached rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InternalRuleRemoved(IlrRuleNode ruleNode, RuleBase rule)
        {
            if (ruleNode != null)
            {
                engine.RemoveFromNetwork(ruleNode);
            }
            eventDispatcher.NotifyRemoveRule(rule);
            RemoveRuleFromTasks();
        }

        /// <summary>
        /// The rule's node is handed to the engine; a runtime exception gets a call stack entry
        /// carrying the rule name.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ActivateRule(RuleBase rule)
        {
            try
            {
                engine.ActivateRule((IlrRuleNode)rule.ruleNode);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "activateRule " + rule.GetName(), null);
                throw e;
            }
        }

        /// <summary>
        /// Activates in array order. The first failure stops the loop, and the rules activated
        /// before it stay activated.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ActivateRules(RuleBase[] rules)
        {
            int count = rules.Length;
            for (int i = 0; i < count; i++)
            {
                ActivateRule(rules[i]);
            }
        }

        /// <summary>
        /// The ruleset resolves the packet name to its rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ActivatePacket(String packet)
        {
            try
            {
                ActivateRules(GetRuleset().GetPacketRules(packet));
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "activatePacket " + packet, null);
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DeactivatePacket(String packet)
        {
            try
            {
                DeactivateRules(GetRuleset().GetPacketRules(packet));
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "deactivatePacket " + packet, null);
                throw e;
            }
        }

        /// <summary>
        /// Deactivation removes the rule's node from the engine's network; a runtime exception gets
        /// a call stack entry carrying the rule name.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DeactivateRule(RuleBase rule)
        {
            try
            {
                engine.RemoveFromNetwork((IlrRuleNode)rule.ruleNode);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "deactivateRule " + rule.GetName(), null);
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DeactivateRules(RuleBase[] rules)
        {
            int count = rules.Length;
            for (int i = 0; i < count; i++)
            {
                DeactivateRule(rules[i]);
            }
        }

        /// <summary>
        /// A rule counts as activated exactly when it has a node and the engine holds a rule memory
        /// for that node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsRuleActivated(RuleBase rule)
        {
            if (rule.ruleNode == null)
            {
                return false;
            }
            else
            {
                return engine.GetRuleMem((IlrRuleNode)rule.ruleNode) != null;
            }
        }

        /// <summary>
        /// Without a ruleflow, selection is the same as activation. With a ruleflow, only rules of
        /// the currently running rule task are selected, compared with Equals; no current task, or
        /// a current task of another kind, gives false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsRuleSelected(RuleBase rule)
        {
            if (!IsUsingFlow())
            {
                return IsRuleActivated(rule);
            }
            else
            {
                TaskBase task = taskEngine.GetCurrentTask();
                if (task == null || !(task is IlrRuleTask))
                {
                    return false;
                }
                IlrRuleTask rt = (IlrRuleTask)task;
                RuleBase[] rules = rt.GetRules();
                int count = rules.Length;
                for (int i = 0; i < count; i++)
                {
                    if (rules[i].Equals(rule))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns one rule per rule memory held by the engine, in the engine's order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleBase[] InternalGetActivatedRules()
        {
            IlrVector v = engine.ruleMems;
            int count = v.Size();
            RuleBase[] ret = new RuleBase[count];
            for (int i = 0; i < count; i++)
            {
                IlrRuleMem rulem = (IlrRuleMem)v.ElementAt(i);
                ret[i] = rulem.ruleNode.rule;
            }
            return ret;
        }

        /// <summary>
        /// Activates the given rules for the duration of the call, fires the whole agenda and
        /// deactivates them again; the result counts every firing of that run.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FireRules(RuleBase[] rules)
        {
            ActivateRules(rules);
            int nfirings = FireAllRules();
            DeactivateRules(rules);
            return nfirings;
        }

        /// <summary>
        /// Path that takes the context lock. DelegateControl(bool) calls the dispatcher directly,
        /// without the lock, when lockLoop is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DelegateControl()
        {
            eventDispatcher.DelegateControl(true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DelegateControl(bool lockLoop)
        {
            if (lockLoop)
            {
                DelegateControl();
            }
            else
            {
                eventDispatcher.DelegateControl(lockLoop);
            }
        }

        /// <summary>
        /// Goes through Anonymous_C0, whose Run calls GetOptimizerProtected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrOptimizer GetOptimizer()
        {
            return
                (IlrOptimizer)
                new Anonymous_C0(this).Run();
        }

        /// <summary>
        /// optimizerInitDone is set before any check, so the lookup is attempted once until
        /// InitTransientData or SetRuleset clears the flag; later calls return the optimizer field
        /// directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrOptimizer GetOptimizerProtected()
        {
            if (optimizerInitDone)
            {
                return optimizer;
            }
            else
            {
                optimizerInitDone = true;
            }
            RuleSetBase rs = GetRuleset();
            // The JIT optimizer is used only when the ruleset property ilog.rules.engine.useJIT is
            // true; it defaults to false.
            bool useit = rs.GetBooleanProperty(
                "ilog.rules.engine.useJIT", false);
            if (!useit)
            {
                return null;
            }
            IlrReflect refl = rs.GetReflect();
            TextWriter res = rs.GetMessageWriter();
            ILOG.J2CsMapping.Security.IlrSecurityManager sm;
            // Creating the optimizer requires permission to create assemblies. A refusal is
            // reported on the ruleset's message writer, and null is returned.
            try
            {
                sm = new ILOG.J2CsMapping.Security.IlrSecurityManager();
                if (sm != null)
                {
                    sm.CheckCreateAssembly();
                }
            }
            catch (SecurityException)
            {
                res.WriteLine("** Error : JIT optimizer cannot be activated. Permission for creating a ClassLoader is not granted.");
                return null;
            }
            String impl = IlrMeta.ILR_BYTECODE_OPTIMIZER;
            if (impl == null)
            {
                return null;
            }
            // The optimizer class name comes from IlrMeta and is resolved through the reflect
            // layer; a missing class is reported, and null is returned.
            IlrReflectClass rclass = refl.FindClassByName(impl);
            if (rclass == null)
            {
                res.WriteLine("** Error : could not find the JIT optimizer.");
                res.WriteLine("** Hint: check that bcel.jar is in the CLASSPATH.");
                return null;
            }
            // A second ruleset property, false by default, turns on the optimizer's debug mode.
            String optkey = "ilog.rules.engine.useJIT.debug";
            bool debug = rs.GetBooleanProperty(optkey, false);
            try
            {
                // Any failure while creating or initializing the optimizer is reported with its
                // stack trace and gives null. On success, the instance stays in optimizer.
                optimizer = (IlrOptimizer)Activator.CreateInstance(((IlrType)rclass).GetNativeClass());
                optimizer.Init(refl.GetClassLoader(), this, debug);
            }
            catch (Exception e)
            {
                res.WriteLine("** Error : exception found while creating the JIT optimizer");
                res.WriteLine(e.StackTrace);
                return null;
            }
            return optimizer;
        }

        /// <summary>
        /// Clears the compiler's location values and the return-value locations, then has the
        /// compiler build bindings for in parameters, out parameters and local variables, in that
        /// order. No values are computed here; ComputeRulesetBindings does that afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void MakeRulesetBindings()
        {
            RuleSetBase rset = GetRuleset();
            IlrExecCompiler cp = execCompiler;
            cp.ClearRulesetLocationValues();
            returnValueLocations.Clear();
            cp.MakeRulesetBindings(this, rset.GetInParameterBindings());
            cp.MakeRulesetBindings(this, rset.GetOutParameterBindings());
            cp.MakeRulesetBindings(this, rset.GetVariableBindings());
        }

        /// <summary>
        /// Gives binding actions their initial values in the in, out or local arrays and records in
        /// parameter names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeRulesetBindings()
        {
            int count = rulesetBindingActions.Count;
            // Each bound is -1 when its array is null, so after CleanRulesetVariables every index
            // counts as past the end and every slot gets a value.
            int in_bounds = -1;
            int out_bounds = -1;
            int local_bounds = -1;
            if (inGlobalObjects != null)
                in_bounds = inGlobalObjects.Length;
            if (outGlobalObjects != null)
                out_bounds = outGlobalObjects.Length;
            if (localGlobalObjects != null)
                local_bounds = localGlobalObjects.Length;
            bool dovalue = false;
            object val = null;
            for (int i = 0; i < count; i++)
            {
                IlrExecRhsVariable action =
                    (IlrExecRhsVariable)rulesetBindingActions[i];
                // An in parameter's short name and fully qualified name are both mapped to its
                // slot for SetParameters.
                if ((action.modifier & 2) != 0)
                {
                    ILOG.J2CsMapping.Collections.Collections.Put(rulesetParameters, action.name, action.index);
                    ILOG.J2CsMapping.Collections.Collections.Put(rulesetFQNParameters, action.fqnName, action.index);
                }

                // The in and out branches set dovalue to true when the slot lies at or past the
                // current array length; the local branch sets it to true or false from the same
                // test.
                if ((action.modifier & 2) != 0)
                {
                    if (action.index >= in_bounds)
                    {
                        dovalue = true;
                    }
                }
                else if ((action.modifier & 4) != 0)
                {
                    if (action.index >= out_bounds)
                    {
                        dovalue = true;
                    }
                }
                else
                {
                    if (action.index >= local_bounds)
                    {
                        dovalue = true;
                    }
                    else
                    {
                        dovalue = false;
                    }
                }
                if (dovalue)
                {
                    IlrExecValue value = action.value_ren;
                    // Actions not marked as depending on in parameters are evaluated now in
                    // actionContext. Marked ones get a type default instead, such as 0 for an int
                    // or null for a string, and ComputeRulesetVariables evaluates them once
                    // SetParameters has supplied the in parameters.
                    if (action.inDependent == false)
                    {
                        val = value.GetValue(actionContext);
                    }
                    else
                    {
                        val =
                            ComputeInitialValue(action.type);
                    }
                    // The Set*GlobalObject methods allocate or grow their array before storing.
                    if ((action.modifier & 2) != 0)
                    {
                        SetInGlobalObject(action.index, val);
                    }
                    else if ((action.modifier & 4) != 0)
                    {
                        SetOutGlobalObject(action.index, val);
                    }
                    else
                    {
                        SetLocalGlobalObject(action.index,
                            val);
                    }
                    // actionContext is told about each assignment made here, with false as the
                    // last argument.
                    actionContext.NotifyAssignRulesetVariable(action.name, action.type, val, false);
                }
            }
        }

        /// <summary>
        /// Evaluates the out and local actions marked as depending on in parameters and stores
        /// their values; SetParameters calls it after all in parameters are set. In parameter
        /// actions and unmarked actions are left unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeRulesetVariables()
        {
            RuleSetBase rset = GetRuleset();
            int skip = rset.GetInParameterBindings().Count;
            int count = rulesetBindingActions.Count;
            for (int i = 0; i < count; i++)
            {
                IlrExecRhsVariable action =
                    (IlrExecRhsVariable)rulesetBindingActions[i];
                if ((action.modifier & 2) == 0)
                {
                    if (action.inDependent == true)
                    {
                        Object value = action.value_ren.GetValue(actionContext);
                        if ((action.modifier & 4) != 0)
                        {
                            SetOutGlobalObject(action.index, value);
                        }
                        else
                        {
                            SetLocalGlobalObject(action.index,
                                value);
                        }
                        actionContext.NotifyAssignRulesetVariable(action.name, action.type, value, false);
                    }
                }
            }
        }

        /// <summary>
        /// IlrEndExecException ends execution early; it is swallowed and reported as a null result
        /// instead of the return values.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable InternalExecute()
        {
            try
            {
                return Execute(false);
            }
            catch (IlrEndExecException)
            {
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTaskEngineTraceLevel(int level)
        {
            taskEngine.SetTraceLevel(level);
        }

        /// <summary>
        /// Ignored when the ruleset has no ruleflow. A runtime exception goes to the ruleflow
        /// exception handler when one is set and the exception is a UserRuntimeException, and is
        /// rethrown otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMainTask(String name)
        {
            RuleSetBase rset = GetRuleset();
            if (!rset.HasFlow())
            {
                return;
            }
            try
            {
                taskEngine.SetMainTask(name);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "setMainTask", null);
                if (ruleFlowExceptionHandler == null || !(e is UserRuntimeException))
                {
                    throw e;
                }
                else
                {
                    ruleFlowExceptionHandler.HandleException((UserRuntimeException)e);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TaskBase GetMainTask()
        {
            return taskEngine.GetMainTask();
        }

        /// <summary>
        /// Calls translation.checkParameterMap with the parameter map when the translation package
        /// declares that function with a Hashtable parameter. Without the package or the function
        /// nothing is checked, and IlrNoSuchFunctionException at call time is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CheckTesters(Hashtable parameters)
        {
            IlrPackage pkg = GetRuleset().GetPackage("translation");
            if (pkg != null)
            {
                IlrFunction func = pkg.GetFunction("checkParameterMap",
                    new Type[] { typeof (Hashtable) });
                if (func != null)
                {
                    try
                    {
                        Object[] arg = new Object[]{parameters};
                        InvokeFunction("translation.checkParameterMap", arg);
                    }
                    catch (IlrNoSuchFunctionException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Always throws an ArgumentException naming the parameter, the fully qualified class of
        /// the value and the expected class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ErrorInParameterType(String name, Object val,
            IlrReflectClass expectedClass)
        {
            IlrReflect refl = GetRuleset().GetReflect();
            IlrClass val_class = refl.GetXOMClass(val);
            IlrReflectClass val_rclass = refl.MapClass((IlrType)val_class);
            String msg = IlrMessages.Format("messages.Parameters.0",
                new Object[]{name, ((IlrModelElement)val_rclass).GetFullyQualifiedName(), ((IlrModelElement)expectedClass).GetFullyQualifiedName()});
            ArgumentException ex = new ArgumentException(msg);
            throw ex;
        }

        /// <summary>
        /// Empties the in parameter values remembered for RestoreInValues, creating the table on
        /// first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetInValues()
        {
            if (storeInValues != null)
                storeInValues.Clear();
            else
                storeInValues = new Hashtable();
        }

        /// <summary>
        /// Keys are in parameter slot indexes; RestoreInValues maps them back to names through the
        /// ruleset signature.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void StoreInValues(int index, Object val)
        {
            ILOG.J2CsMapping.Collections.Collections.Put(storeInValues, index, val);
        }

        /// <summary>
        /// Returns a new array of newSize holding the old elements at the same indexes; newSize
        /// must be at least the old length, or Array.Copy throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Object[] IncreaseArray(Object[] oldArray, int newSize)
        {
            Object[] oldarray = oldArray;
            Object[] newarray = new Object[newSize];
            Array.Copy(oldarray, 0, newarray, 0, oldarray.Length);
            return newarray;
        }

        /// <summary>
        /// The array is sized to the current ruleset's number of in parameter bindings, allocated
        /// on first use and grown when the ruleset now has more. With 3 in parameters and no array,
        /// it becomes Object[3] before the store, and an index of 3 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetInGlobalObject(int index, Object value)
        {
            RuleSetBase rset = GetRuleset();
            int size = rset.GetInParameterBindings().Count;
            if (inGlobalObjects == null)
            {
                inGlobalObjects = new Object[size];
            }
            else
            {
                int bound = inGlobalObjects.Length;
                if (bound < size)
                {
                    inGlobalObjects = IncreaseArray(inGlobalObjects, size);
                }
            }
            inGlobalObjects[index] = value;
        }

        /// <summary>
        /// Finds the first binding action with exactly this name, of any kind, and records its kind
        /// as in (0), out (1) or local (2); an unknown name throws ArgumentException. The value is
        /// type-checked, passed to the translation check unless ilog.rules.engine.nocheck is true,
        /// and stored in its slot. It is not added to the stored in values, so InternalReset does
        /// not restore it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParameterValue(String name, Object value)
        {
            RuleSetBase rset = GetRuleset();

            IlrReflectClass type = null;
            int where = -1;
            IlrExecRhsVariable action = null;
            int count = rulesetBindingActions.Count;
            for (int i = 0; i < count; i++)
            {
                action = (IlrExecRhsVariable)rulesetBindingActions[i];
                if (action.name.Equals(name))
                {
                    type = action.type;
                    if ((action.modifier & 2) != 0)
                    {
                        where = 0;
                    }
                    else
                        if ((action.modifier & 4) != 0)
                        {
                            where = 1;
                        }
                        else
                        {
                            where = 2;
                        }
                    break;
                }
            }
            if (where == -1)
            {
                String msg = IlrMessages.Format("messages.Parameters.1",
                    new Object[] { name });
                throw new ArgumentException(msg);
            }
            // CheckParameterType throws for null on a primitive type, and ErrorInParameterType
            // throws on any other mismatch, so the store below runs only for accepted values.
            bool ok = CheckParameterType(type, value, name);
            if (!ok)
            {
                ErrorInParameterType(name, value, type);
            }

            if (!rset.GetBooleanProperty("ilog.rules.engine.nocheck", false))
            {
                Hashtable param = new Hashtable();
                param[name] = value;
                CheckTesters(param);
            }

            switch (where)
            {
                case 0:
                    SetInGlobalObject(action.index, value);
                    break;
                case 1:
                    SetOutGlobalObject(action.index, value);
                    break;
                case 2:
                    SetLocalGlobalObject(action.index, value);
                    break;
            }
        }

        /// <summary>
        /// Looks the name up the same way SetParameterValue does and reads the matching slot; an
        /// index past the array gives null. The array for the found kind must already exist, since
        /// its length is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetParameterValue(String name)
        {

            int count = rulesetBindingActions.Count;
            for (int i = 0; i < count; i++)
            {
                IlrExecRhsVariable action = (IlrExecRhsVariable)rulesetBindingActions[i];
                if (action.name.Equals(name))
                {
                    if ((action.modifier & 2) != 0)
                    {
                        return GetInGlobalObject(action.index);
                    }
                    else
                        if ((action.modifier & 4) != 0)
                        {
                            return GetOutGlobalObject(action.index);
                        }
                        else
                        {
                            return GetLocalGlobalObject(action.index);
                        }
                }
            }

            String msg = IlrMessages.Format("messages.Parameters.1",
                new Object[] { name });
            throw new ArgumentException(msg);
        }

        /// <summary>
        /// Same allocation rule as SetInGlobalObject, sized to the out parameter bindings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetOutGlobalObject(int index, Object value)
        {
            RuleSetBase rset = GetRuleset();
            int size = rset.GetOutParameterBindings().Count;
            if (outGlobalObjects == null)
            {
                outGlobalObjects = new Object[size];
            }
            else
            {
                int bound = outGlobalObjects.Length;
                if (bound < size)
                {
                    outGlobalObjects = IncreaseArray(outGlobalObjects, size);
                }
            }
            outGlobalObjects[index] = value;
        }

        /// <summary>
        /// Sized to the ruleset's variable binding count on first use, and grown to that count only
        /// when index does not fit; an index at or past that count still throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocalGlobalObject(int index, Object value)
        {
            if (localGlobalObjects == null)
            {
                int size = GetRuleset().GetVariableBindingsCount();
                localGlobalObjects = new Object[size];
            }
            else if (index >= localGlobalObjects.Length)
            {
                int size = GetRuleset().GetVariableBindingsCount();
                localGlobalObjects = (Object[])IncreaseArray(localGlobalObjects, size);
            }
            localGlobalObjects[index] = value;
        }

        /// <summary>
        /// Drops all three arrays and recomputes every binding from scratch, because the -1 bounds
        /// in ComputeRulesetBindings make every slot count as missing. In parameter values are lost
        /// here, and InternalReset puts them back afterwards through RestoreInValues.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CleanRulesetVariables()
        {
            CleanInGlobalObjects();
            CleanOutGlobalObjects();
            CleanLocalGlobalObjects();
            ComputeRulesetBindings();
        }

        /// <summary>
        /// Nulls every slot before dropping the array; the out and local versions below do the
        /// same.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CleanInGlobalObjects()
        {
            if (inGlobalObjects == null)
            {
                return;
            }
            int size = inGlobalObjects.Length;
            for (int i = 0; i < size; i++)
            {
                inGlobalObjects[i] = null;
            }
            inGlobalObjects = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CleanOutGlobalObjects()
        {
            if (outGlobalObjects == null)
            {
                return;
            }
            int size = outGlobalObjects.Length;
            for (int i = 0; i < size; i++)
            {
                outGlobalObjects[i] = null;
            }
            outGlobalObjects = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CleanLocalGlobalObjects()
        {
            if (localGlobalObjects == null)
            {
                return;
            }
            int size = localGlobalObjects.Length;
            for (int i = 0; i < size; i++)
            {
                localGlobalObjects[i] = null;
            }
            localGlobalObjects = null;
        }

        /// <summary>
        /// Returns null for an index past the end. The array must have been allocated, since its
        /// length is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetInGlobalObject(int index)
        {
            if (index < inGlobalObjects.Length)
            {
                Object value = inGlobalObjects[index];
                return value;
            }
            else
            {
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetOutGlobalObject(int index)
        {
            if (index < outGlobalObjects.Length)
            {
                return outGlobalObjects[index];
            }
            else
            {
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetLocalGlobalObject(int index)
        {
            if (index < localGlobalObjects.Length)
            {
                return localGlobalObjects[index];
            }
            else
            {
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddReturnValueLocation(
            IlrExecSpecialLocation loc)
        {
            returnValueLocations.Add(loc);
        }

        /// <summary>
        /// Builds a map from each return location's name to its current value, read from the in
        /// array when modifier bit 2 is set and from the out array otherwise, and adds
        /// firedRulesCount under ilog.rules.firedRulesCount. An out parameter total at slot 0
        /// holding 42, after 3 firings, gives total 42 and a count of 3. The caller receives a new
        /// Hashtable copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable GetReturnValues()
        {
            int counts = returnValueLocations.Count;
            Hashtable returnvalues = new Hashtable();
            for (int i = 0; i < counts; i++)
            {
                IlrExecSpecialLocation yc = (IlrExecSpecialLocation)returnValueLocations[i];
                int index = yc.index;
                Object value = null;
                if ((yc.modifier & 2) != 0)
                {
                    value = inGlobalObjects[index];
                }
                else
                {
                    value = outGlobalObjects[index];
                }
                ILOG.J2CsMapping.Collections.Collections.Put(returnvalues, yc.name, value);
            }
            ILOG.J2CsMapping.Collections.Collections.Put(returnvalues, "ilog.rules.firedRulesCount",
                firedRulesCount);
            return new Hashtable(returnvalues);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFiredRulesCount()
        {
            return firedRulesCount;
        }

        /// <summary>
        /// Whether the ruleset has a ruleflow decides, throughout this class, between plain agenda
        /// firing and task engine execution.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsUsingFlow()
        {
            return GetRuleset().HasFlow();
        }

        /// <summary>
        /// Computes the rules a rule task runs in this context and stores them through SetRules; a
        /// task without a selector gets nothing stored. A selector returning bool is called once
        /// per candidate, from the task scope or else all ruleset rules, and keeps the accepted
        /// ones. Any other selector is called once without arguments, must return a rule array or a
        /// collection of rules, and its result is reduced to the task scope.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExecuteRuleSelector(IlrExecRuleTask task)
        {
            IlrExecNotifier debug = actionContext.debugger;
            IlrExecFunction rs = task.GetRuleSelector();
            if (rs != null)
            {
                RuleSetBase rset = GetRuleset();
                IlrRuleTask rt = task.GetRtRuleTask();
                Object[] args = null;
                RuleBase[] found = null;
                IlrFunction selectionFunc = (IlrFunction)rs.GetFunction();
                RuleBase[] candidates = null;
                if (selectionFunc.GetReturnType() == typeof(bool))
                {
                    IList valid = new ArrayList();
                    candidates = (task.GetScope() == null) ? rset.GetAllRules() : task.GetScopeArray();
                    int rulesCount = candidates.Length;
                    for (int i = 0; i < rulesCount; i++)
                    {
                        RuleBase orule = candidates[i];
                        args = new Object[]{orule};
      					try {
      					    // The last argument is true only for the last candidate: with 5
      					    // candidates, only the call at index 4 passes true.
      					    Object returnValue = actionContext.executer.ExecuteTaskFunction(actionContext, rs, args, i == rulesCount - 1);
      					    bool returnValueAsBool = (bool)returnValue;
      						if (returnValueAsBool)
      						{
      							valid.Add(orule);
      						}
      					}
    					catch (Exception e)
    					{
    						// Any failure in the selector restores the debugger saved on entry and
    						// is rethrown as a UserRuntimeException with a call stack entry naming
    						// the task's rule selector; no rules are stored for the task.
    						actionContext.debugger = debug;
   						    UserRuntimeException exception = new UserRuntimeException(e, (MemberInfo)null);
    						engine.AddCallStackTrace(exception, task.GetName() + " rule selector", null);
   						    throw exception;
    					}
                    }
                    found = new RuleBase[valid.Count];
                    valid.CopyTo(found, 0);
                    actionContext.debugger = debug;
                }
                else
                {
                    IlrFunction ruleSelector = (IlrFunction)
                        rs.GetFunction();
                    IlrReflect reflect = GetRuleset().GetReflect();
                    IlrReflectClass rclass = ruleSelector.GetReflectReturnType();
                    IlrReflectClass relClass = reflect.IlrRuleClass();
                    IlrReflectClass relclclass = relClass.GetReflectArrayClass();
                    args = new Object[0];
                    // When the selector's declared return type is assignable to a rule array, its
                    // result is used directly. Otherwise the result is treated as a collection and
                    // copied into an array in enumeration order.
                    if (((IlrType)relclclass).IsAssignableFrom(rclass))
                    {
                        found = (RuleBase[])
                            actionContext.executer.ExecuteTaskFunction(actionContext,
                                rs, args);
                    }
                    else
                    {
                        ICollection returnValue = (ICollection)
                            actionContext.executer.ExecuteTaskFunction(actionContext, rs, args);
                        int size = returnValue.Count;
                        found = new RuleBase[size];
                        returnValue.CopyTo(found, 0);
                    }
                    found = FilterRulesThroughScope(task.GetScope(), found);
                    actionContext.debugger = debug;
                }
                RuleBase[] actualRules = null;
                // Sorting by priority happens only for ordering 2 when the task's fastpath
                // property is present and false; otherwise the selector's order is kept. Rule
                // overriding is then applied, and a null result becomes an empty array.
                if (found != null)
                {
                    Object oopt = task.GetRtRuleTask().GetProperty("ilog.rules.engine.sequential.fastpath");
                    if (task.GetOrdering() == 2 && oopt != null && !(bool)(oopt))
                    {
                        Array.Sort(found, new IlrRuleTask.PriorityComparator());
                    }
                    actualRules = rset.ApplyRuleOverriding(found);
                }
                else
                {
                    actualRules = new RuleBase[0];
                }
                SetRules(task, actualRules);
            }
        }

        /// <summary>
        /// Keeps the order of body and drops rules not contained in scope; a null scope returns
        /// body itself. With body [r1, r2, r3] and scope [r3, r1], the result is [r1, r3].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static RuleBase[] FilterRulesThroughScope(ArrayList scope, RuleBase[] body)
        {
            if (scope == null)
            {
                return body;
            }
            int scope_size = body.Length;
            ArrayList filteredrules = new ArrayList();
            for (int i = 0; i < scope_size; i++)
            {
                if (scope.Contains(body[i]))
                {
                    filteredrules.Add(body[i]);
                }
            }
            int size = filteredrules.Count;
            RuleBase[] rs = new RuleBase[size];
            filteredrules.CopyTo(rs, 0);
            return rs;
        }

        /// <summary>
        /// The debugger and debug notification are switched off on actionContext while domain
        /// expressions are evaluated, and restored afterwards. Each rule task with a domain
        /// expression and no domain rules yet gets the evaluated array, copied into a list, as its
        /// scope; a null value leaves the scope as it was.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeRuleTaskDomains()
        {
            IlrExecNotifier debug = actionContext.debugger;
            actionContext.debugger = null;
            bool debugnote = actionContext.debugNotification;
            actionContext.debugNotification = false;
            IList ruleTasks = execCompiler.ruleTasks;
            int ruleTasksCount = ruleTasks.Count;
            IlrExecRuleTask executableRuleTask = null;
            IlrExecValue expression = null;
            RuleSetBase rset = GetRuleset();
            for (int t = 0; t < ruleTasksCount; t++)
            {
                executableRuleTask = (IlrExecRuleTask)ruleTasks[t];
                executableRuleTask.GetAlgorithm();
                expression = executableRuleTask.GetDomainValue();
                if (expression != null && executableRuleTask.GetDomainRules() == null)
                {
                    RuleBase[] value = (RuleBase[])expression.GetValue(actionContext);
                    if (value != null)
                    {
                        ArrayList scope = new ArrayList();
                        for (int r = 0; r < value.Length; r++)
                        {
                            scope.Add(value[r]);
                        }
                        executableRuleTask.SetScope(scope);
                    }
                }
            }
            actionContext.debugger = debug;
            actionContext.debugNotification = debugnote;
        }

        /// <summary>
        /// Clears the domain rules of every task that has a domain expression, so
        /// ComputeRuleTaskDomains, which skips tasks whose domain rules are set, evaluates them
        /// again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetRuleTaskDomains()
        {
            IList ruleTasks = execCompiler.ruleTasks;
            int ruleTasksCount = ruleTasks.Count;
            IlrExecRuleTask executableRuleTask = null;
            for (int t = 0; t < ruleTasksCount; t++)
            {
                executableRuleTask = (IlrExecRuleTask)ruleTasks[t];
                if (executableRuleTask.GetDomainValue() != null)
                {
                    executableRuleTask.SetDomainRules(null);
                }
            }
        }

        /// <summary>
        /// Returns the cached rules for the task and runs its rule selector to fill the cache on a
        /// miss.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleBase[] GetRules(IlrExecRuleTask task)
        {
            RuleBase[] found = null;
            if (taskRules != null)
            {
                found = (RuleBase[])ILOG.J2CsMapping.Collections.Collections.Get(taskRules, task);
            }
            if (found == null)
            {
                ExecuteRuleSelector(task);
                found = (RuleBase[])ILOG.J2CsMapping.Collections.Collections.Get(taskRules, task);
            }
            return found;
        }

        /// <summary>
        /// Reads the cache without running the selector; returns null when the table does not
        /// exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleBase[] GetCurrentRules(IlrExecRuleTask task)
        {
            if (taskRules != null)
            {
                return (RuleBase[])ILOG.J2CsMapping.Collections.Collections.Get(taskRules, task);
            }
            return null;
        }

        /// <summary>
        /// Each per-task table is created on its first store. It maps an executable rule task to
        /// data computed for this context, and ResetTaskTables prunes or clears it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRules(IlrExecRuleTask task, RuleBase[] rules)
        {
            if (taskRules == null)
            {
                taskRules = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskRules, task, rules);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetTupleMatcher(IlrExecRuleTask task)
        {
            if (taskTupleMatchers == null)
            {
                return null;
            }
            return ILOG.J2CsMapping.Collections.Collections.Get(taskTupleMatchers, task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTupleMatcher(IlrExecRuleTask task, Object m)
        {
            if (taskTupleMatchers == null)
            {
                taskTupleMatchers = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskTupleMatchers, task, m);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecTaskImpl GetTaskExecImpl(IlrExecRuleTask task)
        {
            if (taskExecImpls == null)
            {
                return null;
            }
            return (IlrExecTaskImpl)ILOG.J2CsMapping.Collections.Collections.Get(taskExecImpls, task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTaskExecImpl(IlrExecRuleTask task, IlrExecTaskImpl impl)
        {
            if (taskExecImpls == null)
            {
                taskExecImpls = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskExecImpls, task, impl);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskImpl GetTaskImpl(IlrExecRuleTask task)
        {
            if (taskImpls == null)
            {
                return null;
            }
            return (IlrTaskImpl)ILOG.J2CsMapping.Collections.Collections.Get(taskImpls, task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTaskImpl(IlrExecRuleTask task, IlrTaskImpl impl)
        {
            if (taskImpls == null)
            {
                taskImpls = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskImpls, task, impl);
        }

        /// <summary>
        /// For a rule task using algorithm 0, a new Rete runner on the task engine is returned.
        /// Other algorithms compile the task first and ask its exec implementation for a runner.
        /// Non-rule tasks, a missing implementation and a runner of another kind all give null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleTaskRunner GetRuleTaskRunner(TaskBase task)
        {
            IlrExecTask eTask = (IlrExecTask)ILOG.J2CsMapping.Collections.Collections.Get((IDictionary)execCompiler.exectasks, task);
            if (eTask is IlrExecRuleTask)
            {
                IlrExecRuleTask ret = (IlrExecRuleTask)eTask;
                int alg = ret.GetAlgorithm();
                if (alg == 0)
                {
                    return new IlrExecReteTaskRunner(ret, taskEngine);
                }
                CompileRuleTask(ret);
                IlrExecTaskImpl execimpl = GetTaskExecImpl(ret);
                if (execimpl != null)
                {
                    IlrTaskRunner taskrunner = execimpl.GetRunner(this);
                    if (taskrunner is IlrRuleTaskRunner)
                    {
                        return (IlrRuleTaskRunner)taskrunner;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a fresh exec implementation from the compiled task, with no executable rule task
        /// attached, and returns its runner cast to IlrRuleTaskRunner.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleTaskRunner GetRuleTaskRunner(IlrCompiledTask task)
        {
            IlrTaskImpl impl = task.GetTaskImpl();
            Object exectaskimpl = impl.NewExecTaskImpl(null);
            IlrExecTaskImpl execimpl = (IlrExecTaskImpl)
                exectaskimpl;
            if (execimpl != null)
            {
                IlrTaskRunner taskrunner = execimpl.GetRunner(this);
                return (IlrRuleTaskRunner)taskrunner;
            }
            return null;
        }

        /// <summary>
        /// Accepts only rule tasks that have a matching executable rule task: the rules that task
        /// would JIT are compiled by the ruleset into the given stream in the given format.
        /// Anything else throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CompileTask(TaskBase task, String format, Stream stream)
        {
            if (task is IlrRuleTask)
            {
                IlrRuleTask ruletask = (IlrRuleTask)task;
                IlrExecTask eTask = (IlrExecTask)ILOG.J2CsMapping.Collections.Collections.Get((IDictionary)execCompiler.exectasks, ruletask);
                if (eTask is IlrExecRuleTask)
                {
                    IlrExecRuleTask consistentruletask = (IlrExecRuleTask)eTask;
                    RuleBase[] rbs = consistentruletask.GetRulesToJit(this);
                    RuleSetBase rs = GetRuleset();
                    rs.CompileTaskImpl(ruletask, rbs, format, stream);
                    return;
                }
            }
            throw new ArgumentException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetMatchOnClasses(IlrExecRuleTask task)
        {
            if (taskMatchOnClasses == null)
            {
                return null;
            }
            return (IList)ILOG.J2CsMapping.Collections.Collections.Get(taskMatchOnClasses, task);
        }

        /// <summary>
        /// The classes are also set on the runtime rule task as its computed match-on classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMatchOnClasses(IlrExecRuleTask task, IList classes)
        {
            if (taskMatchOnClasses == null)
            {
                taskMatchOnClasses = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskMatchOnClasses, task, classes);
            task.GetRtRuleTask().SetComputedMatchOnClasses(classes);
        }

        /// <summary>
        /// A missing entry, including one dropped by ResetTaskTables, is recomputed from the task's
        /// agenda filter expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrAgendaFilter GetAgendaFilter(IlrExecRuleTask task)
        {
            IlrAgendaFilter ret = null;
            if (taskAgendaFilters != null)
            {
                ret = (IlrAgendaFilter)ILOG.J2CsMapping.Collections.Collections.Get(taskAgendaFilters, task);
            }
            if (ret == null)
            {
                ComputeAgendaFilter(task);
                ret = (IlrAgendaFilter)ILOG.J2CsMapping.Collections.Collections.Get(taskAgendaFilters, task);
            }
            return ret;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetAgendaFilter(IlrExecRuleTask task, IlrAgendaFilter filter)
        {
            if (taskAgendaFilters == null)
            {
                taskAgendaFilters = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskAgendaFilters, task, filter);

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type GetJitClass(IlrExecRuleTask task)
        {
            if (taskJitClasses == null)
            {
                return null;
            }
            return (System.Type)ILOG.J2CsMapping.Collections.Collections.Get(taskJitClasses, task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetJitClass(IlrExecRuleTask task, System.Type clazz)
        {
            if (taskJitClasses == null)
            {
                taskJitClasses = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskJitClasses, task, clazz);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetMatcherDefinition(IlrExecRuleTask task)
        {
            if (taskMatcherDefinitions == null)
            {
                return null;
            }
            return ILOG.J2CsMapping.Collections.Collections.Get(taskMatcherDefinitions, task);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMatcherDefinition(IlrExecRuleTask task, Object def)
        {
            if (taskMatcherDefinitions == null)
            {
                taskMatcherDefinitions = new Hashtable();
            }
            ILOG.J2CsMapping.Collections.Collections.Put(taskMatcherDefinitions, task, def);
        }

        /// <summary>
        /// Tasks without a match-on expression are skipped. The expression is evaluated with debug
        /// notification off, and a non-null collection is copied into a new list before it is
        /// stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeMatchOnClasses(IlrExecRuleTask task)
        {
            IlrExecValue value = task.GetMatchOnValue();
            if (value == null)
            {
                return;
            }
            bool debugnotification = actionContext.debugNotification;
            actionContext.debugNotification = false;
            ICollection classes = (ICollection)value.GetValue(actionContext);
            actionContext.debugNotification = debugnotification;
            if (classes != null)
            {
                SetMatchOnClasses(task, new ArrayList(classes));
            }
        }

        /// <summary>
        /// Adds each rule's node to the network without notifying tools.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RulesAdded(RuleBase[] rules)
        {
            int count = rules.Length;
            for (int i = 0; i < count; i++)
            {
                RuleBase rule = rules[i];
                InternalRuleAdded((IlrRuleNode)rule.ruleNode, false);
            }
        }

        /// <summary>
        /// Algorithm 0 compiles the task's rules into the network, adds them to the engine and
        /// picks agenda kind 1 when the network uses the default Rete task algorithm, 2 otherwise.
        /// Other algorithms work from generated task implementations, as follows.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CompileRuleTask(IlrExecRuleTask task)
        {
            RuleSetBase rset = GetRuleset();
            int alg = task.GetAlgorithm();
            IlrRuleTask originalTask = task.GetRtRuleTask();
            if (alg == 0)
            {
                RuleBase[] rulesToMatch = task.GetRulesToJit(this);
                rset.CompileToNetwork(rulesToMatch, false);
                RulesAdded(rulesToMatch);
                if (rset.network.UseDefaultReteTaskAlgo())
                    engine.agenda = IlrAgenda.GetAgenda(engine, 1);
                else
                    engine.agenda = IlrAgenda.GetAgenda(engine, 2);
            }
            else
            {
                rset.InitJITFramework(originalTask.GetType());
                IlrTaskImpl taskImpl = null;
                IlrExecTaskImpl execImpl = null;
                IList matchOnClasses = originalTask.GetMatchOnClasses();
                // An existing exec implementation is looked up only when the task body is not
                // dynamic or the task has a scope.
                if (!(originalTask.GetDynamicBody()) || task.GetScope() != null)
                {
                    execImpl = GetTaskExecImpl(task);
                }
                if (execImpl == null)
                {
                    // A dynamic, unscoped body generates a new implementation from the rules to
                    // JIT on every call, without caching it.
                    if (originalTask.GetDynamicBody()
                        && task.GetScope() == null)
                    {
                        if (matchOnClasses == null)
                        {
                            ComputeMatchOnClasses(task);
                        }
                        taskImpl = rset.GenerateTaskImpl(originalTask,
                            task.GetRulesToJit(this));
                    }
                    else
                    {
                        // Otherwise the implementation is looked up where it is cached: on the
                        // runtime task when there is no selector or there is a scope, and in this
                        // context's table when a selector without a scope chooses the rules.
                        if (task.GetRuleSelector() == null || task.GetScope() != null)
                        {
                            taskImpl = originalTask.GetTaskImpl();
                        }
                        else
                        {
                            taskImpl = GetTaskImpl(task);
                        }
                        if (taskImpl == null)
                        {
                            if (matchOnClasses == null)
                            {
                                ComputeMatchOnClasses(task);
                            }
                            taskImpl = rset.GenerateTaskImpl(originalTask,
                                task.GetRulesToJit(this));
                            // A newly generated implementation is cached in the same place it was
                            // looked up.
                            if ((task.GetRuleSelector() == null) || (task.GetScope() != null))
                            {
                                originalTask.SetTaskImpl(taskImpl);
                            }
                            else
                            {
                                SetTaskImpl(task, taskImpl);
                            }
                        }
                    }
                }
                // A null taskImpl means an exec implementation was reused, and the JIT tables are
                // left as they are.
                if (taskImpl == null)
                {
                    return;
                }
                // Records the matcher class and definition, then creates and caches the exec
                // implementation when none was found.
                SetJitClass(task, taskImpl.GetNativeMatcherClass());
                SetMatcherDefinition(task, taskImpl.GetMatcherDefinition());
                if (!(originalTask.GetDynamicBody()) || task.GetScope() != null)
                {
                    execImpl = GetTaskExecImpl(task);
                }
                if (execImpl == null)
                {
                    execImpl = (IlrExecTaskImpl)taskImpl.NewExecTaskImpl(task);
                    SetTaskExecImpl(task, execImpl);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList GetInstanceList()
        {
            RuleSetBase rs = GetRuleset();
            return rs.instanceList;
        }

        /// <summary>
        /// Evaluates classList[index] in actionContext: a single value yields a collection turned
        /// into an array, and a list yields one element per value, in list order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] ComputeClassInstances(int index)
        {
            Object obj = classList[index];
            if (obj is IlrExecValue)
            {
                IlrExecValue val = (IlrExecValue)obj;
                ICollection c = (ICollection)val.GetValue(actionContext);
                return ILOG.J2CsMapping.Collections.Collections.ToArray(c);
            }
            else
            {
                IList v = (IList)obj;
                int count = v.Count;
                Object[] ret = new Object[count];
                for (int i = 0; i < count; i++)
                {
                    IlrExecValue val = (IlrExecValue)v[i];
                    Object value = val.GetValue(actionContext);
                    ret[i] = value;
                }
                return ret;
            }
        }

        /// <summary>
        /// Evaluates the task's agenda filter expression in actionContext and caches the result,
        /// even when it is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ComputeAgendaFilter(IlrExecRuleTask task)
        {
            IlrExecValue expression = task.GetAgendaFilter();
            IlrAgendaFilter filter = (IlrAgendaFilter)
                expression.GetValue(actionContext);
            SetAgendaFilter(task, filter);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndCurrentTask()
        {
            taskEngine.EndCurrentTask();
        }

        /// <summary>
        /// Resets the ruleflow before choosing the main task by name, so the run starts from a
        /// fresh task engine state. Exceptions follow the same handler rule as SetMainTask, and the
        /// result is null when the handler takes the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Hashtable Execute(String name)
        {
            InternalResetRuleflow();
            Hashtable ret = null;
            try
            {
                SetMainTask(name);
                ret = Execute(false);
            }
            catch (IlrRuntimeException e)
            {
                engine.AddCallStackTrace(e, "execute", null);
                if (ruleFlowExceptionHandler == null || !(e is UserRuntimeException))
                {
                    throw e;
                }
                else
                {
                    ruleFlowExceptionHandler.HandleException((UserRuntimeException)e);
                }
            }
            return ret;
        }

        /// <summary>
        /// Without a ruleflow, it fires the whole agenda. With one, it runs the main flow through
        /// the task engine, step by step when asked, unless the last state is Completed or Failed,
        /// and firedRulesCount is then replaced by the task engine's count. Return values are built
        /// in every case, including after a handled exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable Execute(bool stepbystep)
        {
            if (!IsUsingFlow())
            {
                FireAllRules();
            }
            else
            {
                // When ilog.rules.engine.nodebug is true, the debugger is removed from
                // actionContext before the run.
                nodebug = GetRuleset().GetBooleanProperty("ilog.rules.engine.nodebug", false);
                if (nodebug)
                {
                    actionContext.debugger = null;
                }
                try
                {
                    if (taskEngine.lastState != RuleEngineBase.Completed
                        && taskEngine.lastState != RuleEngineBase.Failed)
                    {
                        taskEngine.ExecuteMainFlow(stepbystep);
                        firedRulesCount = taskEngine.GetFiredRulesCount();
                    }
                }
                catch (IlrRuntimeException e)
                {
                    engine.AddCallStackTrace(e, "execute", null);
                    if (ruleFlowExceptionHandler == null
                        || !(e is UserRuntimeException))
                    {
                        throw e;
                    }
                    else
                    {
                        ruleFlowExceptionHandler.HandleException((UserRuntimeException)e);
                    }
                }
            }
            return GetReturnValues();
        }

        /// <summary>
        /// Runs a single step: without a ruleflow one rule instance is fired, and with one the main
        /// flow runs in step mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable ExecuteTask()
        {
            if (!IsUsingFlow())
            {
                FireRule();
                return GetReturnValues();
            }
            return Execute(true);
        }

        /// <summary>
        /// Drops the binding actions before CleanRulesetVariables, so the recomputation inside it
        /// has nothing to evaluate and the arrays stay null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ClearRuleset(bool notify)
        {
            rulesetBindingActions.Clear();
            ResetRulesetLocations();
            CleanRulesetVariables();
            if (notify)
            {
                eventDispatcher.NotifyClearRuleset();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRuleflowExceptionHandler(IlrExceptionHandler handler)
        {
            ruleFlowExceptionHandler = handler;
        }

        /// <summary>
        /// Builds a ruleset factory with variables for the tools before rebuilding the bindings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void NotifyRulesetVariables()
        {
            RuleSetBase rset = GetRuleset();
            IlrRulesetFactory rf = rset.BuildFactoryWithVariables();
            NotifyRulesetVariables(rf);
        }

        // Only called when setting a new ruleset.
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void NotifyRulesetVariables(IlrRulesetFactory factory)
        {
            // Rebuilds the binding actions from an empty list, with slot counters back at zero, so
            // slots are numbered from 0 for the new ruleset; tools are notified afterwards.
            rulesetBindingActions.Clear();
            ResetRulesetLocations();
            MakeRulesetBindings();
            eventDispatcher.NotifyRulesetVariables(factory);
        }

        // Only called when setting a new ruleset.
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void NotifyRulesetVariablesCalculation()
        {
            ComputeRulesetBindings();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TaskBase InternalGetTask(String name)
        {
            RuleSetBase rs = GetRuleset();
            return rs.GetTask(name);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TaskBase GetCurrentTask()
        {
            if (!IsUsingFlow())
            {
                return null;
            }
            return taskEngine.GetCurrentTask();
        }

        /// <summary>
        /// Does nothing without a ruleflow. Otherwise it prunes or clears the per-task tables,
        /// resets the task engine and sets firedRulesCount back to zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InternalResetRuleflow()
        {
            if (IsUsingFlow())
            {
                ResetTaskTables();
                taskEngine.Reset();
                firedRulesCount = 0;
            }
        }

        /// <summary>
        /// Reads ilog.rules.engine.cacheRuleflowData, false by default, and marks the flag as read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitCacheRuleflowData(RuleSetBase ruleset)
        {
            cacheRuleflowData = ruleset.GetBooleanProperty(
                "ilog.rules.engine.cacheRuleflowData", false);
            cacheRuleflowDataInitialized = true;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean IsCacheRuleflowData()
        {
            return cacheRuleflowData;
        }

        /// <summary>
        /// The new value takes effect at the next ruleflow reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCacheRuleflowData(Boolean cache)
        {
            cacheRuleflowData = cache;
        }
        /// <summary>
        /// False after deserialization until the property is read again; ResetTaskTables reads it
        /// first in that case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool cacheRuleflowDataInitialized = false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool cacheRuleflowData = false;

        /// <summary>
        /// With caching on, each table keeps the entries whose task passes the matching HasStatic
        /// test and drops the rest. With caching off, every table is emptied. If the flag has not
        /// been read yet, it is read and the method runs again with the flag marked as read, so the
        /// recursion happens at most once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskTables()
        {
            if (cacheRuleflowData)
            {
                if (taskRules != null)
                {
                    ResetTaskRulesTable();
                }
                if (taskTupleMatchers != null)
                {
                    ResetTaskTupleMatchersTable();
                }
                if (taskMatchOnClasses != null)
                {
                    ResetTaskMatchOnClassesTable();
                }
                if (taskMatcherDefinitions != null)
                {
                    ResetTaskMatcherDefinitionsTable();
                }
                if (taskAgendaFilters != null)
                {
                    ResetTaskAgendaFiltersTable();
                }
                if (taskJitClasses != null)
                {
                    ResetTaskJitClassesTable();
                }
                if (taskExecImpls != null)
                {
                    ResetTaskExecImplsTable();
                }
                if (taskImpls != null)
                {
                    ResetTaskImplsTable();
                }
            }
            else
            {
                if (!cacheRuleflowDataInitialized)
                {
                    RuleSetBase rs = GetRuleset();
                    InitCacheRuleflowData(rs);
                    ResetTaskTables();
                    return;
                }
                if (taskRules != null)
                {
                    taskRules.Clear();
                }
                if (taskTupleMatchers != null)
                {
                    taskTupleMatchers.Clear();
                }
                if (taskMatchOnClasses != null)
                {
                    taskMatchOnClasses.Clear();
                }
                if (taskMatcherDefinitions != null)
                {
                    taskMatcherDefinitions.Clear();
                }
                if (taskAgendaFilters != null)
                {
                    taskAgendaFilters.Clear();
                }
                if (taskJitClasses != null)
                {
                    taskJitClasses.Clear();
                }
                if (taskExecImpls != null)
                {
                    taskExecImpls.Clear();
                }
                if (taskImpls != null)
                {
                    taskImpls.Clear();
                }
            }
        }

        /// <summary>
        /// Keys are copied into a set before iterating, and removals happen afterwards, so the
        /// table is not changed while it is enumerated. A removed task also has its domain rules
        /// cleared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskRulesTable()
        {
            ISet tasks = new ListSet (taskRules.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticRules(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    task.SetDomainRules(null);
                    taskRules.Remove(task);
                }
            }
        }

        /// <summary>
        /// A task's rules are fixed when it has no selector, has a scope, or its runtime task body
        /// is not dynamic. A task with a selector, no scope and a dynamic body loses its cached
        /// rules on reset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticRules(IlrExecRuleTask execTask)
        {
            return execTask.GetRuleSelector() == null
                   || execTask.GetScope() != null
                   || !execTask.GetRtRuleTask().GetDynamicBody();
        }

        /// <summary>
        /// Same copy-then-remove pattern as ResetTaskRulesTable; the remaining Reset*Table methods
        /// follow it too.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskTupleMatchersTable()
        {
            ISet tasks = 
                new ListSet(taskTupleMatchers.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticTupleMatcher(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskTupleMatchers.Remove(task);
                }
            }
        }

        /// <summary>
        /// A tuple matcher is kept only when both the rules and the match-on classes are fixed;
        /// matcher definitions, JIT classes and both kinds of implementation use this same test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticTupleMatcher(IlrExecRuleTask execTask)
        {
            return HasStaticRules(execTask) && HasStaticMatchOnClasses(execTask);
        }

        /// <summary>
        /// A removed entry also clears the match-on classes on its runtime rule task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskMatchOnClassesTable()
        {
            ISet tasks = 
                new ListSet(taskMatchOnClasses.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticMatchOnClasses(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    task.GetRtRuleTask().SetMatchOnClasses(null);
                    taskMatchOnClasses.Remove(task);
                }
            }
        }

        /// <summary>
        /// Match-on classes are fixed when the runtime task has no match-on expression to evaluate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticMatchOnClasses(IlrExecRuleTask execTask)
        {
            IlrRuleTask rtTask = execTask.GetRtRuleTask();
            return (rtTask.GetMatchOnValue() == null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskMatcherDefinitionsTable()
        {
            ISet tasks = 
                new ListSet(taskMatcherDefinitions.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticMatcherDefinition(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskMatcherDefinitions.Remove(task);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticMatcherDefinition(IlrExecRuleTask execTask)
        {
            return HasStaticTupleMatcher(execTask);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskAgendaFiltersTable()
        {
            ISet tasks =
                new ListSet(taskAgendaFilters.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticAgendaFilter(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskAgendaFilters.Remove(task);
                }
            }
        }

        /// <summary>
        /// Returns false, so with caching on every cached agenda filter is dropped at each ruleflow
        /// reset and GetAgendaFilter recomputes it on next use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticAgendaFilter(IlrExecRuleTask execTask)
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskJitClassesTable()
        {
            ISet tasks = 
                new ListSet(taskJitClasses.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticJitClass(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskJitClasses.Remove(task);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticJitClass(IlrExecRuleTask execTask)
        {
            return HasStaticTupleMatcher(execTask);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskExecImplsTable()
        {
            ISet tasks =
                new ListSet(taskExecImpls.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticExecImpl(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskExecImpls.Remove(task);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticExecImpl(IlrExecRuleTask execTask)
        {
            return HasStaticTupleMatcher(execTask);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetTaskImplsTable()
        {
            ISet tasks =
                new ListSet(taskImpls.Keys);
            IIterator it = new IteratorAdapter(((IEnumerable)tasks).GetEnumerator());
            ArrayList removed = null;
            while (it.HasNext())
            {
                IlrExecRuleTask task = (IlrExecRuleTask)
                    it.Next();
                if (!HasStaticImpl(task))
                {
                    if (removed == null)
                    {
                        removed = new ArrayList();
                    }
                    removed.Add(task);
                }
            }
            if (removed != null)
            {
                int count = removed.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)removed[i];
                    taskImpls.Remove(task);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool HasStaticImpl(IlrExecRuleTask execTask)
        {
            return HasStaticTupleMatcher(execTask);
        }

        /// <summary>
        /// An unknown task name is reported as a UserRuntimeException wrapping an
        /// IlrUndefinedTaskException.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTaskCompleted(String name)
        {
            RuleSetBase rset = GetRuleset();
            TaskBase task = rset.GetTask(name);
            if (task == null)
            {
                String msg = IlrMessages.Format("messages.Task.5", new Object[]{name});
                IlrUndefinedTaskException ex = new IlrUndefinedTaskException(msg);
                UserRuntimeException uex = new UserRuntimeException((Exception)ex);
                throw uex;
            }
            return taskEngine.IsTaskCompleted(task);
        }

        /// <summary>
        /// The ruleflow counts as completed when the task engine has no current task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsRuleflowCompleted()
        {
            return taskEngine.GetCurrentTask() == null;
        }

        /// <summary>
        /// Scans the engine's working memory entries and returns the objects that pass the class
        /// tester, in the memory's iteration order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList IterateForClass(IlrReflectClass clazz)
        {
            ArrayList ret = new ArrayList();
            IlrClassDriver_Constants.ClassTester cls = clazz.GetTester();
            IlrIterator it = engine.memory.IterateValues();
            IlrInfo info;
            while ((info = (IlrInfo)it.Next()) != null)
            {
                Object obj = info.obj0;
                if (cls.IsInstance(obj))
                {
                    ret.Add(obj);
                }
            }
            return ret;
        }

        /// <summary>
        /// Collects the matching entries, sorts them by insertion recency through InfoComparator,
        /// and then replaces each entry with its object in place.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetInstancesOfClass(IlrReflectClass clazz)
        {
            ArrayList instances = new ArrayList();
            IlrClassDriver_Constants.ClassTester test = clazz.GetTester();
            IlrIterator it = engine.memory.IterateValues();
            IlrInfo info;
            while ((info = (IlrInfo)it.Next()) != null)
            {
                Object obj = info.obj0;
                if (test.IsInstance(obj))
                {
                    instances.Add(info);
                }
            }
            ILOG.J2CsMapping.Collections.Collections.Sort(instances, new InfoComparator());
            for (int i = 0, count = instances.Count; i < count; i++)
            {
                info = (IlrInfo)instances[i];
                instances[i] = info.obj0;
            }
            return instances;
        }

        /// <summary>
        /// Appends the object of each list entry until the iterator returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void FillInstances(IlrList list, ArrayList instances)
        {
            IlrIterator it = list.Iterate();
            IlrInfo info = (IlrInfo) it.Next();
            while (info != null)
            {
                instances.Add(info.obj0);
                info = (IlrInfo) it.Next();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMatchContext GetActionContext()
        {
            return actionContext;
        }

        /// <summary>
        /// Returns the next free in parameter slot and advances the counter: 0 on the first call
        /// after ResetRulesetLocations, then 1, and so on. The out and local counters below work
        /// the same way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int MakeRulesetParameterLocation()
        {
            return rulesetParameterLocation++;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int MakeRulesetOutLocation()
        {
            return rulesetOutLocation++;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int MakeRulesetLocalLocation()
        {
            return rulesetLocalLocation++;
        }

        /// <summary>
        /// Called before bindings are rebuilt, so that slot numbering starts again at 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetRulesetLocations()
        {
            rulesetParameterLocation = 0;
            rulesetOutLocation = 0;
            rulesetLocalLocation = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecFlowNode GetNode(IlrFlowNode node)
        {
            return execCompiler.GetNode(node);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskEngine GetTaskEngine()
        {
            return taskEngine;
        }

        /// <summary>
        /// Returns null when nothing has been stored yet or the index is past the array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetCollectValue(int index)
        {
            if (collectValuesObjects == null)
            {
                return null;
            }
            if (index < collectValuesObjects.Length)
            {
                Object value = collectValuesObjects[index];
                return value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Starts with 20 slots. An index that does not fit grows the array to twice the index, so
        /// storing at 25 in a 20-slot array gives 50 slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCollectValue(int index, Object value)
        {
            if (collectValuesObjects == null)
            {
                collectValuesObjects = new Object[20];
            }
            int size = collectValuesObjects.Length;
            if (size <= index)
            {
                collectValuesObjects = (Object[])IncreaseArray(collectValuesObjects, 2 * index);
            }
            collectValuesObjects[index] = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object[] GetAllObjects(Object[] objects)
        {
            return (Object[])engine.GetAllObjects(objects);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetWorkingMemorySize()
        {
            return engine.GetWorkingMemorySize();
        }

        /// <summary>
        /// Gets the main <b>Agenda</b> of the context.
        /// </summary>
        public Agenda Agenda
        {
            // Wrapper created by the parameterless constructor; agenda events reach it through the
            // OnInstance* methods.
            get { return agenda; }
        }

        /// <summary>
        /// Gets the main <b>WorkingMemory</b> of the context.
        /// </summary>
        public WorkingMemory WorkingMemory
        {
            get { return workingMemory; }
        }

        /// <summary>
        /// Adds object to working memory. Alias of method <see cref="Insert"/>.
        /// </summary>
        /// <param name="obj">The object to assert.</param>
        public void Assert(Object obj)
        {
            Insert(obj);
        }

        /// <summary>
        /// Removes the object from working memory.
        /// </summary>
        /// <param name="obj">The object to retract.</param>
        public void Retract(Object obj)
        {
            InternalRetract(obj);
        }

        /// <summary>
        /// Removes all objects from working memory.
        /// </summary>
        /// <see cref="Retract(object)"/>
        public void RetractAll()
        {
            InternalRetractAll();
        }

        /// <summary>
        /// Updates the object that is already in working memory.
        /// </summary>
        /// <param name="obj">The asserted object to be updated.</param>
        public void Update(Object obj, bool refresh)
        {
            InternalUpdate(obj, refresh);
        }

        public void Update(Object obj)
        {
            InternalUpdate(obj);
        }

        /// <summary>
        /// Indicates that every object in working memory has been modified.
        /// This informs the rule engine to compute new conditions during next working loop.
        /// Use with care. Call this method, only when you think the rule engine
        /// can pertinently optimize the rules being triggered because of your changes.
        /// </summary>
        public void Update()
        {
            // Re-evaluates the whole context through UpdateContext with refresh false.
            UpdateContext();
        }

        /// <summary>
        /// Public entry to InternalReset, which keeps the in parameters last given to
        /// SetParameters.
        /// </summary>
        public void Reset()
        {
            InternalReset();
        }

        /// <summary>
        /// Ends the use of the context: disconnects the tools and detaches
        /// the context from its network.
        /// </summary>
        public void End()
        {
            InternalEnd();
        }

        /// <summary>
        /// Executes the initial actions of the ruleset, once.
        /// </summary>
        public void ExecuteInitialRule()
        {
            // The executeInitialRule flag makes this run at most once. DoesExecuteInitialRule sets
            // it when the actions already ran during initialization, and the RuleSet setter sets
            // it before changing rulesets, so in those cases nothing runs here.
            if (!executeInitialRule)
            {
                InternalExecuteInitialRule();
                executeInitialRule = true;
            }
        }

        /// <summary>
        /// Executes the rules, running the ruleflow if one is defined.
        /// </summary>
        /// <returns>the number of fired rules</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int Execute()
        {
            // Runs the initial actions once, then either fires the whole agenda through the
            // agenda's filter, bypassing any ruleflow, or executes normally. The count is read
            // back from the return values, so it is firedRulesCount as it stands after the run.
            ExecuteInitialRule();
            if (agenda.AgendaFilter != null)
            {
                AgendaFilterImpl filter = new AgendaFilterImpl(agenda.AgendaFilter);
                FireAllRules(filter);
            }
            else
                InternalExecute();
            return (int)GetReturnValues()["ilog.rules.firedRulesCount"];
        }

        /// <summary>
        /// Fires the first rule instance of the Agenda.
        /// This is called mainly for debug.
        /// </summary>
        /// <returns>the fired rule instance, <code>null</code> if the Agenda is empty.</returns>
        public RuleInstance ExecuteRuleInstance()
        {
            return FireRule();
        }

        /// <summary>
        /// Reset the RuleFlow engine.
        /// </summary>
        public void ResetRuleflow()
        {
            InternalResetRuleflow();
        }
        
        #region Retrieve class XOM by name/full name

        /// <summary>
        /// Search a class which corresponds to the name of the <paramref name="fullName"/> argument.
        /// </summary>
        /// <param name="fullName">the fully qualified name of the class</param>
        /// <returns>the class of the context engine, <code>null</code> if there is no class that corresponds to fully qualified name</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type FindType(String fullName)
        {
            // get the class finder
            IlrClassFinder cl = GetRuleset().GetReflect().BaseContextClass().
                GetReflect().GetClassFinder();

            // find the class
            IlrReflectClass clss = cl.FindUsingFullName(fullName);

            // The name is looked up with the class finder of the base context class's reflect
            // layer, and the native type of the matching XOM class is returned, or null for an
            // unknown name.
            if (clss != null)
                return clss.GetXOMClass().GetNativeClass();
            return null;
        }
        #endregion

        #region Events ...

        /// <summary>
        /// Initializes a new instance of the <b>RuleEngineBase</b> class.
        /// </summary>
        protected internal RuleEngineBase() : this(true)
        {
            // Runs after the internal constructor has already initialized with a ruleset built
            // from the runtime type, and only then creates the agenda and working memory wrappers.
            // WriteNote(object, NoteEventArgs) is subscribed to NoteWritten, so raising that event
            // sends the note on to every note handler.
            agenda = new Agenda(this);
            workingMemory = new WorkingMemory(this);
            CanRaiseNoteEvents = true;
            NoteWritten += WriteNote;

        }

        /// <summary>
        /// Occurs when a rule has been activated. The event instance containing <see cref="RuleEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleActivated(RuleEventArgs args)
        {
            // The handler field is copied to a local before the null test, so a concurrent
            // unsubscribe cannot make the invocation see null; the other On* methods use the same
            // pattern on their own fields.
            RuleEventHandler ruleEventHandler = ae;
            if (ruleEventHandler != null)
                ruleEventHandler(this, args);
        }

        /// <summary>
        /// Occurs when a rule has been deactivated. The event instance containing <see cref="RuleEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleDeactivated(RuleEventArgs args)
        {
            RuleEventHandler ruleEventHandler = af;
            if (ruleEventHandler != null)
                ruleEventHandler(this, args);
        }

        /// <summary>
        /// Occurs when a rule has been added. The event instance containing <see cref="RuleEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleAdded(RuleEventArgs args)
        {
            RuleEventHandler ruleEventHandler = ag;
            if (ruleEventHandler != null)
                ruleEventHandler(this, args);
        }

        /// <summary>
        /// Occurs when a rule has been removed. The event instance containing <see cref="RuleEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleRemoved(RuleEventArgs args)
        {
            RuleEventHandler ruleEventHandler = ah;
            if (ruleEventHandler != null)
                ruleEventHandler(this, args);
        }

        /// <summary>
        /// Occurs when a task has started. The event instance containing <see cref="TaskEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnTaskStarted(TaskEventArgs args)
        {
            TaskEventHandler taskStartedHandler = ai;
            if (taskStartedHandler != null)
                taskStartedHandler(this, args);
        }

        /// <summary>
        /// Occurs when a task has ended. The event instance containing <see cref="TaskEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnTaskEnded(TaskEventArgs args)
        {
            TaskEventHandler taskEndedHandler = aj;
            if (taskEndedHandler != null)
                taskEndedHandler(this, args);
        }

        /// <summary>
        /// Occurs when a rule flow has started. The event instance containing <see cref="TaskEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleFlowStarted(TaskEventArgs args)
        {
            TaskEventHandler ruleFlowStartedHandler = ak;
            if (ruleFlowStartedHandler != null)
                ruleFlowStartedHandler(this, args);
        }

        /// <summary>
        /// Occurs when a rule flow has ended. The event instance containing <see cref="TaskEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnRuleFlowEnded(TaskEventArgs args)
        {
            TaskEventHandler ruleFlowEndedHandler = al;
            if (ruleFlowEndedHandler != null)
                ruleFlowEndedHandler(this, args);
        }

        /// <summary>
        /// Occurs when an object has be asserted. The event instance containing <see cref="WorkingMemoryEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnObjectAsserted(WorkingMemoryEventArgs args)
        {
            // Working memory events are forwarded to the WorkingMemory wrapper; the retract and
            // update methods below do the same.
            workingMemory.OnObjectAsserted(args);
        }

        /// <summary>
        /// Occurs when an asserted has be updated. The event instance containing <see cref="WorkingMemoryEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnObjectUpdated(WorkingMemoryEventArgs args)
        {
            workingMemory.OnObjectUpdated(args);
        }

        /// <summary>
        /// Occurs when an object has be retracted. The event instance containing <see cref="WorkingMemoryEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnObjectRetracted(WorkingMemoryEventArgs args)
        {
            workingMemory.OnObjectRetracted(args);
        }

        /// <summary>
        /// Occurs when an instance has be added. The event instance containing <see cref="AgendaEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnInstanceAdded(AgendaEventArgs args)
        {
            // Agenda events are forwarded to the Agenda wrapper; the begin and end of an instance
            // map to its started and ended methods.
            agenda.OnInstanceAdded(args);
        }

        /// <summary>
        /// Occurs when an instance has be removed. The event instance containing <see cref="AgendaEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnInstanceRemoved(AgendaEventArgs args)
        {
            agenda.OnInstanceRemoved(args);
        }

        /// <summary>
        /// Occurs when an instance has be started. The event instance containing <see cref="AgendaEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnBeginInstance(AgendaEventArgs args)
        {
            agenda.OnInstanceStarted(args);
        }

        /// <summary>
        /// Occurs when an instance has be ended. The event instance containing <see cref="AgendaEventArgs"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OnEndInstance(AgendaEventArgs args)
        {
            agenda.OnInstanceEnded(args);
        }

        /// <summary>
        /// Occurs when a rule has been activated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event RuleEventHandler RuleActivated
        {
            // Lock-free subscription: the current delegate is read, combined with value, and
            // written back with CompareExchange only if the field still holds what was read; if
            // another thread changed it in between, the loop retries with the new value. Removal
            // uses the same loop with Delegate.Remove. The field ae backs this event, and
            // OnRuleActivated raises it.
            add
            {
                RuleEventHandler @event = ae;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ae, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                RuleEventHandler @event = ae;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ae, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a rule has been deactivated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event RuleEventHandler RuleDeactivated
        {
            // Same lock-free pattern on af, which OnRuleDeactivated raises.
            add
            {
                RuleEventHandler @event = af;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref af, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                RuleEventHandler @event = af;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref af, combination, t);
                } while ((object)@event != (object)t);
            }
        }
        /// <summary>
        /// Occurs when a rule has been added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event RuleEventHandler RuleAdded
        {
            // Same lock-free pattern on ag, which OnRuleAdded raises.
            add
            {
                RuleEventHandler @event = ag;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ag, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                RuleEventHandler @event = ag;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ag, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a rule has been removed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event RuleEventHandler RuleRemoved
        {
            // Same lock-free pattern on ah, which OnRuleRemoved raises.
            add
            {
                RuleEventHandler @event = ah;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ah, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                RuleEventHandler @event = ah;
                RuleEventHandler t;
                do
                {
                    t = @event;
                    RuleEventHandler combination =
                        (RuleEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ah, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a task has started.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TaskEventHandler TaskStarted
        {
            // Same lock-free pattern on ai, which OnTaskStarted raises.
            add
            {
                TaskEventHandler @event = ai;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ai, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                TaskEventHandler @event = ai;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ai, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a task has ended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TaskEventHandler TaskEnded
        {
            // Same lock-free pattern on aj, which OnTaskEnded raises.
            add
            {
                TaskEventHandler @event = aj;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref aj, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                TaskEventHandler @event = aj;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref aj, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a rule flow has started.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TaskEventHandler RuleFlowStarted
        {
            // Same lock-free pattern on ak, which OnRuleFlowStarted raises.
            add
            {
                TaskEventHandler @event = ak;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ak, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                TaskEventHandler @event = ak;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref ak, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a rule flow has ended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event TaskEventHandler RuleFlowEnded
        {
            // Same lock-free pattern on al, which OnRuleFlowEnded raises.
            add
            {
                TaskEventHandler @event = al;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref al, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                TaskEventHandler @event = al;
                TaskEventHandler t;
                do
                {
                    t = @event;
                    TaskEventHandler combination =
                        (TaskEventHandler) Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref al, combination, t);
                } while ((object)@event != (object)t);
            }
        }

        /// <summary>
        /// Occurs when a note has been written to the ouput device (stream).
        /// </summary>
        public event EventHandler<NoteEventArgs> NoteWritten
        {
            // Same lock-free pattern on am; WriteNote(String) raises it, and the parameterless
            // constructor subscribes WriteNote(object, NoteEventArgs).
            add
            {
                EventHandler<NoteEventArgs> @event = am;
                EventHandler<NoteEventArgs> t;
                do
                {
                    t = @event;
                    EventHandler<NoteEventArgs> combination =
                        (EventHandler<NoteEventArgs>)Delegate.Combine(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref am, combination, t);
                } while ((object)@event != (object)t);
            }
            remove
            {
                EventHandler<NoteEventArgs> @event = am;
                EventHandler<NoteEventArgs> t;
                do
                {
                    t = @event;
                    EventHandler<NoteEventArgs> combination =
                        (EventHandler<NoteEventArgs>)Delegate.Remove(t, value);
                    @event = System.Threading.Interlocked.CompareExchange(ref am, combination, t);
                } while ((object)@event != (object)t);
            }
        }
        /// <summary>
        /// When false, WriteNote(String) drops the note without raising NoteWritten; the
        /// parameterless constructor sets it to true.
        /// </summary>
        public Boolean CanRaiseNoteEvents { get; set; }

        /// <summary>
        /// With the default setup, a note goes from NoteWritten to WriteNote(object,
        /// NoteEventArgs), then to Note and each note handler, so WriteNote("x") writes x to Out
        /// through the default handler.
        /// </summary>
        public void WriteNote(String note)
        {
            if (CanRaiseNoteEvents && am != null)
            {
                am(this, new NoteEventArgs(note));
            }
        }
        /// <summary>
        /// Writes a note.
        /// </summary>
        /// <param name="sender">the sender of the note</param>
        /// <param name="eventArgs">holds the note to write</param>
        public void WriteNote(Object sender, NoteEventArgs eventArgs)
        {
            // Hands the note to Note, which passes it to every registered note handler.
            Note(eventArgs.Note);
        }
        #endregion

        #region SERIALIZATION

        /// <summary>
        /// Gets or sets the outputter writer.
        /// </summary>
        public TextWriter Out
        {
            // Writer used by the default note handler; InitOut sets it to the console output.
            get { return xout; }
            set { xout = value; }
        }

        /// <summary>
        /// Always throws, so this path cannot be used to serialize the context.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            throw new Exception("The method or operation is not supported.");
        }

        #endregion

        #region PARAMETERS

        /// <summary>
        /// Sets parameters in the current context engine.
        /// </summary>
        /// <param name="parameters">contains parameters to put in the context engine</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetParameters(System.Collections.IDictionary parameters)
        {
            // Replaces the stored in parameter values with the given map. Each key must be an in
            // parameter name, or ArgumentException is thrown; its value is checked against the
            // signature entry at the same slot, converted when IConvertible, stored in
            // inGlobalObjects and remembered for RestoreInValues. A null map only clears the
            // stored values.
            RuleSetBase rset = GetRuleset();
            IlrReflect reflect = rset.GetReflect();
            IlrRulesetParameter[] sgnt = rset.GetSignature();
            ResetInValues();
            if (parameters != null)
            {
                ICollection e = parameters.Keys;
                IIterator it = new IteratorAdapter(e.GetEnumerator());
                while (it.HasNext())
                {
                    // Keys must be strings. rulesetParameters gives each in parameter's slot,
                    // which is also its index in the signature.
                    String name = (String)it.Next();

                    object obj = rulesetParameters[name];
                    if (obj != null)
                    {
                        int param_in = (int)obj;
                        Object val = parameters[name];
                        IlrType type = (IlrType)sgnt[param_in].GetType();
                        IlrReflectClass expectedClass =
                            reflect.Map(reflect.MapClass(type));
                        bool ok = CheckParameterType(expectedClass, val, name);
                        if (ok)
                        {
                            if (val != null && (val is IConvertible))
                            {
                                // Convert.ChangeType stores an accepted IConvertible value as the
                                // parameter's native type.
                                val = Convert.ChangeType(val, ((IlrType)expectedClass).GetNativeClass());
                            }
                            SetInGlobalObject(param_in, val);
                            StoreInValues(param_in, val);
                            actionContext.NotifyAssignRulesetVariable(name, expectedClass, val, false);
                        }
                        else
                        {
                            // A rejected value produces the same message key as
                            // ErrorInParameterType, but with short class names.
                            IlrClass val_class = reflect.GetXOMClass(val);
                            IlrReflectClass val_rclass = reflect.Map(reflect.MapClass((IlrType)val_class));
                            String msg = IlrMessages.
                                Format("messages.Parameters.0", new Object[] { name, ((IlrModelElement)val_rclass).GetName(), ((IlrModelElement)expectedClass).GetName() });
                            ArgumentException ex = new ArgumentException(msg);
                            throw ex;
                        }
                    }
                    else
                    {
                        String msg = IlrMessages.
                            Format("messages.Parameters.1", new Object[] { name });
                        ArgumentException ex = new ArgumentException(msg);
                        throw ex;
                    }
                }
                // These three steps run once after all parameters are set, not once per parameter:
                // dependent variables are recomputed, deferred rules are activated and the context
                // is updated.
                ComputeRulesetVariables();
                engine.ActivateDeferredRules();
                UpdateContext();
            }
        }
        #endregion

        /// <summary>
        /// Gets and sets the <b>Ruleset</b> the engine context is assoiated with.
        /// </summary>
        public virtual RuleSetBase RuleSet
        {
            get { return GetRuleset(); }
            set
            {
                // Setting the flag first stops the public ExecuteInitialRule from running the
                // initial actions later; SetRuleset runs them itself when DoesExecuteInitialRule
                // allows. When ilog.rules.optimizer.insetruleset is true and an optimizer is
                // available, its functions are JIT compiled; the second GetOptimizerProtected call
                // returns the cached result.
                executeInitialRule = true;
                SetRuleset(value);
                if (value.GetBooleanProperty("ilog.rules.optimizer.insetruleset", false)
                    && GetOptimizerProtected() != null)
                    GetOptimizerProtected().JitFunctions();
            }
        }

        /// <summary>
        /// Sets the <b>Ruleset</b> the engine context is assoiated with.
        /// </summary>
        protected internal void SetRuleSet(RuleSetBase ruleset)
        {
            // Same steps as the RuleSet setter.
            executeInitialRule = true;
            SetRuleset(ruleset);
            if (ruleset.GetBooleanProperty("ilog.rules.optimizer.insetruleset", false)
                && GetOptimizerProtected() != null)
                GetOptimizerProtected().JitFunctions();
        }

        /// <summary>
        /// Gets the <b>Ruleset</b> the engine context is assoiated with.
        /// </summary>
        protected internal RuleSetBase GetRuleSet()
        {
            return GetRuleset();
        }

        /// <summary>
        /// Executes the 'main' method of the context engine.
        /// </summary>
        /// <param name="args">params for the method</param>
        /// <returns>the returned value of the method</returns>
        public Object ExecuteMain(params Object[] args)
        {
            // Runs the initial actions once, then calls the default package's main function with
            // the whole args array as its single argument; a null array is passed as a single
            // null. A missing main function is reported as MissingMethodException.
            try
            {
                ExecuteInitialRule();
                if (args == null)
                    return InternalExecuteMain(null);
                else
                    return InternalExecuteMain(args);
            }
            catch (IlrNoSuchFunctionException)
            {
                throw new MissingMethodException("No 'main' method found.");
            }
        }

        #region EXECUTERULESET
        /// <summary>
        /// Executes a <b>RuleSet</b>.
        /// </summary>
        /// <param name="ruleset">the ruleset to execute</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Execute(RuleSetBase ruleset)
        {
            // Switches rulesets, then runs Execute(), whose ExecuteInitialRule runs the initial
            // actions only if executeInitialRule is still false after the switch.
            SetRuleset(ruleset);
            return Execute();
        }
        #endregion

        #region EXECUTE RULES/PACKETS

        /// <summary>
        /// Executes specific rules, bypasses the RuleFlow mechanism. User is in charge of executing the initial rule.
        /// </summary>
        /// <param name="rules">an array of rules</param>
        protected internal int Execute(RuleBase[] rules)
        {
            // Runs the initial actions once through ExecuteInitialRule, then activates, fires and
            // deactivates the given rules.
            ExecuteInitialRule();
            return FireRules(rules);
        }

        /// <summary>
        /// Same as Execute(RuleBase[]) for the rules of a named packet.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected int ExecutePacket(String packetName)
        {
            ExecuteInitialRule();
            return FirePacket(packetName);
        }

        /// <summary>
        /// Gets the current executed task.
        /// </summary>
        public TaskBase CurrentTask
        {
            get { return GetCurrentTask(); }
        }

        /// <summary>
        /// Gets the main Task.
        /// </summary>
        public TaskBase MainTask
        {
            get { return GetMainTask(); }
        }

        /// <summary>
        /// Gets whether or not agenda if empty.
        /// </summary>
        public bool IsAgendaEmpty
        {
            get { return !IsAgendaNotEmpty(); }
        }

        public bool IsRuleFlowCompleted
        {
            get { return IsRuleflowCompleted(); }
        }

        /// <summary>
        /// Gets whether or not the RuleFlow engine is used to schedule rule execution.
        /// </summary>
        public bool HasRuleFlow
        {
            get { return IsUsingFlow(); }
        }
        #endregion

        protected internal System.Collections.IDictionary ReturnValues
        {
            get { return GetReturnValues(); }
        }

        public void SetParameterValues(System.Collections.IDictionary parameters)
        {
            SetParameters(parameters);
        }

        /// <summary>
        /// Copies every return value, including the fired rule count entry, into a
        /// ReadOnlyDictionary by writing to its inner hashtable. That bypasses the OnInsert hook,
        /// which would throw, and leaves callers unable to change the result through IDictionary.
        /// </summary>
        public System.Collections.IDictionary GetParameterValues()
        {
            System.Collections.IDictionary map = GetReturnValues();
            ReadOnlyDictionary parameters = new ReadOnlyDictionary();
            foreach (DictionaryEntry entry in map)
            {
                parameters.InnerDictionary[entry.Key] = entry.Value;
            }
            return parameters;
        }

        #region Additional methods from Java version

        /// <summary>
        /// Resets counters and collections to their starting values, builds a default ruleset from
        /// the runtime type of the context and initializes with it. Every other constructor reaches
        /// this one through the parameterless constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleEngineBase (bool second)
        {
            time = 0;
            rulesetBindingActions = new ArrayList (5);
            rulesetParameters = new Hashtable ();
            rulesetFQNParameters = new Hashtable ();
            returnValueLocations = new ArrayList (5);
            classList = new ArrayList ();
            rulesetParameterLocation = 0;
            rulesetOutLocation = 0;
            rulesetLocalLocation = 0;
            firedRulesCount = 0;
            pooling = false;
            RuleSetBase rset = new RuleSetBase (GetType ());
            Initialize (rset);
        }

        /// <summary>
        /// Null is accepted unless the expected class is primitive, in which case ArgumentException
        /// is thrown; otherwise the class tester decides. So null passes for a string parameter and
        /// throws for an int parameter.
        /// </summary>
        private bool CheckParameterType (
            IlrReflectClass clazz, Object obj, String name)
        {
            if (obj == null)
            {
                if (clazz.IsPrimitive ())
                {
                    String msg = IlrMessages.Format ("messages.Parameters.4", new Object[]{name});
                    ArgumentException ex = new ArgumentException (msg);
                    throw ex;
                }
                return true;
            }
            return clazz.GetTester ().IsInstance (obj);
        }

        /// <summary>
        /// Gives the default stored for a variable whose value depends on in parameters: null for a
        /// null type, strings and reference types; zero of the matching width for numeric types;
        /// false for bool; and the character '0' for char.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object ComputeInitialValue (IlrReflectClass rtype)
        {
            if (rtype == null)
            {
                return null;
            }
            IlrReflect r = rtype.GetReflect ();
            Object ret;
            if (rtype == r.StringClass ())
            {
                ret = null;
            }
            else if (rtype == r.IntType ())
            {
                ret = 0;
            }
            else if (rtype == r.ShortType ())
            {
                ret = (short)0;
            }
            else if (rtype == r.LongType ())
            {
                ret = (long)0;
            }
            else if (rtype == r.FloatType ())
            {
                ret = (float)0;
            }
            else if (rtype == r.DoubleType ())
            {
                ret = (double)0;
            }
            else if (rtype == r.ByteType ())
            {
                ret = (byte)0;
            }
            else if (rtype == r.CharType ())
            {
                ret = (char)'0';
            }
            else if (rtype == r.BooleanType ())
            {
                ret = false;
            }
            else if (rtype == r.SByteType ())
            {
                ret = (sbyte)0;
            }
            else if (rtype == r.UShortType ())
            {
                ret = (ushort)0;
            }
            else if (rtype == r.UIntType ())
            {
                ret = (uint)0;
            }
            else if (rtype == r.ULongType ())
            {
                ret = (ulong)0;
            }
            else
            {
                // A type applicable to ValueType whose native class is a value type gets an
                // instance from its parameterless constructor; any other type gets null.
                if (((IlrType)rtype).IsApplicable (r.GetClass (typeof (ValueType).FullName)))
                {
                    Type c = ((IlrXomClass)rtype).GetJavaClass ();
                    if (c.IsValueType)
                    {
                        ret = Activator.CreateInstance (c);
                    }
                    else
                    {
                        ret = null;
                    }
                }
                else
                {
                    ret = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Looks up a profiler tool type by name and calls its static MakeProfilerTool with this
        /// context. If the type is absent or the call fails, the context works without it, and some
        /// failures are printed to standard error.
        /// </summary>
        private void InitProfilerTool ()
        {
            try
            {
                System.Type clazz =
                        System.Type.GetType ("ILOG.CoreRuleEngine.Profiler.IlrProfilerTool", true);
                System.Type[] argClasses = new System.Type[]{typeof (RuleEngineBase)};
                System.Reflection.MethodInfo mi =
                    clazz.GetMethod ("MakeProfilerTool", argClasses);
                Object[] arguments = new Object[]{this};
                mi.Invoke (null, arguments);
            }
            catch (System.TypeLoadException)
            {
            }
            catch (AmbiguousMatchException f)
            {
                Console.Error.WriteLine (f.StackTrace);
            }
            catch (MemberAccessException f)
            {
                Console.Error.WriteLine (f.StackTrace);
            }
            catch (System.Reflection.TargetInvocationException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        /// <summary>
        /// Notes go to the console output until Out is set to another writer.
        /// </summary>
        private void InitOut (IlrResources res)
        {
            Out = Console.Out;
        }

        /// <summary>
        /// Registers the dispatcher with the reflect layer, tries to create the profiler tool, then
        /// connects a ToolEventDispatcher for this context as a tool.
        /// </summary>
        private void InitEventDispatcher ()
        {
            GetRuleset ().GetReflect ().AddListener (eventDispatcher);
            InitProfilerTool ();
            ConnectTool ((IlrTool)new ToolEventDispatcher(this));
        }

        /// <summary>
        /// Turns the remembered slot-to-value pairs back into a name-to-value map, using the
        /// ruleset signature for names, and applies it through SetParameters, which also stores the
        /// values again and recomputes dependent variables.
        /// </summary>
        private void RestoreInValues ()
        {
            if (storeInValues != null)
            {
                Hashtable inparams = new Hashtable ();
                RuleSetBase rset = GetRuleset ();
                IlrRulesetParameter[] sig =
                    rset.GetSignature ();

                ICollection keys = storeInValues.Keys;
                IIterator it = new IteratorAdapter(keys.GetEnumerator ());
                while (it.HasNext ())
                {
                    int index = ((int)it.Next ());
                    Object val = storeInValues [index];
                    inparams [sig [index].GetName ()] = val;
                }
                SetParameters (inparams);
            }
        }

        /// <summary>
        /// Recomputes all domains. When rules have been cached for tasks, it snapshots those tasks
        /// before ResetTaskTables prunes or clears the tables, then clears each task's domain rules
        /// and compiles the task again.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RemoveRuleFromTasks ()
        {
            ResetRuleTaskDomains ();
            ComputeRuleTaskDomains ();
            if (taskRules != null)
            {
                ICollection keys = taskRules.Keys;
                ArrayList tasks = new ArrayList (keys);
                ResetTaskTables ();
                IIterator it = new IteratorAdapter(tasks.GetEnumerator ());
                while (it.HasNext ())
                {
                    IlrExecRuleTask task = (IlrExecRuleTask)
                        it.Next ();
                    task.SetDomainRules (null);
                    CompileRuleTask (task);
                }
            }
        }

        /// <summary>
        /// Runs the initial actions during initialization only when the ruleset has no in
        /// variables, pooling is off and no ruleflow is used, and then marks them as done.
        /// Otherwise nothing runs here, and Execute, ExecuteMain, ExecutePacket and
        /// Execute(RuleBase[]) call ExecuteInitialRule before they run.
        /// </summary>
        private void DoesExecuteInitialRule ()
        {
            RuleSetBase rset = GetRuleset ();
            if (typeof(RuleEngineBase).IsAssignableFrom (GetType ())
                && !rset.HasInVariables ()
                && !pooling && !IsUsingFlow ())
            {
                InternalExecuteInitialRule ();
                executeInitialRule = true;
            }
        }
        #endregion

        #region Anonymous

        /// <summary>
        /// Default note handler shared by all contexts; it writes each message as one line to the
        /// Out writer of the context passed in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class OutNoteHandler : IlrNoteHandler
        {
          [EditorBrowsable(EditorBrowsableState.Never)]
          private readonly TextWriter writer;
          [EditorBrowsable(EditorBrowsableState.Never)]
          public void Note (RuleEngineBase context, String message)
          {
              context.Out.WriteLine (message);
          }

          [EditorBrowsable(EditorBrowsableState.Never)]
          public OutNoteHandler(TextWriter xout)
          {
              writer = xout;
          }
        }

        /// <summary>
        /// Run looks up the profiler tool type named in IlrMeta and invokes its static
        /// makeProfilerTool with the captured context. Failures are ignored or printed to standard
        /// error, and the result is always null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  sealed class Anonymous_C1
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleEngineBase outer_IlrContext;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Object Run ()
            {
                try
                {

                    Type clazz = Helper.GetNativeType (IlrMeta.ILR_PROFILER_TOOL);
                    System.Type[] argClasses = new System.Type[]{typeof (RuleEngineBase)};
                    MethodInfo method = Helper.GetMethod(clazz, "makeProfilerTool", argClasses);
                    Helper.Invoke (method, null, new Object[]{outer_IlrContext});
                }
                catch (TypeLoadException)
                {
                }
                catch (AmbiguousMatchException f)
                {
                    Console.Error.WriteLine (f.StackTrace);
                }
                catch (MemberAccessException f)
                {
                    Console.Error.WriteLine (f.StackTrace);
                }
                catch (TargetInvocationException)
                {
                }
                catch (SecurityException)
                {
                }
                return null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C1(RuleEngineBase ilrContext)
            {
                outer_IlrContext = ilrContext;
            }
        }

        /// <summary>
        /// Holds a context and returns its optimizer from Run; GetOptimizer uses it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly RuleEngineBase outer_IlrContext;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Object Run ()
            {
                return (outer_IlrContext.GetOptimizerProtected ());
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(RuleEngineBase ilrContext)
            {
                outer_IlrContext = ilrContext;
            }
        }

        #endregion

        /// <summary>
        /// Returns 1 when the first entry's insertRecency is greater than or equal to the second's
        /// and -1 otherwise, which sorts entries by ascending recency.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class InfoComparator : IComparer
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Compare(Object o1, Object o2)
            {
                IlrInfo info1 = (IlrInfo)o1;
                IlrInfo info2 = (IlrInfo)o2;
                if (info1.insertRecency >= info2.insertRecency)
                {
                    return 1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Dictionary whose IDictionary mutators throw NotSupportedException through the
        /// DictionaryBase hooks. The owner fills it through InnerDictionary, which writes to the
        /// hashtable without calling the hooks.
        /// </summary>
        private class ReadOnlyDictionary : System.Collections.DictionaryBase
        {
            // Implement the inner dictionary to allow the readonly methods to access it
            internal System.Collections.Hashtable InnerDictionary
            {
                get { return this.InnerHashtable; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            protected override void OnInsert (object key, object value)
            {
                throw new System.NotSupportedException ("IDictionary is read-only.");
            }

            protected override void OnRemove (Object key, Object value)
            {
                throw new System.NotSupportedException ("IDictionary is read-only.");
            }

            protected override void OnSet (Object key, Object oldValue, Object newValue)
            {
                throw new System.NotSupportedException ("IDictionary is read-only.");
            }

            protected override void OnClear ()
            {
                throw new System.NotSupportedException ("IDictionary is read-only.");
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static string copyright = "Copyright © 2002-2009 by ILOG. All Rights Reserved. DECOMPILATION OR ALTERATION OF THE PRESENT CODE IS ILLEGAL. ILOG is the author of and owns this byte-code. Its source code is a trade secret of ILOG. Contact info@vendor.example for more details.";

        /// <summary>
        /// Same key that GetReturnValues uses for the fired rule count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string firedRulesCountConstant = "ilog.rules.firedRulesCount";
        /// <summary>
        /// State codes; Execute(bool) compares the task engine's lastState with Completed and
        /// Failed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Executed = 0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Failed = 1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Suspended = 2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Initialized = 3;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Running = 4;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int Completed = 5;

        /// <summary>
        /// Set from ilog.rules.engine.nodebug each time Execute runs a ruleflow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool nodebug;

        #region INSTANCE VARIABLES

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const bool ReteDebug = false;
        /// <summary>
        /// Name of the environment variable that turns on the engine profiler; its value is passed
        /// to GenerateReport.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const String ENGINE_PROFILER_PROPERTY = "engineProfilerDir";
        /// <summary>
        /// The attached network and the source of the ruleset, so it must be set before any other
        /// initialization step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNetwork network;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrEngine engine;
        /// <summary>
        /// Working memory created in Initialize and emptied by InternalRetractAll and ResetForPool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContextMem memory;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExceptionHandler exceptionHandler;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExceptionHandler ruleFlowExceptionHandler;
        /// <summary>
        /// Logical clock; it moves only forward, through ChangeTime.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal long time;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextWriter xout;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ICollection<IlrNoteHandler> noteHandlers;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecXOMSupport execSupport;
        /// <summary>
        /// Compiled initial actions, or null when the ruleset has no initial rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecStatement[] initialActions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecAdapter adapter;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEventDispatcher eventDispatcher;
        /// <summary>
        /// Matching context built with debug notification off; InternalRetractAll and ResetForPool
        /// reset it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMatchContext matchContext;
        /// <summary>
        /// Context in which binding values, rule selectors, domains, agenda filters and functions
        /// are evaluated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMatchContext actionContext;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContextListener listener;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool optimizerInitDone;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrOptimizer optimizer;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExecCompiler execCompiler;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object eclipseDebugger;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskEngine taskEngine;
        /// <summary>
        /// In parameter values indexed by binding slot. This array and the out and local arrays
        /// below are allocated lazily by their Set methods and dropped by CleanRulesetVariables.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] inGlobalObjects;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] outGlobalObjects;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] localGlobalObjects;
        /// <summary>
        /// In parameter values given to SetParameters, keyed by slot and replayed by
        /// RestoreInValues on reset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable storeInValues;
        /// <summary>
        /// Next free slot counters for in, out and local bindings; ResetRulesetLocations sets them
        /// back to zero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int rulesetParameterLocation;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int rulesetOutLocation;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int rulesetLocalLocation;
        /// <summary>
        /// Per-context tables keyed by executable rule task, created lazily and pruned or cleared
        /// by ResetTaskTables.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskRules;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskExecImpls;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskImpls;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskTupleMatchers;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskMatchOnClasses;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskAgendaFilters;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskJitClasses;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable taskMatcherDefinitions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionExecuter executer;
        /// <summary>
        /// Values stored by SetCollectValue, grown on demand.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] collectValuesObjects;
        /// <summary>
        /// Added to by the firing methods, replaced by the task engine's count after a ruleflow run
        /// and set to zero by the resets.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int firedRulesCount;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int major;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int minor;
        /// <summary>
        /// When true, DoesExecuteInitialRule does not run the initial actions during
        /// initialization.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool pooling;
        /// <summary>
        /// Agenda wrapper; Execute reads its AgendaFilter to decide how to fire.
        /// </summary>
        private Agenda agenda;
        private WorkingMemory workingMemory;
        private RuleEventHandler ae;
        private RuleEventHandler af;
        private RuleEventHandler ag;
        private RuleEventHandler ah;
        private TaskEventHandler ai;
        private TaskEventHandler aj;
        private TaskEventHandler ak;
        private TaskEventHandler al;
        private EventHandler<NoteEventArgs> am;
        /// <summary>
        /// True once the initial actions have run or must not be run by ExecuteInitialRule.
        /// </summary>
        protected internal bool executeInitialRule;

        #endregion
    }
}
