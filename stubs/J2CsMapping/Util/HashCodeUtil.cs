// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Runtime.CompilerServices;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Java's System.identityHashCode.
	/// </summary>
	public static class HashCodeUtil
	{
		public static int IdentityHashCode(object obj)
		{
			return obj == null ? 0 : RuntimeHelpers.GetHashCode(obj);
		}
	}
}
