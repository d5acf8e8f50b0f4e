// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Hash set of objects (java.util.HashSet); null is a valid element. Two sets are equal when
	/// they hold the same elements.
	/// </summary>
	[Serializable]
	public class HashedSet : ExtendedCollectionBase, ISet
	{
		private readonly HashSet<object> items = new HashSet<object>();
		internal bool readOnly;

		public HashedSet()
		{
		}

		public HashedSet(ICollection items)
		{
			AddAll(items);
		}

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
			CheckWritable();
			return items.Add(item);
		}

		public override bool Contains(object item)
		{
			return items.Contains(item);
		}

		public override bool Remove(object item)
		{
			CheckWritable();
			return items.Remove(item);
		}

		public override void Clear()
		{
			CheckWritable();
			items.Clear();
		}

		protected void CheckWritable()
		{
			if (readOnly)
				throw new NotSupportedException("The set is read-only");
		}

		public override bool Equals(object other)
		{
			ISet set = other as ISet;
			if (set == null || set.Count != Count)
				return false;
			foreach (object item in set)
				if (!items.Contains(item))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 0;
			foreach (object item in items)
				hash += item == null ? 0 : item.GetHashCode();
			return hash;
		}
	}
}
