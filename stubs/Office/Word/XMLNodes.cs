// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The child elements or the attributes of an XML node.</summary>
	public class XMLNodes : IEnumerable
	{
		private readonly XmlNode _parent;
		private readonly bool _attributes;

		internal XMLNodes(XmlNode parent, bool attributes)
		{
			_parent = parent;
			_attributes = attributes;
		}

		public int Count
		{
			get { return Items().Count; }
		}

		/// <summary>Adds an element, or an attribute to an attributes list.</summary>
		public XMLNode Add(string Name, string Namespace, ref object Range)
		{
			XmlDocument document = _parent.OwnerDocument;
			if (_attributes)
			{
				XmlAttribute attribute = document.CreateAttribute(Name, Namespace ?? string.Empty);
				_parent.Attributes.SetNamedItem(attribute);
				return new XMLNode(attribute);
			}
			return new XMLNode(_parent.AppendChild(document.CreateElement(Name, Namespace ?? string.Empty)));
		}

		private List<XMLNode> Items()
		{
			List<XMLNode> items = new List<XMLNode>();
			foreach (XmlNode node in _attributes ? (IEnumerable)_parent.Attributes : _parent.ChildNodes)
			{
				if (_attributes || node is XmlElement) items.Add(new XMLNode(node));
			}
			return items;
		}

		public IEnumerator GetEnumerator()
		{
			return Items().GetEnumerator();
		}
	}
}
