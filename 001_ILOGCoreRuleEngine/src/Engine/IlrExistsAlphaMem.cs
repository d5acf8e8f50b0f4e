/*
 * Records whether at least one object is present in an alpha node's disc memory, using a single
 * IlrPartial that holds no object instead of one entry per object. InitMemory creates that partial
 * when the disc memory starts non-empty, AddObject creates and sends one while memory is still
 * null, and RemoveObject removes and sends the stored one when the disc memory reports empty.
 * Event memories skip initialization, and inactive memories ignore adds and removes.
 */
using ILOG.Rules;
using ILOG.CoreRuleEngine;

namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrExistsAlphaMem : IlrAlphaMem
	{
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExistsAlphaMem(
			IlrEngine engine,
			IlrAlphaNode alphaNode)
			: base(engine, alphaNode)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreAlphaMem(this);
		}

		// ==================================================================
		//  Initializing / updating exists memories
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InitMemory()
		{
			if (isEventMem) return;
			if (discMem.IsEmpty() == false)
			{
				memory = new IlrPartial(null);
			}
		}

		// ==================================================================
		//  Adding / Updating / deleting objects from exists memories
		// ==================================================================
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddObject(object obj0)
		{
			if (activated == false) return;
			if (memory == null)
			{
				IlrPartial partial = new IlrPartial(null);
				int count = 1;
				AddAndSendPartial(partial, count);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void UpdateObject(object obj0, bool flag)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void RemoveObject(object obj0)
		{
			if (activated == false) return;
			if (discMem.IsEmpty())
			{
				// The partial removed downstream is the one stored in memory, so it is the same
				// instance created in InitMemory or AddObject.
				IlrPartial partial = memory;
				RemoveAndSendPartial(partial);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void CollectObject(object obj0)
		{
		}
	}
}
