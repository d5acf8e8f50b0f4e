/*
 * Keeps items in a list together with a hash table that maps each item's key to the item, where
 * the key comes from the delegate given at construction. Add, Remove and Clear change both
 * structures together, so the two stay in step. Contains and the key indexer read only the table,
 * while positional access reads only the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.BusinessModel
{
	public class IndexedCollection<T> : CollectionBase<T>
	{
		private readonly HybridDictionary _indexTable = new HybridDictionary();
		private readonly Func<T, object> _indexer;

		public IndexedCollection(Func<T, object> indexer)
			: this(indexer, null)
		{
		}

		/// <summary>
		/// The delegate is required. A null items collection just leaves the collection empty, and
		/// any items given go through Add, so duplicate keys in them collapse.
		/// </summary>
		public IndexedCollection(Func<T, object> indexer, ICollection<T> items)
		{
			if(indexer == null)
			{
				throw new ArgumentNullException("indexer");
			}
			_indexer = indexer;
			if(items != null)
			{
				AddRange(items);
			}
		}

		public bool Contains(T item)
		{
			return IndexTable.Contains(_indexer(item));
		}

		public T this[object index]
		{
			// For a key that is not in the table, the HybridDictionary returns null.
			get { return (T)_indexTable[index]; }
		}

		protected IDictionary IndexTable
		{
			get { return _indexTable; }
		}

		internal void Clear()
		{
			InnerList.Clear();
			_indexTable.Clear();
		}

		internal virtual bool Remove(T item)
		{
			// The item is found in the list by equality and removed first; its key is dropped from
			// the table only if that removal succeeded.
			if (InnerList.Remove(item))
			{
				_indexTable.Remove(_indexer(item));
				return true;
			}
			return false;
		}

		internal virtual void Add(T item)
		{
			object index = _indexer(item);
			// A duplicate key keeps the old item's place. For example, with "A" at index 0 and "B"
			// at index 1, adding a new "A" puts it at index 0 and the count stays 2.
			if (_indexTable.Contains(index))
			{
				//added here to implement override semantics when adding an element
				//in a collection
				T oldItem = (T)_indexTable[index];
				int position = InnerList.IndexOf(oldItem);
				InnerList[position] = item;
				_indexTable[index] = item;
			}
			else
			{
				InnerList.Add(item);
				_indexTable.Add(index, item);
			}
		}

		internal void AddRange(ICollection<T> items)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}
	}

}
