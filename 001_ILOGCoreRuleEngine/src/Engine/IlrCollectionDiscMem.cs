/*
 * Holds the discrimination memory for objects enumerated from a navigated collection. It fills
 * memory with the elements that are non-null, of the tested type and pass Evaluate. It checks
 * whether an element is enumerated, using support.SameObject. When the context changes it re-scans
 * the collection against the previously held list, sending an update for each object found there
 * and an add for each new one.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrCollectionDiscMem : IlrCustomDiscMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCollectionDiscMem(IlrEngine engine, IlrDiscNode discNode)
			: base(engine, discNode)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreDiscMem(this);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InitMemory()
		{
			IlrMatchContext env = engine.matchContext;
			object navigatedObject = GetNavigatedObject();
			// With no navigated object the memory is left as it is.
			if (navigatedObject == null)
			{
				return;
			}
			// The navigated object must be an ICollection, or this cast throws.
			IIterator iterator = new IteratorAdapter(((System.Collections.ICollection)navigatedObject).GetEnumerator());
			while (iterator.HasNext())
			{
				object obj = iterator.Next();
				// Null elements and elements that fail the type tester are skipped before Evaluate
				// runs.
				if (obj != null && tester.IsInstance(obj))
				{
					if (Evaluate(env, obj))
					{
						memory.Insert(obj);
					}
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override bool IsObjectEnumerated(object arg, object element)
		{
			if (arg == null)
			{
				return false;
			}
			IIterator iterator = new IteratorAdapter(((System.Collections.ICollection)arg).GetEnumerator());
			while (iterator.HasNext())
			{
				object target = iterator.Next();
				// Matching goes through support.SameObject instead of Equals, so the sameness rule
				// is whatever support defines.
				if (support.SameObject(element, target))
				{
					return true;
				}
			}
			return false;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateContext(object arg, IlrList oldlist, bool flag)
		{
			IlrMatchContext env = engine.matchContext;
			if (arg == null)
			{
				return;
			}
			IIterator iterator = new IteratorAdapter(((System.Collections.ICollection)arg).GetEnumerator());
			while (iterator.HasNext())
			{
				object obj = iterator.Next();
				if (obj != null && tester.IsInstance(obj))
				{
					if (Evaluate(env, obj))
					{
						// An element found in the old list is taken out of it, and the stored
						// object from that list is kept and sent as an update. Anything not found
						// is sent as an add and then stored.
						object obj2 = oldlist.Remove(obj, support);
						if (obj2 != null)
						{
							memory.Insert(obj2);
							SendUpdate(obj2, flag);
						}
						else
						{
							SendAdd(obj);
							memory.Insert(obj);
						}
					}
				}
			}
		}
	}
}
