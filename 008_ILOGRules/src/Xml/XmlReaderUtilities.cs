using System;
using System.Xml;

namespace ILOG.Rules.Xml
{
	public static class XmlReaderUtilities
	{
		/// <summary>
		/// Moves past the current node to the next start or end element; false at the end.
		/// </summary>
		public static bool MoveToNextElement(XmlReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.EndElement)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if the reader is on a start element with that local name, and that namespace
		/// unless namespaceUri is null.
		/// </summary>
		public static bool IsStartElement(XmlReader reader, string localName, string namespaceUri)
		{
			return reader.NodeType == XmlNodeType.Element
				&& reader.LocalName == localName
				&& (namespaceUri == null || reader.NamespaceURI == namespaceUri);
		}
	}
}
