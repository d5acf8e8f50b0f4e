using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Read-only view of a list of <typeparamref name="TDerived"/> as a list of its base type
	/// <typeparamref name="TBase"/>.
	/// </summary>
	public class DerivedListAdapter<TBase, TDerived> : IList<TBase>
		where TDerived : TBase
	{
		/// <summary>
		/// Wrapped, not copied: later changes to the list show through this view.
		/// </summary>
		private readonly IList<TDerived> _list;

		public DerivedListAdapter(IList<TDerived> list)
		{
			_list = list;
		}

		public TBase this[int index]
		{
			get { return _list[index]; }
			// Writes throw; the view is read-only.
			set { throw new NotSupportedException(); }
		}

		public int Count
		{
			get { return _list.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public int IndexOf(TBase item)
		{
			// Items that are not TDerived, null included, give -1 without consulting the list.
			return item is TDerived ? _list.IndexOf((TDerived)item) : -1;
		}

		public bool Contains(TBase item)
		{
			return IndexOf(item) != -1;
		}

		public void CopyTo(TBase[] array, int arrayIndex)
		{
			// No size check up front: a short array throws partway, after the earlier items are
			// already written.
			foreach (TDerived item in _list)
			{
				array[arrayIndex++] = item;
			}
		}

		public IEnumerator<TBase> GetEnumerator()
		{
			foreach (TDerived item in _list)
			{
				yield return item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Insert(int index, TBase item)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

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
