using System;
using System.Xml;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Navigation among the element nodes of a DOM tree, skipping text, comments and other
	/// nodes. Element names are local names.
	/// </summary>
	public static class XmlUtilities
	{
		private static bool Matches(XmlNode node, string localName, string namespaceUri)
		{
			return node is XmlElement
				&& (localName == null || node.LocalName == localName)
				&& (namespaceUri == null || node.NamespaceURI == namespaceUri);
		}

		private static XmlElement Next(XmlNode node, string localName, string namespaceUri)
		{
			for (; node != null; node = node.NextSibling)
			{
				if (Matches(node, localName, namespaceUri))
				{
					return (XmlElement)node;
				}
			}
			return null;
		}

		private static XmlElement Previous(XmlNode node, string localName)
		{
			for (; node != null; node = node.PreviousSibling)
			{
				if (Matches(node, localName, null))
				{
					return (XmlElement)node;
				}
			}
			return null;
		}

		/// <summary>
		/// The text with the characters that XML markup reserves (&amp; &lt; &gt; &quot; &apos;) as
		/// entity references, for text and attribute values.
		/// </summary>
		public static string XmlEncode(string text)
		{
			return System.Security.SecurityElement.Escape(text);
		}

		public static XmlElement GetFirstChildElement(this XmlNode parent)
		{
			return parent == null ? null : Next(parent.FirstChild, null, null);
		}

		/// <summary>
		/// The first child element with that local name, or null.
		/// </summary>
		public static XmlElement GetChildElement(this XmlNode parent, string localName)
		{
			return parent == null ? null : Next(parent.FirstChild, localName, null);
		}

		/// <summary>
		/// The first child element with that local name and namespace, or null.
		/// </summary>
		public static XmlElement GetChildElement(this XmlNode parent, string localName, string namespaceUri)
		{
			return parent == null ? null : Next(parent.FirstChild, localName, namespaceUri);
		}

		/// <summary>
		/// The child element at that position among the child elements, or null.
		/// </summary>
		public static XmlElement GetChildElement(this XmlNode parent, int index)
		{
			return GetChildElement(parent, null, index);
		}

		/// <summary>
		/// The child element at that position among the child elements with that local name, or
		/// null.
		/// </summary>
		public static XmlElement GetChildElement(this XmlNode parent, string localName, int index)
		{
			if (parent == null || index < 0)
			{
				return null;
			}
			for (XmlElement child = Next(parent.FirstChild, localName, null); child != null; child = Next(child.NextSibling, localName, null))
			{
				if (index-- == 0)
				{
					return child;
				}
			}
			return null;
		}

		public static XmlElement GetNextSiblingElement(this XmlNode node)
		{
			return Next(node.NextSibling, null, null);
		}

		public static XmlElement GetNextSiblingElement(this XmlNode node, string localName)
		{
			return Next(node.NextSibling, localName, null);
		}

		public static XmlElement GetPreviousSiblingElement(this XmlNode node)
		{
			return Previous(node.PreviousSibling, null);
		}

		public static XmlElement GetPreviousSiblingElement(this XmlNode node, string localName)
		{
			return Previous(node.PreviousSibling, localName);
		}

		public static XmlElement GetParentElement(this XmlNode node)
		{
			return node.ParentNode as XmlElement;
		}

		/// <summary>
		/// The nearest ancestor element with that local name, or null.
		/// </summary>
		public static XmlElement GetParentElement(this XmlNode node, string localName)
		{
			for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				if (Matches(parent, localName, null))
				{
					return (XmlElement)parent;
				}
			}
			return null;
		}

		/// <summary>
		/// The last child element, or null.
		/// </summary>
		public static XmlElement GetLastChildElement(this XmlNode parent)
		{
			return Previous(parent.LastChild, null);
		}

		/// <summary>
		/// True if ancestor is above node.
		/// </summary>
		public static bool HasParent(this XmlNode node, XmlNode ancestor)
		{
			for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				if (parent == ancestor)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Takes the node out of its parent.
		/// </summary>
		public static void Remove(this XmlNode node)
		{
			node.ParentNode.RemoveChild(node);
		}

		/// <summary>
		/// The position of an element among the child elements of its parent that have its local
		/// name, from 0; -1 if it is not a child of parent.
		/// </summary>
		public static int GetPositionInSequence(this XmlNode parent, XmlElement element)
		{
			int index = 0;
			for (XmlElement child = Next(parent.FirstChild, element.LocalName, null); child != null; child = Next(child.NextSibling, element.LocalName, null))
			{
				if (child == element)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Creates an element with that local name in the namespace of parent, without adding it.
		/// </summary>
		public static XmlElement CreateElement(this XmlElement parent, string localName)
		{
			return parent.OwnerDocument.CreateElement(parent.Prefix, localName, parent.NamespaceURI);
		}

		/// <summary>
		/// Creates an element with that local name in the namespace of parent and appends it.
		/// </summary>
		public static XmlElement AppendElement(this XmlElement parent, string localName)
		{
			return (XmlElement)parent.AppendChild(CreateElement(parent, localName));
		}
	}
}
