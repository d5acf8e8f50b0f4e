/*
 * Records, for each object, which partials support it logically, and retracts the object once the
 * last support is gone. The map sends each object either to an IlrList of supporting partials or
 * to the shared STATED_LINKS marker for objects that are stated. Each partial carries a property
 * keyed by this manager that lists the objects it supports, so links can be undone from either
 * side. StateLogical turns a logical object into a stated one by dropping its supports, and
 * RemoveAllLogicals drops every support a partial gives.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class IlrLogicalManager
	{
		/// <summary>
		/// Only the identity of this list is used, never its contents. Every stated object maps to
		/// this same instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IlrList STATED_LINKS;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrEngine engine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary map;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrList GetStatedLinks()
		{
			return STATED_LINKS;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsStatedLinks(IlrList link)
		{
			// A null value means the object is not in the map, and it is treated like a stated
			// object, so link changes for unknown objects do nothing.
			return link == null || link == STATED_LINKS;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLogicalManager(IlrEngine engine_0)
		{
			map = new Hashtable();
			engine = engine_0;
			STATED_LINKS = new IlrList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ResetMemory()
		{
			map.Clear();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NewLogical(object obj0, IlrPartial partial)
		{
			IlrList ilrList = new IlrList();
            // Any existing entry for obj0 is replaced by a fresh support list.
            Collections.Put(map, obj0, ilrList);
			ilrList.Insert(partial);
			// Records the reverse link on the partial, creating its object list on first use.
			IlrPropertyCell prop = partial.GetProp(this);
			if (prop == null)
			{
				IlrList ilrList2 = new IlrList();
				ilrList2.Insert(obj0);
				partial.AddProp(this, ilrList2);
			}
			else
			{
				((IlrList)prop.value_ren).Insert(obj0);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NewLogical(object obj0)
		{
            Collections.Put(map, obj0, GetStatedLinks());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DeleteLogical(object obj0)
		{
            IlrList ilrList = (IlrList)Collections.Remove(map, obj0);
			// Stated or unknown objects have no partials to unlink.
			if (IsStatedLinks(ilrList))
			{
				return;
			}
			for (IlrCell ilrCell = ilrList.Cut(); ilrCell != null; ilrCell = ilrCell.next)
			{
				IlrPartial ilrPartial = (IlrPartial)ilrCell.value_ren;
				IlrPropertyCell prop = ilrPartial.GetProp(this);
				if (prop != null)
				{
					((IlrList)prop.value_ren).Remove(obj0);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object IsLogical(object obj0)
		{
			// Scans every key linearly, comparing hashes first and then Equals. It returns the
			// stored key, not obj0. Stated objects are keys too, so they are also found.
			IIterator iterator = new IteratorAdapter(((ExtendedCollectionBase)new ListSet(map.Keys)).GetEnumerator());
			while (iterator.HasNext())
			{
				object obj1 = iterator.Next();
				if (obj1.GetHashCode() == obj0.GetHashCode() && obj1.Equals(obj0))
				{
					return obj1;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddLogicalLink(object obj0, IlrPartial partial)
		{
            IlrList ilrList = (IlrList)Collections.Get(map, obj0);
			if (IsStatedLinks(ilrList))
			{
				return;
			}
			ilrList.Insert(partial);
			IlrPropertyCell prop = partial.GetProp(this);
			if (prop == null)
			{
				IlrList ilrList2 = new IlrList();
				ilrList2.Insert(obj0);
				partial.AddProp(this, ilrList2);
			}
			else
			{
				((IlrList)prop.value_ren).Insert(obj0);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveLogicalLink(object obj0, IlrPartial partial)
		{
            IlrList ilrList = (IlrList)Collections.Get(map, obj0);
			// Retraction happens only if this partial was actually linked and was the last one.
			// For an object supported by P1 and P2, removing P1 keeps it, and removing P2 then
			// retracts it.
			if (!IsStatedLinks(ilrList) && ilrList.Remove(partial) && ilrList.IsEmpty())
			{
				engine.context.InternalRetract(obj0);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void StateLogical(object obj0)
		{
            IlrList ilrList = (IlrList)Collections.Get(map, obj0);
            // The entry is overwritten before the check, so even a previously unknown object
            // becomes stated.
            Collections.Put(map, obj0, GetStatedLinks());
			if (IsStatedLinks(ilrList))
			{
				return;
			}
			// Once stated, the object no longer depends on its partials, so each partial's reverse
			// link to it is removed.
			for (IlrCell ilrCell = ilrList.Cut(); ilrCell != null; ilrCell = ilrCell.next)
			{
				IlrPartial ilrPartial = (IlrPartial)ilrCell.value_ren;
				IlrPropertyCell prop = ilrPartial.GetProp(this);
				if (prop != null)
				{
					((IlrList)prop.value_ren).Remove(obj0);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveAllLogicals(IlrPartial partial)
		{
			// The property is detached from the partial first. Each object it supported then loses
			// this partial and may be retracted.
			IlrPropertyCell ilrPropertyCell = partial.RemoveProp(this);
			if (ilrPropertyCell == null)
			{
				return;
			}
			IlrList ilrList = (IlrList)ilrPropertyCell.value_ren;
			for (IlrCell ilrCell = ilrList.Cut(); ilrCell != null; ilrCell = ilrCell.next)
			{
				RemoveLogicalLink(ilrCell.value_ren, partial);
			}
		}
	}
}
