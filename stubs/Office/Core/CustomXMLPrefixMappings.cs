// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.Office.Core
{
	/// <summary>The prefix mappings that XPath selections in a custom XML part use.</summary>
	public class CustomXMLPrefixMappings : IEnumerable
	{
		private readonly XmlNamespaceManager _manager = new XmlNamespaceManager(new NameTable());
		private readonly List<CustomXMLPrefixMapping> _mappings = new List<CustomXMLPrefixMapping>();

		internal XmlNamespaceManager Manager
		{
			get { return _manager; }
		}

		public int Count
		{
			get { return _mappings.Count; }
		}

		public void AddNamespace(string Prefix, string NamespaceURI)
		{
			_manager.AddNamespace(Prefix, NamespaceURI);
			_mappings.RemoveAll(m => m.Prefix == Prefix);
			_mappings.Add(new CustomXMLPrefixMapping(Prefix, NamespaceURI));
		}

		public string LookupNamespace(string Prefix)
		{
			CustomXMLPrefixMapping mapping = _mappings.Find(m => m.Prefix == Prefix);
			return mapping == null ? string.Empty : mapping.NamespaceURI;
		}

		public string LookupPrefix(string NamespaceURI)
		{
			CustomXMLPrefixMapping mapping = _mappings.Find(m => m.NamespaceURI == NamespaceURI);
			return mapping == null ? string.Empty : mapping.Prefix;
		}

		/// <summary>Maps every namespace used in the loaded XML, as the host does: declared prefixes are kept, default namespaces get ns0, ns1, ...</summary>
		internal void AddDeclaredNamespaces(XmlNode node)
		{
			foreach (XmlNode n in node.SelectNodes("descendant-or-self::*|descendant-or-self::*/@*"))
			{
				if (string.IsNullOrEmpty(n.NamespaceURI) || n.NamespaceURI == "http://www.w3.org/2000/xmlns/" || n.Prefix == "xml" || LookupPrefix(n.NamespaceURI).Length > 0)
				{
					continue;
				}
				string prefix = n.Prefix;
				for (int i = 0; prefix.Length == 0 || LookupNamespace(prefix).Length > 0; i++)
				{
					prefix = "ns" + i;
				}
				AddNamespace(prefix, n.NamespaceURI);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _mappings.GetEnumerator();
		}
	}
}
