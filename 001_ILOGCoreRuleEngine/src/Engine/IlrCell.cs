/*
 * A singly linked list cell that holds one value and a link to the next cell.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Util;


namespace ILOG.CoreRuleEngine.Engine 
{
	/// <exclude/>
	/// <summary>
	/// A basic cell for linked lists.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCell
	{
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object value_ren;
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell next;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell(object value_ren) 
		{
			this.value_ren = value_ren;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell(object value_ren, IlrCell next) 
		{
			this.value_ren = value_ren;
			this.next = next;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCell(IlrCell previous, object value_ren) 
		{
			this.value_ren = value_ren;
			// The new cell is appended by overwriting previous.next, so whatever previous linked
			// to before is no longer reachable from it.
			previous.next = this;
		}
	}
}
