// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// Typed set that enumerates its elements in insertion order (java.util.LinkedHashSet&lt;T&gt;).
	/// </summary>
	[Serializable]
	public class ListSet<T> : Collection<T>, ISet<T>
	{
		public ListSet(IEnumerable<T> items)
		{
			AddAll(items);
		}

		public new bool Add(T item)
		{
			if (Contains(item))
				return false;
			base.Add(item);
			return true;
		}

		public bool AddAll(IEnumerable<T> items)
		{
			bool changed = false;
			foreach (T item in items)
				changed |= Add(item);
			return changed;
		}

		protected override void InsertItem(int index, T item)
		{
			if (!Contains(item))
				base.InsertItem(index, item);
		}

		protected override void SetItem(int index, T item)
		{
			int at = IndexOf(item);
			if (at < 0 || at == index)
				base.SetItem(index, item);
		}
	}
}
