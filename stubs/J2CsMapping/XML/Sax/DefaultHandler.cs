// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// Base handler (org.xml.sax.helpers.DefaultHandler): content events are ignored, warnings and
	/// errors are ignored, and a fatal error is thrown.
	/// </summary>
	public class DefaultHandler : IContentHandler, IErrorHandler
	{
		public virtual void SetDocumentLocator(Locator locator)
		{
		}

		public virtual void StartDocument()
		{
		}

		public virtual void EndDocument()
		{
		}

		public virtual void StartElement(string uri, string localName, string qName, IAttributes attributes)
		{
		}

		public virtual void EndElement(string uri, string localName, string qName)
		{
		}

		public virtual void Characters(char[] ch, int start, int length)
		{
		}

		public virtual void Warning(SAXParseException exception)
		{
		}

		public virtual void Error(SAXParseException exception)
		{
		}

		public virtual void FatalError(SAXParseException exception)
		{
			throw exception;
		}
	}
}
