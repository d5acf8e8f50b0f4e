/*
 * Holds watch partials that become visible only once the handler's deadline for them has passed.
 * Each tail from the father memory is wrapped in a partial headed by an IlrWatchEvent that records
 * the deadline. If engine time has reached that deadline, the partial goes into memory and is sent
 * downstream; otherwise it waits in otherPartials. ChangeTime moves waiting partials whose limit
 * has been reached into memory, and tail or context updates recompute deadlines and can move
 * partials back to waiting. Joining and leaving the network registers this memory with the engine,
 * and also with the engine's time list when the handler is time sensitive.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class IlrTimeWatchMem : IlrWatchMem
{
[EditorBrowsable(EditorBrowsableState.Never)]
internal IlrTimeWatchMem(IlrEngine engine, IlrWatchNode watchNode)
: base(engine, watchNode)
{
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ComputeDownMask()
{
base.ComputeDownMask();
father.ComputeDownMask();
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void AddToNetwork(IlrPartialMem partialMem)
{
// Only the first registration wires the father and the demon; later callers are only added to
// partialMems. An existing father memory held by the engine is reused, and one is created
// otherwise.
if (engine.AddLeftMem(this))
{
IlrLeftNode father = watchNode.father;
this.father = engine.GetLeftMem(father);
if (this.father == null)
{
this.father = IlrLeftMem.NewMem(engine, father);
}
this.father.AddToNetwork(this);
AddDemon(this);
if (handler.IsTimeSensitive())
{
engine.AddTimeMem(this);
}
// The memory is filled here only if it is already active; otherwise ActivateMemory fills it later.
if (activated)
{
InitMemory();
}
}
partialMems.AddElement(partialMem);
ComputeDownMask();
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void RemoveFromNetwork(IlrPartialMem partialMem)
{
partialMems.RemoveElement(partialMem);
// The memory stays in the network while any partial memory still depends on it; the last removal
// unregisters it from the engine and detaches it from the father.
if (!partialMems.IsEmpty())
{
ComputeDownMask();
return;
}
if (handler.IsTimeSensitive())
{
engine.RemoveTimeMem(this);
}
ClearMemory();
engine.RemoveLeftMem(this);
father.RemoveFromNetwork(this);
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void InitMemory()
{
long time = engine.context.time;
int recencyTag = engine.recencyTag;
for (IlrPartial partial = father.memory; partial != null; partial
= partial.next)
{
long deadline = handler.GetDeadline(time, partial, level);
IlrWatchEvent head = new IlrWatchEvent(deadline, partial,
time, recencyTag);
IlrPartial obj = new IlrPartial(head, partial);
// Example: at time 100, a deadline of 100 goes straight into memory, while a deadline of 150 waits
// until ChangeTime runs with a time of 150 or more. Unlike AddTail, nothing is sent downstream
// here.
if (time >= deadline)
{
AddElement(obj);
}
else
{
AddOtherPartial(obj);
}
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void ClearMemory()
{
memory = null;
otherPartials = null;
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ResetMemory(IlrBag mems, int flags)
{
if (!activated)
{
return;
}
// Add fails if this memory was already handled in this pass, so shared fathers are not reset
// twice. Flag bit 1 clears before the father is reset, and flag bit 2 rebuilds afterwards, so the
// rebuild walks the father's reset memory.
if (!mems.Add(this))
{
return;
}
if ((flags & 1) != 0)
{
ClearMemory();
}
father.ResetMemory(mems, flags);
if ((flags & 2) != 0)
{
InitMemory();
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ActivateMemory()
{
if (activated)
{
return;
}
activated = true;
father.ActivateMemory();
// The father is activated first, and only then does InitMemory walk the father's memory.
InitMemory();
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void DeactivateMemory()
{
if (!activated)
{
return;
}
activated = false;
ClearMemory();
father.DeactivateMemory();
}
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed override bool AddTail(IlrPartial tail, int mask)
{
if (!activated)
{
return false;
}
long time = engine.context.time;
long deadline = handler.GetDeadline(time, tail, level);
int recencyTag = engine.recencyTag;
IlrWatchEvent head = new IlrWatchEvent(deadline, tail, time,
recencyTag);
IlrPartial obj = new IlrPartial(head, tail);
if (time >= deadline)
{
SendAdd(obj, mask);
AddElement(obj);
}
else
{
AddOtherPartial(obj);
}
// Always returns false, whichever list the new partial joins.
return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void UpdateMemoryTail(IlrPartial tail, bool flag, int mask,
long limit)
{
long time = engine.context.time;
for (IlrPartial partial = memory, next; partial != null; partial
= next)
{
// next is saved first because the partial may be unlinked and moved to the waiting list.
next = partial.next;
if (partial.tail == tail)
{
if (flag)
{
((IlrWatchEvent) partial.head).limit = limit;
if (time >= limit)
{
SendUpdate(partial, flag, mask);
}
else
{
RemoveElement(partial);
SendRemove(partial);
partial.previous = null;
partial.next = null;
AddOtherPartial(partial);
}
}
else
{
SendUpdate(partial, flag, mask);
}
}
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
private void UpdateOtherPartialTail(IlrPartial tail, bool flag,
int mask, long limit)
{
long time = engine.context.time;
for (IlrPartial partial = otherPartials, next; partial != null; partial
= next)
{
next = partial.next;
if (partial.tail == tail)
{
// Waiting partials move only when flag is set and the new limit has been reached; they are then
// announced with SendAdd.
if (flag)
{
((IlrWatchEvent) partial.head).limit = limit;
if (time >= limit)
{
RemoveOtherPartial(partial);
partial.previous = null;
partial.next = null;
SendAdd(partial, mask);
AddElement(partial);
}
}
}
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed override void UpdateTail(IlrPartial tail, bool flag,
int mask)
{
if (!activated)
{
return;
}
// Returns early unless flag is set or the mask overlaps downMask.
if (!flag && (downMask & mask) == 0)
{
return;
}
long time = engine.context.time;
// One deadline is computed from the tail and applied to every partial that wraps it, in both
// lists.
long deadline = handler.GetDeadline(time, tail, level);
UpdateMemoryTail(tail, flag, mask, deadline);
UpdateOtherPartialTail(tail, flag, mask, deadline);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed override void RemoveTail(IlrPartial tail)
{
if (!activated)
{
return;
}
for (IlrPartial partial = memory; partial != null; partial
= partial.next)
{
if (partial.tail == tail)
{
RemoveElement(partial);
SendRemove(partial);
}
}
for (IlrPartial partial2 = otherPartials; partial2 != null;
partial2 = partial2.next)
{
if (partial2.tail == tail)
{
RemoveOtherPartial(partial2);
}
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
internal override void ChangeTime(long time)
{
if (!activated)
{
return;
}
IlrPartial partial = null;
int mask = 0;
IlrPartial partial2 = otherPartials;
while (partial2 != null)
{
IlrWatchEvent head = (IlrWatchEvent) partial2.head;
IlrPartial partial3 = partial2.next;
// Uses the passed time, not engine time. Partials whose limit is reached move into memory and are
// announced with a zero mask; later ones keep waiting.
if (time >= head.limit)
{
RemoveOtherPartial(partial2);
partial2.previous = null;
partial2.next = null;
SendAdd(partial2, mask);
AddElement(partial2);
}
partial2 = partial3;
}
}
[EditorBrowsable(EditorBrowsableState.Never)]
public override void PartialCreated(IlrPartial p)
{
if (!activated)
{
return;
}
IlrWatchEvent head = (IlrWatchEvent) p.head;
// Freezes the event and stamps it with the current engine time.
head.frozen = true;
head.time = engine.context.time;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public override void UpdateContext(bool flag)
{
if (!activated)
{
return;
}
// Works like UpdateMemoryTail, but over every partial in memory whatever its tail, and with a full
// mask.
int mask = -1;
long num = engine.context.time;
IlrPartial partial = memory;
while (partial != null)
{
IlrPartial next = partial.next;
if (flag)
{
long deadline = handler.GetDeadline(num, partial.tail,
level);
((IlrWatchEvent) partial.head).limit = deadline;
if (num >= deadline)
{
SendUpdate(partial, flag, mask);
}
else
{
RemoveElement(partial);
SendRemove(partial);
partial.previous = null;
partial.next = null;
AddOtherPartial(partial);
}
}
else
{
SendUpdate(partial, flag, mask);
}
partial = next;
}
}
}
}
