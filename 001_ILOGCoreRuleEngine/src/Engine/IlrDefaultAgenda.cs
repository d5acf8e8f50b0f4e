/*
 * Keeps pending rule instances in a doubly linked list ordered by RuleInstance.IsAheadOf, with the
 * head being the next instance to fire. AddInstance walks from the head to find an instance's
 * slot, and PopInstance detaches the head and also drops it from its rule memory. Every list edit
 * is skipped while the inherited activated flag is false. FireOrderedRules bypasses the list: it
 * clears activated, then for each given rule activates its memory, cuts out the matched instance
 * cells and hands them to the runner picked by SetAgendaMode. That runner fires the cells either
 * in cell order or sorted, raising add and remove events. A one-element array carries the firing
 * count from rule to rule, so a firing limit applies to the whole call.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrDefaultAgenda : IlrAgenda
    {
        /// <summary>
        /// Head of the list and the next instance to fire; null means the agenda is empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleInstance instance;

        /// <summary>
        /// Chosen by SetAgendaMode and used only by FireOrderedRules; mode 0 sets it to null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private RuleRunner oneRuleRunner;

        /// <summary>
        /// Holds the last mode SetAgendaMode accepted without throwing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int currentMode;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrDefaultAgenda(IlrEngine engine) : base(engine)
        {
            // A new agenda starts in mode 0, with no runner and an empty list.
            this.currentMode = 0;
            this.oneRuleRunner = null;
            this.instance = null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrIterator Iterate()
        {
            // The enumerator takes the head as it is now and follows next links from there.
            return new IlrDefaultAgenda.InstanceEnumerator(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SetAgendaMode(int mode)
        {
            // Mode 0 clears the runner. Mode 2 fires cells in the order they arrive. Mode 1 sorts
            // them per rule, but it needs metadata on the ruleset's network and otherwise throws
            // NotSupportedException.
            string msg;
            switch (mode)
            {
                case 0:
                    oneRuleRunner = null;
                    break;
                case 2:
                    oneRuleRunner = new IlrDefaultAgenda.Rete50TaskRuleRunner(this);
                    break;
                case 1:
                    if (engine.context.GetRuleset().network.HasMetadata())
                    {
                        oneRuleRunner = new IlrDefaultAgenda.StandardTaskRuleRunner(engine);
                    }
                    else
                    {
                        msg = IlrMessages.GetMessage("Engine.0");
                        throw new System.NotSupportedException(msg);
                    }
                    break;
            }
            // Reached only when no exception was thrown. A mode outside the switch is still
            // recorded here, and the runner is left as it was.
            currentMode = mode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsEmpty()
        {
            return instance == null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResetMemory()
        {
            // Only the head reference is dropped. The nodes' own previous and next links are left
            // as they are.
            instance = null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override RuleInstance PeekInstance()
        {
            // Returns the head without unlinking it, unlike PopInstance.
            return instance;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddInstance(RuleInstance nrule)
        {
            // Adds are ignored while not activated, which is always the case during
            // FireOrderedRules.
            if (!activated)
            {
                return;
            }
            // On an empty list the instance becomes the head. The event reports whatever previous
            // link it carries, which UpdateInstance clears beforehand.
            if (instance == null)
            {
                instance = nrule;
                engine.eventDispatcher.NotifyAddInstance(nrule, nrule.previous);
                return;
            }
            RuleInstance cur;
            RuleInstance prev = null;
            // Inserts before the first node the new instance is ahead of. Example: with priorities
            // 5, 3, 1 and default ordering, a priority-4 instance loses to 5 and beats 3, so it is
            // linked between them and the head stays at 5.
            for (cur = instance; cur != null; cur = cur.next)
            {
                if (nrule.IsAheadOf(cur))
                {
                    RuleInstance prevprev = cur.previous;
                    nrule.next = cur;
                    cur.previous = nrule;
                    nrule.previous = prevprev;
                    if (prevprev != null)
                    {
                        prevprev.next = nrule;
                    }
                    else
                    {
                        instance = nrule;
                    }
                    engine.eventDispatcher.NotifyAddInstance(nrule, nrule.previous);
                    return;
                }
                prev = cur;
            }
            // No node was beaten, so the instance is appended after the last node. prev is
            // non-null here because the list was not empty.
            prev.next = nrule;
            nrule.previous = prev;
            engine.eventDispatcher.NotifyAddInstance(nrule, nrule.previous);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveInstance(RuleInstance element)
        {
            if (!activated)
            {
                return;
            }
            // The remove event is raised while the element is still linked.
            engine.eventDispatcher.NotifyRemoveInstance(element);
            // Assumes the element is in this list. A null previous is taken to mean it is the
            // head. The element's own links are not cleared.
            RuleInstance prev = element.previous;
            RuleInstance next = element.next;
            if (next != null)
            {
                next.previous = prev;
            }
            if (prev != null)
            {
                prev.next = next;
            }
            else
            {
                instance = next;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void UpdateInstance(RuleInstance element)
        {
            if (!activated)
            {
                return;
            }
            // Removes the element, clears its links and re-adds it so it moves to the place its
            // current ordering dictates. Without the clearing, an element that lands at the head
            // or the tail would keep a stale next or report a stale previous.
            RemoveInstance(element);
            element.previous = null;
            element.next = null;
            AddInstance(element);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override RuleInstance PopInstance()
        {
            // The local shadows the field. The field is written as this.instance below.
            RuleInstance instance = this.instance;
            if (instance == null)
            {
                return null;
            }
            // The new head's previous is nulled so it no longer points at the popped node. The
            // popped node keeps its next link.
            this.instance = instance.next;
            if (this.instance != null)
            {
                this.instance.previous = null;
            }
            // Unlike RemoveInstance, popping also detaches the instance from its rule memory and
            // raises no remove event here.
            instance.ruleMem.RemoveInstance(instance);
            return instance;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Refresh()
        {
            // Asks every rule memory to push its state into the agenda. Each element must be an
            // IlrDefaultRuleMem, or the cast throws InvalidCastException.
            int nRuleMems = engine.ruleMems.Size();
            for (int i = 0; i < nRuleMems; ++i)
            {
                IlrDefaultRuleMem dr = (IlrDefaultRuleMem)engine.ruleMems.ElementAt(i);
                dr.UpdateMemoryInAgenda();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override int FireAllRules(IlrAgendaFilter filter)
        {
            // After the base class fires, the engine's recency tag is reset to Int32.MinValue. The
            // fired count is returned unchanged.
            int nRules = base.FireAllRules(filter);
            engine.recencyTag = System.Int32.MinValue;
            return nRules;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override int FireOrderedRules(RuleBase[] rules, IlrAgendaFilter filter, int firingLimit, bool onerule)
        {
            // With activated false, AddInstance, RemoveInstance and UpdateInstance do nothing
            // while rule memories are activated and cut. This method does not set the flag back.
            activated = false;
            // A one-element array lets each runner increment a count that spans all the rules, so
            // firingLimit caps the total for this call rather than the count per rule.
            int[] nrules = new int[] { 0 };
            int nRules = rules.Length;
            IlrCell cell = null;
            for (int i = 0; i < nRules; ++i)
            {
                IlrRuleMem rulem = engine.GetRuleMem((IlrRuleNode)rules[i].ruleNode);
                engine.eventDispatcher.NotifyActivateRule(rules[i]);
                try
                {
                    // If activation throws, the finally block still cuts and deactivates the
                    // memory before the exception leaves the method.
                    rulem.ActivateMemory();
                }
                finally
                {
                    // cell is the chain of instance cells cut from the memory. It is null when the
                    // rule matched nothing, and the rule is then skipped.
                    cell = rulem.CutMemory();
                    rulem.DeactivateMemory();
                }
                try
                {
                    if (cell != null)
                    {
                        // The runner returns true once the firing limit is hit. When onerule is
                        // set, the loop also stops after the first rule that had instances to
                        // fire. A rule with no instances does not end the loop.
                        bool bInterrupt = oneRuleRunner.FireOneRule(rules[i], cell, filter, firingLimit, nrules);
                        if (bInterrupt || onerule)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // The deactivate event is raised even when firing throws.
                    engine.eventDispatcher.NotifyDeactivateRule(rules[i]);
                }
            }
            return nrules[0];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class InstanceEnumerator : IlrIterator
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private IlrDefaultAgenda outer_IlrDefaultAgenda;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal RuleInstance current;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal InstanceEnumerator(IlrDefaultAgenda ilrDefaultAgenda)
            {
                outer_IlrDefaultAgenda = ilrDefaultAgenda;
                this.current = outer_IlrDefaultAgenda.instance;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual object Peek()
            {
                return current;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual object Next()
            {
                // At the end it keeps returning null, and current stays null.
                if (current == null)
                {
                    return null;
                }
                RuleInstance cur = current;
                current = cur.next;
                return cur;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class Rete50TaskRuleRunner : IlrDefaultAgenda.RuleRunner
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private IlrDefaultAgenda outer_IlrDefaultAgenda;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Rete50TaskRuleRunner(IlrDefaultAgenda ilrDefaultAgenda)
            {
                outer_IlrDefaultAgenda = ilrDefaultAgenda;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool FireOneRule(RuleBase rule, IlrCell cell, IlrAgendaFilter filter, int firingLimit, int[] nrules)
            {
                for (IlrCell added = cell; added != null; added = added.next)
                {
                    RuleInstance instance = (RuleInstance)added.value_ren;
                    outer_IlrDefaultAgenda.engine.eventDispatcher.NotifyAddInstance(instance, instance.previous);
                }
                for (; cell != null; cell = cell.next)
                {
                    // A firingLimit of zero or less means no limit. Example: with limit 3 and
                    // nrules[0] already at 3, nothing is fired, every remaining cell is reported
                    // removed, and true stops FireOrderedRules.
                    if (firingLimit > 0 && nrules[0] >= firingLimit)
                    {
                        for (IlrCell it = cell; it != null; it = it.next)
                        {
                            RuleInstance instance = (RuleInstance)it.value_ren;
                            outer_IlrDefaultAgenda.engine.eventDispatcher.NotifyRemoveInstance(instance);
                        }
                        return true;
                    }
                    RuleInstance inst = (RuleInstance)cell.value_ren;
                    // An instance the filter rejects is not fired or counted, but is still
                    // reported as removed.
                    if (filter == null || filter.ToFire(inst))
                    {
                        try
                        {
                            outer_IlrDefaultAgenda.engine.FireInstance(inst);
                        }
                        catch (UserRuntimeException uex)
                        {
                            // On UserRuntimeException, the failing instance and those after it are
                            // reported removed and the exception is rethrown. The failing instance
                            // is not counted. Other exception types skip these notifications.
                            for (IlrCell it = cell; it != null; it = it.next)
                            {
                                RuleInstance instance = (RuleInstance)it.value_ren;
                                outer_IlrDefaultAgenda.engine.eventDispatcher.NotifyRemoveInstance(instance);
                            }
                            throw uex;
                        }
                        nrules[0]++;
                    }
                    // Reached for filtered-out instances as well as fired ones, so every added
                    // event gets a matching remove.
                    outer_IlrDefaultAgenda.engine.eventDispatcher.NotifyRemoveInstance(inst);
                }
                return false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class StandardTaskRuleRunner : IlrDefaultAgenda.RuleRunner
        {
            /// <summary>
            /// Condition kinds, one per condition of the rule, stored in the byte array that
            /// GetWmConditionFlags builds.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const byte WM_CONDITION = 0;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const byte ENUM_CONDITION = 1;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const byte REVERSE_ENUM_CONDITION = 2;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const byte NO_PROCESSING_CONDITION = 3;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrEngine engine;

            /// <summary>
            /// One analyser is reused for every condition. GetConditionKind resets its state on
            /// each call.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrDefaultAgenda.StandardTaskRuleRunner.ConditionKindAnalyser conditionKindAnalyser;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal StandardTaskRuleRunner(IlrEngine engine_0) : base()
            {
                this.conditionKindAnalyser = new IlrDefaultAgenda.StandardTaskRuleRunner.ConditionKindAnalyser();
                this.engine = engine_0;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public RuleInstance[] GetMemoryAsArray(IlrCell firstCell, RuleBase rule)
            {
                byte[] wmConditionFlags = GetWmConditionFlags(rule);
                int n = 0;
                for (IlrCell cur = firstCell; cur != null; cur = cur.next)
                {
                    ++n;
                }
                RuleInstance[] linst = new RuleInstance[n];
                int rank = n;
                for (IlrCell cur = firstCell; cur != null; cur = cur.next)
                {
                    RuleInstance inst = (RuleInstance)cur.value_ren;
                    object[] tuple = inst.InternalGetObjects();
                    int[] insertRecencies = GetInsertRecencies(tuple, wmConditionFlags, inst);
                    // Attaching a comparator changes how this instance orders in every later
                    // IsAheadOf call, including the call made by the agenda list's AddInstance.
                    inst.comparator = new IlrDefaultAgenda.StandardTaskRuleRunner.RuleComparator(tuple, wmConditionFlags, insertRecencies);
                    linst[--rank] = inst;
                }
                return linst;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool FireOneRule(RuleBase rule, IlrCell cell, IlrAgendaFilter filter, int firingLimit, int[] nrules)
            {
                RuleInstance[] linst = GetMemoryAsArray(cell, rule);
                // The sort uses IsAheadOf through RuleJavaComparator, so the instance that is
                // ahead comes first.
                System.Array.Sort(linst, new IlrDefaultAgenda.StandardTaskRuleRunner.RuleJavaComparator());
                int n = linst.Length;
                for (int i = 0; i < n; ++i)
                {
                    // Every instance is reported added before any of them fires, in sorted order.
                    engine.eventDispatcher.NotifyAddInstance(linst[i], linst[i].previous);
                }
                for (int i = 0; i < n; ++i)
                {
                    // This uses the same limit, filter and exception handling as the in-order
                    // runner, but indexes the sorted array instead of the cell chain.
                    if (firingLimit > 0 && nrules[0] >= firingLimit)
                    {
                        for (int j = i; j < n; ++j)
                        {
                            engine.eventDispatcher.NotifyRemoveInstance(linst[j]);
                        }
                        return true;
                    }
                    RuleInstance inst = linst[i];
                    if (filter == null || filter.ToFire(inst))
                    {
                        try
                        {
                            engine.FireInstance(inst);
                        }
                        catch (UserRuntimeException uex)
                        {
                            for (int j = i; j < n; ++j)
                            {
                                engine.eventDispatcher.NotifyRemoveInstance(linst[j]);
                            }
                            throw uex;
                        }
                        nrules[0]++;
                    }
                    engine.eventDispatcher.NotifyRemoveInstance(linst[i]);
                }
                return false;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public byte[] GetWmConditionFlags(RuleBase rule)
            {
                // Builds one kind per condition, indexed by the condition's position in the rule.
                int n = rule.GetConditionCount();
                byte[] wmConditionFlags = new byte[n];
                for (int i = 0; i < n; ++i)
                {
                    IlrRtCondition cond = rule.GetConditionAt(i);
                    wmConditionFlags[i] = conditionKindAnalyser.GetConditionKind(cond, i, n);
                }
                return wmConditionFlags;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int[] GetInsertRecencies(object[] tuple_0,  byte[] wmConditionFlags_1, RuleInstance ruleInstance)
            {
                // Entry i pairs tuple object i with condition flag i, so the tuple must not be
                // longer than the condition count. Example: tuple [x, null] with both flags WM and
                // x inserted at recency 7 gives [7, MaxValue].
                int tupleSize = tuple_0.Length;
                IlrContextMem memory = engine.memory;
                int[] insertRecencies = new int[tupleSize];
                for (int i = 0; i < tupleSize; ++i)
                {
                    object obj = tuple_0[i];
                    if (obj == null)
                    {
                        insertRecencies[i] = int.MaxValue;
                        continue;
                    }
                    // Non-WM positions keep the array's default of 0. A WM object that working
                    // memory does not know gets MaxValue.
                    if (wmConditionFlags_1[i] == WM_CONDITION)
                    {
                        IlrInfo info = memory.GetObject(obj);
                        if (info == null)
                        {
                            insertRecencies[i] = int.MaxValue;
                        }
                        else
                        {
                            insertRecencies[i] = info.insertRecency;
                        }
                    }
                }
                return insertRecencies;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private sealed class RuleJavaComparator : IComparer
            {
                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public int Compare(object o1, object o2)
                {
                    RuleInstance instance1 = (RuleInstance)o1;
                    RuleInstance instance2 = (RuleInstance)o2;
                    return o1 == o2 ? 0 : !instance1.IsAheadOf(instance2) ? 1 : -1;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private sealed class RuleComparator : RuleInstance.Comparator
            {
                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                private byte[] wmConditionFlags;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                private int[] insertRecencies;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                private object[] tuple;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public RuleComparator(object[] tuple_0, byte[] wmConditionFlags_1, int[] insertRecencies_2) : base()
                {
                    this.tuple = tuple_0;
                    this.wmConditionFlags = wmConditionFlags_1;
                    this.insertRecencies = insertRecencies_2;
                }

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public bool IsAheadOf(RuleInstance rule1, RuleInstance rule2)
                {
                    IlrDefaultAgenda.StandardTaskRuleRunner.RuleComparator other = (IlrDefaultAgenda.StandardTaskRuleRunner.RuleComparator)rule2.comparator;
                    object[] tuple2 = other.tuple;
                    int[] insertRecencies2 = other.insertRecencies;
                    for (int i = 0, n = insertRecencies.Length; i < n; ++i)
                    {
                        byte kind = wmConditionFlags[i];
                        if (kind == IlrDefaultAgenda.StandardTaskRuleRunner.NO_PROCESSING_CONDITION || tuple[i] != tuple2[i])
                        {
                            switch (kind)
                            {
                                case IlrDefaultAgenda.StandardTaskRuleRunner.WM_CONDITION:
                                    return insertRecencies[i] < insertRecencies2[i];
                                case IlrDefaultAgenda.StandardTaskRuleRunner.ENUM_CONDITION:
                                    return false;
                                case IlrDefaultAgenda.StandardTaskRuleRunner.REVERSE_ENUM_CONDITION:
                                    return true;
                            }
                        }
                    }
                    // All compared positions held the same objects, so this instance is not ahead.
                    return false;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public class ConditionKindAnalyser : IlrDefaultConditionExplorer
            {
                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal byte kind;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal int conditionIndex;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                internal int conditionCount;

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public ConditionKindAnalyser() : base()
                {
                    this.kind = WM_CONDITION;
                }

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public byte GetConditionKind(IlrRtCondition cond, int conditionIndex_0, int conditionCount_1)
                {
                    this.conditionIndex = conditionIndex_0;
                    this.conditionCount = conditionCount_1;
                    // The kind is reset to NO_PROCESSING before each visit, so the value set by
                    // the constructor never leaks into a result.
                    kind = NO_PROCESSING_CONDITION;
                    cond.ExploreCondition(this);
                    return kind;
                }

                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                public override object ExploreCondition(IlrSimpleClassCondition cond)
                {
                    // A class condition without an enumerator reads working memory and is ordered
                    // by insert recency.
                    if (cond.enumerator == null)
                    {
                        kind = WM_CONDITION;
                    }
                    else
                    {
                        // With an enumerator, the kind alternates with the distance from the last
                        // condition, flipped for every index except 0. Example: 2 conditions at
                        // index 0 gives (2 - 0) & 1 = 0, so ENUM. 3 conditions at index 1 gives (3
                        // - 1) & 1 = 0, flipped to REVERSE_ENUM.
                        bool parity = ((this.conditionCount - conditionIndex) & 1) == 0;
                        parity = conditionIndex == 0 ? parity : !parity;
                        kind = parity ? ENUM_CONDITION : REVERSE_ENUM_CONDITION;
                    }
                    return null;
                }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private interface RuleRunner
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            bool FireOneRule(RuleBase rule, IlrCell cell, IlrAgendaFilter filter, int firingLimit, int[] nrules);
        }
    }
}
