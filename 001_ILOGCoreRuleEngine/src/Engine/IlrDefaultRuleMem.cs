/*
 * Keeps one rule's instances, one for each partial match in its father left memory, and keeps the
 * agenda in step with them. Each instance gets a priority, the engine's current recency tag and a
 * time stamp. The priority comes from evaluating the rule's priority value on the partial. The
 * time stamp is the earliest event time in the partial when the event mask is non-zero. Partials
 * reach the memory as added, updated or removed tails, and each of these entry points returns at
 * once while the memory is not activated. Inserting an event-bearing instance increments the
 * engine's event counts, and removing one through RemoveTail or RemoveInstance decrements them.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{
	using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultRuleMem : IlrRuleMem
	{
		/// <summary>
		/// Copied from the father node; each set bit marks a position in the partial chain whose
		/// head is read as an event, and a non-zero mask turns on time stamps and event counting.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int eventMask;

		/// <summary>
		/// Linked list of RuleInstance cells, scanned linearly by GetInstance and RemoveTail to
		/// find a partial's instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrList memory;

		/// <summary>
		/// Compiled priority expression; when it is null, ComputePriority gives every instance
		/// priority 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrExecValue priority;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDefaultRuleMem(IlrEngine engine, IlrRuleNode ruleNode)
			: base(engine, ruleNode)
		{
			this.memory = new IlrList();
			this.eventMask = ruleNode.father.GetEventMask();
			this.InitTransientData();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			// Rebuilds the priority value and, if absent, the rule node's invoker after default
			// deserialization.
			this.InitTransientData();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitTransientData()
		{
			IlrExecCompiler execCompiler = this.engine.context.execCompiler;
			if (this.priority == null)
			{
				this.priority = this.ruleNode.MakePriorityValue(execCompiler);
			}
			// The invoker lives on the rule node and is shared by all its memories, so the null
			// check and the assignment run under the node's lock and the actions are built only
			// once.
			lock (this.ruleNode)
			{
				if (this.ruleNode.invoker == null)
				{
					IlrExecStatement[] actions = this.ruleNode.MakeActions(execCompiler);
					this.ruleNode.invoker = new IlrDefaultInvoker(0, actions);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual RuleInstance NewRuleInstance(IlrPartial partial, int prio, int recency, long stamp)
		{
			return new RuleInstance(this, partial, prio, recency, stamp);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int GetEventMask()
		{
			return this.eventMask;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsMemoryEmpty()
		{
			return this.memory.IsEmpty();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int GetMemorySize()
		{
			return this.memory.Length();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrCell CutMemory()
		{
			return this.memory.Cut();
		}

		/// <summary>
		/// Returns the smallest event Time() in the partial, or long.MinValue if the mask is zero
		/// or no event is found.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long ComputeTimeStamp(IlrPartial partial)
		{
			long result = long.MinValue;
			if (this.eventMask == 0)
			{
				return result;
			}
			long num;
			// Starts at bit level-1 and pairs each bit with the current head, so the highest bit
			// matches the first element of the chain. Example: level 3, mask 0b101 visits bits 4,
			// 2, 1 and reads the first and third heads; times 50 and 20 give 20.
			int num2 = 1 << this.level - 1;
			while (num2 != 0)
			{
				if ((num2 & this.eventMask) != 0)
				{
                    IlrEvent ev = (IlrEvent)partial.head;
					if (ev != null)
					{
						num = ev.Time();
						if (result == long.MinValue)
						{
							result = num;
						}
						else
						{
							if (result > num)
							{
								result = num;
							}
						}
					}
				}
				// The bit and the chain element advance together, so the loop runs exactly level
				// times.
				num2 = (int)((uint)num2 >> 1);
				partial = partial.tail;
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int ComputePriority(IlrPartial partial)
		{
			if (this.priority == null)
			{
				return 0;
			}
			IlrMatchContext matchContext = this.engine.matchContext;
			// The engine's match context is shared, so the partial is bound into it at this level
			// just before the value is read; Convert.ToInt32 rounds a double such as 2.5 to 2.
			partial.Init(matchContext, this.level);
            int result = Convert.ToInt32(this.priority.GetValue(matchContext));
			return result;
		}

		/// <summary>
		/// Matches by reference identity of the partial and returns the first hit, or null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleInstance GetInstance(IlrPartial partial)
		{
			{
                RuleInstance instance;
				IlrCell cell = this.memory.Get();
				while (cell != null)
				{
                    instance = (RuleInstance)cell.value_ren;
					if (instance.partial == partial)
					{
						return instance;
					}
					cell = cell.next;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveInstance(RuleInstance instance)
		{
			// Event counts added when the instance was inserted are taken back here.
			this.memory.Remove(instance);
			if (this.eventMask != 0)
			{
				this.engine.eventCollector.DecrEventCounts(instance.partial, this.eventMask);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrDefaultAgenda GetAgenda()
		{
			return (IlrDefaultAgenda)this.engine.agenda;
		}

		/// <summary>
		/// Creates an instance for every partial already in the father memory, with no time stamp,
		/// and skips event rules entirely; it checks for no existing instance, and the agenda gets
		/// the instances only if it is activated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InitMemory()
		{
			if (this.eventMask != 0)
			{
				return;
			}
			IlrDefaultAgenda ilrDefaultAgenda = this.GetAgenda();
			bool activated = ilrDefaultAgenda.activated;
			int recencyTag = this.engine.recencyTag;
			long timeStamp = long.MinValue;
			{
                RuleInstance instance;
				IlrPartial partial = this.father.memory;
				while (partial != null)
				{
					int priority = this.ComputePriority(partial);
					instance = this.NewRuleInstance(partial, priority, recencyTag, timeStamp);
					this.memory.Insert(instance);
					if (activated)
					{
						ilrDefaultAgenda.AddInstance(instance);
					}
					partial = partial.next;
				}
			}
		}

		/// <summary>
		/// Adds instances only for partials that have none yet, leaving existing ones unchanged;
		/// because of the GetInstance lookup per partial, the cost grows with partials times
		/// instances.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateMemoryInAgenda()
		{
			IlrDefaultAgenda ilrDefaultAgenda = this.GetAgenda();
			bool activated = ilrDefaultAgenda.activated;
			int recencyTag = this.engine.recencyTag;
			IlrPartial partial = this.father.memory;
			while (partial != null)
			{
                RuleInstance instance = this.GetInstance(partial);
				if (instance == null)
				{
					int priority = this.ComputePriority(partial);
					long timeStamp = this.ComputeTimeStamp(partial);
					instance = this.NewRuleInstance(partial, priority, recencyTag, timeStamp);
					this.memory.Insert(instance);
					if (this.eventMask != 0)
					{
						this.engine.eventCollector.IncrEventCounts(partial, this.eventMask);
					}
					if (activated)
					{
						ilrDefaultAgenda.AddInstance(instance);
					}
				}
				partial = partial.next;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveMemoryInAgenda()
		{
			IlrAgenda agenda = this.engine.agenda;
			bool activated = agenda.activated;
			// Cut detaches the whole list at once, so the memory is empty even when the agenda is
			// inactive and its instances are not removed from it.
			IlrCell cell = this.memory.Cut();
			if (activated)
			{
				IlrCell next;
				while (cell != null)
				{
					agenda.RemoveInstance((RuleInstance)cell.value_ren);
					next = cell.next;
					cell = next;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToNetwork()
		{
			this.engine.AddRuleMem(this);
			IlrLeftNode father = this.ruleNode.father;
			// The father memory is reused from the engine when one exists for the rule node's
			// father, else created.
			this.father = this.engine.GetLeftMem(father);
			if (this.father == null)
			{
				this.father = IlrLeftMem.NewMem(this.engine, father);
			}
			this.father.AddToNetwork(this);
			// The memory is filled from existing partials only when it is activated.
			if (this.activated)
			{
				this.InitMemory();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveFromNetwork()
		{
			if (this.activated)
			{
				// The instances leave the memory and the agenda before the memory is unlinked from
				// the engine and its father.
				this.RemoveMemoryInAgenda();
			}
			this.engine.RemoveRuleMem(this);
			this.father.RemoveFromNetwork(this);
		}

		/// <summary>
		/// Always returns false; the instance goes to the agenda without checking the agenda's
		/// activated flag.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AddTail(IlrPartial partial, int mask)
		{
			if (!this.activated)
			{
				return false;
			}
			int num = this.ComputePriority(partial);
			long num2 = this.ComputeTimeStamp(partial);
			int recencyTag = this.engine.recencyTag;
			RuleInstance instance = this.NewRuleInstance(partial, num, recencyTag, num2);
			this.memory.Insert(instance);
			if (this.eventMask != 0)
			{
				this.engine.eventCollector.IncrEventCounts(partial, this.eventMask);
			}
			this.GetAgenda().AddInstance(instance);
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateTail(IlrPartial partial, bool flag, int mask)
		{
			if (!this.activated)
			{
				return;
			}
			IlrDefaultAgenda ilrDefaultAgenda = this.GetAgenda();
			int num = this.ComputePriority(partial);
			long num2 = this.ComputeTimeStamp(partial);
			RuleInstance instance = this.GetInstance(partial);
			if (instance != null)
			{
				// Only a change in priority refreshes the instance's stamp and recency and
				// reorders it in the agenda; a changed time stamp alone is ignored.
				if (instance.priority != num)
				{
					instance.priority = num;
					instance.timeStamp = num2;
                    instance.recency = engine.recencyTag;
					ilrDefaultAgenda.UpdateInstance(instance);
				}
			}
			else
			{
				// The flag decides whether a partial with no instance gets one now.
				if (flag)
				{
					int recencyTag = this.engine.recencyTag;
					instance = this.NewRuleInstance(partial, num, recencyTag, num2);
					this.memory.Insert(instance);
					if (this.eventMask != 0)
					{
						this.engine.eventCollector.IncrEventCounts(partial, this.eventMask);
					}
					ilrDefaultAgenda.AddInstance(instance);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void RemoveTail(IlrPartial partial)
		{
			if (!this.activated)
			{
				return;
			}
			// The logical entries tied to the partial are removed even when no instance for it
			// exists.
			this.engine.logicalManager.RemoveAllLogicals(partial);
            RuleInstance instance;
			IlrCell cell = null;
			IlrCell next = this.memory.Get();
			while (next != null)
			{
				instance = (RuleInstance)next.value_ren;
                if (instance.partial == partial)
				{
					// The matched cell is unlinked by hand: at the head through Set, else by
					// relinking the previous cell; only the first match is removed.
					if (cell == null)
					{
						this.memory.Set(next.next);
					}
					else
					{
						cell.next = next.next;
					}
					if (this.eventMask != 0)
					{
						this.engine.eventCollector.DecrEventCounts(partial, this.eventMask);
					}
					this.engine.agenda.RemoveInstance(instance);
					return;
				}
				cell = next;
				next = next.next;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CollectTail(IlrPartial tail)
		{
		}
	}
}
