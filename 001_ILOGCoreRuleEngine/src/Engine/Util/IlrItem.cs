/*
 * Base class giving an object a small property list: a singly linked chain of IlrPropertyCell
 * entries keyed by reference, newest first. Lookup and removal act on the first cell whose key is
 * the same object, so a key added twice hides the older cell until the newer one is removed. The
 * transient pair pushes a cell and pops it only if it is still at the head.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine.Util
{

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class IlrItem
	{
        /// <summary>
        /// Head of the chain; null while there are no properties.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPropertyCell cell;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrItem()
		{
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyCell AddProp(object key, object value_ren)
		{
			IlrPropertyCell newCell = new IlrPropertyCell(key, value_ren);
			newCell.next = this.cell;
			this.cell = newCell;
			return newCell;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyCell RemoveProp(object key)
		{
			IlrPropertyCell current = this.cell;
			IlrPropertyCell previous = null;
			while (current != null)
			{
				// Keys are typed object, so == compares references.
				if (current.key == key)
				{
					if (previous != null)
					{
						previous.next = current.next;
					}
					else
					{
						this.cell = current.next;
					}
					return current;
				}
				previous = current;
				current = current.next;
			}
			return null;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyCell GetProp(object key)
		{
			IlrPropertyCell current = this.cell;
			while (current != null)
			{
				if (current.key == key)
				{
					return current;
				}
				current = current.next;
			}
			return null;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTransientProp(object key, object value_ren)
		{
			IlrPropertyCell newCell = new IlrPropertyCell(key, value_ren);
			newCell.next = this.cell;
			this.cell = newCell;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object RemoveTransientProp(object key)
		{
			IlrPropertyCell current = this.cell;
			// Returns null and changes nothing when the head has another key, for example when a
			// property was added after the transient one.
			if (current == null || current.key != key)
			{
				return null;
			}
			this.cell = current.next;
			return current.value_ren;
		}
	}
}
