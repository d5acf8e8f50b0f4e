// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Text that a format cannot parse (java.text.ParseException).
	/// </summary>
	public class ParseException : Exception
	{
		private readonly int errorOffset;

		public ParseException(string message, int errorOffset) : base(message)
		{
			this.errorOffset = errorOffset;
		}

		public int ErrorOffset
		{
			get { return errorOffset; }
		}
	}
}
