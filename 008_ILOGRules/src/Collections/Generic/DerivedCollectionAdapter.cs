using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Read-only view of a collection of <typeparamref name="TDerived"/> as a collection of its base
	/// type <typeparamref name="TBase"/>.
	/// </summary>
	public class DerivedCollectionAdapter<TBase, TDerived> : ICollection<TBase>
		where TDerived : TBase
	{
		/// <summary>
		/// Wrapped, not copied: later changes to the collection show through this view.
		/// </summary>
		private readonly ICollection<TDerived> _collection;

		public DerivedCollectionAdapter(ICollection<TDerived> collection)
		{
			_collection = collection;
		}

		public int Count
		{
			get { return _collection.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public bool Contains(TBase item)
		{
			// Items that are not TDerived, null included, give false without consulting the
			// collection.
			return item is TDerived && _collection.Contains((TDerived)item);
		}

		public void CopyTo(TBase[] array, int arrayIndex)
		{
			// No size check up front: a short array throws partway, after the earlier items are
			// already written.
			foreach (TDerived item in _collection)
			{
				array[arrayIndex++] = item;
			}
		}

		public IEnumerator<TBase> GetEnumerator()
		{
			foreach (TDerived item in _collection)
			{
				yield return item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// All changes throw NotSupportedException.
		/// </summary>
		public void Add(TBase item)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Remove(TBase item)
		{
			throw new NotSupportedException();
		}
	}
}
