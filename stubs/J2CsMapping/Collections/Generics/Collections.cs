// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// The collection helpers under their generic-code name: the same members as
	/// ILOG.J2CsMapping.Collections.Collections, which hold the generic overloads too.
	/// </summary>
	public class Collections : ILOG.J2CsMapping.Collections.Collections
	{
		protected Collections()
		{
		}
	}
}
