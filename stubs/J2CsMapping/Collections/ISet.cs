// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// A collection without duplicate elements (java.util.Set).
	/// </summary>
	public interface ISet : IExtendedCollection
	{
	}
}
