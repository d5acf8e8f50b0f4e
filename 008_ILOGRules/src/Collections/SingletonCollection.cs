using System;
using System.Collections;

namespace ILOG.Rules.Collections
{
	/// <summary>
	/// A read-only collection of exactly one item.
	/// </summary>
	public class SingletonCollection : ICollection
	{
		private readonly object _item;

		public SingletonCollection(object item)
		{
			_item = item;
		}

		public int Count
		{
			// Always 1, even when the item is null.
			get { return 1; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public void CopyTo(Array array, int index)
		{
			// Writes the one item at index; Array.SetValue checks the bounds and the element type.
			array.SetValue(_item, index);
		}

		public IEnumerator GetEnumerator()
		{
			// Each call returns a fresh enumerator over a one-element array.
			return new object[] { _item }.GetEnumerator();
		}
	}
}
