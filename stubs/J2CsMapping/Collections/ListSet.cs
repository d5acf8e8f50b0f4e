// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Hash set that enumerates its elements in insertion order (java.util.LinkedHashSet).
	/// </summary>
	[Serializable]
	public class ListSet : HashedSet
	{
		private readonly ArrayList order = new ArrayList();

		public ListSet(ICollection items)
		{
			AddAll(items);
		}

		public override IEnumerator GetEnumerator()
		{
			return order.GetEnumerator();
		}

		public override bool Add(object item)
		{
			if (!base.Add(item))
				return false;
			order.Add(item);
			return true;
		}

		public override bool Remove(object item)
		{
			if (!base.Remove(item))
				return false;
			order.Remove(item);
			return true;
		}

		public override void Clear()
		{
			base.Clear();
			order.Clear();
		}
	}
}
