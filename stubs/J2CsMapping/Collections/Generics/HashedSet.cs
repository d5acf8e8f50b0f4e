// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// Typed hash set (java.util.HashSet&lt;T&gt;).
	/// </summary>
	[Serializable]
	public class HashedSet<T> : HashSet<T>, ISet<T>
	{
		public bool AddAll(IEnumerable<T> items)
		{
			bool changed = false;
			foreach (T item in items)
				changed |= Add(item);
			return changed;
		}
	}
}
