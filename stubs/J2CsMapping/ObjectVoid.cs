// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping
{
	/// <summary>
	/// Java's java.lang.Void: a reference type with no instances, so its only value is null.
	/// </summary>
	public sealed class ObjectVoid
	{
		private ObjectVoid()
		{
		}
	}
}
