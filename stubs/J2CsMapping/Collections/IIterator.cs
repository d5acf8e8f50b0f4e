// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Java-style iterator (java.util.Iterator): ask HasNext, then take Next.
	/// </summary>
	public interface IIterator
	{
		bool HasNext();

		object Next();

		/// <summary>Removes the element last returned by Next (optional operation).</summary>
		void Remove();
	}
}
