// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping
{
	/// <summary>
	/// Java's unchecked exception (java.lang.RuntimeException).
	/// </summary>
	public class RuntimeException : Exception
	{
		public RuntimeException()
		{
		}

		public RuntimeException(string message) : base(message)
		{
		}
	}
}
