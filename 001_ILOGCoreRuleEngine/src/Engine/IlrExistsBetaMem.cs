using System.Diagnostics;
using ILOG.Rules;
using ILOG.CoreRuleEngine;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// Beta memory for an exists condition: for each tail it keeps one object-less partial, present
	/// while the sub-partials for that tail are not empty.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrExistsBetaMem : IlrBetaMem
	{
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExistsBetaMem(IlrEngine engine, IlrBetaNode betaNode)
			: base(engine, betaNode)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreBetaMem(this);
		}

		// ==================================================================
		//  Initializing exists memories
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InitMemory(IlrPartial tail, IlrSubPartial subPartials)
		{
			// No partial is created when the event mask is non-zero or there are no sub-partials.
			if (eventMask == 0 &&
				subPartials.IsEmpty() == false)
			{
				IlrPartial newPartial = new IlrPartial(null, tail);
				AddElement(newPartial);
			}
		}

		// ==================================================================
		//  Updating exists memories
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddPartial(
			IlrPartial partial,
			IlrSubPartial subPartials)
		{
			// Sends only for the first sub-partial of a tail; later ones leave the partial already
			// sent.
			if (subPartials.IsSingle())
			{
				// here we don't know (in theory...) if partial was in subPartials before adding.
				// So we don't know if the exists memory is empty (if yes we have to send the new partial).
				// There is no parent memory, so IlrSubPartial can't be 0...
				// This memory can be empty if it was filled by events only. It's OK, but it's suboptimal
				IlrPartial newPartial = new IlrPartial(null, partial.tail);
				AddAndSendPartial(newPartial, joinMem.objectMask);
			}
			// else do nothing as the exists memory was filled before
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdatePartial(IlrPartial partial, bool flag)
		{
			// do nothing
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemovePartial(
			IlrPartial partial,
			IlrSubPartial subPartials)
		{
			// The partial found for the tail is removed only once the last sub-partial for it is
			// gone.
			if (subPartials.IsEmpty())
			{
				IlrPartial sendPartial = FindElement(partial.tail);
				RemoveAndSendPartial(sendPartial);
			}
			// else do nothing
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CollectPartial(
			IlrPartial partial,
			IlrSubPartial subPartials)
		{
			// Same rule as removal, but the partial is removed and reported as collected instead
			// of retracted.
			if (subPartials.IsEmpty())
			{
				IlrPartial sendPartial = FindElement(partial.tail);
				RemoveElement(sendPartial);
				SendCollect(sendPartial);
			}
		}

		// ==================================================================
		//  Updating event mask
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddPartial(
			IlrPartial partial,
			IlrSubPartial subPartials,
			int mask)
		{
			// This method should not be called, because
			// exists memories are not "event memories"
			Debug.Assert(false);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdatePartial(
			IlrPartial partial,
			bool flag,
			int mask)
		{
			// This method should not be called, because
			// exists memories are not "event memories"
			Debug.Assert(false);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemovePartial(
			IlrPartial partial,
			IlrSubPartial subPartials,
			int mask)
		{
			// This method should not be called, because
			// exists memories are not "event memories"
			Debug.Assert(false);
		}

		// ==================================================================
		//  Updating exists memories
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailAdded(IlrPartial tail, int mask)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailAdded(
			IlrPartial tail,
			IlrSubPartial subPartials,
			int mask)
		{
			// An empty sub-partial set means nothing exists for the new tail, so nothing is sent.
			if (subPartials.IsEmpty() == false)
			{
				// here we don't know if exists memory was empty before adding.
				// If not empty, we are going to lower the "count" to 0 and send
				// a partial that should not be there, because the "count" was already 0.
				// So we have to check if the element was alread here.
				// Moreover, this memory should be small to minimize this effect...
				IlrPartial newPartial = new IlrPartial(null, tail);
				AddAndSendPartial(newPartial, mask);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailUpdated(
			IlrPartial tail,
			IlrSubPartial subPartials,
			bool flag,
			int mask)
		{
			// Looked up before the branch so that both the add-or-update path and the removal path
			// can use it.
			IlrPartial sendPartial = FindElement(tail);
			if (subPartials.IsEmpty() == false)
			{
				if (sendPartial == null)
				{
					sendPartial = new IlrPartial(null, tail);
					AddAndSendPartial(sendPartial, mask);
				}
				else
				{
					// Only a matchable partial is passed on as an update.
					if (sendPartial.Matchable())
						SendUpdate(sendPartial, flag, mask);
				}
			}
			else
			{
				// Removes the partial only when one was stored; if none was, there is nothing to
				// retract.
				if (sendPartial != null)
					RemoveAndSendPartial(sendPartial);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailRemoved(
			IlrPartial tail,
			IlrSubPartial subPartials)
		{
			// Here subPartials should not be empty
			if (subPartials != null &&
				subPartials.IsEmpty() == false)
			{
				IlrPartial sendPartial = FindElement(tail);
				RemoveAndSendPartial(sendPartial);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailReleased(IlrPartial tail)
		{
			// do nothing
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailCollected(
			IlrPartial tail,
			IlrSubPartial subPartials)
		{
			// Here subPartials should not be empty
			if (subPartials != null &&
				subPartials.IsEmpty() == false)
			{
				IlrPartial sendPartial = FindElement(tail);
				CollectAndSendPartial(sendPartial);
			}
		}
	}
}
