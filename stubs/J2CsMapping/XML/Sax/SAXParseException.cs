// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// A problem at a place in a document (org.xml.sax.SAXParseException).
	/// </summary>
	public class SAXParseException : Exception
	{
		private readonly int lineNumber;
		private readonly Exception exception;

		public SAXParseException(string message, ILocator locator) : this(message, locator, null)
		{
		}

		/// <summary>The locator may be null; the line is then -1.</summary>
		public SAXParseException(string message, ILocator locator, Exception exception)
			: base(message ?? (exception == null ? null : exception.Message), exception)
		{
			this.lineNumber = locator == null ? -1 : locator.LineNumber;
			this.exception = exception;
		}

		public int LineNumber
		{
			get { return lineNumber; }
		}

		/// <summary>The exception this one wraps, or null.</summary>
		public Exception GetException()
		{
			return exception;
		}
	}
}
