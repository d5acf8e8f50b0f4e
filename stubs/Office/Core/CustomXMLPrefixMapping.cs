// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A prefix mapped to a namespace URI in a custom XML part.</summary>
	public class CustomXMLPrefixMapping
	{
		internal CustomXMLPrefixMapping(string prefix, string namespaceURI)
		{
			Prefix = prefix;
			NamespaceURI = namespaceURI;
		}

		public string Prefix { get; private set; }

		public string NamespaceURI { get; private set; }
	}
}
