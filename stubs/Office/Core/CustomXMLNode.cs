// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Xml;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// A node of a custom XML part, over the part's System.Xml node.
	/// </summary>
	public class CustomXMLNode
	{
		private readonly CustomXMLPart _part;
		private readonly XmlNode _node;

		internal CustomXMLNode(CustomXMLPart part, XmlNode node)
		{
			_part = part;
			_node = node;
		}

		public CustomXMLPart OwnerPart
		{
			get { return _part; }
		}

		public string BaseName
		{
			get { return _node.LocalName; }
		}

		public string NamespaceURI
		{
			get { return _node.NamespaceURI; }
		}

		public MsoCustomXMLNodeType NodeType
		{
			get
			{
				switch (_node.NodeType)
				{
					case XmlNodeType.Element: return MsoCustomXMLNodeType.msoCustomXMLNodeElement;
					case XmlNodeType.Attribute: return MsoCustomXMLNodeType.msoCustomXMLNodeAttribute;
					case XmlNodeType.CDATA: return MsoCustomXMLNodeType.msoCustomXMLNodeCData;
					case XmlNodeType.Comment: return MsoCustomXMLNodeType.msoCustomXMLNodeComment;
					case XmlNodeType.ProcessingInstruction: return MsoCustomXMLNodeType.msoCustomXMLNodeProcessingInstruction;
					case XmlNodeType.Document: return MsoCustomXMLNodeType.msoCustomXMLNodeDocument;
					default: return MsoCustomXMLNodeType.msoCustomXMLNodeText;
				}
			}
		}

		public string NodeValue
		{
			get { return _node.Value; }
			set { _node.Value = value; }
		}

		public string Text
		{
			get { return _node.InnerText; }
			set { _node.InnerText = value; }
		}

		public string XML
		{
			get { return _node.OuterXml; }
		}

		public CustomXMLNodes ChildNodes
		{
			get { return Wrap(_node.ChildNodes); }
		}

		public CustomXMLNodes Attributes
		{
			get { return Wrap(_node.Attributes); }
		}

		public CustomXMLNode ParentNode
		{
			get { return _part.Wrap(_node is XmlAttribute ? ((XmlAttribute)_node).OwnerElement : _node.ParentNode); }
		}

		/// <summary>The parent node; the part for the document element.</summary>
		public object Parent
		{
			get { return _node.ParentNode is XmlDocument ? (object)_part : ParentNode; }
		}

		public CustomXMLNode FirstChild
		{
			get { return _part.Wrap(_node.FirstChild); }
		}

		public CustomXMLNode LastChild
		{
			get { return _part.Wrap(_node.LastChild); }
		}

		public CustomXMLNode PreviousSibling
		{
			get { return _part.Wrap(_node.PreviousSibling); }
		}

		public CustomXMLNode NextSibling
		{
			get { return _part.Wrap(_node.NextSibling); }
		}

		public void AppendChildNode(string Name = "", string NamespaceURI = "", MsoCustomXMLNodeType NodeType = MsoCustomXMLNodeType.msoCustomXMLNodeElement, string NodeValue = "")
		{
			InsertNodeBefore(Name, NamespaceURI, NodeType, NodeValue, null);
		}

		public void InsertNodeBefore(string Name = "", string NamespaceURI = "", MsoCustomXMLNodeType NodeType = MsoCustomXMLNodeType.msoCustomXMLNodeElement, string NodeValue = "", CustomXMLNode NextSibling = null)
		{
			XmlNode node = Create(Name, NamespaceURI, NodeType, NodeValue);
			if (node is XmlAttribute)
			{
				((XmlElement)_node).SetAttributeNode((XmlAttribute)node);
			}
			else
			{
				_node.InsertBefore(node, NextSibling == null ? null : NextSibling._node);
			}
		}

		public void AppendChildSubtree(string XML)
		{
			InsertSubtreeBefore(XML, null);
		}

		public void InsertSubtreeBefore(string XML, CustomXMLNode NextSibling = null)
		{
			_node.InsertBefore(Parse(XML), NextSibling == null ? null : NextSibling._node);
		}

		public void ReplaceChildNode(CustomXMLNode OldNode, string Name = "", string NamespaceURI = "", MsoCustomXMLNodeType NodeType = MsoCustomXMLNodeType.msoCustomXMLNodeElement, string NodeValue = "")
		{
			XmlNode node = Create(Name, NamespaceURI, NodeType, NodeValue);
			_part.Replace(OldNode, () => _node.ReplaceChild(node, OldNode._node));
		}

		public void ReplaceChildSubtree(string XML, CustomXMLNode OldNode)
		{
			XmlNode node = Parse(XML);
			_part.Replace(OldNode, () => _node.ReplaceChild(node, OldNode._node));
		}

		public void RemoveChild(CustomXMLNode Child)
		{
			if (Child._node is XmlAttribute)
			{
				_node.Attributes.Remove((XmlAttribute)Child._node);
			}
			else
			{
				_node.RemoveChild(Child._node);
			}
		}

		public void Delete()
		{
			ParentNode.RemoveChild(this);
		}

		public CustomXMLNode SelectSingleNode(string XPath)
		{
			CustomXMLNodes nodes = SelectNodes(XPath);
			return nodes.Count == 0 ? null : nodes[1];
		}

		public CustomXMLNodes SelectNodes(string XPath)
		{
			return _part.Select(_node, XPath);
		}

		private CustomXMLNodes Wrap(XmlNamedNodeMap nodes)
		{
			System.Collections.Generic.List<CustomXMLNode> list = new System.Collections.Generic.List<CustomXMLNode>();
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					list.Add(_part.Wrap(node));
				}
			}
			return new CustomXMLNodes(list);
		}

		private CustomXMLNodes Wrap(XmlNodeList nodes)
		{
			System.Collections.Generic.List<CustomXMLNode> list = new System.Collections.Generic.List<CustomXMLNode>();
			foreach (XmlNode node in nodes)
			{
				list.Add(_part.Wrap(node));
			}
			return new CustomXMLNodes(list);
		}

		private XmlNode Create(string name, string namespaceURI, MsoCustomXMLNodeType nodeType, string value)
		{
			XmlDocument document = _part.Document;
			string prefix = string.IsNullOrEmpty(namespaceURI) ? null : _part.NamespaceManager.LookupPrefix(namespaceURI);
			string qualified = string.IsNullOrEmpty(prefix) || namespaceURI == _node.GetNamespaceOfPrefix(string.Empty) ? name : prefix + ":" + name;
			XmlNode node;
			switch (nodeType)
			{
				case MsoCustomXMLNodeType.msoCustomXMLNodeAttribute:
					node = document.CreateAttribute(string.IsNullOrEmpty(namespaceURI) ? name : qualified, namespaceURI);
					break;
				case MsoCustomXMLNodeType.msoCustomXMLNodeText:
					return document.CreateTextNode(value);
				case MsoCustomXMLNodeType.msoCustomXMLNodeCData:
					return document.CreateCDataSection(value);
				case MsoCustomXMLNodeType.msoCustomXMLNodeComment:
					return document.CreateComment(value);
				default:
					node = document.CreateElement(qualified, namespaceURI);
					break;
			}
			if (!string.IsNullOrEmpty(value))
			{
				if (node is XmlAttribute) node.Value = value; else node.InnerText = value;
			}
			return node;
		}

		private XmlNode Parse(string xml)
		{
			XmlDocument scratch = new XmlDocument();
			scratch.LoadXml(xml);
			return _part.Document.ImportNode(scratch.DocumentElement, true);
		}
	}
}
