using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Child element access on DOM and LINQ to XML elements. Without a namespace argument, names
	/// match in any namespace.
	/// </summary>
	public static class XmlExtensions
	{
		/// <summary>
		/// The child elements.
		/// </summary>
		public static IEnumerable<XmlElement> Elements(this XmlElement element)
		{
			for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
			{
				XmlElement e = child as XmlElement;
				if (e != null)
				{
					yield return e;
				}
			}
		}

		/// <summary>
		/// The child elements with that local name, in any namespace.
		/// </summary>
		public static IEnumerable<XmlElement> Elements(this XmlElement element, string localName)
		{
			foreach (XmlElement e in Elements(element))
			{
				if (e.LocalName == localName)
				{
					yield return e;
				}
			}
		}

		/// <summary>
		/// The child elements with that local name in the element's own namespace.
		/// </summary>
		public static IEnumerable<XmlElement> ElementsNS(this XmlElement element, string localName)
		{
			return Elements(element, localName, element.NamespaceURI);
		}

		public static IEnumerable<XmlElement> Elements(this XmlElement element, string localName, string namespaceUri)
		{
			foreach (XmlElement e in Elements(element, localName))
			{
				if (e.NamespaceURI == namespaceUri)
				{
					yield return e;
				}
			}
		}

		/// <summary>
		/// The first child element with that local name, in any namespace; null if none.
		/// </summary>
		public static XmlElement Element(this XmlElement element, string localName)
		{
			foreach (XmlElement e in Elements(element, localName))
			{
				return e;
			}
			return null;
		}

		public static XmlElement Element(this XmlElement element, string localName, string namespaceUri)
		{
			foreach (XmlElement e in Elements(element, localName, namespaceUri))
			{
				return e;
			}
			return null;
		}

		/// <summary>
		/// The descendant elements with that local name, in document order.
		/// </summary>
		public static IEnumerable<XmlElement> Descendants(this XmlElement element, string localName)
		{
			foreach (XmlElement child in Elements(element))
			{
				if (child.LocalName == localName)
				{
					yield return child;
				}
				foreach (XmlElement descendant in Descendants(child, localName))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// The first child element with that local name, in any namespace; null if none.
		/// </summary>
		public static XElement LocalElement(this XElement element, string localName)
		{
			return element.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
		}

		/// <summary>
		/// The child elements with that local name, in any namespace.
		/// </summary>
		public static IEnumerable<XElement> LocalElements(this XElement element, string localName)
		{
			return element.Elements().Where(e => e.Name.LocalName == localName);
		}

		/// <summary>
		/// The value of the attribute of that name, or null if the element has none.
		/// </summary>
		public static string GetAttribute(this XElement element, string name)
		{
			XAttribute attribute = element.Attribute(name);
			return attribute == null ? null : attribute.Value;
		}

		/// <summary>
		/// Creates, without adding it, an element with that local name in the element's namespace
		/// and prefix.
		/// </summary>
		public static XmlElement CreateElementNS(this XmlElement element, string localName)
		{
			return element.OwnerDocument.CreateElement(element.Prefix, localName, element.NamespaceURI);
		}
	}
}
