// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// Java-style typed iterator (java.util.Iterator&lt;T&gt;): ask HasNext, then take Next.
	/// </summary>
	public interface IIterator<T>
	{
		bool HasNext();

		T Next();

		/// <summary>Removes the element last returned by Next (optional operation).</summary>
		void Remove();
	}
}
