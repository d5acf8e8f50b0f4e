/*
 * Alpha memory that wraps each matching object in its own one-object partial and relays adds,
 * updates, removals and collections downstream with mask 1. InitMemory loads objects already in
 * the discrimination memory without sending them, except for event memories, which start empty.
 * Every change handler returns at once while the memory is inactive.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrPlainAlphaMem:IlrAlphaMem
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPlainAlphaMem(IlrEngine engine, IlrAlphaNode alphaNode):base(engine, alphaNode)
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
			IlrIterator iterator = discMem.Iterate();
			object obj;
			// A null from Next ends the loop, so iteration stops at the first null.
			while ((obj = iterator.Next()) != null)
			{
				AddElement(new IlrPartial(obj));
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddObject(object obj0)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial partial = new IlrPartial(obj0);
			// On a one-element partial GetMaskTail starts at bit 0, so mask 1 selects that
			// element.
			int mask = 1;
			AddAndSendPartial(partial, mask);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateObject(object obj0, bool flag)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial element = FindElement(obj0);
			// Partials with refCount 0 are found but not updated.
			if (element.Matchable())
			{
				int mask = 1;
				SendUpdate(element, flag, mask);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveObject(object obj0)
		{
			if (!activated)
			{
				return ;
			}
			IlrPartial element = FindElement(obj0);
			RemoveAndSendPartial(element);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CollectObject(object obj0)
		{
			if (!activated)
			{
				return ;
			}
			// The element is looked up by its object, as for update and removal.
			IlrPartial element = FindElement(obj0);
			CollectAndSendPartial(element);
		}
	}
}
