// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Base of the changeable collections: AddAll and the ICollection plumbing over the
	/// members that each collection supplies.
	/// </summary>
	[Serializable]
	public abstract class ExtendedCollectionBase : IExtendedCollection
	{
		public abstract int Count { get; }

		public abstract IEnumerator GetEnumerator();

		public abstract bool Add(object item);

		public abstract bool Contains(object item);

		public abstract bool Remove(object item);

		public abstract void Clear();

		public virtual bool AddAll(ICollection items)
		{
			bool changed = false;
			foreach (object item in items)
				changed |= Add(item);
			return changed;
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
			foreach (object item in this)
				array.SetValue(item, index++);
		}
	}
}
