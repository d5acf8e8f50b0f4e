/*
 * Joins partial matches from the left memory with objects from the discrimination memory (discMem)
 * whose join test passes, and keeps the resulting pairs in a per-left-partial sub-partial list
 * owned by this memory. Changes reach it from two sides. The object-side methods (AddInfo,
 * UpdateInfo, RemoveInfo, CollectInfo) walk every left partial for one object, and the left-side
 * methods (AddTail, UpdateTail, RemoveTail, CollectTail) walk the discMem objects for one left
 * partial. Activation goes to leftMem and discMem before InitMemory reads their contents, and
 * deactivation is refused while any memory in betaMems is still active. Each add, update, remove,
 * release and collect method does nothing unless the memory is activated. When the head is an
 * event and tail events exist, the engine's event collector timers are added and cancelled
 * alongside the joins.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrDefaultJoinMem : IlrAbstractJoinMem, IlrInfoMem
    {
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrDefaultJoinMem(IlrEngine engine, IlrJoinNode joinNode)
            : base(engine, joinNode)
        {
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            // Visitor dispatch: the explorer receives this memory through its join-memory
            // callback.
            explorer.ExploreJoinMem(this);
        }

        #region IlrMem Implementation

        ////////////////////////////////////////////////////////////////////////
        // IlrMem Implementation
        ////////////////////////////////////////////////////////////////////////

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            IlrPartial leftMPartial;
            // With a nonzero eventMask, initialization only attaches an empty sub-partial list to
            // each left partial and pairs nothing from discMem.
            if (eventMask != 0)
            {
                for (leftMPartial = leftMem.memory; leftMPartial != null;
                     leftMPartial = leftMPartial.next)
                {
                    // AddSubPartials creates this memory's list on the partial; its return value
                    // is not needed here.
                    leftMPartial.AddSubPartials(this);
                }
            }
            else
            {
                IlrMatchContext g_rules_context = engine.matchContext;
                // With no join test, every discMem object pairs with every left partial: for
                // example, 3 left partials and 4 objects give 12 stored partials.
                if (objectNotTested)
                {
                    for (leftMPartial = leftMem.memory; leftMPartial != null;
                         leftMPartial = leftMPartial.next)
                    {
                        IlrSubPartial subPartials =
                        leftMPartial.AddSubPartials(this);
                        // Each discMem cell holds an IlrInfo whose obj0 is the object to be
                        // joined.
                        for (IlrCell cell0 = discMem.memory.Get();
                             cell0 != null; cell0 = cell0.next)
                        {
                            IlrInfo info =
                            (IlrInfo)cell0.value_ren;
                            Object g_rules_obj0 = info.obj0;
                            // The new partial has the object as its head and is chained onto the
                            // left partial.
                            IlrPartial rPartial = new IlrPartial(g_rules_obj0,
                                                                 leftMPartial);
                            // Initialization only inserts into the local list and calls no
                            // AddPartial, unlike AddInfo and AddTail.
                            subPartials.Insert(rPartial);
                        }
                    }
                }
                else
                {
                    for (leftMPartial = leftMem.memory; leftMPartial != null; leftMPartial = leftMPartial.next)
                    {
                        IlrSubPartial subPartials = leftMPartial.AddSubPartials(this);
                        for (IlrCell cell0 = discMem.memory.Get();
                             cell0 != null; cell0 = cell0.next)
                        {
                            IlrInfo info =
                            (IlrInfo)cell0.value_ren;
                            Object g_rules_obj0 = info.obj0;
                            // Only pairs that pass the join test for this object and left partial
                            // are stored.
                            if (Evaluate(g_rules_context,
                                         g_rules_obj0,
                                         leftMPartial))
                            {
                                IlrPartial rPartial = new IlrPartial(g_rules_obj0, leftMPartial);
                                subPartials.Insert(rPartial);
                            }
                        }
                    }
                }
            }
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            // An inactive memory holds nothing to reset.
            if (!activated)
                return;
            // mems serves as a visited set: when Add reports this memory is already in it, the
            // reset stops here, so a memory reached along several paths is handled once.
            if (!mems.Add(this))
                return;
            // Both parents are reset first because InitMemory then rebuilds from leftMem.memory
            // and discMem.memory; bit 2 of flags asks for that rebuild.
            discMem.ResetMemory(mems, flags);
            leftMem.ResetMemory(mems, flags);
            if ((flags & 2) != 0)
            {
                InitMemory();
            }
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            // Activation is idempotent, and both parents are activated before InitMemory so they
            // are active when it reads their memories.
            if (activated)
                return;
            activated = true;
            leftMem.ActivateMemory();
            discMem.ActivateMemory();
            InitMemory();
        }
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!activated)
                return;
            // A downstream beta memory that is still activated keeps this memory alive. For
            // example, with two beta memories of which one is active, the method returns and
            // activated stays true.
            int size = betaMems.Size();
            for (int i = 0; i < size; ++i)
            {
                IlrBetaMem mem = (IlrBetaMem)betaMems.ElementAt(i);
                if (mem.activated)
                {
                    return;
                }
            }
            // The memory is marked inactive first, then its sub-partial lists are detached from
            // every left partial before the parents are asked to deactivate.
            activated = false;
            for (IlrPartial leftMPartial = leftMem.memory; leftMPartial != null;
                 leftMPartial = leftMPartial.next)
            {
                leftMPartial.RemoveSubPartials(this);
            }
            leftMem.DeactivateMemory();
            discMem.DeactivateMemory();
        }
        #endregion

        #region IlrInfoMem Implementation

        ////////////////////////////////////////////////////////////////////////
        // IlrInfoMem Implementation
        ////////////////////////////////////////////////////////////////////////

        //  Add
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AddInfo(IlrInfo info)
        {
            if (!activated)
                return false;
            // The result is true only when the head is an event, tail events exist and AddTimer
            // accepts the info, so immediate joins always return false.
            Object g_rules_obj0 = info.obj0;
            // first cons: try left mem
            if (isHeadEvent || !hasTailEvents)
            {
                // Immediate joining runs unless the head is not an event and tail events exist; in
                // that case the new object is not paired here.
                IlrMatchContext g_rules_context = engine.matchContext;
                if (objectNotTested)
                {
                    for (IlrPartial leftPartial = leftMem.memory; leftPartial != null;
                         leftPartial = leftPartial.next)
                    {
                        // testPart: filter matchables
                        if (leftPartial.Matchable())
                        {
                            // Only left partials reporting Matchable are paired with the new
                            // object.
                            IlrPartial partial = new IlrPartial(g_rules_obj0,
                                                              leftPartial);
                            IlrSubPartial subPartials = leftPartial.GetSubPartials(this);
                            subPartials.Insert(partial);
                            // The pair is first recorded in the left partial's list, and then
                            // AddPartial is called with that list.
                            AddPartial(partial, subPartials);
                        }
                    }
                }
                else
                {
                    for (IlrPartial leftPartial = leftMem.memory;
                         leftPartial != null;
                         leftPartial = leftPartial.next)
                    {
                        // Matchable is checked before Evaluate, so the join test never runs for
                        // non-matchable left partials.
                        if (leftPartial.Matchable() &&
                            Evaluate(g_rules_context,
                                     g_rules_obj0,
                                     leftPartial))
                        {
                            IlrPartial partial =
                            new IlrPartial(g_rules_obj0,
                                           leftPartial);
                            IlrSubPartial subPartials = leftPartial.GetSubPartials(this);
                            subPartials.Insert(partial);
                            AddPartial(partial, subPartials);
                        }
                    }
                }
            }
            // second cons: try scheduler
            return isHeadEvent && hasTailEvents &&
                   engine.eventCollector.AddTimer(this, info);
        }

        //  Update
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void UpdateInfo(IlrInfo info,
                               bool flag)
        {
            // flag is passed on to UpdatePartial and can be forced to false below.
            if (!activated)
                return;
            Object g_rules_obj0 = info.obj0;
            IlrMatchContext g_rules_context = engine.matchContext;
            // Without a join test, an update cannot change which pairs exist, so only existing
            // pairs are updated.
            if (objectNotTested)
            {
                // testPart not evaluated
                if (!isHeadEvent && hasTailEvents)
                {
                    // With a non-event head and tail events, the flag passed to UpdatePartial is
                    // forced to false.
                    flag = false;
                }
                // optimization
                if (!flag && (downMask & objectMask) == 0)
                {
                    // When flag is false and downMask shares no bit with objectMask, nothing is
                    // walked. For example, downMask 0b0100 and objectMask 0b0011 give 0, so the
                    // method returns.
                    return;
                }
                for (IlrPartial leftPartial = leftMem.memory; leftPartial != null;
                     leftPartial = leftPartial.next)
                {
                    IlrSubPartial subPartials =
                    leftPartial.GetSubPartials(this);
                    // GetHead finds the pair headed by this object, or null when this left partial
                    // was never paired with it.
                    IlrPartial partial =
                    subPartials.GetHead(g_rules_obj0);
                    if (partial != null)
                    {
                        UpdatePartial(partial, flag);
                    }
                }
            }
            else
            {
                // Existing pairs are only re-tested in this branch: passing pairs are updated with
                // flag false, failing ones are dropped, and no new pair is created.
                if (!isHeadEvent && hasTailEvents)
                {
                    // filter head events
                    // filter on the right is useless as there are no values on
                    // the right at the initialization time of the disc mem
                    // we can't filter tail events
                    // note that for now, if there are tail events, the head
                    // cannot be an event!
                    for (IlrPartial leftPartial = leftMem.memory;
                         leftPartial != null;
                         leftPartial = leftPartial.next)
                    {
                        IlrSubPartial subPartials =
                        leftPartial.GetSubPartials(this);
                        IlrPartial partial =
                        subPartials.GetHead(g_rules_obj0);
                        if (partial != null)
                        {
                            if (Evaluate(g_rules_context,
                                         g_rules_obj0,
                                         leftPartial))
                            {
                                UpdatePartial(partial, false);
                            }
                            else
                            {
                                // The pair leaves the list before RemovePartial is called with
                                // that list.
                                subPartials.RemoveHead(g_rules_obj0);
                                RemovePartial(partial, subPartials);
                            }
                        }
                    }
                }
                else
                {
                    // The join test decides each case. A pair that matched and still matches is
                    // updated; a new match gets a fresh partial and AddPartial; a pair that now
                    // fails is removed; and a non-match that had no pair gets null from
                    // RemoveHead, so nothing happens.
                    for (IlrPartial leftPartial = leftMem.memory; leftPartial != null; leftPartial = leftPartial.next)
                    {
                        IlrSubPartial subPartials =
                        leftPartial.GetSubPartials(this);
                        if (Evaluate(g_rules_context,
                                     g_rules_obj0,
                                     leftPartial))
                        {
                            IlrPartial partial =
                            subPartials.GetHead(g_rules_obj0);
                            if (partial == null)
                            {
                                partial = new IlrPartial(g_rules_obj0,
                                                       leftPartial);
                                subPartials.Insert(partial);
                                AddPartial(partial, subPartials);
                            }
                            else
                            {
                                UpdatePartial(partial, flag);
                            }
                        }
                        else
                        {
                            IlrPartial partial =
                            subPartials.RemoveHead(g_rules_obj0);
                            if (partial != null)
                            {
                                RemovePartial(partial, subPartials);
                            }
                        }
                    }
                }
            }
        }
        //  Remove
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RemoveInfo(IlrInfo info)
        {
            if (!activated)
                return;
            Object g_rules_obj0 = info.obj0;
            // This cancels the timer that AddInfo schedules under the same condition.
            if (isHeadEvent && hasTailEvents)
            {
                engine.eventCollector.CancelTimer(this, info);
            }
            for (IlrPartial leftPartial = leftMem.memory;
                 leftPartial != null;
                 leftPartial = leftPartial.next)
            {
                IlrSubPartial subPartials =
                leftPartial.GetSubPartials(this);
                // RemoveHead returns null for left partials that never paired with this object, so
                // only existing pairs reach RemovePartial.
                IlrPartial partial =
                subPartials.RemoveHead(g_rules_obj0);
                if (partial != null)
                {
                    RemovePartial(partial, subPartials);
                }
            }
        }
        //  Release
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ReleaseInfo(IlrInfo info)
        {
            // The discMem field must hold an IlrDefaultDiscMem; any other type makes the cast
            // throw InvalidCastException.
            if (!activated)
                return;
            ((IlrDefaultDiscMem)discMem).ReleaseInfo(info);
        }
        //  Collect
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void CollectInfo(IlrInfo info)
        {
            if (!activated)
                return;
            // Works like RemoveInfo, but it routes each pair to CollectPartial and cancels no
            // timer.
            Object g_rules_obj0 = info.obj0;
            for (IlrPartial leftPartial = leftMem.memory;
                 leftPartial != null;
                 leftPartial = leftPartial.next)
            {
                IlrSubPartial subPartials =
                leftPartial.GetSubPartials(this);
                IlrPartial partial =
                subPartials.RemoveHead(g_rules_obj0);
                if (partial != null)
                {
                    CollectPartial(partial, subPartials);
                }
            }
        }
        #endregion

        #region IlrPartialMem Implementation

        ////////////////////////////////////////////////////////////////////////
        // IlrPartialMem Implementation
        ////////////////////////////////////////////////////////////////////////

        //  Add

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool AddTail(IlrPartial tail,
                                     int mask)
        {
            // The return value is true only when a timer is registered for the tail below.
            if (!activated)
                return false;
            bool result = false;
            // TailAdded is called twice: once before the sub-partial list exists, and once with
            // the filled list after the joins.
            TailAdded(tail, mask);
            IlrSubPartial subPartials =
            tail.AddSubPartials(this);
            // status2 says whether the tail's mask touches eventMask. For example, eventMask 0b10
            // and mask 0b01 give false; with isHeadEvent true, no joins and no timer happen, and
            // the tail keeps only an empty list.
            bool status2 = (eventMask & mask) != 0;
            // first cons : try right mem
            if (status2 || !isHeadEvent)
            {
                IlrMatchContext g_rules_context = engine.matchContext;
                // With a zero testMask, no join test runs, and every matchable discMem object
                // pairs with the tail.
                if (testMask == 0)
                {
                    for (IlrCell cell0 =
                    discMem.memory.Get();
                         cell0 != null; cell0 = cell0.next)
                    {
                        IlrInfo info =
                        (IlrInfo)cell0.value_ren;
                        // Objects that are not matchable for discMem are skipped.
                        if (info.Matchable(discMem))
                        {
                            Object g_rules_obj0 = info.obj0;
                            IlrPartial rPartial = new IlrPartial(g_rules_obj0,
                                                                 tail);
                            subPartials.Insert(rPartial);
                            // The mask-carrying AddPartial overload passes the tail's change mask
                            // along with the new pair.
                            AddPartial(rPartial,
                                       subPartials,
                                       mask);
                        }
                    }
                }
                else
                {
                    for (IlrCell cell0 = discMem.memory.Get();
                         cell0 != null;
                         cell0 = cell0.next)
                    {
                        IlrInfo info =
                        (IlrInfo)cell0.value_ren;
                        Object g_rules_obj0 = info.obj0;
                        // Matchable is checked before the join test, so Evaluate runs only for
                        // matchable objects.
                        if (info.Matchable(discMem) &&
                            Evaluate(g_rules_context,
                                     g_rules_obj0,
                                     tail))
                        {
                            IlrPartial rPartial =
                            new IlrPartial(g_rules_obj0,
                                           tail);
                            subPartials.Insert(rPartial);
                            AddPartial(rPartial,
                                       subPartials,
                                       mask);
                        }
                    }
                }
            }
            // second cons: try scheduler
            if (status2 && isHeadEvent)
            {
                // An event tail under an event head is handed to the event collector as a timer,
                // and its result becomes the return value.
                result = engine.eventCollector.AddTimer(this, tail);
            }
            TailAdded(tail, subPartials, mask);
            return result;
        }

        //  Update
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial tail,
                                        bool flag,
                                        int mask)
        {
            // flag may be forced to false below before it reaches UpdatePartial.
            if (!activated)
                return;
            IlrMatchContext g_rules_context = engine.matchContext;
            IlrSubPartial subPartials =
            tail.GetSubPartials(this);
            // When the changed bits in mask do not touch testMask, the join results cannot change,
            // so existing pairs are only updated.
            if ((testMask & mask) == 0)
            {
                // no evaluation
                if (isHeadEvent && (eventMask & mask) == 0)
                {
                    // With an event head and a change mask that has no event bits, the flag passed
                    // on is forced to false.
                    flag = false;
                }
                // optimization
                if (!flag && (downMask & mask) == 0)
                {
                    // When flag is false and downMask shares no bit with mask, the walk is skipped
                    // entirely, and so is TailUpdated.
                    return;
                }
                for (IlrCell cell0 =
                subPartials.Get();
                     cell0 != null;
                     cell0 = cell0.next)
                {
                    IlrPartial partial =
                    (IlrPartial)cell0.value_ren;
                    UpdatePartial(partial, flag, mask);
                }
                TailUpdated(tail, subPartials, flag, mask);
            }
            else
            {
                // With an event head and a non-event change, existing pairs are only re-tested,
                // and failing ones are dropped; no new pair is created.
                if (isHeadEvent && (eventMask & mask) == 0)
                {
                    flag = false;
                    IlrCell cell0 = subPartials.Get();
                    while (cell0 != null)
                    {
                        // next is read first so the walk continues even when RemoveHead drops the
                        // current cell from subPartials.
                        IlrCell next = cell0.next;
                        IlrPartial partial =
                        (IlrPartial)cell0.value_ren;
                        Object g_rules_obj0 = partial.head;
                        // filter head events
                        if (Evaluate(g_rules_context,
                                     g_rules_obj0,
                                     tail))
                        {
                            UpdatePartial(partial, false, mask);
                        }
                        else
                        {
                            // filter head events
                            subPartials.RemoveHead(g_rules_obj0);
                            RemovePartial(partial, subPartials, mask);
                        }
                        cell0 = next;
                    }
                }
                else
                {
                    // Every matchable discMem object is re-tested against the tail to add, update
                    // or remove its pair, the same as in UpdateInfo; objects that are not
                    // matchable keep whatever pair they had.
                    for (IlrCell cell0 = discMem.memory.Get();
                         cell0 != null; cell0 = cell0.next)
                    {
                        IlrInfo info =
                        (IlrInfo)cell0.value_ren;
                        if (info.Matchable(discMem))
                        {
                            Object g_rules_obj0 = info.obj0;
                            if (Evaluate(g_rules_context, g_rules_obj0, tail))
                            {
                                IlrPartial partial =
                                subPartials.GetHead(g_rules_obj0);
                                if (partial == null)
                                {
                                    partial = new IlrPartial(g_rules_obj0, tail);
                                    subPartials.Insert(partial);
                                    AddPartial(partial, subPartials, mask);
                                }
                                else
                                {
                                    UpdatePartial(partial, flag, mask);
                                }
                            }
                            else
                            {
                                IlrPartial partial =
                                subPartials.RemoveHead(g_rules_obj0);
                                if (partial != null)
                                {
                                    RemovePartial(partial, subPartials, mask);
                                }
                            }
                        }
                    }
                }
                // TailUpdated runs after every test outcome in this branch.
                TailUpdated(tail, subPartials, flag, mask);
            }
        }
        //  Remove
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void RemoveTail(IlrPartial tail)
        {
            if (!activated)
                return;
            // This cancels any timer that AddTail registered for this tail.
            if (isHeadEvent && hasTailEvents)
            {
                engine.eventCollector.CancelTimer(this, tail);
            }
            // The tail's whole sub-partial list is detached at once and handed to TailRemoved,
            // rather than being removed pair by pair here.
            IlrSubPartial subPartials = tail.RemoveSubPartials(this);
            TailRemoved(tail, subPartials);
        }
        //  Release
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ReleaseTail(IlrPartial tail)
        {
            if (!activated)
                return;
            // This memory's release step runs before the release is passed on to the left memory.
            TailReleased(tail);
            leftMem.ReleasePartial(tail);
        }
        //  Collect
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void CollectTail(IlrPartial tail)
        {
            if (!activated)
                return;
            // Mirrors RemoveTail without cancelling a timer: the detached list goes to
            // TailCollected.
            IlrSubPartial sub = tail.RemoveSubPartials(this);
            TailCollected(tail, sub);
        }
        //  HybridUpdate
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateContext(bool flag)
        {
            if (!activated)
                return;
            // Re-runs UpdateInfo for every matchable discMem object, and each run walks all left
            // partials, so the cost is objects times left partials.
            for (IlrCell cell0 = discMem.memory.Get();
                 cell0 != null;
                 cell0 = cell0.next)
            {
                IlrInfo info = (IlrInfo)cell0.value_ren;
                if (info.Matchable(discMem))
                {
                    UpdateInfo(info, flag);
                }
            }
        }
        #endregion
    }
}
