/*
 * Watch memory that is not forced active by MustBeActivated and whose updates go two ways.
 * Partials in memory go through watchdog updates or SendUpdate. Partials in otherPartials carry an
 * IlrWatchEvent head and go either to timeout handling or straight to the rule memory. Every tail
 * and context operation does nothing unless the memory is activated. It sets up its common
 * memories when engine.AddLeftMem reports a new registration, and tears them down when the last
 * partial memory is removed.
 */
using System;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrSoftWatchMem : IlrEventWatchMem
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSoftWatchMem(IlrEngine engine, IlrWatchNode watchNode)
            : base(engine, watchNode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ComputeDownMask()
        {
            // The father's mask is recomputed after this one, so a change here reaches the node
            // above.
            base.ComputeDownMask();
            father.ComputeDownMask();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddToNetwork(IlrPartialMem partialMem)
        {
            // Common memories are set up, and memory is filled if activated, only when AddLeftMem
            // returns true. Later calls just add the partial memory and recompute masks.
            if (engine.AddLeftMem(this))
            {
                InitCommonMems(true);
                if (activated)
                    InitMemory();
            }
            partialMems.AddElement(partialMem);
            ComputeDownMask();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrPartialMem partialMem)
        {
            // Removal of the last partial memory clears both partial lists and detaches from the
            // engine before the father is told.
            partialMems.RemoveElement(partialMem);
            if (partialMems.IsEmpty())
            {
                RemoveCommonMems();
                memory = null;
                otherPartials = null;
                engine.RemoveLeftMem(this);
                father.RemoveFromNetwork(this);
            }
            else
                ComputeDownMask();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override System.Boolean MustBeActivated()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void UpdateTail(IlrPartial tail, System.Boolean flag, System.Int32 mask)
        {
            if (!activated)
                return;
            // For a plain update (flag false), a mask with no bit in downMask lets the call return
            // early. An update with flag true is processed whatever the mask.
            if (!flag && (downMask & mask) == 0)
                return;
            for (IlrPartial partial = memory; partial != null; partial = partial.next)
            {
                // Only partials built on this exact tail, compared by reference, are touched.
                if (partial.tail == tail)
                {
                    if (flag)
                        UpdateWatchdog(partial, mask);
                    else
                        SendUpdate(partial, flag, mask);
                }
            }
            for (IlrPartial partial = otherPartials; partial != null; partial = partial.next)
            {
                if (partial.tail == tail)
                {
                    // A frozen watch event is not forwarded to the rule memory on a plain update,
                    // but an update with flag true still reaches UpdateTimeOut.
                    IlrWatchEvent watchedEvent = (IlrWatchEvent)(partial.head);
                    if (flag)
                    {
                        UpdateTimeOut(partial, mask);
                    }
                    else if (!watchedEvent.frozen)
                    {
                        ruleMem.UpdateTail(partial, flag, mask);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void RemoveTail(IlrPartial tail)
        {
            if (!activated)
                return;
            for (IlrPartial partial = memory; partial != null; partial = partial.next)
            {
                if (partial.tail == tail)
                {
                    // Each matching partial is removed from memory before its removal is sent
                    // downstream.
                    RemoveElement(partial);
                    SendRemove(partial);
                }
            }
            for (IlrPartial partial = otherPartials; partial != null; partial = partial.next)
            {
                if (partial.tail == tail)
                {
                    RemoveOtherPartial(partial);
                    IlrWatchEvent watchedEvent = (IlrWatchEvent)(partial.head);
                    // A frozen event is taken out of otherPartials, but the rule memory is not
                    // told.
                    if (!watchedEvent.frozen)
                        ruleMem.RemoveTail(partial);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void UpdateContext(System.Boolean flag)
        {
            if (!activated)
                return;
            // A mask of -1 has every bit set, so every part of every partial is treated as
            // changed.
            System.Int32 mask = -1;
            for (IlrPartial partial = memory, next; partial != null; partial = next)
            {
                // next is read before the partial is handled, so the walk does not depend on
                // partial.next afterwards.
                next = partial.next;
                if (flag)
                    UpdateWatchdog(partial, mask);
                else
                    SendUpdate(partial, flag, mask);
            }
            for (IlrPartial partial = otherPartials, next; partial != null; partial = next)
            {
                next = partial.next;
                IlrWatchEvent watchedEvent = (IlrWatchEvent)(partial.head);
                if (flag)
                {
                    UpdateTimeOut(partial, mask);
                }
                else if (!watchedEvent.frozen)
                {
                    ruleMem.UpdateTail(partial, flag, mask);
                }
            }
        }
    }
}
