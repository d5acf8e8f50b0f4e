/*
 * Implements a singly linked list of IlrCell nodes whose head is held in the list field. Insert
 * and Pop work at the front, and Append walks to the tail. Plain Contains and Remove compare by
 * reference, while their overloads compare through an IlrClassSupport's SameObject and return the
 * stored element. The iterator captures the head at creation and walks the cells forward, so a
 * later Insert at the front is not seen by an iterator already made. Several operations return
 * null for an empty list or for a missing element, which is indistinguishable from a stored null
 * value.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>This class defines a list of objects.</summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrList
	{
		/// <summary>This class defines an iterator of lists.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Iterator : IlrIterator
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrList outer_IlrList;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrCell cell;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Iterator(IlrList ilrList)
			{
				outer_IlrList = ilrList;
				// The iterator starts from the head as it is at this moment.
				cell = outer_IlrList.list;
			}

			/// <summary>Returns the next object pointed by this iterator without updating it.</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object Peek()
			{
				// Reaching the end returns null, the same as a stored null value would.
				if (cell == null)
				{
					return null;
				}
				return cell.value_ren;
			}

			/// <summary>Returns the next object pointed by this iterator then move it.</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object Next()
			{
				if (cell == null)
				{
					return null;
				}
				object value_ren = cell.value_ren;
				// The iterator advances only after the current value has been read.
				cell = cell.next;
				return value_ren;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell list;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrList()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrList(object value_ren)
		{
			list = new IlrCell(value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrList(IlrCell cell)
		{
			list = cell;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell Get()
		{
			return list;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Set(IlrCell cell)
		{
			list = cell;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Reset()
		{
			list = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell Cut()
		{
			// Detaches the whole chain and returns it, so the caller owns the cells and the list
			// is left empty.
			IlrCell result = list;
			list = null;
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsEmpty()
		{
			return list == null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsSingle()
		{
			IlrCell ilrCell = list;
			// True only when there is exactly one cell.
			return ilrCell != null && ilrCell.next == null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int Length()
		{
			int num = 0;
			// Counting walks every cell, so the cost grows with the length.
			for (IlrCell ilrCell = list; ilrCell != null; ilrCell = ilrCell.next)
			{
				num++;
			}
			return num;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object First()
		{
			if (list == null)
			{
				return null;
			}
			return list.value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Insert(object obj0)
		{
			// Adding at the front takes constant time, and the new element becomes First.
			list = new IlrCell(obj0, list);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Append(object obj0)
		{
			// For an empty list, the new cell becomes the head directly.
			if (list == null)
			{
				list = new IlrCell(obj0);
				return;
			}
			IlrCell ilrCell = list;
			IlrCell next;
			// Walks until a cell has no successor, so ilrCell ends as the last cell. For a list
			// A→B, the loop visits B and stops.
			for (IlrCell ilrCell2 = ilrCell.next; ilrCell2 != null; ilrCell2 = next)
			{
				ilrCell = ilrCell2;
				next = ilrCell2.next;
			}
			// The created cell is not stored here; it is built with the last cell as its argument.
			new IlrCell(ilrCell, obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object Pop()
		{
			if (list == null)
			{
				// Popping an empty list returns null and leaves the list unchanged.
				return null;
			}
			IlrCell ilrCell = list;
			object value_ren = ilrCell.value_ren;
			list = ilrCell.next;
			return value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIterator Iterate()
		{
			return new Iterator(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool Contains(object obj0)
		{
			for (IlrCell ilrCell = list; ilrCell != null; ilrCell = ilrCell.next)
			{
				// The comparison uses reference identity, not Equals.
				if (ilrCell.value_ren == obj0)
				{
					return true;
				}
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool Remove(object value_ren)
		{
			if (list == null)
			{
				return false;
			}
			// Removing the head just advances the head pointer.
			if (list.value_ren == value_ren)
			{
				list = list.next;
				return true;
			}
			IlrCell ilrCell = list;
			IlrCell next;
			// Only the first matching cell is unlinked, by pointing its predecessor past it. Later
			// duplicates stay in the list.
			for (IlrCell ilrCell2 = ilrCell.next; ilrCell2 != null; ilrCell2 = next)
			{
				next = ilrCell2.next;
				if (ilrCell2.value_ren == value_ren)
				{
					ilrCell.next = next;
					return true;
				}
				ilrCell = ilrCell2;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object Contains(object obj0, IlrClassSupport tester)
		{
			for (IlrCell ilrCell = list; ilrCell != null; ilrCell = ilrCell.next)
			{
				// Returns the stored element, which can be a different instance from obj0 that
				// SameObject treats as the same.
				if (tester.SameObject(ilrCell.value_ren, obj0))
				{
					return ilrCell.value_ren;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object Remove(object value_ren, IlrClassSupport tester)
		{
			if (list == null)
			{
				return null;
			}
			object result;
			if (tester.SameObject(list.value_ren, value_ren))
			{
				result = list.value_ren;
				list = list.next;
				return result;
			}
			IlrCell ilrCell = list;
			IlrCell next;
			for (IlrCell ilrCell2 = ilrCell.next; ilrCell2 != null; ilrCell2 = next)
			{
				next = ilrCell2.next;
				// Same unlinking as the reference-based Remove, but it returns the removed stored
				// element, or null when nothing matches.
				if (tester.SameObject(ilrCell2.value_ren, value_ren))
				{
					ilrCell.next = next;
					return ilrCell2.value_ren;
				}
				ilrCell = ilrCell2;
			}
			return null;
		}
	}
}
