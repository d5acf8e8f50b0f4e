using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Base class of the strongly typed collections: read access is public, changes go through the
	/// protected <see cref="InnerList"/>.
	/// </summary>
	public abstract class CollectionBase<T> : ICollection<T>, ICollection
	{
		/// <summary>
		/// Not copied: a list passed to the constructor stays shared with the caller, and its
		/// changes show here.
		/// </summary>
		private readonly List<T> _innerList;

		protected CollectionBase()
			: this(new List<T>())
		{
		}

		protected CollectionBase(List<T> innerList)
		{
			_innerList = innerList;
		}

		protected List<T> InnerList
		{
			get { return _innerList; }
		}

		public int Count
		{
			get { return _innerList.Count; }
		}

		/// <summary>
		/// Read only; an index out of range throws from List&lt;T&gt;.
		/// </summary>
		public T this[int index]
		{
			get { return _innerList[index]; }
		}

		public T[] ToArray()
		{
			return _innerList.ToArray();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		/// <summary>
		/// Reported as read-only to users, while Add, Clear and Remove are still reached through an
		/// ICollection&lt;T&gt; cast.
		/// </summary>
		bool ICollection<T>.IsReadOnly
		{
			get { return true; }
		}

		void ICollection<T>.Add(T item)
		{
			_innerList.Add(item);
		}

		void ICollection<T>.Clear()
		{
			_innerList.Clear();
		}

		bool ICollection<T>.Contains(T item)
		{
			return _innerList.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_innerList.CopyTo(array, arrayIndex);
		}

		bool ICollection<T>.Remove(T item)
		{
			return _innerList.Remove(item);
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			((ICollection)_innerList).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Not synchronized; callers that lock must use the inner list's SyncRoot.
		/// </summary>
		object ICollection.SyncRoot
		{
			get { return ((ICollection)_innerList).SyncRoot; }
		}
	}
}
