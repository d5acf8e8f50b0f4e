// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Java collection operations (java.util.Collection, List, Map, Collections) over .NET
	/// collections, in the argument order of the converted code: Contains(item, collection),
	/// AddAll(source, target), everything else target first. Maps answer null for a missing key
	/// and Put/Remove return the previous value, as in Java.
	/// </summary>
	public class Collections
	{
		public static readonly IList EMPTY_LIST = ArrayList.ReadOnly(new ArrayList());

		public static readonly ISet EMPTY_SET = new HashedSet { readOnly = true };

		protected Collections()
		{
		}

		/// <summary>Adds an item; false when a set already holds it.</summary>
		public static bool Add(object collection, object item)
		{
			if (collection is IExtendedCollection)
				return ((IExtendedCollection)collection).Add(item);
			if (collection is IList)
			{
				((IList)collection).Add(item);
				return true;
			}
			object added = Invoke(collection, "Add", item);
			return !(added is bool) || (bool)added;
		}

		public static bool Add<T, E>(ICollection<T> collection, E item) where E : T
		{
			if ((collection is System.Collections.Generic.ISet<T> || collection is Generics.ISet<T>) && collection.Contains(item))
				return false;
			collection.Add(item);
			return true;
		}

		/// <summary>Adds every element of source to target (source first).</summary>
		public static bool AddAll(object source, object target)
		{
			bool changed = false;
			foreach (object item in ToArray(source))
				changed |= Add(target, item);
			return changed;
		}

		/// <summary>Inserts every element of source into the list at index.</summary>
		public static bool AddAll(object list, int index, object source)
		{
			object[] items = ToArray(source);
			for (int i = 0; i < items.Length; i++)
				((IList)list).Insert(index + i, items[i]);
			return items.Length > 0;
		}

		public static void Clear(object collection)
		{
			if (collection is IList)
				((IList)collection).Clear();
			else if (collection is IDictionary)
				((IDictionary)collection).Clear();
			else if (collection is IExtendedCollection)
				((IExtendedCollection)collection).Clear();
			else
				Invoke(collection, "Clear");
		}

		public static void Clear<T>(ICollection<T> collection)
		{
			collection.Clear();
		}

		/// <summary>Whether the collection (or the keys of a map) holds the item (item first).</summary>
		public static bool Contains(object item, object collection)
		{
			if (collection is IExtendedCollection)
				return ((IExtendedCollection)collection).Contains(item);
			if (collection is IList)
				return ((IList)collection).Contains(item);
			if (collection is IDictionary)
				return item != null && ((IDictionary)collection).Contains(item);
			foreach (object element in (IEnumerable)collection)
				if (object.Equals(element, item))
					return true;
			return false;
		}

		public static bool ContainsAll(object collection, object items)
		{
			foreach (object item in (IEnumerable)items)
				if (!Contains(item, collection))
					return false;
			return true;
		}

		/// <summary>Removes one occurrence of the item; false when it was not there.</summary>
		public static bool Remove(object collection, object item)
		{
			if (collection is IExtendedCollection)
				return ((IExtendedCollection)collection).Remove(item);
			IList list = collection as IList;
			if (list == null)
				return (bool)Invoke(collection, "Remove", item);
			int index = list.IndexOf(item);
			if (index < 0)
				return false;
			list.RemoveAt(index);
			return true;
		}

		public static bool Remove<T>(ICollection<T> collection, T item)
		{
			return collection.Remove(item);
		}

		/// <summary>Removes a key from a map and returns its previous value, or null.</summary>
		public static object Remove(IDictionary map, object key)
		{
			object old = Get(map, key);
			if (key != null)
				map.Remove(key);
			return old;
		}

		public static V Remove<K, V>(IDictionary<K, V> map, K key)
		{
			V old = Get(map, key);
			if (key != null)
				map.Remove(key);
			return old;
		}

		/// <summary>Removes every occurrence of each of the items.</summary>
		public static bool RemoveAll(object collection, object items)
		{
			bool changed = false;
			foreach (object item in ToArray(items))
				while (Remove(collection, item))
					changed = true;
			return changed;
		}

		/// <summary>Removes the element at index and returns it.</summary>
		public static object RemoveAt(object list, int index)
		{
			object old = ((IList)list)[index];
			((IList)list).RemoveAt(index);
			return old;
		}

		public static T RemoveAt<T>(IList<T> list, int index)
		{
			T old = list[index];
			list.RemoveAt(index);
			return old;
		}

		/// <summary>The value mapped to the key, or null when there is none.</summary>
		public static object Get(object map, object key)
		{
			return key == null ? null : ((IDictionary)map)[key];
		}

		public static V Get<K, V>(IDictionary<K, V> map, K key)
		{
			V value;
			return key != null && map.TryGetValue(key, out value) ? value : default(V);
		}

		/// <summary>Maps the key to the value and returns the previous value, or null.</summary>
		public static object Put(object map, object key, object value)
		{
			object old = Get(map, key);
			((IDictionary)map)[key] = value;
			return old;
		}

		public static V Put<K, V>(IDictionary<K, V> map, K key, V value)
		{
			V old = Get(map, key);
			map[key] = value;
			return old;
		}

		/// <summary>Copies every mapping of source into target (target first).</summary>
		public static void PutAll(object target, object source)
		{
			foreach (DictionaryEntry entry in (IDictionary)source)
				Put(target, entry.Key, entry.Value);
		}

		/// <summary>The mappings of a sorted map whose keys sort before toKey, in the map's order.</summary>
		public static IDictionary HeadMap(SortedList map, object toKey)
		{
			SortedList head = (SortedList)map.Clone();
			if (!head.ContainsKey(toKey))
				head.Add(toKey, null);
			for (int i = head.Count - 1, end = head.IndexOfKey(toKey); i >= end; i--)
				head.RemoveAt(i);
			return head;
		}

		public static object[] ToArray(object collection)
		{
			ArrayList items = new ArrayList();
			foreach (object item in (IEnumerable)collection)
				items.Add(item);
			return items.ToArray();
		}

		/// <summary>
		/// Java toArray(T[]): fills the given array when it is large enough (null after the last
		/// element), else a new array of the same element type.
		/// </summary>
		public static T[] ToArray<T>(object collection, T[] array)
		{
			object[] items = ToArray(collection);
			T[] result = array.Length >= items.Length ? array : (T[])Array.CreateInstance(array.GetType().GetElementType(), items.Length);
			Array.Copy(items, result, items.Length);
			if (result.Length > items.Length)
				result[items.Length] = default(T);
			return result;
		}

		/// <summary>Stable sort (as Java's); a null comparer means natural order.</summary>
		public static void Sort(object list, IComparer comparer)
		{
			IComparer order = comparer ?? Comparer.Default;
			object[] sorted = ToArray(list).OrderBy(o => o, Comparer<object>.Create(order.Compare)).ToArray();
			for (int i = 0; i < sorted.Length; i++)
				((IList)list)[i] = sorted[i];
		}

		public static void Sort<T>(IList<T> list, IComparer<T> comparer)
		{
			T[] sorted = list.OrderBy(o => o, comparer ?? Comparer<T>.Default).ToArray();
			for (int i = 0; i < sorted.Length; i++)
				list[i] = sorted[i];
		}

		/// <summary>Binary search in natural order: the index, or -(insertion point) - 1.</summary>
		public static int BinarySearch(object list, object key)
		{
			IList items = (IList)list;
			int low = 0, high = items.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;
				int cmp = Comparer.Default.Compare(items[mid], key);
				if (cmp == 0)
					return mid;
				if (cmp < 0)
					low = mid + 1;
				else
					high = mid - 1;
			}
			return -(low + 1);
		}

		/// <summary>Whether two lists hold equal elements in the same order.</summary>
		public static bool Equals(IList list1, IList list2)
		{
			if (list1 == list2)
				return true;
			if (list1 == null || list2 == null || list1.Count != list2.Count)
				return false;
			for (int i = 0; i < list1.Count; i++)
				if (!object.Equals(list1[i], list2[i]))
					return false;
			return true;
		}

		public static ReadOnlyCollection<T> SingletonList<T>(T item)
		{
			return new ReadOnlyCollection<T>(new T[] { item });
		}

		public static IList EmptyList()
		{
			return EMPTY_LIST;
		}

		public static ReadOnlyCollection<T> EmptyList<T>()
		{
			return new ReadOnlyCollection<T>(new T[0]);
		}

		public static ISet EmptySet()
		{
			return EMPTY_SET;
		}

		/// <summary>Read-only view of a list (a read-only copy of other collections).</summary>
		public static ICollection<T> UnmodifiableCollection<T>(ICollection<T> collection)
		{
			return new ReadOnlyCollection<T>(collection as IList<T> ?? new List<T>(collection));
		}

		/// <summary>A thread-safe map holding the mappings of the given one.</summary>
		public static IDictionary<K, V> SynchronizedMap<K, V>(IDictionary<K, V> map)
		{
			return new ConcurrentDictionary<K, V>(map);
		}

		/// <summary>Calls a public instance method by name (generic collections given as object).</summary>
		private static object Invoke(object target, string name, params object[] args)
		{
			foreach (MethodInfo method in target.GetType().GetMethods())
				if (method.Name == name && !method.IsStatic && method.GetParameters().Length == args.Length)
					return method.Invoke(target, args);
			throw new InvalidCastException(target.GetType() + " is not a collection with " + name);
		}
	}
}
