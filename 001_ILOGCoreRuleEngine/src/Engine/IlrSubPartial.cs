/*
 * Holds the partials of a list, each in a cell, and finds or unlinks the first one whose head
 * matches a given object. One pair of methods compares heads by reference; the other pair uses the
 * SameObject test of an IlrClassSupport.
 */
using ILOG.J2CsMapping.Util;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using Thread = System.Threading.Thread;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSubPartial: IlrList
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal  IlrSubPartial()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial GetHead(object head)
		{
			for (IlrCell cell = this.Get(); cell != null; cell = cell.next)
			{
				IlrPartial partial_ren = (IlrPartial)cell.value_ren;
				if (object.ReferenceEquals(partial_ren.head, head))
				{
					return partial_ren;
				}
			}
			return null;
		}
		/// <summary>
		/// Unlinks the first matching cell, either by pointing its predecessor past it or, when it
		/// is first, through Set on the list. Returns that cell's partial, or null when none
		/// matches. The == on object operands compares references, as in GetHead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial RemoveHead(object head)
		{
			IlrCell prevCell = null;
			for (IlrCell cell = this.Get(); cell != null; cell = cell.next)
			{
				IlrCell nextCell = cell.next;
				IlrPartial partial_ren = (IlrPartial)cell.value_ren;
				if (partial_ren.head == head)
				{
					IlrCell prevCell_0;
					if ((prevCell_0 = prevCell) != null)
					{
						prevCell_0.next = nextCell;
					}
					else
					{
						this.Set(nextCell);
					}
					return partial_ren;
				}
				prevCell = cell;
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial GetHead(object head, IlrClassSupport clazz)
		{
			for (IlrCell cell = this.Get(); cell != null; cell = cell.next)
			{
				IlrPartial partial_ren = (IlrPartial)cell.value_ren;
				if (clazz.SameObject(partial_ren.head, head))
				{
					return partial_ren;
				}
			}
			return null;
		}
		/// <summary>
		/// Same unlinking as the reference-based RemoveHead, but a head matches when
		/// clazz.SameObject accepts it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial RemoveHead(object head, IlrClassSupport clazz)
		{
			IlrCell prevCell = null;
			for (IlrCell cell = this.Get(); cell != null; cell = cell.next)
			{
				IlrCell nextCell = cell.next;
				IlrPartial partial_ren = (IlrPartial)cell.value_ren;
				if (clazz.SameObject(partial_ren.head, head))
				{
					IlrCell prevCell_0;
					if ((prevCell_0 = prevCell) != null)
					{
						prevCell_0.next = nextCell;
					}
					else
					{
						this.Set(nextCell);
					}
					return partial_ren;
				}
				prevCell = cell;
			}
			return null;
		}
	}
}
