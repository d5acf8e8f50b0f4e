// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// Receives the problems found while parsing (org.xml.sax.ErrorHandler).
	/// </summary>
	public interface IErrorHandler
	{
		void Warning(SAXParseException exception);
		void Error(SAXParseException exception);
		void FatalError(SAXParseException exception);
	}
}
