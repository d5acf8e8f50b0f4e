/*
 * Maintains the per-engine runtime state of a rule network and routes working-memory changes
 * through it. Assert, update and retract requests go through the shared `memory` table and are
 * then handed to every class memory. Rule activation, context changes and clock changes go to the
 * rule, context and watch memories held in the vectors. Most entry points first call
 * ActivateDeferredRules, so memories left deactivated by InitRules or reset by Reset are brought
 * back before any fact reaches them. `recencyTag` is bumped on each network change, and each new
 * fact is stamped with its current value.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{

    /// <summary>
    /// Collaborators are taken from the RuleEngineBase it is built with. Node memories are
    /// registered here by the node memory classes, keyed in `mems` by their node. Callers must run
    /// InitRules before firing, because `agenda` is only assigned there.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrEngine
    {
        /// <summary>
        /// Activation states kept in `state`. DEACTIVATED means rule memories still wait for
        /// ActivateMemory. RESET means the memories must be rebuilt through InitMemory. ACTIVATED
        /// means no deferred work is pending.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int DEACTIVATED = 0x00000000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int RESET = 0x00000001;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int ACTIVATED = 0x00000002;
        /// <summary>
        /// Owning engine context. It supplies the shared match and action contexts, event
        /// dispatcher, working memory, ruleset, clock and network.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleEngineBase context;

        /// <summary>
        /// Taken from the context in InitTransientData, so after deserialization it again points at
        /// the restored context's object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMatchContext matchContext;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMatchContext actionContext;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrEventDispatcher eventDispatcher;

        /// <summary>
        /// Reusable lookup key for default events. GetDefaultEventInfo overwrites its `obj0` on
        /// each call, which is why that method is synchronized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDefaultEvent scratchDefaultEvent;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrHashProcessor joinOptimizer;

        /// <summary>
        /// Working-memory table mapping each asserted object to its IlrInfo. It is shared with the
        /// context, not created here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContextMem memory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrAgenda agenda;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrLogicalManager logicalManager;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrEventCollector eventCollector;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrUserInstances userInstances;

        /// <summary>
        /// Class memories in registration order. Every assert, update, retract and collect is
        /// offered to each of them in this order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVector classMems;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVector ruleMems;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVector enumeratorMems;


        /// <summary>
        /// Memories whose node depends on the context. UpdateContext notifies them. Discrimination,
        /// join and watch memories are added here only once, guarded by Contains.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVector contextMems;
        /// <summary>
        /// Watch memories that ChangeTime informs of each new engine time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVector timeMems;

        /// <summary>
        /// Maps each network node (class, rule, discrimination, join or left node) to its memory.
        /// Lookups by node go through this single table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable mems;
        /// <summary>
        /// Starts at Int32.MinValue, so the first increment gives -2147483647. AssertObject stamps
        /// each new IlrInfo with its current value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int recencyTag = System.Int32.MinValue;

        /// <summary>
        /// Holds one of DEACTIVATED, RESET or ACTIVATED. It starts as ACTIVATED, but InitRules
        /// always sets it to DEACTIVATED.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int state;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrEngine(RuleEngineBase context)
        {
            // No deferred work is pending until InitRules or Reset changes the state.
            state = ACTIVATED;
            mems = new Hashtable();
            timeMems = new IlrVector(10);
            contextMems = new IlrVector(10);
            enumeratorMems = new IlrVector(10);
            ruleMems = new IlrVector(10);
            classMems = new IlrVector(10);
            // The context must be set before InitTransientData, which reads all of its shared
            // objects from it.
            this.context = context;
            InitTransientData();
            logicalManager = new IlrLogicalManager(this);
            eventCollector = new IlrEventCollector(this);
            // User instances are wrapped only when the context lists some. GetUserClassInstances
            // relies on `userInstances` having been created here.
            IList instances = context.GetInstanceList();
            if (instances.Count > 0)
            {
                userInstances = new IlrUserInstances(instances);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
        {
            // These references are not built from serialized fields. The constructor and
            // ReadObject both call this method to link them to the current context.
            matchContext = context.matchContext;
            actionContext = context.actionContext;
            eventDispatcher = context.eventDispatcher;
            // The time of long.MinValue is only a placeholder, because this event serves purely as
            // a lookup key.
            scratchDefaultEvent = new IlrDefaultEvent(null, long.MinValue);
            joinOptimizer = new IlrHashProcessor();
            memory = context.memory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            // The context is written ahead of the default fields. ReadObject reads in the same
            // order, so that InitTransientData can use the restored context before the rest is
            // read.
            stream.WriteObject(context);
            stream.DefaultWriteObject();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // The context must come back first, since InitTransientData reads the match contexts,
            // dispatcher and memory from it.
            context = (RuleEngineBase)stream.ReadObject();
            InitTransientData();
            stream.DefaultReadObject();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContextListener GetListener()
        {
            return context.listener;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrInfo GetDefaultEventInfo(Object obj0)
        {
            // Reusing one event object avoids an allocation per lookup. A concurrent caller would
            // overwrite `obj0` mid-lookup, hence the Synchronized attribute. The result is the
            // working-memory info of a default event wrapping `obj0`, or null when none was
            // asserted.
            scratchDefaultEvent.obj0 = obj0;
            return memory.GetObject(scratchDefaultEvent);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Object[] GetUserClassInstances(int index)
        {
            // Instances are computed lazily per index by the context. They are cached the first
            // time they come back null, and later calls at the same index return the cached array.
            Object[] instances = userInstances.GetInstances(index);
            if (instances == null)
            {
                instances = context.ComputeClassInstances(index);
                userInstances.SetInstances(index, instances);
            }
            return instances;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AddClassMem(IlrClassMem classMem)
        {
            // The code treats a non-null result from Put as the node already having a memory. The
            // vector is then left unchanged and false tells the caller its memory was not the one
            // registered.
            if (Collections.Put(mems, classMem.classNode, classMem) != null)
            {
                // this work because the consequences of the 
                // classMem alternatives are the same.
                return false;
            }
            // Only new class memories reach `classMems`, so each class memory gets each fact once.
            classMems.AddElement(classMem);
            Collections.Put(mems, classMem.classNode, classMem);
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveClassMem(IlrClassMem classMem)
        {
            classMems.RemoveElement(classMem);
            mems.Remove(classMem.classNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassMem GetClassMem(IlrClassNode classNode)
        {
            return (IlrClassMem)Collections.Get(mems, classNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddRuleMem(IlrRuleMem ruleMem)
        {
            // Rule memories are not checked for duplicates. ActivateRule, AddToNetwork and
            // RemoveFromNetwork look up GetRuleMem before adding or removing.
            ruleMems.AddElement(ruleMem);
            Collections.Put(mems, ruleMem.ruleNode, ruleMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveRuleMem(IlrRuleMem ruleMem)
        {
            ruleMems.RemoveElement(ruleMem);
            mems.Remove(ruleMem.ruleNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRuleMem GetRuleMem(IlrRuleNode ruleNode)
        {
            return (IlrRuleMem)Collections.Get(mems, ruleNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AddDiscMem(IlrDiscMem discMem)
        {
            // A second memory for the same node returns false and is not added to `contextMems`.
            if (Collections.Put(mems, discMem.discNode, discMem) != null)
            {
                // again this works because the consequences of the 
                // discMem alternatives are the same.
                return false;
            }
            // Only memories whose discrimination node depends on the context need UpdateContext
            // calls.
            if (discMem.discNode.GetContextDependency() && !contextMems.Contains(discMem))
            {
                contextMems.AddElement(discMem);
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveDiscMem(IlrDiscMem discMem)
        {
            // RemoveElement is called on `contextMems` even when the memory was never put there.
            mems.Remove(discMem.discNode);
            contextMems.RemoveElement(discMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrDiscMem GetDiscMem(IlrDiscNode discNode)
        {
            return (IlrDiscMem)Collections.Get(mems, discNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AddJoinMem(IlrJoinMem joinMem)
        {
            if (Collections.Put(mems, joinMem.joinNode, joinMem) != null)
            {
                // again this works because the consequences of the 
                // joinMem alternatives are the same.
                return false;
            }
            // The join node's dependency check is called with `true`, unlike the discrimination
            // and watch checks, which take no argument.
            if (joinMem.joinNode.GetContextDependency(true) && !contextMems.Contains(joinMem))
            {
                contextMems.AddElement(joinMem);
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveJoinMem(IlrJoinMem joinMem)
        {
            mems.Remove(joinMem.joinNode);
            contextMems.RemoveElement(joinMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrJoinMem GetJoinMem(IlrJoinNode joinNode)
        {
            return (IlrJoinMem)Collections.Get(mems, joinNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AddLeftMem(IlrLeftMem leftMem)
        {
            // True only when the left node had no memory before. Left memories are kept in `mems`
            // alone and receive no broadcasts from this class.
            return (Collections.Put(mems, leftMem.leftNode, leftMem)) == null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveLeftMem(IlrLeftMem leftMem)
        {
            mems.Remove(leftMem.leftNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrLeftMem GetLeftMem(IlrLeftNode leftNode)
        {
            return (IlrLeftMem)Collections.Get(mems, leftNode);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddEnumeratorMem(IlrObjectObserver enumMem)
        {
            // Enumerator observers receive UpdateEnumerators calls but are not keyed in `mems`.
            enumeratorMems.AddElement(enumMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveEnumeratorMem(IlrObjectObserver enumMem)
        {
            enumeratorMems.RemoveElement(enumMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddTimeMem(IlrWatchMem timeMem)
        {
            // Each watch memory receives ChangeTime. Context-dependent ones also receive
            // UpdateContext.
            timeMems.AddElement(timeMem);
            // in case of removing the object, we want to
            // remove the mem before it is updated
            if (timeMem.watchNode.GetContextDependency() && !contextMems.Contains(timeMem))
            {
                contextMems.AddElement(timeMem);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveTimeMem(IlrWatchMem timeMem)
        {
            // Removal from both vectors mirrors AddTimeMem.
            timeMems.RemoveElement(timeMem);
            contextMems.RemoveElement(timeMem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsActivated()
        {
            // RESET counts as activated. Only the DEACTIVATED state returns false.
            return state != DEACTIVATED;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ActivateDeferredRules()
        {
            // With the flow feature enabled, rule memories are never activated lazily here and the
            // state is left as it is.
            if (context.IsUsingFlow())
                return;
            if (state == DEACTIVATED)
            {
                // The size is read once. Rule memories added while activation runs are not visited
                // in this pass.
                for (int size = ruleMems.Size(), i = 0; i < size; i++)
                {
                    IlrRuleMem ruleMem = (IlrRuleMem)(ruleMems.ElementAt(i));
                    ruleMem.ActivateMemory();
                }
                // Switching to ACTIVATED after the loop makes later calls return without work.
                state = ACTIVATED;
            }
            else if (state == RESET)
            {
                // After a non-initial Reset, memories are rebuilt here on the next fire, assert,
                // update or context change.
                InitMemory();
                state = ACTIVATED;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitRules()
        {
            RuleSetBase ruleset = context.GetRuleset();
            // The agenda is created here, so firing methods and Reset need InitRules to have run.
            agenda = IlrAgenda.GetAgenda(this, 0);
            IList rules = ruleset.GetRules();
            int rulesize = rules.Count;
            // look if we are using the flow feature
            if (!context.IsUsingFlow())
            {
                // DEACTIVATED defers each rule memory's ActivateMemory to the first
                // ActivateDeferredRules call.
                state = DEACTIVATED;
                for (int i = 0; i < rulesize; i++)
                {
                    RuleBase rule = (RuleBase)rules[i];
                    eventDispatcher.NotifyAddRule(rule);
                    // Without flow, only rules that are initially activated are
                    // built into the network; the other rules only get the add notification.
                    if (rule.IsInitiallyActivated())
                    {
                        // AddToNetworkInternal creates the rule memory and links it into the
                        // network.
                        AddToNetworkInternal((IlrRuleNode)rule.ruleNode);
                    }
                }
            }
            else
            {
                // With flow, every rule that has a node is built into the network, whatever its
                // initial activation. The state is likewise left deactivated.
                state = DEACTIVATED;
                for (int i = 0; i < rulesize; i++)
                {
                    RuleBase rule = (RuleBase)rules[i];
                    eventDispatcher.NotifyAddRule(rule);
                    IlrRuleNode ruleNode = (IlrRuleNode)rule.ruleNode;
                    // Rules with a null rule node are notified but not added.
                    if (ruleNode != null)
                    {
                        AddToNetworkInternal(ruleNode);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddToNetworkInternal(IlrRuleNode ruleNode)
        {
            // The memory is created and the activation is announced before the rule is linked.
            // Tools therefore see the activation before any instances the link produces.
            IlrRuleMem ruleMem = IlrRuleMem.NewMem(this, ruleNode);
            eventDispatcher.NotifyActivateRule(ruleNode.rule);
            ruleMem.AddToNetwork();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddToNetwork(IlrRuleNode ruleNode)
        {
            if (context.IsUsingFlow())
            {
                // With flow, adding a rule forces the deactivated state again. This applies even
                // when the rule is already present and the method returns early.
                state = DEACTIVATED;
                IlrRuleMem ruleMem = GetRuleMem(ruleNode);
                // An existing memory means the rule is already in the network, so nothing is added
                // twice.
                if (ruleMem != null)
                {
                    return;
                }
                recencyTag++;
                AddToNetworkInternal(ruleNode);
            }
            else
            {
                // Without flow, rules that are not initially activated are ignored here.
                // ActivateRule is the path that builds them.
                if (ruleNode.rule.IsInitiallyActivated())
                {
                    IlrRuleMem ruleMem = GetRuleMem(ruleNode);
                    if (ruleMem != null)
                    {
                        return;
                    }
                    recencyTag++;
                    AddToNetworkInternal(ruleNode);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ActivateRule(IlrRuleNode ruleNode)
        {
            // Explicit rule activation is not supported when the flow feature is on.
            if (context.IsUsingFlow())
            {
                throw new System.InvalidOperationException();
            }
            else
            {
                // An existing memory makes the call a no-op. Repeated activation neither bumps the
                // recency tag nor adds a second memory.
                IlrRuleMem ruleMem = GetRuleMem(ruleNode);
                if (ruleMem != null)
                {
                    return;
                }
                recencyTag++;
                AddToNetworkInternal(ruleNode);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveFromNetwork(IlrRuleNode ruleNode)
        {
            // if the rule is not in the network, quit quitely
            IlrRuleMem ruleMem = GetRuleMem(ruleNode);
            if (ruleMem == null)
                return;
            // Deactivation is announced before the memory is unlinked, so tools hear of it before
            // any resulting agenda changes.
            eventDispatcher.NotifyDeactivateRule(ruleNode.rule);

            recencyTag++;
            ruleMem.RemoveFromNetwork();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddInfo(IlrInfo info)
        {
            // The tag is bumped once per fact change, before any class memory sees it. All class
            // memories therefore observe the same value during this propagation.
            recencyTag++;
            for (int size = classMems.Size(), i = 0; i < size; i++)
            {
                IlrClassMem classMem = (IlrClassMem)(classMems.ElementAt(i));
                classMem.AddInfo(info);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateInfo(IlrInfo info, bool flag)
        {
            // Same order as AddInfo. The flag is passed unchanged to each class memory.
            recencyTag++;
            for (int size = classMems.Size(), i = 0; i < size; i++)
            {
                IlrClassMem classMem = (IlrClassMem)(classMems.ElementAt(i));
                classMem.UpdateInfo(info, flag);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateEnumerators(Object obj0, bool flag)
        {
            // Observers are notified in registration order with the same object and flag.
            for (int size = enumeratorMems.Size(), i = 0; i < size; i++)
            {
                IlrObjectObserver observer = (IlrObjectObserver)(enumeratorMems.ElementAt(i));
                observer.UpdateObject(obj0, flag);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveInfo(IlrInfo info)
        {
            // this is to conform to the semantic.
            // any object with assertLogical semantic must
            // be deleted when an object is retracted
            logicalManager.DeleteLogical(info.obj0);

            // The logical deletion above runs before the tag bump and before class memories drop
            // the info.
            recencyTag++;
            for (int size = classMems.Size(), i = 0; i < size; i++)
            {
                IlrClassMem classMem = (IlrClassMem)(classMems.ElementAt(i));
                classMem.RemoveInfo(info);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CollectInfo(IlrInfo info)
        {
            // Unlike RemoveInfo, collection neither bumps the recency tag nor deletes dependent
            // logical objects. It only hands the info to each class memory.
            for (int size = classMems.Size(), i = 0; i < size; i++)
            {
                IlrClassMem classMem = (IlrClassMem)(classMems.ElementAt(i));
                classMem.CollectInfo(info);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateContext(bool flag)
        {
            // Deferred memories must be live before context observers react. Otherwise a rule
            // activated later would miss this change.
            ActivateDeferredRules();
            // The size is read once, so observers added during notification are not called in this
            // pass.
            int size = contextMems.Size();
            for (int i = 0; i < size; i++)
            {
                IlrContextObserver observer = (IlrContextObserver)(contextMems.ElementAt(i));
                observer.UpdateContext(flag);
            }
            size = ruleMems.Size();
            // update test rules depending on context
            // test rules are never placed in contextMems
            for (int i = 0; i < size; i++)
            {
                IlrRuleMem ruleMem = (IlrRuleMem)(ruleMems.ElementAt(i));
                // The cast assumes that every rule memory whose node is context-dependent is an
                // IlrTestRuleMem.
                if (ruleMem.ruleNode.GetContextDependency())
                {
                    ((IlrTestRuleMem)ruleMem).UpdateContext(flag);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ChangeTime(long newTime)
        {
            // The event collector moves to the new time before the watch memories do.
            eventCollector.ChangeTime(newTime);
            for (int size = timeMems.Size(), i = 0; i < size; i++)
            {
                IlrWatchMem tm = (IlrWatchMem)(timeMems.ElementAt(i));
                tm.ChangeTime(newTime);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FireInstance(RuleInstance instance)
        {
            // The begin notification is sent before the nesting state is set up. The end
            // notification after the finally block is skipped if Fire throws.
            eventDispatcher.NotifyBeginInstance(instance);
            IlrMatchContext context = actionContext;
            IlrMatchContext.Frame frame = null;
            try
            {
                // The first firing only sets the flag. A firing started from inside another rule's
                // action instead saves the current context in a Frame.
                if (!context.isARuleFiring)
                {
                    context.isARuleFiring = true;
                }
                else
                {
                    // Because a user can chain the execution of rules
                    // in the action itself.  It could be modified with a flag,
                    // if firing rules from an action was not allowed.
                    // The advantage of setting a new context is to catch
                    // any exception and to  be sure to restore the context
                    // to the previous one.
                    frame = new IlrMatchContext.Frame(context);
                }
                instance.Fire();
            }
            finally
            {
                // Nested firings restore the saved frame, so the outer firing keeps its context.
                // The outermost firing clears the flag even when Fire throws.
                if (frame != null)
                {
                    frame.Restore(context);
                }
                else
                {
                    context.isARuleFiring = false;
                }
            }
            eventDispatcher.NotifyEndInstance(instance);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleInstance FireRule()
        {
            // Deferred memories are activated before the agenda is consulted, so facts asserted
            // earlier are matched.
            ActivateDeferredRules();
            return agenda.FireRule();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleInstance FireRule(IlrAgendaFilter filter)
        {
            ActivateDeferredRules();
            return agenda.FireRule(filter);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int FireAllRules()
        {
            // A null filter is passed on to the agenda unchanged.
            return FireAllRules(null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int FireAllRules(IlrAgendaFilter filter)
        {
            ActivateDeferredRules();
            // The result is whatever count the agenda returns.
            int res = agenda.FireAllRules(filter);
            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RefreshAgenda()
        {
            // Each rule memory pushes its current matches into the agenda again. No recency change
            // or fact propagation happens here.
            for (int size = ruleMems.Size(), i = 0; i < size; i++)
            {
                IlrRuleMem ruleMem = (IlrRuleMem)(ruleMems.ElementAt(i));
                ruleMem.UpdateMemoryInAgenda();
            }
        }

        // the context is used as a scratchpad since assert is a synchronized function
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ComputeAssertedObject(IlrAssertContext ctx)
        {
            // Fills `ctx` instead of acting. It sets `info` (the existing working-memory entry, if
            // any), `evt0`, `logicalReference`, `error` and `assertedObject`, which PerformAssert
            // then uses.
            Object obj0 = ctx.obj0;
            if (ctx.asEvent)
            {
                if (obj0 is IlrEvent)
                {  // user event
                    // A user event already carries its own time. Passing a timestamp is reported
                    // through `ctx.error` and not thrown, and `evt0` and `info` are left unset.
                    if (ctx.timestamp != null)
                    {
                        ctx.error = new System.ArgumentException("in assert event(" + ctx.timestamp + ") (" + obj0 + ")");
                    }
                    else
                    {
                        ctx.evt0 = (IlrEvent)obj0;
                        ctx.info = memory.GetObject(obj0);
                    }
                }
                else
                {  // default event
                    // Plain objects asserted as events are wrapped in an IlrDefaultEvent. The
                    // lookup finds a wrapper already asserted for the same object.
                    ctx.info = GetDefaultEventInfo(obj0);
                    if (ctx.info == null)
                    { // not already asserted
                        long time;
                        if (ctx.timestamp == null)
                        {
                            // Without a timestamp the event takes the context's current time.
                            // Otherwise the timestamp is converted with IlrTimestamp.DateValue.
                            time = context.Time();
                        }
                        else
                        {
                            time = IlrTimestamp.DateValue(ctx.timestamp);
                        }
                        ctx.evt0 = new IlrDefaultEvent(obj0, time);
                    }
                    else
                    { // already asserted -> use the stored one
                        // A repeated event assert reuses the stored wrapper, so the later update
                        // targets the same event.
                        ctx.evt0 = (IlrEvent)((IlrInfo)ctx.info).obj0;
                    }
                    // From here on the wrapper, not the raw object, is what gets asserted.
                    obj0 = ctx.evt0;
                }
            }
            if (ctx.asLogical)
            {
                // A non-null reference means the object is already logical. PerformAssert then
                // only updates its logical state.
                ctx.logicalReference = logicalManager.IsLogical(obj0);
                // The working-memory lookup is skipped when a logical reference exists or when the
                // event branch already set `info`.
                if (ctx.logicalReference == null && ctx.info == null)
                {
                    ctx.info = memory.GetObject(obj0);
                }
            }
            if (!ctx.asEvent && !ctx.asLogical)
            {
                // A plain assert needs only the existing entry, if any, to choose between assert
                // and update.
                ctx.info = memory.GetObject(obj0);
            }
            ctx.assertedObject = obj0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void PerformAssert(IlrAssertContext ctx)
        {
            try
            {
                // Plain asserts insert a new object, or update it when `info` shows it is already
                // in working memory.
                if (!ctx.asLogical)
                {
                    eventDispatcher.NotifyAssertObject(ctx.assertedObject);
                    if (ctx.info == null)
                    {
                        AssertObject(ctx.assertedObject);
                    }
                    else
                    {
                        UpdateObject((IlrInfo)ctx.info, false);
                    }
                }
                // 3.0 semantic with justification added for R6 compatibility
                else if (ctx.logicalJustification != null)
                {
                    // The justification path registers the logical before inserting the object,
                    // and adds a link for an existing logical.
                    IlrPartial justification = (IlrPartial)ctx.logicalJustification;
                    if (ctx.logicalReference == null)
                    {// new logical 
                        eventDispatcher.NotifyAssertLogical(ctx.assertedObject);
                        logicalManager.NewLogical(ctx.assertedObject, justification);
                        if (ctx.info == null)
                        { // new object
                            AssertObject(ctx.assertedObject);
                        }
                        else
                        { // already asserted
                            UpdateObject((IlrInfo)ctx.info, false);
                        }
                    }
                    else
                    { // updating a logical
                        logicalManager.AddLogicalLink(ctx.logicalReference, justification);
                    }
                }
                // 6.0 semantic
                else
                {
                    // The path without justification inserts or updates the object first and
                    // registers it as logical afterwards. An existing logical is only restated.
                    if (ctx.logicalReference == null)
                    {// new logical
                        // we cannot reach this branch if refCount>0. The object will
                        // be considered as an object asserted two times
                        // (see LogicalAssert to have the code if it is modified).
                        eventDispatcher.NotifyAssertLogical(ctx.assertedObject);
                        if (ctx.info == null)
                        { // new object
                            AssertObject(ctx.assertedObject);
                        }
                        else
                        { // already asserted
                            UpdateObject((IlrInfo)ctx.info, false);
                        }
                        logicalManager.NewLogical(ctx.assertedObject);
                    }
                    else
                    { // updating a logical
                        logicalManager.StateLogical(ctx.logicalReference);
                    }
                }
                // A true answer from the collector clears `evt0`.
                if (ctx.asEvent && eventCollector.CheckEventCollection(ctx.evt0, null))
                {
                    ctx.evt0 = null;
                }
            }
            catch (IlrRuntimeException ex)
            {
                // The runtime error is annotated with the failing operation and object class, then
                // rethrown to the caller.
                AddCallStackTrace(ex, "assert", ctx.assertedObject);
                throw ex;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddCallStackTrace(IlrRuntimeException ex, String func, Object obj0)
        {
            // A null object gives a frame naming only the operation, e.g. "'assert' ".
            if (obj0 == null)
            {
                ex.AddStackElement(3, new String[] { "'" + func + "' " });
            }
            else
            {
                IlrReflect reflect = context.GetRuleset().GetReflect();
                // With an object, the frame reads "'assert' of a " followed by the object's fully
                // qualified XOM class name.
                String classInfo = reflect.GetXOMClass(obj0).GetFullyQualifiedName();
                String extentMsg = "'" + func + "' of a " + classInfo;
                ex.AddStackElement(3, new String[] { extentMsg });
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AssertObject(Object obj0)
        {
            // Activation must precede insertion so that rule memories see this fact.
            ActivateDeferredRules();
            // The info is stamped with the current tag, then stored before propagation. Rule
            // actions reached through AddInfo can thus already find the object in memory.
            IlrInfo info = new IlrInfo(obj0, recencyTag);
            memory.AddObject(obj0, info);
            AddInfo(info);
            // The assert demon is called only after the network has processed the object.
            if (obj0 is IlrAssertDemon)
            {
                ((IlrAssertDemon)obj0).Asserted(context);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateObject(IlrInfo info, bool flag)
        {
            // unless the object is an event, a later assert will never occur
            // so that we can safely update the current info
            // for dynamic updates, the field 'info' is no more set 
            // to null
            UpdateObject(info, info.obj0, flag);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateObject(IlrInfo info, Object obj0, bool flag)
        {
            // Deferred memories are activated before any update propagates.
            ActivateDeferredRules();
            if (info != null)
            {
                // The given entry is updated first. The lines below then find the matching entry
                // on the other side of the object/default-event pair.
                PerformUpdate(info, flag);
            }
            // For a plain object, the companion is the default event wrapping it, found through
            // the scratch key.
            if (!(obj0 is IlrEvent))
            {
                info = GetDefaultEventInfo(obj0);
            }
            else if (obj0 is IlrDefaultEvent)
            {
                // For a default event, the companion is the wrapped object's entry. `obj0`
                // switches to the wrapped object, so the update demon check below applies to it.
                info = memory.GetObject(((IlrDefaultEvent)obj0).obj0);
                if (info != null)
                {
                    obj0 = info.obj0;
                }
            }
            else
            {
                // User events have no companion entry, so only the first update applies.
                info = null;
            }
            if (info != null)
            {
                PerformUpdate(info, flag);
            }
            // The demon runs after both updates, on `obj0` as possibly switched above.
            if (obj0 is IlrUpdateDemon)
            {
                ((IlrUpdateDemon)obj0).Updated(context);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PerformUpdate(IlrInfo info, bool flag)
        {
            Object obj0 = info.obj0;
            // Tools are notified before class memories see the change.
            eventDispatcher.NotifyUpdateObject(obj0);
            UpdateInfo(info, flag);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RetractObject(IlrInfo info)
        {
            Object obj0 = info.obj0;
            // The notification precedes removal. The object is dropped from working memory before
            // RemoveInfo propagates, so rule actions no longer find it.
            eventDispatcher.NotifyRetractObject(obj0);
            memory.RemoveObject(obj0);
            RemoveInfo(info);
            if (obj0 is IlrRetractDemon)
            {
                ((IlrRetractDemon)obj0).Retracted(context);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CollectEvent(Object evt0)
        {
            // Nothing happens when the event is no longer in working memory.
            IlrInfo info = memory.RemoveObject(evt0);
            if (info != null)
            {
                Object obj0 = info.obj0;
                // The retract notification goes out only while at least one tool is connected.
                if (eventDispatcher.GetConnectedToolNumber() != 0)
                {
                    eventDispatcher.NotifyRetractObject(obj0);
                }
                // CollectInfo is used instead of RemoveInfo, so collection keeps dependent logical
                // objects and leaves the recency tag alone.
                CollectInfo(info);
                if (obj0 is IlrRetractDemon)
                {
                    ((IlrRetractDemon)obj0).Retracted(context);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveAllInstances()
        {
            // Rule memories are cut first and then the agenda is cleared. Facts stay in working
            // memory and in the class memories.
            for (int size = ruleMems.Size(), i = 0; i < size; i++)
            {
                IlrRuleMem ruleMem = (IlrRuleMem)(ruleMems.ElementAt(i));
                ruleMem.CutMemory();
            }
            agenda.ResetMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ResetMemory(int flags)
        {
            // One bag is shared by all rule memories during this reset. Collectors already handled
            // by an earlier rule are recorded there for later ones.
            IlrBag handledCollectors = new IlrBag();
            for (int size = ruleMems.Size(), i = 0; i < size; i++)
            {
                IlrRuleMem ruleMem = (IlrRuleMem)(ruleMems.ElementAt(i));
                // The flags value from Reset or InitMemory is passed through unchanged to each
                // rule memory.
                ruleMem.ResetMemory(handledCollectors, flags);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Reset(bool init)
        {
            // The event collector, logical manager and agenda are cleared whatever the activation
            // state.
            recencyTag++;
            eventCollector.Reset();
            logicalManager.ResetMemory();
            agenda.ResetMemory();
            // Rule memories that were never activated have no content to reset. Only top memories
            // are cut, and the state stays DEACTIVATED.
            if (state == DEACTIVATED)
            {
                ClearTopMemories();
                return;
            }
            if (!init)
            {
                // A non-initial reset defers rebuilding. ActivateDeferredRules later sees RESET
                // and calls InitMemory.
                state = RESET;
            }
            // init = true gives 3 and init = false gives 1. InitMemory uses 2.
            int flags = (init ? 3 : 1);
            ResetMemory(flags);
        }

        // never send pulses when resetting/asserting/updating/etc.
        // memory. We could be in mid-pulse and incorrect results could
        // be obtained.
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitMemory()
        {
            // Called from ActivateDeferredRules when the state is RESET. It bumps the tag and
            // resets with flags 2.
            recencyTag++;
            int flags = 2;
            ResetMemory(flags);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ClearTopMemories()
        {
            // Only class memories and default discrimination memories are cut and marked inactive.
            // Every other memory in `mems` is left as is.
            IIterator it = new IteratorAdapter(mems.Values.GetEnumerator());
            while (it.HasNext())
            {
                Object obj = it.Next();
                if (obj is IlrClassMem)
                {
                    IlrClassMem classMem = (IlrClassMem)obj;
                    classMem.activated = false;
                    classMem.memory.Cut();
                }
                else if (obj is IlrDefaultDiscMem)
                {
                    IlrDiscMem discMem = (IlrDiscMem)obj;
                    discMem.activated = false;
                    discMem.memory.Cut();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FireAgendaRules(RuleBase[] rules, IlrAgendaFilter filter,
            int firingLimit, bool onerule)
        {
            // Rules are linked into the network before firing, so rules that were never added can
            // still be fired here.
            EnsureInNetwork(rules);
            return agenda.FireAgendaRules(rules, filter, firingLimit, onerule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EnsureInNetwork(RuleBase[] rules)
        {
            for (int i = 0, n = rules.Length; i < n; i++)
            {
                RuleBase rule = rules[i];
                IlrRuleNode ruleNode = (IlrRuleNode)rule.ruleNode;
                // A rule whose node belongs to another network than the context's is added. Rules
                // already in this network are skipped.
                if (ruleNode.network != context.network)
                {
                    AddToNetworkInternal(ruleNode);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int FireOrderedRules(RuleBase[] rules, IlrAgendaFilter filter,
            int firingLimit, bool onerule)
        {
            // Unlike FireAgendaRules, the rules are not checked for network membership first.
            return agenda.FireOrderedRules(rules, filter, firingLimit, onerule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object[] GetAllObjects(Object[] objects)
        {
            // A null array is allocated at the current size. An array shorter than the working
            // memory throws ArgumentException.
            if (objects == null)
            {
                objects = new Object[memory.GetSize()];
            }
            else if (objects.Length < memory.GetSize())
            {
                throw new ArgumentException();
            }
            int i = 0;
            // Entries are copied in table iteration order until Next returns null. In a larger
            // array, slots past the last object are left untouched.
            IlrIterator mems = memory.IterateValues();
            IlrHashtable.Entry pos = (IlrHashtable.Entry)mems.Next();
            while (pos != null)
            {
                objects[i++] = ((IlrInfo)pos.GetValue()).obj0;
                pos = (IlrHashtable.Entry)mems.Next();
            }
            return objects;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetWorkingMemorySize()
        {
            // Counts every entry in working memory, including default-event wrappers.
            return memory.GetSize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleInstance GetCurrentRuleInstance()
        {
            // Reads the instance recorded in the action context. It is null when that context
            // holds no instance.
            return (RuleInstance)actionContext.instance;
        }
    }
}
