// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// Where in the document the current event comes from (org.xml.sax.Locator).
	/// </summary>
	public interface ILocator
	{
		/// <summary>The current line, counted from 1; -1 when unknown.</summary>
		int LineNumber { get; }

		string GetPublicId();
	}
}
