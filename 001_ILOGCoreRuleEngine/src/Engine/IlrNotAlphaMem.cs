/*
 * Alpha memory for a negated condition: it holds at most one partial with a null head, present
 * while no object matches. InitMemory seeds it only when the discrimination memory is empty,
 * AddObject withdraws it, and RemoveObject rebuilds it once none is held and the discrimination
 * memory reports empty. Event memories are never seeded.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrNotAlphaMem:IlrAlphaMem
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNotAlphaMem(IlrEngine engine, IlrAlphaNode alphaNode):base(engine, alphaNode)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreAlphaMem(this);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
		{
			if (isEventMem)
			{
				return ;
			}
			// Seeding only on an empty discrimination memory makes the negation start out
			// satisfied.
			if (discMem.IsEmpty())
			{
				memory = new IlrPartial(null);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddObject(object obj0)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial current = memory;
			if (current != null)
			{
				// Clearing memory before sending means a second AddObject finds nothing and sends
				// no second removal.
				memory = null;
				SendRemove(current);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateObject(object obj0, bool flag)
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveObject(object obj0)
		{
			if (!activated)
			{
				return ;
			}
			// Both checks must pass: no partial held and no objects left. Mask 1 selects bit 0,
			// the single level of a one-element partial.
			if (memory == null && discMem.IsEmpty())
			{
				IlrPartial emptyPartial = new IlrPartial(null);
				int mask = 1;
				SendAdd(emptyPartial, mask);
				memory = emptyPartial;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CollectObject(object obj0)
		{
		}
	}
}
