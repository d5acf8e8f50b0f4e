// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// The attributes of a start tag (org.xml.sax.Attributes). Lookups that find nothing return
	/// null, or -1 for an index.
	/// </summary>
	public interface IAttributes
	{
		int GetLength();
		string GetURI(int index);
		string GetLocalName(int index);
		string GetQName(int index);
		string GetType(int index);
		string GetValue(int index);
		string GetValue(string qName);
		int GetIndex(string qName);
	}
}
