/*
 * Beta memory for an ordinary join: it stores the joined partials handed to it and relays each
 * change downstream unchanged. The two-argument Add, Update and Remove overloads supply
 * joinMem.objectMask and delegate to the mask-taking ones. Removing or collecting a tail cascades
 * to every sub-partial built on it, while tail additions, updates and releases are ignored. Every
 * working handler returns at once while the memory is inactive.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrPlainBetaMem:IlrBetaMem
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPlainBetaMem(IlrEngine engine, IlrBetaNode betaNode):base(engine, betaNode)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreBetaMem(this);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory(IlrPartial tail, IlrSubPartial subPartials)
		{
			// Only non-event memories are preloaded with a tail's existing sub-partials, and
			// nothing is sent; subPartials must be non-null here.
			if (this.eventMask == 0)
			{
				{
					for (IlrCell cell = subPartials.Get(); cell != null; cell = cell.next)
					{
						AddElement((IlrPartial)cell.value_ren);
					}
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
			// Both entry points share one path, with the mask taken from the join memory.
			this.AddPartial(partial, subPartials, joinMem.objectMask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdatePartial(IlrPartial partial, bool flag)
		{
			if (!activated)
			{
				return ;
			}
			this.UpdatePartial(partial, flag, joinMem.objectMask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			this.RemovePartial(partial, subPartials, joinMem.objectMask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddPartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			if (!activated)
			{
				return ;
			}
			// The given partial itself is stored and sent; no new partial is built.
			this.AddAndSendPartial(partial, mask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdatePartial(IlrPartial partial, bool flag, int mask)
		{
			if (!activated)
			{
				return ;
			}
			// Forwarded without a lookup or a Matchable check.
			this.SendUpdate(partial, flag, mask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			if (!activated)
			{
				return ;
			}
			this.RemoveAndSendPartial(partial);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CollectPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			this.CollectAndSendPartial(partial);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailAdded(IlrPartial tail, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailAdded(IlrPartial tail, IlrSubPartial subPartials, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailUpdated(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailRemoved(IlrPartial tail, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			// A null subPartials means nothing was built on this tail, so there is nothing to
			// remove.
			if (subPartials == null)
			{
				return ;
			}
			IlrCell cell = subPartials.Get();
			// The loop reads cell.next after each RemoveAndSendPartial, so that call has to leave
			// the cell's link in place.
			while (cell != null)
			{
				IlrPartial partial = (IlrPartial)cell.value_ren;
				RemoveAndSendPartial(partial);
				cell = cell.next;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailReleased(IlrPartial tail)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TailCollected(IlrPartial tail, IlrSubPartial subPartials)
		{
			if (!activated)
			{
				return ;
			}
			if (subPartials == null)
			{
				return ;
			}
			IlrCell cell = subPartials.Get();
			// Same walk as TailRemoved, collecting each sub-partial instead of removing it.
			while (cell != null)
			{
				IlrPartial partial = (IlrPartial)cell.value_ren;
				CollectAndSendPartial(partial);
				cell = cell.next;
			}
		}
	}
}
