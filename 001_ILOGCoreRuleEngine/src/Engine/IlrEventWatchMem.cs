/*
 * Gives each partial match from the father memory a watch event whose deadline comes from the
 * handler, then routes the partial by time. While the engine time is before the deadline, the
 * partial stays pending in this memory. Once the deadline is reached, the partial leaves this
 * memory and, if the watch node has a rule node, goes to ruleMem and is tracked as an other
 * partial. InitCommonMems wires the node into the network, activation fills the memory from the
 * father, ChangeTime expires pending events as the clock moves, and PartialCreated can freeze an
 * event against expiry.
 */
using ILOG.CoreRuleEngine.Engine.Util;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrEventWatchMem
		: IlrWatchMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleMem ruleMem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrEventWatchMem(IlrEngine engine, IlrWatchNode watchNode) : base(engine, watchNode)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void InitCommonMems(bool initflag)
		{
			IlrLeftNode father = this.watchNode.father;
			this.father = this.engine.GetLeftMem(father);
			if (this.father == null)
			{
				this.father = IlrLeftMem.NewMem(this.engine, father);
			}
			this.father.AddToNetwork(this);
			this.engine.GetLeftMem(this.watchNode.endNode).AddDemon(this);
			// Time-sensitive handlers are registered with the engine's time memories;
			// RemoveCommonMems undoes this under the same test.
			if (this.handler.IsTimeSensitive())
			{
				this.engine.AddTimeMem(this);
			}
			if (this.watchNode.ruleNode != null)
			{
				this.ruleMem = IlrRuleMem.NewMem(this.engine, this.watchNode.ruleNode);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void RemoveCommonMems()
		{
			if (this.ruleMem != null)
			{
				IlrAgenda agenda = this.engine.agenda;
				// Every rule instance still held for expired partials is taken off the agenda
				// before the watch is detached.
				for (IlrCell cell = this.ruleMem.CutMemory(); cell != null; cell = cell.next)
				{
					agenda.RemoveInstance((ILOG.Rules.RuleInstance)cell.value_ren);
				}
			}
			if (this.handler.IsTimeSensitive())
			{
				this.engine.RemoveTimeMem(this);
			}
			IlrLeftMem leftMem = this.engine.GetLeftMem(this.watchNode.endNode);
			// The end node's memory may no longer exist, so the demon is removed only when that
			// memory is found.
			if (leftMem != null)
			{
				leftMem.RemoveDemon(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InitMemory()
		{
			long time = this.engine.context.time;
			int recencyTag = this.engine.recencyTag;
			for (IlrPartial fatherPartial = this.father.memory; fatherPartial != null; fatherPartial = fatherPartial.next)
			{
				long deadline = this.handler.GetDeadline(time, fatherPartial, this.level);
				IlrWatchEvent head = new IlrWatchEvent(deadline, fatherPartial, time, recencyTag);
				IlrPartial newPartial = new IlrPartial(head, fatherPartial);
				// Example: at time 100, a deadline of 150 keeps the partial pending, while a
				// deadline of 100 or less sends it straight to ruleMem. Unlike AddTail, nothing is
				// sent to successors here.
				if (time < deadline)
				{
					this.AddElement(newPartial);
				}
				else if (this.ruleMem != null)
				{
					head.time = time;
					this.ruleMem.AddTail(newPartial, 0);
					this.AddOtherPartial(newPartial);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearMemory()
		{
			this.memory = null;
			this.otherPartials = null;
			if (this.ruleMem != null)
			{
				this.ruleMem.CutMemory();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ActivateMemory()
		{
			// Activation runs once, and the father is activated first so that InitMemory reads a
			// filled father memory.
			if (this.activated)
			{
				return;
			}
			this.activated = true;
			if (this.ruleMem != null)
			{
				this.ruleMem.activated = true;
			}
			this.father.ActivateMemory();
			this.InitMemory();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeactivateMemory()
		{
			if (!this.activated)
			{
				return;
			}
			// Stays active while the subclass reports that it must; otherwise clears itself and
			// lets the father decide whether to deactivate as well.
			if (this.MustBeActivated())
			{
				return;
			}
			this.activated = false;
			if (this.ruleMem != null)
			{
				this.ruleMem.activated = false;
			}
			this.ClearMemory();
			this.father.DeactivateMemory();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResetMemory(IlrBag mems, int flags)
		{
			if (!this.activated)
			{
				return;
			}
			// The bag records the memories already reset in this pass, so a memory reached by
			// several paths is reset once.
			if (!mems.Add(this))
			{
				return;
			}
			// Bit 1 clears and bit 2 rebuilds; the father is reset in between so that the rebuild
			// reads its refreshed partials.
			if ((flags & 1) != 0)
			{
				this.ClearMemory();
			}
			this.father.ResetMemory(mems, flags);
			if ((flags & 2) != 0)
			{
				this.InitMemory();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override bool AddTail(IlrPartial tail, int mask)
		{
			long time = this.engine.context.time;
			long deadline = this.handler.GetDeadline(time, tail, this.level);
			int recencyTag = this.engine.recencyTag;
			IlrWatchEvent head = new IlrWatchEvent(deadline, tail, time, recencyTag);
			IlrPartial newPartial = new IlrPartial(head, tail);
			if (time < deadline)
			{
				this.SendAdd(newPartial, mask);
				this.AddElement(newPartial);
			}
			else if (this.ruleMem != null)
			{
				head.time = time;
				this.ruleMem.AddTail(newPartial, mask);
				this.AddOtherPartial(newPartial);
			}
			// Returns false on every path.
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void UpdateWatchdog(IlrPartial partial, int mask)
		{
			IlrWatchEvent watchEvent = (IlrWatchEvent)partial.head;
			long time = this.engine.context.time;
			long deadline = this.handler.GetDeadline(time, partial.tail, this.level);
			watchEvent.limit = deadline;
			watchEvent.frozen = false;
			if (time < deadline)
			{
				this.SendUpdate(partial, true, mask);
				return;
			}
			this.RemoveElement(partial);
			this.SendRemove(partial);
			if (this.ruleMem != null)
			{
				watchEvent.time = time;
				this.ruleMem.AddTail(partial, mask);
				this.AddOtherPartial(partial);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void UpdateTimeOut(IlrPartial partial, int mask)
		{
			IlrWatchEvent watchEvent = (IlrWatchEvent)partial.head;
			long time = this.engine.context.time;
			long deadline = this.handler.GetDeadline(time, partial.tail, this.level);
			watchEvent.limit = deadline;
			watchEvent.frozen = false;
			if (time < deadline)
			{
				this.RemoveOtherPartial(partial);
				this.ruleMem.RemoveTail(partial);
				this.SendAdd(partial, mask);
				this.AddElement(partial);
				return;
			}
			this.ruleMem.UpdateTail(partial, true, mask);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeTime(long time)
		{
			IlrPartial next;
			for (IlrPartial partial = this.memory; partial != null; partial = next)
			{
				IlrWatchEvent watchEvent = (IlrWatchEvent)partial.head;
				// Next is read before RemoveElement so that the walk survives unlinking.
				next = partial.next;
				if (time >= watchEvent.limit && !watchEvent.frozen)
				{
					this.RemoveElement(partial);
					this.SendRemove(partial);
					if (this.ruleMem != null)
					{
						watchEvent.time = time;
						// The links from this memory's list are cleared before the partial enters
						// ruleMem.
						partial.previous = null;
						partial.next = null;
						this.ruleMem.AddTail(partial, 0);
						this.AddOtherPartial(partial);
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void PartialCreated(IlrPartial p)
		{
			while (p != null)
			{
				if (p.head is IlrWatchEvent)
				{
					IlrWatchEvent watchEvent = (IlrWatchEvent)p.head;
					watchEvent.frozen = true;
					watchEvent.time = this.engine.context.time;
					break;
				}
				p = p.tail;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract bool MustBeActivated();
	}
}
