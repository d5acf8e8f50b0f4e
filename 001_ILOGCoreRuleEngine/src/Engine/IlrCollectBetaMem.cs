/*
 * Keeps the runtime memory of a collect join. For each tail partial it creates one collector
 * partial whose head is the collection produced by the compiled collector value, and stores it in
 * partialTable under that tail. Head events add, update or remove elements of that collection. The
 * unmasked variants and the tail events then run the compiled collect tests through Propagate,
 * which sends an add, update or remove downstream. Head events and TailAdded with subPartials cast
 * the partialTable entry without a null check, so the tail must first be registered by InitMemory
 * or by TailAdded without subPartials.
 */
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrCollectBetaMem : IlrBetaMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecValue collectValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecTest[] collectTests;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IDictionary partialTable;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal int testMask;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCollectBetaMem(IlrEngine engine, IlrCollectBetaNode betaNode)
			: base(engine, betaNode)
		{
			partialTable = new System.Collections.Hashtable();
			testMask = betaNode.testMask;
			// The executable collector and tests are built last, from the node through the
			// engine's exec compiler.
			InitTransientData();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitTransientData()
		{
			IlrCollectBetaNode collectBetaNode = (IlrCollectBetaNode)betaNode;
			IlrExecCompiler execCompiler = engine.context.execCompiler;
			collectValue = collectBetaNode.MakeExecutableCollector(execCompiler);
			collectTests = collectBetaNode.MakeExecutableTests(execCompiler);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			// After the default read, the compiled collector and tests are rebuilt from the node
			// so that the memory can evaluate again.
			InitTransientData();
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddToMask(int[] mask)
		{
			// Adds both the collect-test bits and the downstream bits to the first mask word only.
			mask[0] |= testMask;
			mask[0] |= downMask;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrPartial CreateCollector(IlrPartial tail)
		{
			IlrMatchContext matchContext = engine.matchContext;
			// The tail's objects are loaded into the match context first, so the collector value
			// can be computed from them.
			tail.Init(matchContext, level);
			object head = collectValue.GetValue(matchContext);
			IlrPartial ilrPartial = new IlrPartial(head, tail);
			// Registers the collector under its tail so that later head and tail events can find
			// it.
			ILOG.J2CsMapping.Collections.Collections.Put(partialTable, tail, ilrPartial);
			return ilrPartial;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool Evaluate(IlrPartial element)
		{
			IlrMatchContext matchContext = engine.matchContext;
			// Binds the collection at this memory's level, then reloads the tail's objects for the
			// earlier levels, so the tests can read both.
			matchContext.Init(level, element.head);
			element.tail.Init(matchContext, level);
			// Returns at the first failing test. With an empty test array every collector passes.
			int count = collectTests.Length;
			for (int i = 0; i < count; i++)
			{
				if (!collectTests[i].Evaluate(matchContext))
				{
					return false;
				}
			}
			return true;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private bool IsInMemory(IlrPartial element)
		{
			// An element counts as stored when it has a neighbour link or is the element that
			// memory points to.
			return (element.previous != null || element.next != null || memory == element);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void Propagate(IlrPartial element, int mask, bool flag)
		{
			// Membership is read before evaluating, and the pair picks the transition. A passing
			// collector that is not stored is sent as an add and then stored. A passing one
			// already stored is sent as an update. A stored one that now fails is unlinked and
			// sent as a remove. A failing one that is not stored produces no event.
			bool inMemory = IsInMemory(element);
			if (Evaluate(element))
			{
				if (!inMemory)
				{
					SendAdd(element, mask);
					AddElement(element);
					return;
				}
				SendUpdate(element, flag, mask);
				return;
			}
			if (inMemory)
			{
				RemoveElement(element);
				// Clearing both links stops IsInMemory from finding the element through its
				// neighbour checks.
				element.previous = null;
				element.next = null;
				SendRemove(element);
			}
		}
		/// <summary>
		/// Fills a new tail's collection from the heads already in subPartials, then stores the
		/// collector only if its tests pass, sending no add, update or remove.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InitMemory(IlrPartial tail, IlrSubPartial subPartials)
		{
			IlrPartial ilrPartial = CreateCollector(tail);
			IlrCollection ilrCollection = (IlrCollection)ilrPartial.head;
			for (IlrCell ilrCell = subPartials.Get(); ilrCell != null; ilrCell = ilrCell.next)
			{
				IlrPartial ilrPartial2 = (IlrPartial)ilrCell.value_ren;
				ilrCollection.AddElement(ilrPartial2.head);
			}
			if (Evaluate(ilrPartial))
			{
				AddElement(ilrPartial);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			// While the memory is not activated, every head and tail event is ignored, so
			// partialTable and the collections are left as they are.
			if (activated == false)
			{
				return;
			}
			int objectMask = joinMem.objectMask;
			// Requires the head's tail to be registered. If it is not, collectorPartial is null
			// and reading its head throws.
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, partial.tail);
			IlrCollection ilrCollection = (IlrCollection)collectorPartial.head;
			ilrCollection.AddElement(partial.head);
			// The join memory's objectMask serves as the mask for whatever event Propagate sends.
			Propagate(collectorPartial, objectMask, true);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdatePartial(IlrPartial partial, bool flag)
		{
			if (activated == false)
			{
				return;
			}
			int objectMask = joinMem.objectMask;
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, partial.tail);
			IlrCollection ilrCollection = (IlrCollection)collectorPartial.head;
			// The head changed in place, so the collection is told to update that element, and the
			// caller's flag is passed on.
			ilrCollection.UpdateElement(partial.head);
			Propagate(collectorPartial, objectMask, flag);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials)
		{
			if (activated == false)
			{
				return;
			}
			int objectMask = joinMem.objectMask;
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, partial.tail);
			IlrCollection ilrCollection = (IlrCollection)collectorPartial.head;
			ilrCollection.RemoveElement(partial.head);
			Propagate(collectorPartial, objectMask, true);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CollectPartial(IlrPartial partial, IlrSubPartial subPartials)
		{
		}
		/// <summary>
		/// The masked head variants only change the collection and send nothing. Evaluation is left
		/// to the tail events, which call Propagate without touching the collection.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddPartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			if (activated == false)
			{
				return;
			}
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, partial.tail);
			IlrCollection ilrCollection = (IlrCollection)collectorPartial.head;
			ilrCollection.AddElement(partial.head);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdatePartial(IlrPartial partial, bool flag, int mask)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemovePartial(IlrPartial partial, IlrSubPartial subPartials, int mask)
		{
			if (activated == false)
			{
				return;
			}
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, partial.tail);
			IlrCollection ilrCollection = (IlrCollection)collectorPartial.head;
			ilrCollection.RemoveElement(partial.head);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailAdded(IlrPartial tail, int mask)
		{
			if (activated == false)
			{
				return;
			}
			CreateCollector(tail);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailAdded(IlrPartial tail, IlrSubPartial subPartials, int mask)
		{
			if (activated == false)
			{
				return;
			}
			// Propagates the collector already built for this tail without changing its
			// collection.
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, tail);
			Propagate(collectorPartial, mask, true);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailUpdated(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
		{
			if (activated == false)
			{
				return;
			}
			IlrPartial collectorPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Get(partialTable, tail);
			Propagate(collectorPartial, mask, flag);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailRemoved(IlrPartial tail, IlrSubPartial subPartials)
		{
			if (activated == false)
			{
				return;
			}
			// The collector leaves the table before any downstream removal. One that was never
			// stored because its tests failed is dropped without an event.
			IlrPartial ilrPartial = (IlrPartial)ILOG.J2CsMapping.Collections.Collections.Remove(partialTable, tail);
			if (IsInMemory(ilrPartial))
			{
				RemoveElement(ilrPartial);
				ilrPartial.previous = null;
				ilrPartial.next = null;
				SendRemove(ilrPartial);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailReleased(IlrPartial tail)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TailCollected(IlrPartial partial, IlrSubPartial subPartials)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreBetaMem(this);
		}
	}
}
