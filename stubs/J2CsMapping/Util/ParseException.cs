// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Text that a format cannot parse (java.text.ParseException).
	/// </summary>
	public class ParseException : Exception
	{
		public ParseException(string message) : base(message)
		{
		}
	}
}
