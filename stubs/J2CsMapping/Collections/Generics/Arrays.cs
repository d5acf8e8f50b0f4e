// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// Java array helpers for generic code (java.util.Arrays).
	/// </summary>
	public static class Arrays
	{
		/// <summary>The array as a fixed-size list backed by it.</summary>
		public static IList<T> AsList<T>(params T[] array)
		{
			return array;
		}
	}
}
