/*
 * Maintains a watch node's watch-event partials, held in memory and otherPartials, and keeps them
 * in step with the network. When first attached, it walks its father's chain of alpha and beta
 * memories and registers a HeadMem in each class memory found there. Removing an object from that
 * class then drops every partial whose tail holds the object. Tail updates and removals apply only
 * to watch events created from that same tail at the engine's current time and recency tag. All of
 * this is skipped while the memory is not activated.
 */
#pragma warning disable 109

using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrHardWatchMem : IlrEventWatchMem
	{
		/// <summary>
		/// Entry registered in a class memory. index is the position in the father chain that
		/// GetTail uses to reach the object, and mask is the join's object mask, which is 1 for an
		/// alpha memory.
		/// </summary>
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class HeadMem
		{
			private IlrHardWatchMem outer_IlrHardWatchMem;

			internal IlrClassMem classMem;

			internal int index;

			internal int mask;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HeadMem(IlrHardWatchMem ilrHardWatchMem, IlrClassMem classMem_0, int index_1, int mask_2)
			{
				this.outer_IlrHardWatchMem = ilrHardWatchMem;
				this.classMem = classMem_0;
				this.index = index_1;
				this.mask = mask_2;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void UpdateObject(object obj0, bool flag)
			{
			}

			/// <summary>
			/// Drops each partial whose tail at index holds the removed object. Partials in memory
			/// are removed with a remove notification. Partials in otherPartials are removed and
			/// also taken out of ruleMem unless their watch event is frozen.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void RemoveObject(object obj0)
			{
				for (IlrPartial p = this.outer_IlrHardWatchMem.memory; p != null; p = p.next)
				{
					if (p.GetTail(index).head == obj0)
					{
						this.outer_IlrHardWatchMem.RemoveElement(p);
						this.outer_IlrHardWatchMem.SendRemove(p);
					}
				}
				for (IlrPartial q = this.outer_IlrHardWatchMem.otherPartials; q != null; q = q.next)
				{
					if (q.GetTail(index).head == obj0)
					{
						this.outer_IlrHardWatchMem.RemoveOtherPartial(q);
						IlrWatchEvent watch = (IlrWatchEvent)q.head;
						if (!watch.frozen)
						{
							this.outer_IlrHardWatchMem.ruleMem.RemoveTail(q);
						}
					}
				}
			}
		}

		/// <summary>
		/// HeadMems created by InitHeadMems, kept so that RemoveFromNetwork can unregister them.
		/// </summary>
		private IlrVector headMems;

		internal IlrHardWatchMem(IlrEngine engine, IlrWatchNode watchNode)
			: base(engine, watchNode)
		{
			headMems = new IlrVector(3);
		}

		/// <summary>
		/// Contributes no bits of its own and has the father recompute its mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ComputeDownMask()
		{
			downMask = 0;
			father.ComputeDownMask();
		}

		/// <summary>
		/// Selects watch events that come from this tail and were created at the engine's current
		/// time and recency tag. next is read before p is handled, so the walk goes on even if p
		/// changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void UpdateMemoryTail(IlrPartial tail, int mask)
		{
			IlrPartial q = null;
			long time = engine.context.time;
			int recency = engine.recencyTag;
			for (IlrPartial p = memory; p != null; p = q)
			{
				IlrWatchEvent watch = (IlrWatchEvent)p.head;
				q = p.next;
				if (watch.initialTail == tail && watch.initialTime == time && watch.initialRecencyTag == recency)
				{
					UpdateWatchdog(p, mask);
				}
			}
		}

		/// <summary>
		/// Same selection over otherPartials, refreshing their time-outs instead of their
		/// watchdogs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void UpdateOtherPartialsTail(IlrPartial tail, int mask)
		{
			IlrPartial q = null;
			long time = engine.context.time;
			int recency = engine.recencyTag;
			for (IlrPartial p = otherPartials; p != null; p = q)
			{
				IlrWatchEvent watch = (IlrWatchEvent)p.head;
				q = p.next;
				if (watch.initialTail == tail && watch.initialTime == time && watch.initialRecencyTag == recency)
				{
					UpdateTimeOut(p, mask);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void UpdateTail(IlrPartial tail, bool flag, int mask)
		{
			if (activated)
			{
				UpdateMemoryTail(tail, mask);
				UpdateOtherPartialsTail(tail, mask);
			}
		}

		/// <summary>
		/// Removes the matching memory partials and sends a remove notification for each; next is
		/// saved first because p may be unlinked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void RemoveMemoryTail(IlrPartial tail)
		{
			IlrPartial q = null;
			long time = engine.context.time;
			int recency = engine.recencyTag;
			for (IlrPartial p = memory; p != null; p = q)
			{
				IlrWatchEvent watch = (IlrWatchEvent)p.head;
				q = p.next;
				if (watch.initialTail == tail && watch.initialTime == time && watch.initialRecencyTag == recency)
				{
					RemoveElement(p);
					SendRemove(p);
				}
			}
		}

		/// <summary>
		/// Matching other partials are dropped here, and also from the rule memory when one is
		/// attached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void RemoveOtherPartialsTail(IlrPartial tail)
		{
			IlrPartial q = null;
			long time = engine.context.time;
			int recency = engine.recencyTag;
			for (IlrPartial p = otherPartials; p != null; p = q)
			{
				IlrWatchEvent watch = (IlrWatchEvent)p.head;
				q = p.next;
				if (watch.initialTail == tail && watch.initialTime == time && watch.initialRecencyTag == recency)
				{
					RemoveOtherPartial(p);
					if (ruleMem != null)
					{
						ruleMem.RemoveTail(p);
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void RemoveTail(IlrPartial tail)
		{
			if (activated)
			{
				RemoveMemoryTail(tail);
				RemoveOtherPartialsTail(tail);
			}
		}

		/// <summary>
		/// Walks up from the father. A beta memory with default join and discrimination memories
		/// yields a HeadMem with the join's object mask, and the walk continues to its left memory.
		/// An alpha memory with a default discrimination memory yields one with object mask 1, and
		/// the walk ends there. A watch memory also ends the walk, and anything else is reported as
		/// an internal error. mask counts positions: a father beta, then a beta, then an alpha give
		/// indexes 1, 2 and 3.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitHeadMems()
		{
			IlrLeftMem left = father;
			int mask = 1;
			while (true)
			{
				if (left is IlrAlphaMem)
				{
					IlrAlphaMem alphaMem = (IlrAlphaMem)left;
					IlrDiscMem discMem = alphaMem.discMem;
					if (discMem is IlrDefaultDiscMem)
					{
						int objectMask = 1;
						IlrDefaultDiscMem ddc = (IlrDefaultDiscMem)discMem;
						IlrClassMem classMem = ddc.classMem;
						HeadMem hm = new HeadMem(this, classMem, mask, objectMask);
						headMems.AddElement(hm);
						classMem.AddToNetwork(hm);
					}
					break;
				}
				if (left is IlrBetaMem)
				{
					IlrBetaMem betaMem = (IlrBetaMem)left;
					IlrJoinMem joinMem = betaMem.joinMem;
					if (joinMem is IlrDefaultJoinMem)
					{
						IlrDefaultJoinMem djm = (IlrDefaultJoinMem)joinMem;
						IlrDiscMem discMem2 = djm.discMem;
						if (discMem2 is IlrDefaultDiscMem)
						{
							int objectMask2 = joinMem.objectMask;
							IlrDefaultDiscMem ddc2 = (IlrDefaultDiscMem)discMem2;
							IlrClassMem classMem2 = ddc2.classMem;
							HeadMem hm2 = new HeadMem(this, classMem2, mask, objectMask2);
							headMems.AddElement(hm2);
							classMem2.AddToNetwork(hm2);
						}
					}
					left = joinMem.leftMem;
				}
				else
				{
					if (left is IlrWatchMem)
					{
						break;
					}
					Console.Out.WriteLine("** Internal error in IlrWatchMem");
					return;
				}
				mask++;
			}
		}

		/// <summary>
		/// The initial setup (common memories, head memories, and memory when activated) runs only
		/// when engine.AddLeftMem returns true. The partial memory is added and the down mask
		/// recomputed in every case.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToNetwork(IlrPartialMem partialMem)
		{
			if (engine.AddLeftMem(this))
			{
				InitCommonMems(true);
				InitHeadMems();
				if (activated)
				{
					InitMemory();
				}
			}
			partialMems.AddElement(partialMem);
			ComputeDownMask();
		}

		/// <summary>
		/// While other partial memories remain, only the mask is recomputed. After the last one
		/// goes, the node is torn down: its partial lists are dropped, it leaves the engine and its
		/// father, and each HeadMem is unregistered from its class memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveFromNetwork(IlrPartialMem partialMem)
		{
			partialMems.RemoveElement(partialMem);
			if (partialMems.Size() > 0)
			{
				ComputeDownMask();
				return;
			}
			RemoveCommonMems();
			memory = null;
			otherPartials = null;
			engine.RemoveLeftMem(this);
			father.RemoveFromNetwork(this);
			int size = headMems.Size();
			HeadMem hm;
			for (int i = 0; i < size; i++)
			{
				hm = (HeadMem)headMems.ElementAt(i);
				hm.classMem.RemoveFromNetwork(hm);
			}
			headMems = new IlrVector(3);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool MustBeActivated()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateContext(bool flag)
		{
			if (!activated)
			{
				return;
			}
			// -1 sets every mask bit, so the update counts as touching everything.
			int mask = -1;
			for (IlrPartial p = memory; p != null; p = p.next)
			{
				SendUpdate(p, flag, mask);
			}
			// Frozen watch events are not passed on to the rule memory.
			for (IlrPartial q = otherPartials; q != null; q = q.next)
			{
				IlrWatchEvent watch = (IlrWatchEvent)q.head;
				if (!watch.frozen)
				{
					ruleMem.UpdateTail(q, flag, mask);
				}
			}
		}
	}
}
