/*
 * Holds one engine's state for a beta node and keeps it wired to the join memory of the node's
 * father join node. AddToNetwork registers the memory with the engine, finds or creates the shared
 * join memory, and fills itself from that join memory's left memory if active. RemoveFromNetwork
 * undoes this once the last partial memory using it is gone. Subclasses supply the abstract
 * partial and tail callbacks that do the matching, while this class runs reset, activation and
 * deactivation, each of which is also passed on to the join memory.
 */
using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Util;


namespace ILOG.CoreRuleEngine.Engine
{
	/// <exclude/>
	/// <summary>
	/// Carries the memory associated to an IlrBetaNode. There is exactly one
	/// IlrBetaMem for any IlrBetaNode.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrBetaMem : IlrLeftMem
	{

		/// <summary>
		/// The parameterless InitMemory below calls this once for each matchable partial in the
		/// join memory's left memory, passing that partial's sub-partials for the join memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void InitMemory(IlrPartial tail, IlrSubPartial subPartials);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void AddPartial(IlrPartial partial, IlrSubPartial subPartials);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void UpdatePartial(IlrPartial partial, bool flag);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void RemovePartial(IlrPartial partial, IlrSubPartial subPartials);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void AddPartial(IlrPartial partial, IlrSubPartial subPartials, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void UpdatePartial(IlrPartial partial, bool flag, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void RemovePartial(IlrPartial partial, IlrSubPartial subPartials, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void CollectPartial(IlrPartial partial, IlrSubPartial subPartials);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailAdded(IlrPartial tail, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailAdded(IlrPartial tail, IlrSubPartial subPartials, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailUpdated(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailRemoved(IlrPartial tail, IlrSubPartial subPartials);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailReleased(IlrPartial tail);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void TailCollected(IlrPartial tail, IlrSubPartial subPartials);

		/// <summary>
		/// This is the same node that is passed to the base constructor, kept with its beta type so
		/// that its father join node can be reached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrBetaNode betaNode;
		/// <summary>
		/// This is set in AddToNetwork, not in the constructor, so methods such as ComputeDownMask
		/// and InitMemory rely on AddToNetwork having linked a join memory first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrJoinMem joinMem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrBetaMem(IlrEngine engine, IlrBetaNode betaNode_0) : base(engine, betaNode_0) 
		{
			this.betaNode = betaNode_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ComputeDownMask()
		{
			base.ComputeDownMask();
			// The join memory's down mask is recomputed along with this one.
			joinMem.ComputeDownMask();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToNetwork(IlrPartialMem partialMem)
		{
			// When engine.AddLeftMem returns true, the memory is linked to a join memory and
			// possibly filled. Either way the partial memory is recorded and the mask recomputed.
			if (engine.AddLeftMem(this)) 
			{
				IlrJoinNode jn = betaNode.father;
				// Join memories are shared: one the engine already holds for the father join node
				// is reused, and a new one is made only when there is none.
				joinMem = engine.GetJoinMem(jn);
				if (joinMem == null) 
				{
					joinMem = IlrJoinMem.NewMem(engine, jn);
				}
				joinMem.AddToNetwork(this);
				// An inactive memory is not filled here; ActivateMemory fills it later.
				if (activated) 
				{
					InitMemory();
				}
			}
			partialMems.AddElement(partialMem);
			// The set of users changed, so the mask is recomputed after each added partial memory.
			ComputeDownMask();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveFromNetwork(IlrPartialMem partialMem)
		{
			partialMems.RemoveElement(partialMem);
			// When the last user is gone, the memory is dropped and both the engine and the join
			// memory release it. While users remain, only the mask is recomputed.
			if (partialMems.IsEmpty()) 
			{
				memory = null;
				engine.RemoveLeftMem(this);
				joinMem.RemoveFromNetwork(this);
			}
			else
			{
				ComputeDownMask();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InitMemory() 
		{
			// Walks the join memory's left memory as a linked list through next, skipping partials
			// that are not matchable.
			IlrPartial list = joinMem.leftMem.memory;
			for (IlrPartial partial = list; partial != null; partial = partial.next) 
			{
				if (partial.Matchable())
				{
					InitMemory(partial, partial.GetSubPartials(joinMem));
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ClearMemory() 
		{
			// Subclass state is cleared by type test: collect memories empty their partial table
			// and not memories drop their ternary memory. In every case the base memory list is
			// then cut.
			if (this is IlrCollectBetaMem) 
			{
				((IlrCollectBetaMem)this).partialTable.Clear();
			}
			else if (this is IlrNotBetaMem) 
			{
				((IlrNotBetaMem)this).ternaryMemory = null;
			}
			memory = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResetMemory(IlrBag mems, int flags) 
		{
			// Inactive memories are skipped. A false result from mems.Add ends the call, so a
			// memory already in the bag is not reset twice in one pass.
			if (!activated) return;
			if (!mems.Add(this)) return;
			// Flag bit 1 clears and bit 2 refills, so flags 3 does both. The join memory is reset
			// between the two steps because InitMemory reads from it.
			if ((flags & 1) != 0) 
			{
				ClearMemory();
			}
			joinMem.ResetMemory(mems, flags);
			if ((flags & 2) != 0) 
			{
				InitMemory();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ActivateMemory()
		{
			// The join memory is activated first, so it is ready before InitMemory reads its left
			// memory.
			if (activated) return;
			activated = true;
			joinMem.ActivateMemory();
			InitMemory();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeactivateMemory()
		{
			if (!activated) return;
			// The memory stays active while any partial memory using it is still active. Only when
			// none is does it clear itself and pass deactivation up.
			for (int c = partialMems.Size(), i = 0; i < c; i++)
			{
				IlrPartialMem mem = (IlrPartialMem)partialMems.ElementAt(i);
				if (((IlrMem)mem).activated) return;
			}
			activated = false;
			ClearMemory();
			joinMem.DeactivateMemory();
		}
	}
}
