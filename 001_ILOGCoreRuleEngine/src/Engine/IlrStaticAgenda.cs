/*
 * Keeps the activated pull rule memories of a rule engine in priority pools and hands out rule
 * instances from them, and can also fire a given ordered list of rules directly.
 * NotifyMemoryActivation and NotifyMemoryDeactivation maintain memPools, kept in descending
 * priority, and priorityToMemPool, which maps a priority to its pool; a pool is created with the
 * first memory of its priority and dropped when its last memory leaves. PeekInstance pops the next
 * instance from the first pool that yields one and caches it in ruleInstance until PopInstance
 * clears the cache. FireOrderedRules does not use the pools: it activates each rule's memory in
 * turn, collects its instances and fires them against one shared count.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrStaticAgenda: IlrAgenda
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrStaticAgenda(IlrEngine engine): base(engine)
        {
            ruleInstance = null;
            // memPools orders the pools for scanning while priorityToMemPool finds a pool by
            // priority; NotifyMemoryActivation and NotifyMemoryDeactivation keep the two in step.
            memPools = new ArrayList();
            priorityToMemPool = new Hashtable();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsEmpty()
        {
            // Reports empty only when no pool holds a pending match; a pool that still lists
            // memories counts as empty if all of them are empty, and a cached ruleInstance is not
            // looked at.
            int i = memPools.Count;
            for (int j = 0; j < i; j++)
            {
                RuleMemPool memPool = (RuleMemPool)memPools[j];
                if (!memPool.IsEmpty())
                {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetAgendaMode(int mode)
        {
            // Only mode 1 is refused, with a localized message; every other mode is accepted and
            // changes nothing here.
            if (mode == 1)
            {
                String message = IlrMessages.GetMessage("Engine.1", new object[0]);
                throw new System.NotSupportedException(message);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrIterator Iterate()
        {
            // Iteration over pending instances is not offered by this agenda.
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override RuleInstance PeekInstance()
        {
            int i;
            RuleMemPool memPool;
            // Peeking is not free of side effects: it pops the instance out of its pool and keeps
            // it here, so repeated peeks return the same instance until PopInstance clears the
            // cache.
            if (ruleInstance == null)
            {
                i = memPools.Count;
                // Pools are scanned in memPools order, highest priority first, and the first pool
                // that yields an instance wins; if none does, ruleInstance stays null and null is
                // returned.
                for (int j = 0; j < i; j++)
                {
                    memPool = (RuleMemPool)memPools[j];
                    ruleInstance = memPool.PopInstance();
                    if (ruleInstance != null)
                    {
                        break;
                    }
                }
            }

            return ruleInstance;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override RuleInstance PopInstance()
        {
            RuleInstance ruleInstance = PeekInstance();
            // Clearing the cache is what consumes the instance; without it the next PeekInstance
            // would return the same one again. "this" is needed because the local shares the
            // field's name.
            this.ruleInstance = null;

            return ruleInstance;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveInstance(RuleInstance element)
        {
            // Like Iterate, removal of a single instance is refused.
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResetMemory()
        {
            // Cuts the memory of every rule memory in every pool but keeps the pools and their
            // membership.
            int i = memPools.Count;
            for (int j = 0; j < i; j++)
            {
                RuleMemPool memPool = (RuleMemPool)memPools[j];
                memPool.ResetMemory();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void NotifyMemoryActivation(IlrPullRuleMem mem)
        {
            int i;
            RuleMemPool memPool;
            // The priority is boxed as the Hashtable key; boxed integers compare by value, so
            // equal priorities reach the same pool.
            int? priority = mem.priority;
            memPool = (RuleMemPool)priorityToMemPool[priority];
            if (memPool == null)
            {
                memPool = new RuleMemPool(mem.priority);
                priorityToMemPool[priority]=memPool;

                i = memPools.Count;
                bool found = false;
                // The new pool goes before the first pool of lower priority, keeping memPools in
                // descending order. Example: pools 10 and 2 with a new priority 5 give 10, 5, 2; a
                // priority below all existing ones is appended by the !found branch. Ties cannot
                // occur because each priority has one pool.
                for (int j = 0; j < i; j++)
                {
                    RuleMemPool pool = (RuleMemPool)memPools[j];
                    if (mem.priority > pool.priority)
                    {
                        memPools.Insert(j, memPool);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    memPools.Add(memPool);
                }
            }
            // Reached for new and existing pools alike; AddRuleMem ignores a memory already
            // listed, so a repeated activation does not duplicate it.
            memPool.AddRuleMem(mem);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void NotifyMemoryDeactivation(IlrPullRuleMem mem)
        {
            int? priority = mem.priority;
            RuleMemPool memPool = (RuleMemPool)priorityToMemPool[priority];
            // A memory whose priority has no pool is ignored.
            if (memPool != null)
            {
                memPool.RemoveRuleMem(mem);
                // A pool with no memories left is removed from both the map and the list, so a
                // later activation at that priority builds a fresh pool.
                if (!memPool.HasRuleMem())
                {
                    priorityToMemPool.Remove(priority);
                    memPools.Remove(memPool);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class RuleMemPool
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleMemPool(int priority)
            {
                ruleMemStruct = new RuleMemStruct();
                mems = new ArrayList();
                this.priority = priority;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRuleMem(IlrPullRuleMem mem)
            {
                // A memory that is already listed is not added again. The whole list is checked
                // before the scan, which stops at the first entry the new one precedes.
                if (mems.Contains(mem))
                {
                    return;
                }
                int i = mems.Count;
                // The new memory goes before the first entry it precedes, otherwise at the end, so
                // mems stays sorted by IsRuleMemBefore.
                for (int j = 0; j < i; j++)
                {
                    IlrPullRuleMem reference = (IlrPullRuleMem)mems[j];
                    if (IsRuleMemBefore(mem, reference))
                    {
                        mems.Insert(j, mem);
                        return;
                    }
                }
                mems.Add(mem);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsRuleMemBefore(IlrPullRuleMem mem1, IlrPullRuleMem mem2)
            {
                RuleBase rule1 = mem1.ruleNode.rule;
                RuleBase rule2 = mem2.ruleNode.rule;
                // Higher level comes first; on equal level a name at least as long comes first.
                // Because equal name lengths return true, a new memory is placed ahead of existing
                // ones with the same level and name length. Example: memories at levels 2 and 1
                // and a new level 1 memory with the same name length as the second give the order
                // level 2, new, old level 1.
                if (mem1.level > mem2.level)
                {
                    return true;
                }
                if (mem1.level == mem2.level &&
                    rule1.GetName().Length >= rule2.GetName().Length)
                {
                    return true;
                }
                return false;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void FindNewestRecencyRuleMem()
            {
                // Reset clears only newestMem; with mems empty lastRecency keeps its earlier
                // value, which PopInstance then does not use because newestMem is null.
                ruleMemStruct.Reset();
                int i = mems.Count;
                if (i == 0)
                {
                    return;
                }
                int j;
                // j tracks the highest recency estimate seen and k the runner-up; memories whose
                // memory is empty are skipped.
                int k = int.MinValue;
                j = int.MinValue;
                IlrPullRuleMem pullrulemem = null;
                for (int l=0; l<i; l++)
                {
                    IlrPullRuleMem mem = (IlrPullRuleMem) mems[l];
                    if (!mem.IsMemoryEmpty())
                    {
                        int estimate = mem.EstimateNewestRecency();
                        // The null check makes the first non-empty memory the candidate whatever
                        // its estimate. A strictly higher estimate takes over and pushes the old
                        // best down to k; an equal estimate keeps the earlier memory and raises k
                        // to the same value.
                        if ((j < estimate) || (pullrulemem == null))
                        {
                            pullrulemem = mem;
                            k = j;
                            j = estimate;
                        }
                        else if (k < estimate) {
                            k = estimate;
                        }
                    }
                }

                // lastRecency is the bound passed to PopInstance: one above the runner-up when the
                // best is unique, or the shared value on a tie. Example: estimates 5 and 3 give 4;
                // 5 and 5 give 5; a single memory at 5 gives int.MinValue + 1. With no non-empty
                // memory, newestMem stays null and lastRecency is int.MinValue.
                ruleMemStruct.lastRecency = j != k ? k + 1 : j;
                ruleMemStruct.newestMem = pullrulemem;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public RuleInstance PopInstance()
            {
                FindNewestRecencyRuleMem();
                // If the chosen memory yields nothing at that bound, the search is redone over all
                // memories, and the loop goes on until an instance comes back or no candidate is
                // left.
                while (ruleMemStruct.newestMem != null)
                {
                    RuleInstance ruleInstance = ruleMemStruct.newestMem.PopInstance(ruleMemStruct.lastRecency);
                    if (ruleInstance != null)
                    {
                        return ruleInstance;
                    }
                    FindNewestRecencyRuleMem();
                }
                return null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void ResetMemory()
            {
                int i = mems.Count;
                for (int j = 0; j < i; j++)
                {
                    IlrPullRuleMem mem = (IlrPullRuleMem)mems[j];
                    // The memories stay listed in the pool after their memory is cut.
                    mem.CutMemory();
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void RemoveRuleMem(IlrPullRuleMem mem)
            {
                mems.Remove(mem);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool HasRuleMem()
            {
                // Tells whether the pool still lists memories, not whether they hold anything;
                // NotifyMemoryDeactivation uses it to decide when to drop the pool, while IsEmpty
                // checks content.
                return mems.Count != 0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsEmpty()
            {
                int i = mems.Count;
                for (int j = 0; j < i;j++) {
                    IlrPullRuleMem reference = (IlrPullRuleMem)mems[j];
                   if (!reference.IsMemoryEmpty())
                       return false;
                }
                return true;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int priority;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList mems;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public class RuleMemStruct
            {
                public RuleMemStruct()
                {
                }
                [EditorBrowsable(EditorBrowsableState.Never)]
                internal void Reset()
                {
                    // lastRecency is left as is; FindNewestRecencyRuleMem overwrites it whenever
                    // mems is not empty.
                    newestMem = null;
                }

                [EditorBrowsable(EditorBrowsableState.Never)]
                internal IlrPullRuleMem newestMem;

                [EditorBrowsable(EditorBrowsableState.Never)]
                internal int lastRecency;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal RuleMemStruct ruleMemStruct;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override int FireOrderedRules(RuleBase[] rules,  IlrAgendaFilter filter, int firingLimit, bool onerule)
        {
            activated = false;
            // nrules is a one-element array so the helpers can share and raise one fired count; it
            // counts fires across all rules tried and is returned.
            int[] nrules = new int[1];
            int rnum = rules.Length;
            ArrayList ruleInstances = new ArrayList();
            for (int i = 0; i < rnum; i++)
            {
                IlrPullRuleMem mem = (IlrPullRuleMem) engine.GetRuleMem((IlrRuleNode)rules[i].ruleNode);
                engine.eventDispatcher.NotifyActivateRule(rules[i]);
                try
                {
                    // Each rule's memory is activated only while its instances are collected; the
                    // finally cuts and deactivates it even if collecting throws, so all instances
                    // are taken out before any is fired.
                    mem.ActivateMemory();
                    FindOneRuleInstances(mem, filter, firingLimit, nrules, ruleInstances);
                }
                finally
                {
                    mem.CutMemory();
                    mem.DeactivateMemory();
                }
                try
                {
                    // Firing stops the loop when the limit is reached or, with onerule set, after
                    // the first rule that produced any instance; a rule that produced none lets
                    // the loop move on even with onerule.
                    if (ruleInstances.Count > 0)
                    {
                        bool fired = FireOneRuleInstances(ruleInstances, firingLimit, nrules);
                        if (fired || onerule)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // The deactivation notice and the clearing of the shared list run whether
                    // firing completed, threw or broke out of the loop.
                    engine.eventDispatcher.NotifyDeactivateRule(rules[i]);
                    ruleInstances.Clear();
                }
            }
            return nrules[0];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void FindOneRuleInstances(IlrPullRuleMem ruleMem, 
                                          IlrAgendaFilter filter,
                                          int firingLimit,
                                          int[] nrules, 
                                          ArrayList ruleInstances)
        {
            bool done = false;
            // num starts at the fires already counted so the limit covers the whole call; it is
            // local, so nrules[0] rises only when instances are fired. Example: limit 3 and
            // nrules[0] of 1 collect at most 2 instances.
            int num = nrules[0];
            while (!done)
            {
                // Pops with the lowest possible recency bound, the same call the pools make with
                // lastRecency.
                RuleInstance ruleInstance = ruleMem.PopInstance(int.MinValue);
                if (ruleInstance != null)
                {
                    if (filter == null)
                    {
                        ruleInstances.Add(ruleInstance);
                        ++num;
                        // A firingLimit of zero or less means no limit, so collecting runs until
                        // the memory yields null.
                        done = (firingLimit > 0 && num >= firingLimit);
                    }
                    else if (filter.ToFire(ruleInstance))
                    {
                        ruleInstances.Add(ruleInstance);
                        ++num;
                        done = (firingLimit > 0 && num >= firingLimit);
                    }
                    else
                    {
                        // An instance the filter rejects has already been popped and is dropped;
                        // collecting continues.
                        done=false;
                    }
                }
                else
                {
                    done = true;
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool FireOneRuleInstances(ArrayList ruleInstances, 
                                          int firingLimit, 
                                          int[] nrules)
        {
            int n = ruleInstances.Count;
            for (int i = 0; i < n; i++)
            {
                RuleInstance ruleInstance = (RuleInstance)ruleInstances[i];
                engine.FireInstance(ruleInstance);
                nrules[0]++;
            }
            // All collected instances are fired before the limit is checked; the result is true
            // once the shared count reaches a positive limit.
            return (firingLimit > 0 && nrules[0] >= firingLimit);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Hashtable priorityToMemPool;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList memPools;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleInstance ruleInstance;
    }
}
