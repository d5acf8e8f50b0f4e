/*
 * Beta memory for a negated join: for each tail it keeps an element with a null head while the
 * tail has no sub-partials, and withdraws it when a match appears. When bit `level` of eventMask
 * is set (head-event mode), tails that have matches are recorded in the separate ternaryMemory
 * list instead. An element is emitted in that mode only when a tail is released with no ternary
 * entry. The mask-taking partial overloads, UpdatePartial and CollectPartial do nothing, and every
 * other handler returns at once while the memory is inactive.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrNotBetaMem:IlrBetaMem
	{
        /// <summary>
        /// Chooses which of the two bookkeeping modes every handler follows.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool isHeadEvent;

        /// <summary>
        /// Head of a doubly linked list, chained through previous/next, of null-head partials, one
        /// per tail seen with matches in head-event mode; it is searched linearly by tail.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial ternaryMemory;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNotBetaMem(IlrEngine engine, IlrBetaNode betaNode):base(engine, betaNode)
		{
			// Example: level 1 with eventMask 0b10 gives 2 & 2 = 2, so true; eventMask 0b01 gives
			// 0, so false.
			isHeadEvent = !((eventMask & (1 << this.level)) == 0);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreBetaMem(this);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial FindTernaryElement(IlrPartial tail)
		{
			// Compares tails by reference and returns null when the tail has no entry.
			for (IlrPartial element = ternaryMemory; element != null; element = element.next)
			{
				if (element.tail == tail)
				{
					return element;
				}
			}
			return null;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddTernaryElement(IlrPartial partial)
		{
			// Pushes at the front; partial.next is left as it was when the list is empty, and
			// every shown caller passes a newly built partial.
			if (ternaryMemory != null)
			{
				partial.next = ternaryMemory;
				ternaryMemory.previous = partial;
			}
			partial.previous = null;
			ternaryMemory = partial;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveTernaryElement(IlrPartial partial)
		{
			// Unlinks without a search; when there is no previous node, the head advances only if
			// this partial is the head. Its own links are cleared afterwards.
			IlrPartial previous = partial.previous;
			IlrPartial next = partial.next;
			if (next != null)
			{
				next.previous = previous;
			}
			if (previous != null)
			{
				previous.next = next;
			}
			else if (ternaryMemory == partial)
			{
				ternaryMemory = next;
			}
			partial.previous = null;
			partial.next = null;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory(IlrPartial tail, IlrSubPartial subPartials)
		{
			// Head-event mode records tails that already have matches; otherwise an element is
			// stored, without sending, only for non-event memories whose tail has no matches.
			if (isHeadEvent)
			{
				if (!subPartials.IsEmpty())
				{
					IlrPartial ternary = new IlrPartial(null, tail);
					AddTernaryElement(ternary);
				}
			}
			else
			{
				if (eventMask == 0 && subPartials.IsEmpty())
				{
					IlrPartial element = new IlrPartial(null, tail);
					AddElement(element);
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			// Acts only when subPartials reports a single entry, so further matches for the same
			// tail change nothing.
			if (subPartials.IsSingle())
			{
				IlrPartial ternary = null;
				if (isHeadEvent)
				{
					ternary = new IlrPartial(null, partial.tail);
					AddTernaryElement(ternary);
					return ;
				}
				else
				{
					// The first match turns the negation false, so the tail's element is withdrawn
					// downstream.
					IlrPartial element = FindElement(partial.tail);
					RemoveAndSendPartial(element);
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdatePartial(IlrPartial partial, bool flag)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			// With no sub-partials left in normal mode, a new null-head element is added and sent
			// with the join's objectMask.
			if (subPartials.IsEmpty() && !isHeadEvent)
			{
				IlrPartial element = new IlrPartial(null, partial.tail);
				AddAndSendPartial(element, joinMem.objectMask);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CollectPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddPartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdatePartial(IlrPartial partial, bool flag, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailAdded(IlrPartial tail, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailAdded(IlrPartial tail, IlrSubPartial subPartials, int mask)
		{
			if (!activated)
			{
				return ;
			}
			// Mirrors InitMemory but sends with the given mask, and without the eventMask == 0
			// test.
			if (isHeadEvent)
			{
				if (!subPartials.IsEmpty())
				{
					IlrPartial ternary = new IlrPartial(null, tail);
					AddTernaryElement(ternary);
				}
			}
			else
			{
				if (subPartials.IsEmpty())
				{
					IlrPartial element = new IlrPartial(null, tail);
					AddAndSendPartial(element, mask);
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailUpdated(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
		{
			if (!activated)
			{
				return ;
			}
			if (isHeadEvent)
			{
				if (!subPartials.IsEmpty())
				{
					// Head-event mode only adds a missing ternary entry here and never sends
					// anything.
					IlrPartial ternary = FindTernaryElement(tail);
					if (ternary == null)
					{
						ternary = new IlrPartial(null, tail);
						AddTernaryElement(ternary);
						return ;
					}
				}
			}
			else
			{
				// Normal mode: with no matches, a missing element is created and sent and an
				// existing one is updated; with matches, any element is withdrawn.
				IlrPartial element = FindElement(tail);
				if (subPartials.IsEmpty())
				{
					if (element == null)
					{
						IlrPartial newElement = new IlrPartial(null, tail);
						AddAndSendPartial(newElement, mask);
						return ;
					}
					else
					{
						// Matchable is false when refCount is 0, and such elements get no update.
						if (element.Matchable())
						{
							SendUpdate(element, flag, mask);
							return ;
						}
					}
				}
				else
				{
					if (element != null)
					{
						RemoveAndSendPartial(element);
					}
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailRemoved(IlrPartial tail, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial ternary = null;
			// In normal mode the element path runs when the tail has no sub-partials, and null
			// counts as none. In head-event mode it runs when the tail has no ternary entry; a
			// found entry is kept in ternary and unlinked instead.
			if (!isHeadEvent ? subPartials == null || subPartials.IsEmpty() : (ternary = FindTernaryElement(tail)) == null)
			{
				IlrPartial element = FindElement(tail);
				if (element != null)
				{
					RemoveAndSendPartial(element);
					return ;
				}
			}
			else
			{
				if (ternary != null)
				{
					RemoveTernaryElement(ternary);
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailReleased(IlrPartial tail)
		{
			if (!activated)
			{
				return ;
			}
			// The only handler that adds an element in head-event mode: a released tail with no
			// recorded matches gets one, sent with objectMask.
			if (isHeadEvent && FindTernaryElement(tail) == null)
			{
				IlrPartial element = new IlrPartial(null, tail);
				AddAndSendPartial(element, joinMem.objectMask);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailCollected(IlrPartial tail, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial ternary = null;
			// Chooses between the modes exactly as TailRemoved does, but the element is collected
			// rather than removed.
			if (!isHeadEvent ? subPartials == null || subPartials.IsEmpty() : (ternary = FindTernaryElement(tail)) == null)
			{
				IlrPartial element = FindElement(tail);
				CollectAndSendPartial(element);
				return ;
			}
			else
			{
				if (ternary != null)
				{
					RemoveTernaryElement(ternary);
				}
			}
		}
	}
}
