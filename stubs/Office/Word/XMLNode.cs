// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>An XML element or attribute of the older XML markup of a document (read when migrating old documents).</summary>
	public class XMLNode
	{
		internal XMLNode(XmlNode node)
		{
			Node = node;
		}

		internal XmlNode Node { get; private set; }

		public string BaseName
		{
			get { return Node.LocalName; }
		}

		public string NamespaceURI
		{
			get { return Node.NamespaceURI; }
		}

		public string NodeValue
		{
			get { return Node.Value; }
			set { Node.Value = value; }
		}

		public string Text
		{
			get { return Node.InnerText; }
			set { Node.InnerText = value; }
		}

		public XMLNodes Attributes
		{
			get { return new XMLNodes(Node, true); }
		}

		public XMLNodes ChildNodes
		{
			get { return new XMLNodes(Node, false); }
		}

		public XMLNode ParentNode
		{
			get { return Node.ParentNode is XmlElement ? new XMLNode(Node.ParentNode) : null; }
		}

		public XMLNode PreviousSibling
		{
			get { return Node.PreviousSibling == null ? null : new XMLNode(Node.PreviousSibling); }
		}

		public void RemoveChild(XMLNode ChildElement)
		{
			Node.RemoveChild(ChildElement.Node);
		}

		public void Delete()
		{
			if (Node is XmlAttribute) ((XmlAttribute)Node).OwnerElement.Attributes.Remove((XmlAttribute)Node);
			else if (Node.ParentNode != null) Node.ParentNode.RemoveChild(Node);
		}

		public override bool Equals(object obj)
		{
			return obj is XMLNode && ((XMLNode)obj).Node == Node;
		}

		public override int GetHashCode()
		{
			return Node.GetHashCode();
		}
	}
}
