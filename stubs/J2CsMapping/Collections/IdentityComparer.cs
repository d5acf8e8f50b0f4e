// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections;
using System.Runtime.CompilerServices;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Compares keys by reference (java.util.IdentityHashMap), for hash tables.
	/// </summary>
	public class IdentityComparer : IEqualityComparer
	{
		public new bool Equals(object x, object y)
		{
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(object obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}
}
