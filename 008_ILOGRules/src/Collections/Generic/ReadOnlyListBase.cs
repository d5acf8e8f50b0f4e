using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Base class of the lists that are read only for their users; subclasses change them through
	/// the protected <see cref="InnerList"/>.
	/// </summary>
	public abstract class ReadOnlyListBase<T> : IList<T>, IList
	{
		/// <summary>
		/// Subclasses fill the list through InnerList; that path skips ValidateList, so writing to
		/// it triggers no rebuild.
		/// </summary>
		private readonly List<T> _innerList = new List<T>();

		protected List<T> InnerList
		{
			get { return _innerList; }
		}

		/// <summary>
		/// Called before each read of the list, so that a subclass can rebuild it when it is out
		/// of date.
		/// </summary>
		protected virtual void ValidateList(List<T> list)
		{
		}

		/// <summary>
		/// Every public read goes through here, so ValidateList runs once per call, including each
		/// indexer read; it should be cheap when the list is up to date.
		/// </summary>
		private List<T> Items
		{
			get
			{
				ValidateList(_innerList);
				return _innerList;
			}
		}

		public int Count
		{
			get { return Items.Count; }
		}

		public T this[int index]
		{
			get { return Items[index]; }
		}

		public bool Contains(T item)
		{
			return Items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return Items.IndexOf(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			Items.CopyTo(array, arrayIndex);
		}

		public T[] ToArray()
		{
			return Items.ToArray();
		}

		public IEnumerator<T> GetEnumerator()
		{
			// If a read made during this enumeration lets ValidateList change the list, the open
			// List<T> enumerator throws InvalidOperationException.
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		T IList<T>.this[int index]
		{
			get { return Items[index]; }
			set { throw new NotSupportedException(); }
		}

		object IList.this[int index]
		{
			get { return Items[index]; }
			set { throw new NotSupportedException(); }
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Not fixed size, because the subclass can still grow or shrink the list.
		/// </summary>
		bool IList.IsFixedSize
		{
			get { return false; }
		}

		void IList<T>.Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

		void IList<T>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		void ICollection<T>.Add(T item)
		{
			throw new NotSupportedException();
		}

		void ICollection<T>.Clear()
		{
			throw new NotSupportedException();
		}

		bool ICollection<T>.Remove(T item)
		{
			throw new NotSupportedException();
		}

		int IList.Add(object value)
		{
			throw new NotSupportedException();
		}

		void IList.Clear()
		{
			throw new NotSupportedException();
		}

		bool IList.Contains(object value)
		{
			// Values that are not T, null included, give false here and -1 in IndexOf.
			return value is T && Items.Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return value is T ? Items.IndexOf((T)value) : -1;
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		void IList.Remove(object value)
		{
			throw new NotSupportedException();
		}

		void IList.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)Items).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)Items).SyncRoot; }
		}
	}
}
