// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A schema attached to a document (old rule documents attach the rule schemas).</summary>
	public class XMLSchemaReference
	{
		public XMLSchemaReference(string namespaceURI, string location)
		{
			NamespaceURI = namespaceURI;
			Location = location;
		}

		public string NamespaceURI { get; private set; }

		public string Location { get; private set; }
	}
}
