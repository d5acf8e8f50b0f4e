// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Set kept in the natural order of its elements (java.util.TreeSet): elements that compare
	/// equal count as the same element.
	/// </summary>
	[Serializable]
	public class SortedSet : ExtendedCollectionBase, ISet
	{
		private readonly ArrayList items = new ArrayList();

		public override int Count
		{
			get { return items.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public override bool Add(object item)
		{
			int index = items.BinarySearch(item);
			if (index >= 0)
				return false;
			items.Insert(~index, item);
			return true;
		}

		public override bool Contains(object item)
		{
			return items.BinarySearch(item) >= 0;
		}

		public override bool Remove(object item)
		{
			int index = items.BinarySearch(item);
			if (index < 0)
				return false;
			items.RemoveAt(index);
			return true;
		}

		public override void Clear()
		{
			items.Clear();
		}
	}
}
