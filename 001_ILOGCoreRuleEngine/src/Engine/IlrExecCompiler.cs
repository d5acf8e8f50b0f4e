/*
 * Turns the engine's runtime model of rules into executable objects: values, tests, statements,
 * tasks and flow nodes. Every Explore method is a visitor callback; MakeValue, MakeTest and
 * MakeStatement call a node's Explore method, which dispatches back here and recurses into child
 * nodes. Each condition or action entry point first sets level and inActions, and most of them
 * also prepare the helper. It then compiles the tree and finishes with Reset, which clears the
 * per-compilation slot counter, the shared-subexpression lists and the variable lists. Ruleset
 * bindings, collect bindings, task tables and flow-node tables are kept across compilations. Tasks
 * are built in a first pass; a second pass builds flows, which look those tasks up, and then
 * LinkFlows attaches each flow to its flow task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Lut.Runtime;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using System.Reflection;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrExecCompiler : IlrActionExplorer,
                                     IlrTestExplorer,
                                     IlrValueExplorer,
                                     IlrTaskExplorer
    {
        /// <summary>
        /// Reflected parameterless Time method of IlrEvent, resolved once per process by
        /// InitStaticData. MakeEventTimeValue uses it to read an event's timestamp; it stays null
        /// if the lookup threw.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static MethodInfo timeMethod;

        /// <summary>
        /// Shared empty argument array for the time-method calls. While it is null, static data has
        /// not been initialized yet, so the constructor checks this field rather than timeMethod.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrExecValue[] noArguments;

        /// <summary>
        /// Condition level of the current compilation. GetHasherEquivalentValue passes it to
        /// IsEquivalentTo, and object values use it in GetLocationIndex. Action entry points set it
        /// to the rule's level or to 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int level;

        /// <summary>
        /// True while compiling action or function bodies. In that mode MakeValue resolves variable
        /// bindings straight to their slots, subexpression sharing matches by reference identity,
        /// and field reads skip the direct-slot getter optimization.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Boolean inActions;

        /// <summary>
        /// Last slot index handed out in the current compilation. MakeLocation pre-increments it,
        /// so the first slot after a Reset is VARIABLE_INDEX + 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int location;

        /// <summary>
        /// Prepared by most entry points with the tree being compiled. MakeValue stores a computed
        /// result in a shared slot only when helper.Contains reports that subexpression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecHelper helper;

        /// <summary>
        /// Runtime subexpressions that already own a stored slot. The list is parallel by index to
        /// execValues, so every add, truncation and clear must touch both lists together.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList values;

        /// <summary>
        /// Stored executable values matching values entry for entry; entry i holds the slot for
        /// values[i].
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList execValues;

        /// <summary>
        /// Bindings declared in the current compilation, parallel to variableValues.
        /// GetVariableValue searches this list first, and Reset clears it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList variables;

        /// <summary>
        /// Location value for each entry of variables at the same index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList variableValues;

        /// <summary>
        /// Ruleset-level bindings, parallel to rulesetParameterValues. MakeRulesetBindings fills it
        /// and Reset does not clear it, so every later rule compilation can still resolve these
        /// bindings; only ClearRulesetLocationValues empties it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList rulesetParameters;

        /// <summary>
        /// Context-provided special locations for the bindings in rulesetParameters, at matching
        /// indexes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList rulesetParameterValues;

        /// <summary>
        /// Maps each runtime flow node to its executable node. Flow explore methods register a node
        /// before exploring its outputs, so cycles and shared targets reuse the node instead of
        /// recursing without end.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable execnodes;

        /// <summary>
        /// Maps an executable task to the runtime task instance node that refers to it. MakeTask
        /// uses it to find and drop the stale flow node when that task is replaced.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable execTaskInstances;

        /// <summary>
        /// Maps each runtime task to its executable task. Scope values, task instances, LinkFlows
        /// and MakeMainTask all look tasks up here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable exectasks;

        /// <summary>
        /// Short name to runtime task, for the package being explored. It points into
        /// exectaskNamesPerPackage only during a taskset pass and is set back to null afterwards.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable exectaskNames;

        /// <summary>
        /// Every executable rule task built so far, in creation order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArrayList ruleTasks;

        /// <summary>
        /// Flow tasks whose exec task still needs its flow; LinkFlows walks the keys of this table.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable execflowtasks;

        /// <summary>
        /// Maps each runtime flow to the executable flow built by MakeFlow; LinkFlows reads it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable execflows;

        /// <summary>
        /// Package whose name selects the task-name table; it must be set before either taskset
        /// pass runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPackage currentPackage;

        /// <summary>
        /// One short-name table per package name. Tasks with the same short name in different
        /// packages therefore do not replace each other.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable exectaskNamesPerPackage;

        /// <summary>
        /// Maps condition bindings flagged inCollectValue to their lhs variable, so the collection
        /// phase of a collect value reuses them instead of making new ones.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Hashtable execCollectBindings;

        /// <summary>
        /// Collect-flagged bindings, searched third by GetVariableValue. Reset leaves this list and
        /// collectBindingValues untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArrayList collectBindings;

        /// <summary>
        /// Location value for each entry of collectBindings at the same index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArrayList collectBindingValues;

        /// <summary>
        /// Counter for global collected objects. It is separate from location, starts at 0 and is
        /// never reset here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int collectValuesObjectsLocation;
        /// <summary>
        /// Memo from object value to the slot index given by MakeCollectValuesObjectsLocation, so
        /// the same object always gets the same index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Hashtable collectValuesIndex;

        /// <summary>
        /// Builds executable functions for task actions, selectors and filters, and supplies
        /// function ids for function calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionExecuter executer;

        /// <summary>
        /// Supplies table keys for lookup-table function bodies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrLutPool lookupTableCache;

        /// <summary>
        /// One reusable visitor for function-value nodes; it calls back into this compiler to
        /// compile arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private FunctionValueCompiler functionValueCompiler;

        /// <summary>
        /// Every table and list starts empty, and the slot counter starts at VARIABLE_INDEX, so the
        /// first MakeLocation returns VARIABLE_INDEX + 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecCompiler(IlrFunctionExecuter executer, IlrLutPool lookupTableCache)
        {
            functionValueCompiler = new FunctionValueCompiler(this);
            this.collectValuesIndex = new Hashtable();
            this.collectValuesObjectsLocation = 0;
            this.collectBindingValues = new ArrayList();
            this.collectBindings = new ArrayList();
            this.execCollectBindings = new Hashtable();
            this.exectaskNamesPerPackage = new Hashtable();
            this.execflows = new Hashtable();
            this.execflowtasks = new Hashtable();
            this.ruleTasks = new ArrayList(5);
            this.exectaskNames = new Hashtable();
            this.exectasks = new Hashtable();
            this.execTaskInstances = new Hashtable();
            this.execnodes = new Hashtable();
            this.rulesetParameterValues = new ArrayList(10);
            this.rulesetParameters = new ArrayList(10);
            this.variableValues = new ArrayList(10);
            this.variables = new ArrayList(10);
            this.execValues = new ArrayList(5);
            this.values = new ArrayList(5);
            this.helper = new IlrExecHelper();
            this.location = IlrMatchContext.VARIABLE_INDEX;
            this.inActions = false;
            this.level = 0;
            this.executer = executer;
            this.lookupTableCache = lookupTableCache;
            // Only the first compiler built needs to fill the static fields. InitStaticData
            // repeats the null check itself.
            if (noArguments == null)
            {
                InitStaticData();
            }
        }

        /// <summary>
        /// noArguments is assigned before the reflective lookup, so a failed lookup is not retried
        /// by later instances; timeMethod then stays null and the stack trace goes to standard
        /// error.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitStaticData()
        {
            if (noArguments != null)
            {
                return;
            }
            noArguments = new IlrExecValue[0];
            try
            {
                string methodName = "Time";
                timeMethod = ILOG.J2CsMapping.Reflect.Helper.GetMethod(typeof(ILOG.CoreRuleEngine.Engine.IlrEvent), methodName, new Type[] { });
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
                timeMethod = null;
            }
        }

        /// <summary>
        /// Clears the per-compilation state: the slot counter, the helper, the shared-subexpression
        /// lists and the variable lists. Ruleset parameters, collect bindings, collectValuesIndex
        /// and the task and flow tables survive, so slots handed out earlier stay valid. If Reset
        /// is skipped, the next compilation would continue numbering slots and could match stale
        /// subexpressions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Reset()
        {
            location = IlrMatchContext.VARIABLE_INDEX;
            helper.Reset();
            Collections.Clear(values);
            Collections.Clear(execValues);
            Collections.Clear(variables);
            Collections.Clear(variableValues);
            return;
        }

        /// <summary>
        /// Compiles one condition expression at the given level with subexpression sharing set up
        /// by the helper. The helper is prepared before MakeValue so that helper.Contains can
        /// answer for this expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue MakeConditionValue(IlrRtValue value_ren, int level)
        {
            helper.MakeConditionValue(value_ren, level);
            this.level = level;
            inActions = false;
            IlrExecValue expression = MakeValue(value_ren);
            Reset();
            return expression;
        }

        /// <summary>
        /// Same steps as MakeConditionValue, except that helper.MakeConditionValue is not called
        /// before compiling.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue MakeUnsharedConditionValue(IlrRtValue value_ren, int level)
        {
            this.level = level;
            inActions = false;
            IlrExecValue expression = MakeValue(value_ren);
            Reset();
            return expression;
        }

        /// <summary>
        /// Compiles a list of condition tests at one level, preparing the helper with the whole
        /// list first so values shared across tests can be stored once. The result array keeps the
        /// order of the input list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTest[] MakeConditionTests(ArrayList tests, int level)
        {
            helper.MakeConditionTests(tests, level);
            this.level = level;
            inActions = false;
            IlrExecTest[] result = MakeTests(tests);
            Reset();
            return result;
        }

        /// <summary>
        /// Compiles a rule's action list at level 0 without registering its bindings, unlike
        /// MakeActions. The result has exactly one statement per action.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecStatement[] MakeInitialActions(IlrRuleNode rule)
        {
            helper.MakeInitialActions(rule);
            level = 0;
            inActions = true;
            ArrayList actions = rule.actions;
            int n = actions.Count;
            IlrExecStatement[] result = new IlrExecStatement[n];
            for (int i = 0; i < n; ++i)
            {
                result[i] = MakeStatement((IlrRtStatement)actions[i]);
            }
            Reset();
            return result;
        }

        /// <summary>
        /// No setup and no Reset: the value is compiled with whatever level, inActions, slot
        /// counter and lists are current, so it can share or add slots in the ongoing compilation.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue MakeInterpretedValue(IlrRtValue expression)
        {
            return MakeValue(expression);
        }

        /// <summary>
        /// Like MakeInterpretedValue, this compiles into the current state and leaves it in place.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecStatement[] MakeInterpretedStatements(IlrRtStatement[] arg)
        {
            return MakeStatements(arg);
        }

        /// <summary>
        /// Produces the lhs binding statements first, in binding order, and then the actions. For
        /// example, 2 bindings and 3 actions give 5 statements. Bindings must be registered first
        /// so that actions which name them resolve to their slots.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecStatement[] MakeActions(IlrRuleNode rule)
        {
            helper.MakeActions(rule);
            level = rule.level;
            inActions = true;
            IlrVector results = new IlrVector(10);
            IlrVariableBinding var;
            ArrayList bindings = rule.bindings;
            int nBindings = bindings.Count;
            IlrExecLhsVariable lhsVariable;
            for (int i = 0; i < nBindings; ++i)
            {
                var = (IlrVariableBinding)bindings[i];
                lhsVariable = MakeLhsVariable(var);
                results.AddElement(lhsVariable);
            }
            ArrayList actions = rule.actions;
            int nActions = actions.Count;
            IlrRtStatement action;
            for (int i = 0; i < nActions; ++i)
            {
                action = (IlrRtStatement)actions[i];
                results.AddElement(MakeStatement(action));
            }
            IlrExecStatement[] result = new IlrExecStatement[results.Size()];
            results.CopyInto(result);
            Reset();
            return result;
        }

        /// <summary>
        /// Each function argument gets a fresh slot but produces no statement. With base
        /// VARIABLE_INDEX v, arguments take v+1, v+2 and so on. Body statements then resolve the
        /// argument bindings through GetVariableValue.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecStatement[] MakeStatementFunctionBody(IlrFunction function)
        {
            helper.MakeActions((IlrFunctionBody.ActionBody)function.GetBody());
            level = 0;
            inActions = true;
            IlrVariableBinding var;
            for (int i = 0; i < function.arguments.Count; ++i)
            {
                var = (IlrVariableBinding)function.arguments[i];
                MakeArgumentVariable(var);
            }
            IList actions = function.GetActions();
            int n = actions.Count;
            IlrExecStatement[] result = new IlrExecStatement[n];
            for (int i = 0; i < n; ++i)
            {
                IlrRtStatement action = (IlrRtStatement)actions[i];
                result[i] = MakeStatement(action);
            }
            Reset();
            return result;
        }

        /// <summary>
        /// Pre-increments and returns the new slot, so two calls from a fresh state give
        /// VARIABLE_INDEX + 1 and then VARIABLE_INDEX + 2.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int MakeLocation()
        {
            return location = location + 1;
        }

        /// <summary>
        /// Linear search for a stored value matching arg. In actions only the identical node object
        /// matches. In conditions any node the runtime model reports as equivalent at the current
        /// level matches. Returns null when nothing matches.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecStoreValue GetHasherEquivalentValue(IlrRtValue arg)
        {
            int n = values.Count;
            if (inActions)
            {
                for (int i = 0; i < n; ++i)
                {
                    if (arg == values[i])
                    {
                        return (IlrExecStoreValue)execValues[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < n; ++i)
                {
                    if (arg.IsEquivalentTo((IlrRtValue)values[i], level))
                    {
                        return (IlrExecStoreValue)execValues[i];
                    }
                }
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void SetHasherEquivalentValue(IlrRtValue arg, IlrExecStoreValue val)
        {
            Collections.Add(values, arg);
            Collections.Add(execValues, val);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecValue MakeValue(IlrRtValue arg)
        {
            // In actions a binding stands for its slot; a binding that is not registered yields
            // null here.
            if (inActions && arg is IlrVariableBinding)
            {
                return GetVariableValue((IlrVariableBinding)arg);
            }
            // Constants, context, instance and object values are cheap leaves, so they are
            // compiled fresh each time and never stored.
            if (arg is IlrRtConstantValue
                || arg is IlrRtContextValue
                || arg is IlrRtInstanceValue
                || arg is IlrRtObjectValue)
            {
                return (IlrExecValue)arg.ExploreValue(this);
            }
            // An earlier equivalent subexpression already computes into a slot, so this occurrence
            // just reads that slot index.
            IlrExecStoreValue val = GetHasherEquivalentValue(arg);
            if (val != null)
            {
                return new IlrExecObjectValue(val.index);
            }
            // Child nodes are compiled before this node gets a slot, so inner stored values get
            // lower indexes: in f(g(x)) with both shared, g takes v+1 and f takes v+2.
            IlrExecValue result = (IlrExecValue)arg.ExploreValue(this);
            // Only computing values can be wrapped in a store; other results are returned as they
            // are.
            if (!(result is IlrComputingValue))
            {
                return result;
            }
            // Values the helper did not report are not shared, so they are recomputed wherever
            // they occur.
            if (!helper.Contains(arg))
            {
                return result;
            }
            // The first occurrence gets a new slot and is recorded, so a later equivalent
            // occurrence becomes an object value reading that slot. If a+b is first stored at slot
            // 7, a second a+b compiles to an object value at index 7.
            int location = MakeLocation();
            val = new IlrExecStoreValue(location, (IlrComputingValue)result);
            SetHasherEquivalentValue(arg, val);
            return val;
        }

        /// <summary>
        /// Compiles each value in order through MakeValue, so shared-slot allocation follows
        /// argument order; an empty input gives an empty array.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecValue[] MakeValues(IlrRtValue[] values)
        {
            int n = values.Length;
            IlrExecValue[] results = new IlrExecValue[n];
            for (int i = 0; i < n; ++i)
            {
                results[i] = MakeValue(values[i]);
            }
            return results;
        }

        /// <summary>
        /// A null test stays null, which lets optional tests pass through the statement and flow
        /// builders.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecTest MakeTest(IlrRtTest arg)
        {
            if (arg == null)
            {
                return null;
            }
            return (IlrExecTest)arg.ExploreTest((IlrTestExplorer)this);
        }

        /// <summary>
        /// The result array keeps the input order. Tests are compiled one after another, so values
        /// stored by an earlier test can be reused by later ones.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecTest[] MakeTests(ArrayList tests)
        {
            int n = tests.Count;
            IlrExecTest[] result = new IlrExecTest[n];
            for (int i = 0; i < n; ++i)
            {
                result[i] = MakeTest((IlrRtTest)tests[i]);
            }
            return result;
        }

        /// <summary>
        /// Dispatches through ExploreAssignable; the result must be an executable value that can be
        /// written.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecAssignable MakeAssignable(IlrRtAssignable assignable)
        {
            return (IlrExecAssignable)assignable.ExploreAssignable(this);
        }

        /// <summary>
        /// Dispatches the statement back to the matching ExploreStatement overload below.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecStatement MakeStatement(IlrRtStatement statement)
        {
            return (IlrExecStatement)statement.ExploreStatement(this);
        }

        /// <summary>
        /// Compiles a statement block in order; an empty block gives an empty array.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecStatement[] MakeStatements(IlrRtStatement[] block)
        {
            int nb = block.Length;
            IlrExecStatement[] execblock = new IlrExecStatement[nb];
            for (int i = 0; i < nb; i++)
            {
                execblock[i] = MakeStatement(block[i]);
            }
            return execblock;
        }

        /// <summary>
        /// Resolves a binding to its slot by searching rule variables, then ruleset parameters,
        /// then collect bindings, and the first list that contains it wins. Returns null when the
        /// binding is in none of them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecLocationValue GetVariableValue(IlrVariableBinding var)
        {
            int i = variables.IndexOf(var);
            if (i != -1)
            {
                return (IlrExecLocationValue)variableValues[i];
            }
            i = rulesetParameters.IndexOf(var);
            if (i != -1)
            {
                return (IlrExecLocationValue)rulesetParameterValues[i];
            }
            i = collectBindings.IndexOf(var);
            if (i != -1)
            {
                return (IlrExecLocationValue)collectBindingValues[i];
            }
            return null;
        }

        /// <summary>
        /// Compiles a rule's lhs binding. If its value compiles to a plain location, the binding
        /// just names that existing slot and carries no value; otherwise it gets a new slot and its
        /// value is evaluated into it. Example: a binding to a matched object at slot 5 gives index
        /// 5 and a null value; a binding to a+b gives a new slot holding a+b.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecLhsVariable MakeLhsVariable(IlrVariableBinding var)
        {
            string name = var.name;
            int index = 0;
            IlrExecValue value = null;
            IlrExecLhsVariable lhsVariable = new IlrExecLhsVariable(name, var.type, index, value);
            // Collect-flagged bindings are put into the table before their value is compiled.
            if (var.inCollectValue)
            {
                Collections.Put(execCollectBindings, var, lhsVariable);
            }
            IlrExecLocationValue locationValue = null;
            value = MakeValue(var.value_ren);
            // The location object returned by MakeValue is itself renamed and retyped, so any
            // other holder of that same instance sees the binding's name and type. Special
            // locations are excluded and fall through to a new slot.
            if (value is IlrExecLocationValue && !(value is IlrExecSpecialLocation))
            {
                locationValue = (IlrExecLocationValue)value;
                locationValue.name = name;
                locationValue.type = var.type;
                locationValue.rhsVariable = false;
                index = locationValue.index;
                value = null;
            }
            else
            {
                index = MakeLocation();
                locationValue = new IlrExecObjectValue(name, var.type, index, false);
            }
            // The binding is registered after its value is compiled, so the value cannot resolve
            // to this binding's own slot.
            Collections.Add(variables, var);
            Collections.Add(variableValues, locationValue);
            // Collect-flagged bindings are also made visible through collectBindings, which Reset
            // does not clear.
            if (var.inCollectValue)
            {
                Collections.Add(collectBindings, var);
                Collections.Add(collectBindingValues, locationValue);
            }
            lhsVariable.value_ren = value;
            lhsVariable.index = index;
            return lhsVariable;
        }

        /// <summary>
        /// Always takes a new slot for the binding before compiling its value. If the value is a
        /// default event, the value becomes a plain object read at the event's index, and the
        /// binding's location is marked as a default event so later uses of the variable keep the
        /// event handling.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecRhsVariable MakeRhsVariable(IlrVariableBinding var)
        {
            string name = var.name;
            int index = MakeLocation();
            IlrExecLocationValue locationValue;
            IlrExecValue value = MakeValue(var.value_ren);
            if (value is IlrExecDefaultEventValue)
            {
                IlrExecDefaultEventValue defaultValue = (IlrExecDefaultEventValue)value;
                value = new IlrExecObjectValue(defaultValue.index);
                locationValue = new IlrExecDefaultEventValue(name, var.type, index, true);
            }
            else
            {
                locationValue = new IlrExecObjectValue(name, var.type, index, true);
            }
            // The binding is registered only after its value is compiled, so the value expression
            // cannot resolve to the binding itself.
            Collections.Add(variables, var);
            Collections.Add(variableValues, locationValue);
            return new IlrExecRhsVariable(name, var.type, index, value);
        }

        /// <summary>
        /// Gives a function argument or catch variable a new slot and registers it. No statement is
        /// produced, because the slot is filled by the caller or by the catch handler.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void MakeArgumentVariable(IlrVariableBinding var)
        {
            String name = var.name;
            IlrReflectClass type = var.type;
            int index = MakeLocation();
            IlrExecLocationValue locationValue = new IlrExecObjectValue(name, type, index, true);
            Collections.Add(variables, var);
            Collections.Add(variableValues, locationValue);
        }

        /// <summary>
        /// Wraps a boolean-valued expression as a test.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrTrueTest arg)
        {
            return new IlrExecTrueTest(MakeValue(arg.value_ren));
        }

        /// <summary>
        /// Property-match tests keep the hierarchy from the runtime test. Testers of kind 8 or 9
        /// whose second operand is a constant array literal become cache tests. Every other binary
        /// test compiles both operands through MakeValue.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtBinaryTest arg)
        {
            IlrExecBinaryTest result;
            if (arg is IlrRtPropertyMatchTest)
            {
                IlrExecValue first = MakeValue(arg.first);
                IlrExecValue second = MakeValue(arg.second);
                result = new IlrExecPropertyMatchTest(first, second, arg.tester);
                IlrRtPropertyMatchTest rtPropertyMatchTest = (IlrRtPropertyMatchTest)arg;
                ((IlrExecPropertyMatchTest)result).SetHierarchy(rtPropertyMatchTest.GetHierarchy());
                return result;
            }
            if ((arg.tester.GetKind() == 8
                || arg.tester.GetKind() == 9)
                && IsConstantNewArrayValue(arg.second))
            {
                // Operands are explored directly instead of through MakeValue, so they are never
                // matched against or stored as shared subexpressions.
                IlrExecValue first = (IlrExecValue)arg.first.ExploreValue(this);
                IlrExecValue second = (IlrExecValue)arg.second.ExploreValue(this);
                result = new IlrExecCacheBinaryTest(first, second, arg.tester);
            }
            else
            {
                IlrExecValue first = MakeValue(arg.first);
                IlrExecValue second = MakeValue(arg.second);
                result = new IlrExecBinaryTest(first, second, arg.tester);
            }
            return result;
        }

        /// <summary>
        /// True only for an array literal whose every initializer is a constant. A missing
        /// initializer list counts as zero items and is also true. For example, {1, 2} is true and
        /// {1, x} is false.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Boolean IsConstantNewArrayValue(IlrRtValue rtValue)
        {
            if (rtValue is IlrRtNewArrayInstanceValue)
            {
                IlrRtNewArrayInstanceValue rtNewArray = (IlrRtNewArrayInstanceValue)rtValue;
                IlrRtValue[] initValues = rtNewArray.GetInitValues();
                int n = (initValues == null) ? 0 : initValues.Length;
                for (int i = 0; i < n; ++i)
                {
                    if (!(initValues[i] is IlrRtConstantValue))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compiles the tested value and keeps the runtime class to check it against.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtInstanceOfTest arg)
        {
            IlrExecValue value;
            value = MakeValue(arg.value_ren);
            return new IlrExecInstanceOfTest(value, arg.clazz);

        }

        /// <summary>
        /// The tested value must be a field value. For a dynamic field, the object is compiled and
        /// the class driver's unknown checker is used. A native field is folded to a constant test
        /// instead: false when arg.unknown is set, otherwise true.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtUnknownTest arg)
        {
            IlrRtFieldValue fieldValue = (IlrRtFieldValue)arg.value_ren;
            IlrExecValue objectValue;

            // The object is compiled before the field kind is checked, so its shared slots are
            // allocated on both branches.
            objectValue = MakeValue(fieldValue.objectValue);
            IlrReflectField field = fieldValue.field;
            if (field.IsDynamic())
            {
                IlrReflectClass refClazz = field.GetDeclaringReflectClass();
                IlrClassDriver driver = refClazz.GetDriver();
                IlrAttribute xomField = field.GetXOMField();
                IlrClassDriver_Constants.UnknownChecker unknownChecker = driver.GetUnknownChecker(xomField);
                return new IlrExecXOMUnknownTest(objectValue,
                                                 unknownChecker,
                                                 arg.unknown);
            }
            else
            {
                Object constant = arg.unknown ? false : true;
                return new IlrExecTrueTest(new IlrExecConstantValue(constant));
            }
        }

        /// <summary>
        /// Compiles the event's time value and both bounds, wrapping the lower bound with
        /// Int64.MinValue + 1 and the upper bound with Int64.MaxValue as their default values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtUnaryTemporalTest arg)
        {
            IlrExecValue first = MakeEventTimeValue(arg.evt0);
            IlrExecValue valueExec = MakeValue(arg.lowerBound);
            IlrExecTimestampValue lower = new IlrExecTimestampValue(valueExec, System.Int64.MinValue + 1);
            valueExec = MakeValue(arg.upperBound);
            IlrExecTimestampValue upper = new IlrExecTimestampValue(valueExec, System.Int64.MaxValue);
            IlrExecUnaryTemporalTest temporalTest = new IlrExecUnaryTemporalTest(first, lower, upper);
            return temporalTest;
        }

        /// <summary>
        /// Both events are first turned into plain object values, so default events are read at
        /// their index. Their time values are then built from those compiled values and not
        /// recompiled. Both results must be IlrExecObjectValue for the casts to hold.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtBinaryTemporalTest arg)
        {
            IlrExecValue first = MakeWMObjectValue(arg.firstEvent);
            IlrExecValue second = MakeWMObjectValue(arg.secondEvent);
            IlrExecValue valueExec = MakeValue(arg.lowerBound);
            IlrExecTimestampValue lower = new IlrExecTimestampValue(valueExec, System.Int64.MinValue + 1);
            valueExec = MakeValue(arg.upperBound);
            IlrExecTimestampValue upper = new IlrExecTimestampValue(valueExec, System.Int64.MaxValue);
            IlrExecBinaryTemporalTest temporalTest = new IlrExecBinaryTemporalTest((IlrExecObjectValue)first, (IlrExecObjectValue)second, MakeEventTimeValue(first), MakeEventTimeValue(second), lower, upper);
            return temporalTest;
        }

        /// <summary>
        /// A double negation cancels out, so not(not(t)) compiles as t alone.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrNegatedTest arg)
        {
            IlrRtTest test = arg.test;
            if (test is IlrNegatedTest)
            {
                return MakeTest(((IlrNegatedTest)test).test);
            }
            else if (test is IlrRtNaryTest)
            {
                int nvalues = execValues.Count;
                IlrExecNegatedTest result = new IlrExecNegatedTest(MakeTest(test));

                SetSizeOfList(nvalues, execValues);
                SetSizeOfList(nvalues, values);

                return result;
            }
            else
            {
                return new IlrExecNegatedTest(MakeTest(test));
            }
        }

        /// <summary>
        /// No truncation here, so a value stored by an earlier conjunct is reused by later
        /// conjuncts.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrAndTest arg)
        {
            IlrRtTest[] tests = arg.tests;
            int n = tests.Length;
            IlrExecTest[] elements = new IlrExecTest[n];
            for (int i = 0; i < n; ++i)
            {
                elements[i] = MakeTest(tests[i]);
            }
            return new IlrExecAndTest(elements);
        }

        /// <summary>
        /// Each branch is compiled against the same starting lists, and anything it stored is
        /// dropped before the next branch. For example, with 3 stored values a branch that adds 2
        /// is trimmed back to 3, so later branches and later tests never read a slot a different
        /// branch filled.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTest(IlrOrTest arg)
        {
            IlrRtTest[] tests = arg.tests;
            int n = tests.Length;
            IlrExecTest[] elements = new IlrExecTest[n];
            for (int i = 0; i < n; ++i)
            {
                int nvalues = execValues.Count;
                elements[i] = MakeTest(tests[i]);

                SetSizeOfList(nvalues, execValues);
                SetSizeOfList(nvalues, values);
            }
            return new IlrExecOrTest(elements);
        }

        /// <summary>
        /// The constant's current value is captured into the executable node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtConstantValue value_ren)
        {
            return new IlrExecConstantValue(value_ren.GetValue());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtContextValue value_ren)
        {
            return new IlrExecContextValue();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtInstanceValue value_ren)
        {
            return new IlrExecInstanceValue();
        }

        /// <summary>
        /// The task must already be in exectasks from the first taskset pass; otherwise the scope
        /// value gets a null task.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtScopeValue value_ren)
        {
            IlrRuleTask task = value_ren.GetTask();
            IlrExecRuleTask execTask = (IlrExecRuleTask)Collections.Get(exectasks, task);
            return new IlrExecScopeValue(execTask);
        }

        /// <summary>
        /// Used where MakeValue does not intercept bindings, as in conditions. A registered binding
        /// reads its slot; an unregistered one is compiled inline from its own value expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrVariableBinding binding)
        {
            IlrExecLocationValue variableValue = GetVariableValue(binding);
            if (variableValue != null)
            {
                return variableValue;
            }
            return MakeValue(binding.value_ren);
        }

        /// <summary>
        /// Casts compile to a unary value that applies the cast operator to the compiled operand.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCastValue arg)
        {
            IlrExecValue value = MakeValue(arg.value_ren);
            return new IlrExecUnaryValue(value, arg.operat);
        }

        /// <summary>
        /// Same shape as a cast: the operand compiled through MakeValue and wrapped with the
        /// operator.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtAsValue arg)
        {
            IlrExecValue value = MakeValue(arg.value_ren);
            IlrUnaryOperator operat = arg.operat;
            return new IlrExecUnaryValue(value, operat);
        }

        /// <summary>
        /// Object values go through MakeUserObjectValue, which picks the slot kind.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtObjectValue obj0)
        {
            return MakeUserObjectValue(obj0);
        }

        /// <summary>
        /// Reads the event's time by calling the reflected Time method on the event object.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtEventTimeValue obj0)
        {
            return MakeEventTimeValue(obj0.evt0);
        }

        /// <summary>
        /// Compiles the value and then strips any default-event wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecValue MakeWMObjectValue(IlrRtValue arg)
        {
            IlrExecValue value = MakeValue(arg);
            return MakeWMObjectValue(value);
        }

        /// <summary>
        /// A default-event value becomes a plain object value at the same index with the same type;
        /// every other value is returned unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecValue MakeWMObjectValue(IlrExecValue value)
        {
            if (value is IlrExecDefaultEventValue)
            {
                IlrExecDefaultEventValue valueEvent = (IlrExecDefaultEventValue)value;
                IlrExecObjectValue valueObj = new IlrExecObjectValue(valueEvent.index);
                valueObj.type = valueEvent.type;
                return valueObj;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gives an object the same index on every call. The first call for a non-global object
        /// takes a per-compilation slot from MakeLocation, and the first call for a global object
        /// takes the next number from the separate global counter. Example for globals: first
        /// object gets 0, a second gets 1, the first again gets 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int MakeCollectValuesObjectsLocation(IlrRtObjectValue obj0)
        {
            int? index = (int?)(object)Collections.Get(collectValuesIndex, obj0);
            if (index == null)
            {
                int newIndex = -1;
                if (!obj0.global)
                {
                    newIndex = MakeLocation();
                }
                else
                {
                    newIndex = collectValuesObjectsLocation++;
                }
                Collections.Put(collectValuesIndex, obj0, newIndex);
                return newIndex;
            }
            else
            {
                return (int)index;
            }
        }

        /// <summary>
        /// Picks the slot kind for an object value: user events not implementing IlrEvent become
        /// default-event values; objects with a condition read their level's location; the rest use
        /// the collect memo. Globals get a special location, other objects a plain object value.
        /// The second MakeCollectValuesObjectsLocation call for a global returns the index cached
        /// by the first.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecLocationValue MakeUserObjectValue(IlrRtObjectValue obj0)
        {
            IlrExecLocationValue value;
            if (obj0.IsEvent() && !obj0.reflect.ImplementsIlrEvent(obj0.type))
            {
                value = new IlrExecDefaultEventValue(obj0.GetLocationIndex(level));
            }
            else
            {
                int index = obj0.GetLocationIndex(level);
                if (obj0.condition != null)
                {
                    value = new IlrExecObjectValue(index);
                }
                else
                {
                    int collectIndex = MakeCollectValuesObjectsLocation(obj0);
                    if (!obj0.global)
                    {
                        value = new IlrExecObjectValue(collectIndex);
                    }
                    else
                    {
                        value = new IlrExecSpecialLocation(MakeCollectValuesObjectsLocation(obj0),
                                                           true);
                    }
                }
            }
            // The type is set on every branch so later casts and field accesses see the object's
            // class.
            value.type = obj0.type;
            return value;
        }

        /// <summary>
        /// Compiles the event, strips any default-event wrapper, and then builds the time call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecValue MakeEventTimeValue(IlrRtValue arg)
        {
            return MakeEventTimeValue(MakeWMObjectValue(arg));
        }

        /// <summary>
        /// Calls the static timeMethod with no arguments on the compiled event value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExecValue MakeEventTimeValue(IlrExecValue evt0)
        {
            return new IlrExecMethodValue(evt0,
                                          timeMethod,
                                          noArguments);
        }

        /// <summary>
        /// Operator kinds 10 and 11 compile as ordinary unary values. Kind 12 also drops any values
        /// stored inside its operand afterwards, as negated n-ary tests do. Every other kind needs
        /// an assignable operand and becomes an increment or decrement value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtUnaryValue arg)
        {
            IlrUnaryOperator op = arg.operat;
            int kind = op.GetKind();

            if (kind == 10
                || kind == 11)
            {
                IlrExecValue value = MakeValue(arg.value_ren);
                return new IlrExecUnaryValue(value, op);
            }
            else if (kind == 12)
            {
                int nvalues = execValues.Count;
                IlrExecValue value = MakeValue(arg.value_ren);
                SetSizeOfList(nvalues, execValues);
                SetSizeOfList(nvalues, values);
                return new IlrExecUnaryValue(value, op);
            }
            else
            {
                // Simple Unary operators like (x++, x--, ++x, --x)
                IlrExecValue value = MakeValue(arg.value_ren);
                return new IlrExecIncrDecrUnaryValue((IlrExecAssignable)value, op);
            }
        }

        /// <summary>
        /// The first operand is compiled before the second, so their shared slots are numbered in
        /// that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtBinaryValue arg)
        {
            IlrExecValue first = MakeValue(arg.first);
            IlrExecValue second = MakeValue(arg.second);
            return new IlrExecBinaryValue(first, second, arg.operat);
        }

        /// <summary>
        /// The dynamic flag comes from the array expression's type and decides how the executable
        /// node reads the length.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayLength arg)
        {
            IlrExecValue array = MakeValue(arg.array);
            return new IlrExecArrayLength(array,
                                          arg.array.type.IsDynamic());
        }

        /// <summary>
        /// All index expressions are compiled in order after the array. The dynamic flag is cleared
        /// when the array is itself an element access, as in a[i][j], where the outer access's
        /// array is the inner element node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayElement arg)
        {
            IlrExecValue array = MakeValue(arg.array);
            int n = arg.indexes.Length;
            IlrExecValue[] indexes = new IlrExecValue[n];
            for (int i = 0; i < n; ++i)
            {
                indexes[i] = MakeValue(arg.indexes[i]);
            }

            bool isDynamic = arg.type.IsDynamic();
            if (isDynamic && array is IlrExecArrayElement)
            {
                isDynamic = false;
            }

            return new IlrExecArrayElement(array,
                                          indexes,
                                          isDynamic);
        }

        /// <summary>
        /// Dynamic static fields use the class driver's reader and writer; native ones use the
        /// reflected field. If getting the reader or writer throws, the stack trace goes to
        /// standard error and null is returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtStaticFieldValue arg)
        {
            IlrReflectField field = arg.field;
            if (field.IsDynamic())
            {
                try
                {
                    IlrClassDriver_Constants.Reader reader = field.GetReader();
                    IlrClassDriver_Constants.Writer writer = field.GetWriter();
                    return new IlrExecStaticXOMFieldValue(reader, writer);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.StackTrace);
                    return null;
                }
            }
            else
            {
                FieldInfo nativeField = field.GetNativeField();
                return new IlrExecStaticFieldValue(nativeField);
            }
        }

        /// <summary>
        /// Wraps a compiled test so it can be used where a value is expected.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtTestValue arg)
        {
            IlrExecTest test = MakeTest(arg.GetTest());
            return new IlrExecTestValue(test);
        }

        /// <summary>
        /// Compiles container, source, collected object and container object in that order, so
        /// their slots are allocated first. Object bindings and tests are then compiled with
        /// objectExploration set, and collection bindings and tests with it cleared.
        /// ExploreBindingsAndTests reads that flag to decide whether lhs bindings may be reused.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            IlrRtValue container = value_ren.container;
            IlrExecValue lookup = MakeValue(container);
            IlrRtValue source = value_ren.source;
            IlrExecValue iterator = MakeValue(source);
            IlrRtObjectValue collected = value_ren.collectedObject;
            IlrExecLocationValue innerOutput = (IlrExecLocationValue)MakeValue(collected);
            IlrRtObjectValue containerObj = value_ren.containerObject;
            IlrExecLocationValue outerOutput = (IlrExecLocationValue)MakeValue(containerObj);
            IlrExecCollectInSourceValue exec = new IlrExecCollectInSourceValue(value_ren.collectedType,
                                                                               lookup,
                                                                               innerOutput,
                                                                               outerOutput,
                                                                               value_ren.clause,
                                                                               iterator);

            ArrayList objectTests = value_ren.objectTests;
            ArrayList objectBindings = value_ren.objectBindings;
            ArrayList collectionTests = value_ren.collectionTests;
            ArrayList collectionBindings = value_ren.collectionBindings;

            exec.objectExploration = true;
            ExploreBindingsAndTests(objectBindings, objectTests, exec);
            exec.objectExploration = false;
            ExploreBindingsAndTests(collectionBindings, collectionTests, exec);
            return exec;
        }

        /// <summary>
        /// In the collection phase a binding already compiled as a collect-flagged lhs variable is
        /// reused; every other binding becomes a new rhs variable with its own slot. Bindings are
        /// compiled and set before the tests, so the tests resolve them to those slots.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExploreBindingsAndTests(ArrayList bindings,
                                             ArrayList tests,
                                             IlrExecCollectInSourceValue value_ren)
        {
            ArrayList execBindings = new ArrayList();
            IIterator iterator = new IteratorAdapter(bindings.GetEnumerator());
            IlrVariableBinding var;
            IlrExecVariable exec;
            while (iterator.HasNext())
            {
                var = (IlrVariableBinding)iterator.Next();
                exec = null;
                if (!value_ren.objectExploration)
                {
                    exec = (IlrExecVariable)Collections.Get(execCollectBindings, var);
                }
                if (exec == null)
                {
                    exec = MakeRhsVariable(var);
                }
                Collections.Add(execBindings,
                                exec);
            }
            value_ren.SetBindings(execBindings);
            IlrExecTest[] execTests = MakeTests(tests);
            value_ren.SetTests(execTests);
        }

        /// <summary>
        /// Compiles the owning object and keeps the property descriptor for access at run time.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            IlrExecValue objectValue = MakeValue(value_ren.obj0);
            return new IlrExecPropertyAccessValue(objectValue, value_ren.property);
        }

        /// <summary>
        /// Static indexed properties have no owning object, so a null object value is passed; the
        /// arguments are always compiled.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
        {
            IlrReflectIndexedComponentProperty exec = arg.index;
            IlrExecValue objectValue = null;
            if (!arg.IsStatic())
            {
                IlrRtValue objVal = arg.objectValue;
                objectValue = MakeValue(objVal);
            }
            IlrExecValue[] args = MakeValues(arg.arguments);
            return new IlrExecIndexedComponentPropertyValue(objectValue,
                                                            exec,
                                                            args);
        }

        /// <summary>
        /// Function calls are compiled by the nested visitor, which chooses the form from the kind
        /// of function body.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrFunctionValue arg)
        {
            return functionValueCompiler.Compile(arg);
        }


        /// <summary>
        /// Visitor over function bodies that builds either a function call or a lookup-table read.
        /// Compile stores the call node in functionValue before dispatching. Argument compilation
        /// can re-enter Compile through a nested call and overwrite that field, so both ExploreBody
        /// methods read what they need into locals.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class FunctionValueCompiler : IlrFunctionBody.Explorer
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private IlrExecCompiler outer_IlrExecCompiler;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrFunctionValue functionValue;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public FunctionValueCompiler(IlrExecCompiler ilrExecCompiler)
            {
                this.outer_IlrExecCompiler = ilrExecCompiler;
            }

            /// <summary>
            /// Dispatches on the body kind of the called function; the chosen ExploreBody reads
            /// functionValue.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Object Compile(IlrFunctionValue functionValue_0)
            {
                this.functionValue = functionValue_0;
                return functionValue_0.function.GetBody().Explore(this);
            }

            /// <summary>
            /// The function is read into a local before the arguments are compiled, because a
            /// nested call can replace functionValue. The node is specialized by argument count: 0,
            /// 1 and 2 arguments get dedicated classes; 3 or more use the general array form.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Object ExploreBody(IlrFunctionBody.ActionBody body)
            {
                IlrFunction function = functionValue.function;
                IlrExecValue[] args = outer_IlrExecCompiler.MakeValues(functionValue.arguments);
                IlrExecFunctionId executableFunctionKey = outer_IlrExecCompiler.executer.GetExecFunctionId(function);

                int n = args.Length;
                if (n == 0)
                {
                    return new IlrExecFunctionValue0Arg(executableFunctionKey);
                }
                else if (n == 1)
                {
                    return new IlrExecFunctionValue1Arg(executableFunctionKey,
                                                        args[0]);
                }
                else if (n == 2)
                {
                    return new IlrExecFunctionValue2Arg(executableFunctionKey,
                                                        args[0],
                                                        args[1]);
                }
                else
                {
                    return new IlrExecFunctionValue(executableFunctionKey,
                                                    args);
                }
            }

            /// <summary>
            /// Looks up the table's key, compiles the arguments, and builds the result tuple
            /// constructor from the call's type. The call node is kept in a local because compiling
            /// arguments can re-enter Compile.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Object ExploreBody(IlrFunctionBody.LookupTableBody body)
            {
                IlrLutPool_Constants.Key key = outer_IlrExecCompiler.lookupTableCache.GetLutKey(body.GetTableModel());
                IlrFunctionValue currentFunctionValue = functionValue;
                IlrExecValue[] args = outer_IlrExecCompiler.MakeValues(currentFunctionValue.arguments);
                IlrExecLookupTableValue lookupTableValue = new IlrExecLookupTableValue(key,
                                                                                       args,
                                                                                       IlrExecLookupTableValue.GetOTupleConstructor(currentFunctionValue.type));
                return lookupTableValue;
            }
        }


        /// <summary>
        /// Dynamic fields use the class driver's reader and writer; if that throws, the exception
        /// is written to standard output and null is returned. Native fields in conditions whose
        /// owner unwraps to an object value read straight from the object's slot, through a
        /// generated getter when one is produced for a non-array field value, otherwise through
        /// reflection. In all other cases the owner is compiled and the field is read through
        /// reflection.
        /// </summary>
        public Object ExploreValue(IlrRtFieldValue arg)
        {
            IlrRtValue objectValue = arg.objectValue;
            IlrReflectField field = arg.field;

            if (field.IsDynamic())
            {
                try
                {
                    // The owner is compiled inside the try, so a failure there also produces null.
                    IlrExecValue value = MakeValue(objectValue);
                    IlrClassDriver_Constants.Reader reader = field.GetReader();
                    IlrClassDriver_Constants.Writer writer = field.GetWriter();
                    return new IlrExecXOMFieldValue(value, reader, writer);
                }
                catch (Exception e)
                {
                    Console.Out.WriteLine(e);
                    return null;
                }
            }
            else
            {
                FieldInfo javaField = field.GetJavaField();
                //
                // Generate a static getter using generated MSIL code.
                //
                if (!inActions)
                {
                    IlrRtValue resolvedObjVal = IlrRtValue.UnwrapValue(objectValue);
                    if (resolvedObjVal is IlrRtObjectValue)
                    {
                        IlrRtObjectValue objVal = (IlrRtObjectValue)resolvedObjVal;
                        // isEvent marks user events that do not implement IlrEvent; the
                        // slot-reading node receives this flag.
                        int index = objVal.GetLocationIndex(level);
                        // User events must not be optimized.
                        bool isEvent = (objVal.IsEvent() && !objVal.reflect.ImplementsIlrEvent(objVal.type));
                        IlrFieldGetter getter = null;
                        if (arg != null && !(arg.type).IsArray())
                        {
                            getter = IlrGetterGenerator.Generate(javaField);
                        }
                        if (getter != null)
                        {
                            return new IlrExecObjectGetterValue(index,
                                                                getter,
                                                                isEvent);
                        }
                        return new IlrExecObjectFieldValue(index,
                                                           javaField,
                                                           isEvent);
                    }
                }
                // Reached in actions, or when the owner is not a plain object value.
                IlrExecValue value = MakeValue(objectValue);
                return new IlrExecFieldValue(value,
                                             javaField);
            }
        }

        /// <summary>
        /// Static properties have no owner, so objectValue stays null. For a non-dynamic property
        /// whose value is not an array, a generated getter is tried first. Dynamic properties,
        /// array-typed values and getter generation that returns null all fall back to the
        /// descriptor-based node.
        /// </summary>
        public Object ExploreValue(IlrRtComponentPropertyValue arg)
        {
            IlrReflectComponentProperty exec = arg.property;
            IlrRtValue objVal = arg.objectValue;
            IlrExecValue objectValue = null;
            if(!arg.IsStatic())
            {       
                objectValue = MakeValue(objVal);
            }

            if (!exec.IsDynamic())
            {
                PropertyInfo method = exec.GetXOMComponentProperty().GetNativeDescriptor();

                IlrPropertyGetter getter = null;
                if (!arg.type.IsArray()) {
                    getter = IlrGetterGenerator.Generate(method);
                }
                if (getter != null) {
                    return new IlrExecObjectPropertyGetterValue(objectValue,
                                                                getter,
                                                                false); 
                }
            }
            return new IlrExecComponentPropertyValue(objectValue,
                                                     exec);
        }

        /// <summary>
        /// With varargs, the last parameter collects the extra arguments. For a 3-parameter method,
        /// varargsParamIndex is 2 and componentType is the native element type of that parameter.
        /// Without varargs the index stays -1 and the type null. Dynamic methods go through the
        /// driver's invoker; native ones depend on by-reference parameters.
        /// </summary>
        public Object ExploreValue(IlrMethodValue arg)
        {
            IlrReflectMethod exec = arg.method;

            int varargsParamIndex = -1;
            Type componentType = null;
            if (arg.useVarArgs)
            {
                varargsParamIndex = arg.method.GetArgumentNumber() - 1;
                componentType = ((IlrType)arg.method.GetArgumentTypes()[varargsParamIndex].GetComponentClass()).GetNativeClass();
            }


            if (exec.IsDynamic())
            {
                IlrClassDriver_Constants.Invoker xomWriter = exec.GetInvoker();
                IlrExecValue objectValue = MakeValue(arg.objectValue);
                IlrExecValue[] argValues = MakeValues(arg.arguments);

                return new IlrExecXOMMethodValue(objectValue,
                                                 xomWriter,
                                                 argValues);
            }
            else
            {
                MethodInfo javaMethod = exec.GetJavaMethod();
                IlrExecValue objectValue = MakeValue(arg.objectValue);
                IlrExecValue[] argValues = MakeValues(arg.arguments);
                // Detect calls to method having some arguments of mode OUT or
                // IN-OUT
                bool[] parameterRef = new bool[javaMethod.GetParameters().Length];
                bool hasByRefParams = false;
                int pi = 0;
                foreach (ParameterInfo pri in javaMethod.GetParameters())
                {
                    if (pri.IsRetval || pri.ParameterType.IsByRef)
                    {
                        hasByRefParams = parameterRef[pi] = true;
                    }
                    else
                    {
                        parameterRef[pi] = false;
                    }
                    pi++;
                }
                // Without by-reference parameters, a generated getter is tried for non-array
                // results, falling back to the reflective call node.
                if (!hasByRefParams)
                {
                    IlrMethodGetter getter = null;
                    if (!arg.type.IsArray())
                    {
                        getter = IlrGetterGenerator.Generate(javaMethod);
                    }
                    if (getter != null)
                    {
                        return new IlrExecObjectGetterMethod(objectValue,
                                                             argValues,
                                                             getter,
                                                             false,
                                                             varargsParamIndex,
                                                             componentType, parameterRef);
                    }
                    return new IlrExecMethodValue(objectValue,
                                                  javaMethod,
                                                  argValues,
                                                  varargsParamIndex,
                                                  componentType);
                }
                else
                {
                    return new IlrExecMethodRefValue(objectValue,
                                                     javaMethod,
                                                     argValues,
                                                     parameterRef);
                }
            }
        }

        /// <summary>
        /// Same selection as the instance-method case, except that there is no owner: the getter
        /// form receives null for the object, and the dynamic and native forms take only the
        /// arguments.
        /// </summary>
        public virtual Object ExploreValue(IlrStaticMethodValue arg)
        {
            IlrReflectMethod exec = arg.method;

            int varargsParamIndex = -1;
            Type componentType = null;
            if (arg.useVarArgs)
            {
                varargsParamIndex = arg.method.GetArgumentNumber() - 1;
                componentType = ((IlrType)arg.method.GetArgumentTypes()[varargsParamIndex].GetComponentClass()).GetNativeClass();
            }


            if (exec.IsDynamic())
            {
                IlrClassDriver_Constants.Invoker xomWriter = exec.GetInvoker();
                IlrExecValue[] argValues = MakeValues(arg.arguments);
                return new IlrExecXOMStaticMethodValue(xomWriter,
                                                       argValues,
                                                       varargsParamIndex,
                                                       componentType);
            }
            else
            {
                MethodInfo javaMethod = exec.GetNativeMethod();
                IlrExecValue[] argValues = MakeValues(arg.arguments);
                // Detect calls to method having some arguments of mode OUT or
                // IN-OUT
                bool[] parameterRef = new bool[javaMethod.GetParameters().Length];
                bool hasByRefParams = false;
                int pi = 0;
                foreach (ParameterInfo pri in javaMethod.GetParameters())
                {
                    if (pri.IsRetval || pri.ParameterType.IsByRef)
                    {
                        hasByRefParams = parameterRef[pi] = true;
                    }
                    else
                    {
                        parameterRef[pi] = false;
                    }
                    pi++;
                }
                if (!hasByRefParams)
                {
                    IlrMethodGetter getter = null;
                    if (!arg.type.IsArray())
                    {
                        getter = IlrGetterGenerator.Generate(javaMethod);
                    }
                    if (getter != null)
                    {
                        return new IlrExecObjectGetterMethod(null,
                                                             argValues,
                                                             getter,
                                                             false,
                                                             varargsParamIndex,
                                                             componentType, parameterRef);
                    }
                    return new IlrExecStaticMethodValue(javaMethod,
                                                        argValues,
                                                        varargsParamIndex,
                                                        componentType);
                }
                else
                {
                    return new IlrExecStaticMethodRefValue(javaMethod,
                                                           argValues,
                                                           parameterRef);
                }
            }
        }

        /// <summary>
        /// Varargs data is derived as for methods, from the constructor's last parameter. Dynamic
        /// classes use the driver's creator, native ones the reflected constructor, and both
        /// receive the compiled arguments.
        /// </summary>
        public Object ExploreValue(IlrRtNewInstanceValue arg)
        {
            IlrReflectConstructor exec = arg.constructor;

            int varargsParamIndex = -1;
            Type componentType = null;
            if (arg.useVarArgs)
            {
                varargsParamIndex = arg.constructor.GetArgumentNumber() - 1;
                componentType = ((IlrType)arg.constructor.GetArgumentTypes()[varargsParamIndex].GetComponentClass()).GetNativeClass();
            }

            if (exec.IsDynamic())
            {
                IlrClassDriver_Constants.Constructor xomWriter = exec.GetCreator();
                IlrExecValue[] argValues = MakeValues(arg.arguments);
                return new IlrExecXOMNewInstanceValue(xomWriter,
                                                      argValues,
                                                      varargsParamIndex,
                                                      componentType);
            }
            else
            {
                ConstructorInfo javaConstructor = exec.GetNativeConstructor();
                IlrExecValue[] argValues = MakeValues(arg.arguments);
                return new IlrExecNewInstanceValue(javaConstructor,
                                                   argValues,
                                                   varargsParamIndex,
                                                   componentType);
            }
        }

        /// <summary>
        /// Without initializers, the dimension sizes come from the compiled arguments. With
        /// initializers, the nested value lists and nested lengths are compiled and the arguments
        /// are passed as null. Native arrays also record their full array type.
        /// </summary>
        public Object ExploreValue(IlrRtNewArrayInstanceValue arg)
        {
            IlrReflectClass iClass = arg.componentType;
            IList initValues = arg.GetInitValuesAsVector();
            if (iClass.IsDynamic())
            {
                if (initValues == null)
                {
                    IlrExecValue[] argValues = MakeValues(arg.arguments);
                    return new IlrExecXOMNewArrayInstanceValue(iClass,
                                                               argValues,
                                                               arg.dimension);
                }
                else
                {
                    IList execValues = MakeInitValues(initValues);
                    IList r_lengths = arg.lengths;
                    IList lengths = MakeLengths(r_lengths);
                    return new IlrExecXOMNewArrayInstanceValue(iClass,
                                                               null,
                                                               arg.dimension,
                                                               lengths,
                                                               execValues);
                }
            }
            else
            {
                Type cls = iClass.GetNativeClass();
                IlrExecNewArrayInstanceValue result = null;
                if (initValues == null)
                {
                    IlrExecValue[] argValues = MakeValues(arg.arguments);
                    result = new IlrExecNewArrayInstanceValue(cls,
                                                              argValues,
                                                              arg.dimension);
                }
                else
                {
                    IList execValues = MakeInitValues(initValues);
                    IList r_lengths = arg.lengths;
                    IList lengths = MakeLengths(r_lengths);
                    result = new IlrExecNewArrayInstanceValue(cls,
                                                              null,
                                                              arg.dimension,
                                                              lengths,
                                                              execValues);
                }
                result.SetArrayType(arg.GetArrayType().GetNativeClass());
                return result;
            }
        }

        /// <summary>
        /// Keeps the nesting of the initializer lists. {{1, 2}, {3}} becomes [[c1, c2], [c3]]. If
        /// any leaf value compiles to null, this level returns null at once. A nested level that
        /// returns null is added as a null entry.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IList MakeInitValues(IList values_0)
        {
            int n = values_0.Count;
            IlrRtValue value = null;
            IlrExecValue exec = null;
            IList execValues = new ArrayList();
            object o = null;
            for (int i = 0; i < n; ++i)
            {
                o = values_0[i];
                if (o is IList)
                {
                    IList exec2 = MakeInitValues((IList)o);
                    Collections.Add(execValues, exec2);
                }
                else
                {
                    value = (IlrRtValue)o;
                    exec = MakeValue(value);
                    if (exec == null)
                    {
                        return null;
                    }
                    Collections.Add(execValues, exec);
                }
            }
            return execValues;
        }

        /// <summary>
        /// A null lengths list gives null. Null entries are kept as null, so a dimension without a
        /// size stays null. Nested lists recurse, and any nested or leaf failure makes the whole
        /// result null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IList MakeLengths(IList lengths)
        {
            if (lengths == null)
            {
                return null;
            }
            IList newLengths = new ArrayList();
            int n = lengths.Count;
            object o = null;
            for (int i = 0; i < n; ++i)
            {
                o = lengths[i];
                if (o is IList)
                {
                    IList exec = MakeLengths((IList)o);
                    if (exec != null)
                    {
                        Collections.Add(newLengths, exec);
                    }
                    else
                    {
                        return null;
                    }
                }
                else if (o == null)
                {
                    Collections.Add(newLengths, null);
                }
                else
                {
                    IlrExecValue exec = MakeValue((IlrRtValue)o);
                    if (exec != null)
                    {
                        Collections.Add(newLengths, exec);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return newLengths;
        }

        /// <summary>
        /// Compiles both ends and keeps their open or closed flags from the runtime interval.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIntervalValue value_ren)
        {
            IlrExecValue left = MakeValue(value_ren.GetLeftValue());
            IlrExecValue right = MakeValue(value_ren.GetRightValue());
            return new IlrExecIntervalValue(left,
                                            right,
                                            value_ren.GetLeftOpen(),
                                            value_ren.GetRightOpen());
        }

        /// <summary>
        /// The timestamp is optional and stays null when absent. The object is compiled before the
        /// attached statements, so the statements can reuse its stored slot.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsAssert action)
        {
            IlrExecValue timestamp = null;
            IlrRtValue arg = action.timestamp;
            if (arg != null)
            {
                timestamp = MakeValue(arg);
            }
            IlrExecValue objectValue = MakeValue(action.objectValue);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            return new IlrExecAssert(objectValue,
                                     action.logical,
                                     action.assertEvent,
                                     timestamp,
                                     statements);
        }

        /// <summary>
        /// Default-event wrappers are stripped so the retract acts on the plain object at that
        /// index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsRetract action)
        {
            IlrExecValue objectValue = MakeWMObjectValue(action.objectValue);
            return new IlrExecRetract(objectValue);
        }

        /// <summary>
        /// The refresh flag from the runtime action is passed through unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsUpdate action)
        {
            IlrExecValue objectValue = MakeValue(action.objectValue);
            return new IlrExecUpdate(objectValue, action.refresh);
        }

        /// <summary>
        /// When the extended value carries SINGLE user data, that data must be a boolean, and it
        /// sets stopNotify; otherwise stopNotify keeps its default.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsApply action)
        {
            IlrExecValue objectValue = MakeValue(action.objectValue);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            IlrExecApply exec = new IlrExecApply(objectValue,
                                                 statements);
            IlrRtExtendedValue extendedValue = action.GetExtendedValue();
            if (extendedValue != null)
            {
                Object o = extendedValue.GetUserData(IlrAction.SINGLE);
                if (o != null)
                {
                    bool stopNotify = (bool)o;
                    exec.stopNotify = stopNotify;
                }
            }
            return exec;
        }

        /// <summary>
        /// Same stopNotify handling as apply, with the refresh flag passed through as well.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsModify action)
        {
            IlrExecValue objectValue = MakeValue(action.objectValue);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            IlrExecModify exec = new IlrExecModify(objectValue,
                                                   action.refresh,
                                                   statements);
            IlrRtExtendedValue extendedValue = action.GetExtendedValue();
            if (extendedValue != null)
            {
                Object o = extendedValue.GetUserData(IlrAction.SINGLE);
                if (o != null)
                {
                    bool stopNotify = (bool)o;
                    exec.stopNotify = stopNotify;
                }
            }
            return exec;
        }

        /// <summary>
        /// Compiles the block in order and wraps it as one statement.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsExecute action)
        {
            return new IlrExecStatementBlock(MakeStatements(action.statements));
        }

        /// <summary>
        /// The test is compiled before the then-block, and the else-block stays null when there is
        /// none.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsIf action)
        {
            IlrExecTest test = MakeTest(action.test);
            IlrExecStatement[] testBlock = MakeStatements(action.statements);
            IlrExecStatement[] elseBlock = null;
            if (action.elseBlock != null)
            {
                elseBlock = MakeStatements(action.elseBlock);
            }
            return new IlrExecIfElse(test,
                                     testBlock,
                                     elseBlock);
        }

        /// <summary>
        /// Each catch variable gets a new slot and is registered before its handler block is
        /// compiled. ExploreValue(variable) then finds that slot, and statements in the block that
        /// use the variable resolve to it. With no catch clause the catch list is empty; the
        /// finally block stays null when absent.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsTryCatchFinally action)
        {
            IlrExecStatement[] testBlock = MakeStatements(action.statements);
            IList catchBlocks = new ArrayList(5);
            if (action.HasCatchClause())
            {
                IList catchBlocks0 = action.GetCatchBlocks();
                for (int kk = 0; kk < catchBlocks0.Count; kk++)
                {
                    IlrRhsTryCatchFinally.RhsCatchBlock rhs = action.GetCatchBlockAt(kk);
                    IlrVariableBinding variable = rhs.GetVariable();
                    MakeArgumentVariable(variable);
                    IlrExecLocationValue targetVariable = (IlrExecLocationValue)ExploreValue(variable);
                    IlrReflectClass targetClass = variable.type;
                    IlrExecStatement[] blockStatements = MakeStatements(rhs.statements);
                    IlrExecTryCatchFinally.ExecCatchBlock execCatchBlock = new IlrExecTryCatchFinally.ExecCatchBlock(targetVariable, targetClass, blockStatements);
                    Collections.Add(catchBlocks, execCatchBlock);
                }
            }
            IlrExecStatement[] finallyBlock = null;
            if (action.finallyBlock != null)
            {
                finallyBlock = MakeStatements(action.GetFinallyBlock().statements);
            }
            return new IlrExecTryCatchFinally(testBlock,
                                              catchBlocks,
                                              finallyBlock);
        }



        /// <summary>
        /// The test is compiled before the body, so values it stores come first in slot order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsWhile action)
        {
            IlrExecTest test = MakeTest(action.test);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            return new IlrExecWhile(test,
                                    statements);
        }

        /// <summary>
        /// The loop variable gets its slot and registration before the collection and body are
        /// compiled, so the body resolves it to that slot.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsForeach action)
        {
            IlrExecRhsVariable binding = MakeRhsVariable(action.binding);
            IlrExecValue collection = MakeValue(action.collection);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            return new IlrExecForeach(binding,
                                      collection,
                                      action.asArray,
                                      statements);
        }

        /// <summary>
        /// Init statements are compiled first, so their bindings are registered before the test,
        /// step and body refer to them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsFor action)
        {
            IlrExecStatement[] initBlock = MakeStatements(action.initBlock);
            IlrExecTest test = MakeTest(action.test);
            IlrExecStatement[] stepBlock = MakeStatements(action.stepBlock);
            IlrExecStatement[] statements = MakeStatements(action.statements);
            return new IlrExecFor(initBlock, test, stepBlock, statements);
        }

        /// <summary>
        /// A bind statement is an rhs variable: it takes a new slot and evaluates its value into
        /// it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsBind action)
        {
            return MakeRhsVariable(action.binding);
        }

        /// <summary>
        /// Call expressions used as statements compile exactly like the value form.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrStaticMethodValue arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrMethodValue arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrFunctionValue arg)
        {
            return ExploreValue(arg);
        }

        /// <summary>
        /// A return without a value compiles to the no-argument return node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtReturn arg)
        {
            if (arg.HasValue())
            {
                IlrExecValue value = MakeValue(arg.value_ren);
                return new IlrExecReturn(value);
            }
            else
            {
                return new IlrExecReturn();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtThrow arg)
        {
            if (arg.HasValue())
            {
                IlrExecValue value = MakeValue(arg.value_ren);
                return new IlrExecThrow(value);
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsBreak arg)
        {
            return new IlrExecBreak();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRhsContinue arg)
        {
            return new IlrExecContinue();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtUnaryValue arg)
        {
            return ExploreValue(arg);
        }

        /// <summary>
        /// The target is compiled before the assigned value, and the converter from the runtime
        /// node is kept as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrSimpleAssign assign)
        {
            IlrExecAssignable value = MakeAssignable(assign.assignable);
            IlrExecValue parameter = MakeValue(assign.value_ren);
            IlrUnaryOperator converter = assign.converter;
            return new IlrExecSimpleAssign(value, parameter, converter);
        }

        /// <summary>
        /// Like a simple assignment, but it also keeps the compound operator applied to the current
        /// and new value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrOperatorAssign assign)
        {
            IlrExecAssignable assignable = MakeAssignable(assign.assignable);
            IlrExecValue parameter = MakeValue(assign.value_ren);
            IlrUnaryOperator converter = assign.converter;
            return new IlrExecOperatorAssign(assignable,
                                             parameter,
                                             assign.operat,
                                             converter);
        }

        /// <summary>
        /// Yields the binding's slot, or null when the binding is not registered.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrVariableBinding variable)
        {
            return GetVariableValue(variable);
        }

        /// <summary>
        /// Assignable targets reuse the value compilers, so the nodes they return must also be
        /// writable.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrRtArrayElement arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrRtStaticFieldValue arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrRtFieldValue arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrRtComponentPropertyValue arg)
        {
            return ExploreValue(arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
        {
            return ExploreValue(arg);
        }

        /// <summary>
        /// Each entry is either one value or a list of values. Single values go straight into
        /// context.classList. A list becomes a sublist that is added only once its first non-null
        /// value appears, so a list whose values all compile to null adds nothing. inActions is set
        /// for the duration, so bindings resolve to slots, and it is left false afterwards.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void MakeRulesetClassList(RuleEngineBase context,
                                           IList instances,
                                           IList classes)
        {
            int n = instances.Count;
            this.inActions = true;
            {
                Object o;
                IlrRtValue instance;
                IList instances2, instances0;
                IlrExecValue instance0;
                for (int i = 0; i < n; ++i)
                {
                    instances2 = null;
                    o = instances[i];
                    if (o is IlrRtValue)
                    {
                        instance = (IlrRtValue)o;
                        instance0 = MakeValue(instance);
                        if (instance0 != null)
                        {
                            Collections.Add(context.classList, instance0);
                        }
                    }
                    else
                    {
                        instances0 = (IList)o;
                        for (int ik = instances0.Count, k = 0; k < ik; ++k)
                        {
                            instance = (IlrRtValue)instances0[k];
                            instance0 = MakeValue(instance);
                            if (instance0 != null)
                            {
                                if (instances2 == null)
                                {
                                    instances2 = new ArrayList();
                                    Collections.Add(context.classList, instances2);
                                }
                                Collections.Add(instances2, instance0);
                            }
                        }
                    }
                }
            }
            this.inActions = false;
        }

        /// <summary>
        /// Drops the ruleset bindings so later compilations stop resolving them; nothing else is
        /// cleared.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ClearRulesetLocationValues()
        {
            Collections.Clear(this.rulesetParameters);
            Collections.Clear(this.rulesetParameterValues);
        }

        /// <summary>
        /// Each bind is compiled as an rhs variable, and then its index is replaced by a slot from
        /// the context. Bit 2 of the modifier is checked first and takes the parameter location,
        /// bit 4 the out location, and anything else a local location; so with both bits set the
        /// parameter location wins. A special location is registered so later rules resolve the
        /// binding to the context slot.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void MakeRulesetBindings(RuleEngineBase context,
                                          IList bindings)
        {
            for (int n = bindings.Count, i = 0; i < n; ++i)
            {
                IlrRhsBind bind = (IlrRhsBind)bindings[i];
                IlrVariableBinding var = bind.binding;
                int modifierVar = bind.binding.modifier;
                IlrExecRhsVariable execVar = (IlrExecRhsVariable)ExploreStatement(bind);
                execVar.fqnName = var.name;
                int index;
                if ((modifierVar & 2) != 0)
                {
                    index = context.MakeRulesetParameterLocation();
                }
                else if ((modifierVar & 4) != 0)
                {
                    index = context.MakeRulesetOutLocation();
                }
                else
                {
                    index = context.MakeRulesetLocalLocation();
                }
                execVar.index = index;
                execVar.modifier = var.modifier;
                Collections.Add(rulesetParameters, var);
                IlrExecSpecialLocation execParam = new IlrExecSpecialLocation(var.name,
                                                                               var.type,
                                                                               index,
                                                                               true);
                execParam.modifier = var.modifier;
                Collections.Add(rulesetParameterValues, execParam);
                Collections.Add(context.rulesetBindingActions, execVar);
                execVar.inDependent = var.inDependent;
                // Bindings with bit 4 set are also recorded as return-value locations in the
                // context.
                if ((modifierVar & 4) != 0)
                {
                    context.AddReturnValueLocation(execParam);
                }
                // Reset after each binding drops its temporary per-compilation slot and variable
                // entry, while rulesetParameters keeps the special location.
                Reset();
            }
        }

        /// <summary>
        /// Selects or creates the package's name table and builds an exec task for each task. The
        /// table is detached afterwards. currentPackage must be set, or GetName fails.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void TasksetFirstPassExploration(IlrTaskset taskset)
        {
            if (taskset != null)
            {
                exectaskNames = (Hashtable)Collections.Get(exectaskNamesPerPackage, currentPackage.GetName());
                if (exectaskNames == null)
                {
                    exectaskNames = new Hashtable();
                    Collections.Put(exectaskNamesPerPackage, currentPackage.GetName(), exectaskNames);
                }
                TaskBase task = null;
                IList tasks = taskset.GetTasks();
                for (int n = tasks.Count, i = 0; i < n; ++i)
                {
                    task = (TaskBase)tasks[i];
                    MakeTask(task);
                }
                exectaskNames = null;
            }
        }

        /// <summary>
        /// Must run after the first pass, because flow nodes look up the exec tasks it built. All
        /// flows are built first and then linked to their flow tasks.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void TasksetSecondPassExploration(IlrTaskset taskset)
        {
            if (taskset != null)
            {
                exectaskNames = (Hashtable)Collections.Get(exectaskNamesPerPackage, currentPackage.GetName());
                if (exectaskNames == null)
                {
                    exectaskNames = new Hashtable();
                    Collections.Put(exectaskNamesPerPackage, currentPackage.GetName(), exectaskNames);
                }
                IlrFlow flow = null;
                IList flows = taskset.GetFlows();
                for (int n = flows.Count, i = 0; i < n; ++i)
                {
                    flow = (IlrFlow)flows[i];
                    MakeFlow(flow);
                }
                LinkFlows();
                exectaskNames = null;
            }
        }

        /// <summary>
        /// Forgets the flow tasks and flows of the last taskset; tasks and flow nodes stay in their
        /// tables.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ClearTasksetExplorationEnv()
        {
            execflowtasks.Clear();
            execflows.Clear();
        }


        /// <summary>
        /// When a task with the same short name exists and is marked updated, or the new task is a
        /// flow task, the old exec task, its name entry and its flow instance node are removed.
        /// This lets flows rebuild against the new task, and the old task's updated flag is
        /// cleared. A task object that already has an exec task is not rebuilt.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void MakeTask(TaskBase task)
        {
            if (task != null)
            {
                TaskBase oldtask = (TaskBase)Collections.Get(exectaskNames, task.shortName);
                if (oldtask != null)
                {
                    if (oldtask.updated || task is IlrFlowTask)
                    {
                        IlrExecTask execTask = (IlrExecTask)Collections.Get(exectasks, oldtask);
                        Collections.Remove(exectasks, oldtask);
                        Collections.Remove(exectaskNames, oldtask.shortName);
                        IlrRtTaskInstance instance = (IlrRtTaskInstance)Collections.Get(execTaskInstances, execTask);
                        if (instance != null)
                        {
                            Collections.Remove(execnodes, instance);
                            Collections.Remove(execTaskInstances, execTask);
                        }
                        oldtask.updated = false;
                    }
                }
                IlrExecTask exectask = (IlrExecTask)Collections.Get(exectasks, task);
                if (exectask != null)
                    return;
                // The task is explored and then its shared settings are applied; Reset afterwards
                // clears slots used by its values.
                exectask = (IlrExecTask)(task.ExploreTask(this));
                // Make initial actions, final actions, ...
                ExploreCommonTaskSettings(exectask, task);

                Reset();
            }
        }

        /// <summary>
        /// Initial and final actions become exec functions, and the completion flag is compiled as
        /// a value. Any absent part, or a completion flag that compiles to null, is left unset.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExploreCommonTaskSettings(IlrExecTask exectask,
                                               TaskBase task)
        {
            if (task.GetInitialActions() != null)
            {
                IlrExecFunction initialActions = executer.MakeExecFunction(task.GetInitialActions());
                exectask.SetInitialActions(initialActions);
            }
            if (task.GetFinalActions() != null)
            {
                IlrExecFunction finalActions = executer.MakeExecFunction(task.GetFinalActions());
                exectask.SetFinalActions(finalActions);
            }
            if (task.completionFlagValue != null)
            {
                IlrExecValue completionFlag = MakeValue(task.completionFlagValue);
                if (completionFlag != null)
                {
                    exectask.SetCompletionFlag(completionFlag);
                }
            }
        }

        /// <summary>
        /// The task is registered before its parts are compiled. The domain is compiled only when a
        /// rule selector exists. An agenda filter value takes precedence over an agenda filter
        /// function.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTask(IlrRuleTask task)
        {
            String name = (String)task.shortName;
            IlrExecRuleTask exectask = new IlrExecRuleTask(name);
            Collections.Put(exectasks, task, exectask);
            exectask.SetRtTask(task);
            Collections.Add(ruleTasks, exectask);
            if (task.ruleSelector != null)
            {
                IlrExecFunction ruleSelector = executer.MakeExecFunction(task.ruleSelector);
                exectask.SetRuleSelector(ruleSelector);
                if (task.domainValue != null)
                {
                    IlrExecValue domain = MakeValue(task.domainValue);
                    exectask.SetDomainValue(domain);
                }
            }
            exectask.SetScope(task.GetRulesInScope());
            if (task.agendaFilter != null)
            {
                IlrExecValue filter = MakeValue(task.agendaFilter);
                exectask.SetAgendaFilter(filter);
            }
            else if (task.agendaFilterFunction != null)
            {
                IlrExecFunction fcn = executer.MakeExecFunction(task.agendaFilterFunction);
                exectask.SetAgendaFilter(fcn);
            }
            if (task.iterator != null)
            {
                IlrExecValue iterator = MakeValue(task.iterator);
                exectask.SetIteratorValue(iterator);
            }
            if (task.matchOnValue != null)
            {
                IlrExecValue filter = MakeValue(task.matchOnValue);
                exectask.SetMatchOnValue(filter);
            }
            Collections.Put(exectaskNames, name, task);
            return exectask;
        }

        /// <summary>
        /// Registers the task and compiles its function into an executable function.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTask(IlrFunctionTask task)
        {
            String name = (String)task.shortName;
            IlrExecFunctionTask exectask = new IlrExecFunctionTask(name);
            Collections.Put(exectasks, task, exectask);
            exectask.SetRtTask(task);
            IlrExecFunction function = executer.MakeExecFunction(task.function);
            exectask.SetFunction(function);
            Collections.Put(exectaskNames, name, task);
            return exectask;
        }

        /// <summary>
        /// Flow tasks get their flow later: LinkFlows walks execflowtasks after the second pass has
        /// built all flows.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreTask(IlrFlowTask task)
        {
            String name = (String)task.shortName;
            IlrExecFlowTask exectask = new IlrExecFlowTask(name);
            exectask.SetRtTask(task);
            Collections.Put(exectasks, (IlrFlowTask)task, exectask);
            Collections.Put(exectaskNames, name, task);
            Collections.Put(execflowtasks, (IlrFlowTask)task, exectask);
            return exectask;
        }

        /// <summary>
        /// A flow with no root gets an exec flow with a null root.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlow MakeFlow(IlrFlow flow)
        {
            IlrFlowNode node = flow.GetRoot();
            IlrExecFlowNode exectask = null;
            if (node != null)
            {
                exectask = MakeStatement(node);
            }
            IlrExecFlow result = new IlrExecFlow(exectask);
            Collections.Put(execflows, flow, result);
            return result;
        }

        /// <summary>
        /// The scope split node and the runtime node are set after exploring; a node returned from
        /// the memo gets them set again on each visit.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode MakeStatement(IlrFlowNode node)
        {
            if (node == null)
            {
                return null;
            }
            IlrExecFlowNode execNode = (IlrExecFlowNode)node.ExploreStatement(this);
            ExploreScopeNode(execNode, node);
            execNode.SetRtNode(node);
            return execNode;
        }

        /// <summary>
        /// Each output is built or taken from the memo and connected at its position i, so the
        /// output order matches the runtime node's output order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void MakeOutputNodes(IlrFlowNode statement,
                                     IlrExecFlowNode node)
        {
            IlrFlowNode[] outputs = statement.GetOutputNodes();
            if (outputs != null)
            {
                for (int n = outputs.Length, i = 0; i < n; ++i)
                {
                    IlrExecFlowNode execoutput = (IlrExecFlowNode)Collections.Get(execnodes, outputs[i]);
                    if (execoutput == null)
                    {
                        execoutput = MakeStatement(outputs[i]);
                    }
                    node.ConnectExecNodes(this, statement, execoutput, i);
                }
            }
        }

        /// <summary>
        /// Links split and join in both directions only when the join is already built; otherwise
        /// the join's own explore method links them when it is built, so either build order works.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void MakeJoinNode(IlrSplitNode statement,
                                  IlrExecSplitNode node)
        {
            IlrRtTaskJoinNode joinNode = statement.joinNode;
            IlrExecTaskJoinNode execJoinNode = (IlrExecTaskJoinNode)Collections.Get(execnodes, joinNode);
            if (execJoinNode != null)
            {
                node.SetJoinNode((IlrExecTaskJoinNode)execJoinNode);
                execJoinNode.SetSplitNode(node);
            }
        }

        /// <summary>
        /// The task must come from the first pass. The instance is recorded against its exec task
        /// for MakeTask's replacement logic. It is registered before its outputs are explored, so a
        /// cycle back to it reuses it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskInstance statement)
        {
            IlrExecTaskInstance result = (IlrExecTaskInstance)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            TaskBase statementTask = (TaskBase)statement.GetTask();
            IlrExecTask task = (IlrExecTask)Collections.Get(exectasks, statementTask);
            String name = (String)statement.GetName();
            result = new IlrExecTaskInstance(name, task);
            Collections.Put(execTaskInstances, task, statement);
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            result.SetRtInstance(statement);
            Collections.Put(execnodes, statement, result);
            MakeOutputNodes(statement, result);
            return result;
        }

        /// <summary>
        /// Registered before its test and outputs are compiled, so loops through this node end at
        /// the memo.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskIfNode statement)
        {
            IlrExecTaskIfNode result = (IlrExecTaskIfNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskIfNode();
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            Collections.Put(execnodes, statement, result);
            IlrExecTest exectest = (IlrExecTest)statement.GetTest().ExploreTest(this);
            result.SetTest(exectest);
            MakeOutputNodes(statement, result);
            MakeJoinNode(statement, result);
            return result;
        }

        /// <summary>
        /// Registered before the switch value and outputs are compiled; the output position i is
        /// the case index passed to ConnectExecNodes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskSwitchNode statement)
        {
            IlrExecTaskSwitchNode result = (IlrExecTaskSwitchNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskSwitchNode();
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            Collections.Put(execnodes, statement, result);
            IlrExecValue value = (IlrExecValue)statement.GetValue().ExploreValue(this);
            result.SetValue(value);
            MakeOutputNodes(statement, result);
            MakeJoinNode(statement, result);
            return result;
        }

        /// <summary>
        /// A fork has no test or value; registration, outputs and join linking follow the same
        /// order as the other split nodes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskForkNode statement)
        {
            IlrExecTaskForkNode result = (IlrExecTaskForkNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskForkNode();
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            Collections.Put(execnodes, statement, result);
            MakeOutputNodes(statement, result);
            MakeJoinNode(statement, result);
            return result;
        }

        /// <summary>
        /// Registered first, then its target and optional while node are taken from the memo or
        /// built. A goto can therefore point back to an ancestor without endless recursion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskGotoNode statement)
        {
            IlrExecTaskGotoNode result = (IlrExecTaskGotoNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskGotoNode(statement.kind);
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            Collections.Put(execnodes, statement, result);
            IlrExecFlowNode execTargetNode = (IlrExecFlowNode)Collections.Get(execnodes, statement.GetTargetNode());
            if (execTargetNode == null)
            {
                execTargetNode = MakeStatement(statement.GetTargetNode());
            }
            result.SetTargetNode(execTargetNode);
            if (statement.whileNode != null)
            {
                IlrExecTaskWhileNode execWhileNode = (IlrExecTaskWhileNode)Collections.Get(execnodes, statement.whileNode);
                if (execWhileNode == null)
                {
                    execWhileNode = (IlrExecTaskWhileNode)MakeStatement((IlrFlowNode)statement.whileNode);
                }
                result.SetWhileNode(execWhileNode);
            }
            MakeOutputNodes(statement, result);
            return result;
        }

        /// <summary>
        /// The test is compiled before registration; registration still happens before outputs, so
        /// cycles through the outputs end at the memo.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskWhileNode statement)
        {
            IlrExecTaskWhileNode result = (IlrExecTaskWhileNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskWhileNode();
            result.SetFlowIndex(statement.flowIndex);
            result.SetFlowLevel(statement.flowLevel);
            IlrExecTest exectest = MakeTest(statement.test);
            result.SetTest(exectest);
            Collections.Put(execnodes, statement, result);
            MakeOutputNodes(statement, result);
            MakeJoinNode(statement, result);
            return result;
        }

        /// <summary>
        /// Registered before its outputs; it links to its split node only if that node is already
        /// built.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object ExploreStatement(IlrRtTaskJoinNode statement)
        {
            IlrExecTaskJoinNode result = (IlrExecTaskJoinNode)Collections.Get(execnodes, statement);
            if (result != null)
            {
                return result;
            }
            result = new IlrExecTaskJoinNode(statement.type);
            Collections.Put(execnodes, statement, result);
            MakeOutputNodes(statement, result);
            IlrSplitNode splitNode = statement.splitNode;
            IlrExecSplitNode execSplitNode = (IlrExecSplitNode)Collections.Get(execnodes, splitNode);
            if (execSplitNode != null)
            {
                result.SetSplitNode(execSplitNode);
                execSplitNode.SetJoinNode(result);
            }
            return result;
        }

        /// <summary>
        /// A node's scope split node is built on demand if it is not in the memo yet.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExploreScopeNode(IlrExecFlowNode node,
                                      IlrFlowNode statement)
        {
            IlrSplitNode scope = statement.scope;
            if (scope != null)
            {
                IlrExecSplitNode execScope = (IlrExecSplitNode)Collections.Get(execnodes, scope);
                if (execScope == null)
                {
                    execScope = (IlrExecSplitNode)MakeStatement((IlrFlowNode)scope);
                }
                node.SetScope(execScope);
            }
        }

        /// <summary>
        /// Walks a snapshot of the flow-task keys and sets each exec flow task's flow from
        /// execflows; a flow missing from that table is set as null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void LinkFlows()
        {
            IlrFlowTask task;
            IlrExecFlowTask execTask;
            IlrFlow flow;
            IlrExecFlow execFlow;
            IIterator iterator = new IteratorAdapter(new ListSet(execflowtasks.Keys).GetEnumerator());
            while (iterator.HasNext())
            {
                task = (IlrFlowTask)(iterator.Next());
                execTask = (IlrExecFlowTask)Collections.Get(exectasks, task);
                flow = task.GetFlow();
                execFlow = (IlrExecFlow)Collections.Get(execflows, flow);
                execTask.SetFlow(execFlow);
            }
        }

        /// <summary>
        /// Wraps an already compiled task as the top-level instance, or returns null when the task
        /// has no exec task.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTaskInstance MakeMainTask(TaskBase task)
        {
            IlrExecTaskInstance result = null;
            IlrExecTask exectask = (IlrExecTask)Collections.Get(exectasks, task);
            if (exectask != null)
            {
                result = new IlrExecTaskInstance("maintask", exectask);

            }
            return result;
        }

        /// <summary>
        /// Looks up an already built flow node without building it; null input or an unknown node
        /// gives null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecFlowNode GetNode(IlrFlowNode node)
        {
            if (node == null)
            {
                return null;
            }
            return (IlrExecFlowNode)Collections.Get(execnodes, node);
        }

        // Resizes the list, padding with nulls or truncating.
        public static void SetSizeOfList(int newSize, ArrayList list)
        {
            int s = list.Count;
            if (s == newSize)
                return;
            // Growing from 3 to 5 appends two nulls; shrinking from 5 to 3 removes indexes 3 and
            // 4.
            if (newSize > s)
            {
                for (int i = s; i < newSize; ++i)
                {
                    Collections.Add(list, null);
                }
            }
            else
            {
                list.RemoveRange(newSize, s - newSize);
            }
        }
    }
}
