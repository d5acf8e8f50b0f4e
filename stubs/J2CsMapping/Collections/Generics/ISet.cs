// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// A typed collection without duplicate elements (java.util.Set&lt;T&gt;).
	/// </summary>
	public interface ISet<T> : ICollection<T>
	{
		/// <summary>Adds the item; false when the set already holds it.</summary>
		new bool Add(T item);

		bool AddAll(IEnumerable<T> items);
	}
}
