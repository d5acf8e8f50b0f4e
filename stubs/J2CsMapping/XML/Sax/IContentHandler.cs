// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// Receives the content of a document in order (org.xml.sax.ContentHandler).
	/// </summary>
	public interface IContentHandler
	{
		void SetDocumentLocator(Locator locator);
		void StartDocument();
		void EndDocument();
		void StartElement(string uri, string localName, string qName, IAttributes attributes);
		void EndElement(string uri, string localName, string qName);
		void Characters(char[] ch, int start, int length);
	}
}
