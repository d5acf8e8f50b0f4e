using System;
using System.Collections.Generic;
using System.Xml;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Copies XML trees while moving their elements and attributes from old namespace URIs to
	/// new ones. Delegates registered for an element or attribute name (old namespace, local name)
	/// build the copy of those nodes themselves; a delegate that returns true hands its result
	/// back for the default treatment (attributes, children and value copied into it).
	/// </summary>
	public class XmlNamespaceConverter
	{
		public delegate bool ElementConvertDelegate(XmlNamespaceConverter converter, XmlElement element, XmlDocument nodeFactory, out XmlElement result);

		public delegate bool AttributeConvertDelegate(XmlNamespaceConverter converter, XmlAttribute attribute, XmlDocument nodeFactory, out XmlAttribute result);

		private const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";

		private readonly Dictionary<string, string> _uriMapping = new Dictionary<string, string>();
		private readonly Dictionary<string, ElementConvertDelegate> _elementDelegates = new Dictionary<string, ElementConvertDelegate>();
		private readonly Dictionary<string, AttributeConvertDelegate> _attributeDelegates = new Dictionary<string, AttributeConvertDelegate>();

		public void SetNamespaceUriMapping(string oldUri, string newUri)
		{
			_uriMapping[oldUri] = newUri;
		}

		/// <summary>
		/// The new URI of a namespace; a namespace without mapping keeps its URI.
		/// </summary>
		public string GetNamespaceUriMapping(string uri)
		{
			string newUri;
			return uri != null && _uriMapping.TryGetValue(uri, out newUri) ? newUri : uri;
		}

		private static string Key(string namespaceUri, string localName)
		{
			return "{" + namespaceUri + "}" + localName;
		}

		public void SetElementConvertDelegate(string namespaceUri, string localName, ElementConvertDelegate convert)
		{
			_elementDelegates[Key(namespaceUri, localName)] = convert;
		}

		public void SetAttributeConvertDelegate(string namespaceUri, string localName, AttributeConvertDelegate convert)
		{
			_attributeDelegates[Key(namespaceUri, localName)] = convert;
		}

		/// <summary>
		/// A new document holding the converted copy of the document.
		/// </summary>
		public XmlDocument Convert(XmlDocument document)
		{
			return Convert(document, new XmlDocument());
		}

		/// <summary>
		/// Fills newDocument, which must be empty, with the converted copy of the document.
		/// </summary>
		public XmlDocument Convert(XmlDocument document, XmlDocument newDocument)
		{
			foreach (XmlNode child in document.ChildNodes)
			{
				XmlNode copy = child is XmlElement ? Convert((XmlElement)child, newDocument) : ConvertOther(child, newDocument);
				if (copy != null)
				{
					newDocument.AppendChild(copy);
				}
			}
			return newDocument;
		}

		/// <summary>
		/// The converted copy of an element, made in its own document and not added to it.
		/// </summary>
		public XmlElement Convert(XmlElement element)
		{
			return Convert(element, element.OwnerDocument);
		}

		/// <summary>
		/// The converted copy of an element, made by nodeFactory and not added to it.
		/// </summary>
		public XmlElement Convert(XmlElement element, XmlDocument nodeFactory)
		{
			XmlElement result;
			ElementConvertDelegate convert;
			if (_elementDelegates.TryGetValue(Key(element.NamespaceURI, element.LocalName), out convert))
			{
				if (!convert(this, element, nodeFactory, out result))
				{
					return result;
				}
			}
			else
			{
				result = nodeFactory.CreateElement(element.Prefix, element.LocalName, GetNamespaceUriMapping(element.NamespaceURI));
			}
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (attribute.Specified)
				{
					result.Attributes.SetNamedItem(ConvertAttribute(attribute, nodeFactory));
				}
			}
			ConvertChildren(element, result, nodeFactory);
			return result;
		}

		/// <summary>
		/// The converted copy of an attribute; a namespace declaration gets the new URI as value.
		/// </summary>
		public XmlAttribute ConvertAttribute(XmlAttribute attribute, XmlDocument nodeFactory)
		{
			XmlAttribute result;
			AttributeConvertDelegate convert;
			if (_attributeDelegates.TryGetValue(Key(attribute.NamespaceURI, attribute.LocalName), out convert))
			{
				if (!convert(this, attribute, nodeFactory, out result))
				{
					return result;
				}
			}
			else
			{
				result = nodeFactory.CreateAttribute(attribute.Prefix, attribute.LocalName, GetNamespaceUriMapping(attribute.NamespaceURI));
			}
			result.Value = attribute.NamespaceURI == XmlnsNamespace ? GetNamespaceUriMapping(attribute.Value) : attribute.Value;
			return result;
		}

		/// <summary>
		/// Appends the converted copies of the children of element to result.
		/// </summary>
		public void ConvertChildren(XmlElement element, XmlElement result, XmlDocument nodeFactory)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlNode copy = child is XmlElement ? Convert((XmlElement)child, nodeFactory) : ConvertOther(child, nodeFactory);
				if (copy != null)
				{
					result.AppendChild(copy);
				}
			}
		}

		private static XmlNode ConvertOther(XmlNode node, XmlDocument nodeFactory)
		{
			if (node.NodeType == XmlNodeType.DocumentType)
			{
				return null;
			}
			return nodeFactory.ImportNode(node, true);
		}
	}
}
