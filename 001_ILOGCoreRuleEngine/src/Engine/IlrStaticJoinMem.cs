/*
 * Maintains the matches of a join node: each partial match from the left memory is paired with the
 * objects held in discMem, and the pairs that pass the join test are kept in a sub-partial
 * attached to that left partial. ActivateMemory activates both inputs and builds the pairs through
 * InitMemory; afterwards the object callbacks react to right-side objects being added, updated or
 * removed, and the tail callbacks to left partials, each creating, updating or removing pairs and
 * reporting them through AddPartial, UpdatePartial and RemovePartial. Every callback does nothing
 * while the memory is not activated. DeactivateMemory undoes the build only when no downstream
 * beta memory is still active.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Engine.Util;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>Represents a join node memory.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrStaticJoinMem: IlrAbstractJoinMem, IlrObjectMem, IlrObjectObserver
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrStaticJoinMem(IlrEngine engine, IlrJoinNode joinNode): base(engine, joinNode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreJoinMem(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            IlrMatchContext ctx = engine.matchContext;
            // With objectNotTested set every left partial is paired with every right object;
            // otherwise only pairs passing Evaluate are kept. Pairs are only inserted here, not
            // passed on through AddPartial.
            if (objectNotTested) {
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.AddSubPartials(this);
                    // With tail events the sub-partial is still attached to the left partial but
                    // left without pairs.
                    if (hasTailEvents) continue;
                    var rcell = discMem.memory.Get();
                    while (rcell != null) {
                        object obj = rcell.value_ren;
                        IlrPartial partial = new IlrPartial(obj, lpartial);
                        spartial.Insert(partial);
                        rcell=rcell.next;
                    }
                }
            }
            else {
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.AddSubPartials(this);
                    if (hasTailEvents) continue;
                    var rcell = discMem.memory.Get();
                    while (rcell != null) {
                        object obj = rcell.value_ren;

                        if (Evaluate(ctx, obj, lpartial)) {
                            IlrPartial partial = new IlrPartial(obj, lpartial);
                            spartial.Insert(partial);
                        }
                        rcell=rcell.next;
                    }
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResetMemory(IlrBag mems, int flags)
        {
            // Skipped when inactive or when mems.Add returns false; both inputs are reset before
            // this memory, and with bit 2 of flags set the pairs are rebuilt from them.
            if (!activated) return;
            if (!mems.Add(this)) return;
            discMem.ResetMemory(mems, flags);
            leftMem.ResetMemory(mems, flags);
            if ((flags & 2) != 0)
                this.InitMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ActivateMemory()
        {
            if (activated) return;
            activated = true;
            // The inputs are activated before InitMemory because it reads their contents; setting
            // activated first makes a repeated call return early.
            leftMem.ActivateMemory();
            discMem.ActivateMemory();
            this.InitMemory();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
        {
            if (!activated) return;
            // If any downstream beta memory is still activated, the method returns and this memory
            // stays active with its pairs.
            int n = betaMems.Size();
            for (int i = 0; i < n; i++) {
                IlrBetaMem betaMem = (IlrBetaMem) betaMems.ElementAt(i);
                if (betaMem.activated) return; // cannot deactivate
            }
            activated = false;
            // Detaches this join's sub-partials from every left partial before the inputs are
            // deactivated.
            for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                lpartial.RemoveSubPartials(this);
            }
            leftMem.DeactivateMemory();
            discMem.DeactivateMemory();
        }
        #region IlrObjectMem Members
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddObject(object head) {
            if (!activated)
                return;
            IlrMatchContext ctx = engine.matchContext;
            // A new right object is paired with each left partial, subject to Evaluate unless
            // objectNotTested, and each new pair is propagated through AddPartial.
            if (objectNotTested) {
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.GetSubPartials(this);
                    IlrPartial partial = new IlrPartial(head, lpartial);
                    spartial.Insert(partial);
                    AddPartial(partial, spartial);
                }
            }
            else {
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.GetSubPartials(this);
                    if (Evaluate(ctx, head, lpartial)) {
                        IlrPartial partial = new IlrPartial(head, lpartial);
                        spartial.Insert(partial);
                        AddPartial(partial, spartial);
                    }
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateObject(object head, bool flag) {
            if (!activated)
                return;
            IlrMatchContext ctx = engine.matchContext;
            if (objectNotTested) {
                // Without a join test the set of pairs cannot change; when flag is false and
                // downMask shares no bit with objectMask the update is dropped, otherwise each
                // existing pair for the object is updated.
                if (!flag && (downMask & objectMask) == 0)
                    return;
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.GetSubPartials(this);
                    IlrPartial partial = spartial.GetHead(head);
                    if (partial != null)
                        UpdatePartial(partial, flag);
                }
            }
            else {
                for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                    IlrSubPartial spartial = lpartial.GetSubPartials(this);
                    // With a test, each pair is re-evaluated: a newly passing object gets a pair
                    // added, a still passing one is updated, and one that now fails has its pair
                    // removed if it had one.
                    if (Evaluate(ctx, head, lpartial)) {
                        IlrPartial partial = spartial.GetHead(head);
                        if (partial == null) {
                            partial = new IlrPartial(head, lpartial);
                            spartial.Insert(partial);
                            AddPartial(partial, spartial);
                        }
                        else {
                            UpdatePartial(partial, flag);
                        }
                    }
                    else {
                        IlrPartial opartial = spartial.RemoveHead(head);
                        if (opartial != null) {
                            RemovePartial(opartial, spartial);
                        }
                    }
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveObject(object head) {
            if (!activated)
                return;
            // Removes the object's pair under every left partial; left partials not paired with it
            // are left alone.
            for (IlrPartial lpartial = leftMem.memory; lpartial != null; lpartial = lpartial.next) {
                IlrSubPartial spartial = lpartial.GetSubPartials(this);
                IlrPartial partial = spartial.RemoveHead(head);
                if (partial != null) {
                    RemovePartial(partial, spartial);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectObject(object obj0) {
        }
        #endregion
        #region IlrObjectObserver Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AddTail(IlrPartial tail, int mask) {
            if (!activated)
                return false;
            IlrMatchContext ctx = engine.matchContext;
            // TailAdded is called with the mask before pairing and again with the filled
            // sub-partial after it.
            TailAdded(tail, mask);
            IlrSubPartial spartial = tail.AddSubPartials(this);
            var rcell = discMem.memory.Get();
            // Here a testMask of zero marks the untested join, so every right object is paired
            // with the new tail.
            if (testMask == 0) {
                while (rcell != null) {
                    object obj = rcell.value_ren;
                    IlrPartial partial = new IlrPartial(obj, tail);
                    spartial.Insert(partial);
                    AddPartial(partial, spartial, mask);
                    rcell=rcell.next;
                }
            }
            else {
                while (rcell != null) {
                    object obj = rcell.value_ren;

                    if (Evaluate(ctx, obj, tail)) {
                        IlrPartial partial = new IlrPartial(obj, tail);
                        spartial.Insert(partial);
                        AddPartial(partial, spartial, mask);
                    }
                    rcell=rcell.next;
                }
            }
            TailAdded(tail, spartial, mask);
            // Always returns false.
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial tail, bool flag, int mask) {
            if (!activated)
                return;
            IlrMatchContext ctx = engine.matchContext;
            IlrSubPartial spartial = tail.GetSubPartials(this);
            // When mask shares no bit with testMask, existing pairs stay valid and are only
            // updated, and with flag false and no overlap with downMask nothing is done at all;
            // otherwise every right object is re-tested against the tail.
            if ((testMask & mask) == 0) {
                if (!flag && (downMask & mask) == 0)
                    return;
                var pcell=spartial.Get();
                while (pcell != null) {
                    IlrPartial partial = (IlrPartial)pcell.value_ren;
                    UpdatePartial(partial, flag, mask);
                    pcell=pcell.next;
                }
                TailUpdated(tail, spartial, flag, mask);
            }
            else {
                var rcell=discMem.memory.Get();

                while (rcell != null) {
                    object obj = rcell.value_ren;
                    if (Evaluate(ctx, obj, tail)) {
                        IlrPartial partial = spartial.GetHead(obj);
                        if (partial == null) {
                            partial = new IlrPartial(obj, tail);
                            spartial.Insert(partial);
                            AddPartial(partial, spartial, mask);
                        }
                        else {
                            UpdatePartial(partial, flag, mask);
                        }
                    }
                    else {
                        IlrPartial opartial = spartial.RemoveHead(obj);
                        if (opartial != null) {
                            RemovePartial(opartial, spartial, mask);
                        }
                    }
                    rcell=rcell.next;
                }
                // TailUpdated runs after either branch, except on the early return.
                TailUpdated(tail, spartial, flag, mask);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveTail(IlrPartial tail) {
            if (!activated)
                return;
            // The sub-partial is detached and handed to TailRemoved with whatever pairs it held.
            IlrSubPartial spartial = tail.RemoveSubPartials(this);
            TailRemoved(tail, spartial);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CollectTail(IlrPartial tail) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateContext(bool flag) {
            if (!activated)
                return;
            // Treats every right object as updated, passing flag on, so each is re-checked against
            // all left partials.
            var rcell = discMem.memory.Get();
            while (rcell != null) {
                UpdateObject(rcell.value_ren, flag);
                rcell = rcell.next;
            }
        }

        #endregion
    }
}
