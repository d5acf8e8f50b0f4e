// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// A collection that can be changed through itself (java.util.Collection): the base of the sets.
	/// </summary>
	public interface IExtendedCollection : ICollection
	{
		/// <summary>Adds the item; false when the collection did not change.</summary>
		bool Add(object item);

		bool AddAll(ICollection items);

		bool Contains(object item);

		/// <summary>Removes the item; false when it was not there.</summary>
		bool Remove(object item);

		void Clear();
	}
}
