// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The custom XML parts of a document, indexed from 1.</summary>
	public class CustomXMLParts : IEnumerable
	{
		private readonly List<CustomXMLPart> _parts = new List<CustomXMLPart>();
		private readonly bool _selection;

		public CustomXMLParts()
		{
		}

		private CustomXMLParts(IEnumerable<CustomXMLPart> parts)
		{
			_parts.AddRange(parts);
			_selection = true;
		}

		public int Count
		{
			get { return _parts.Count; }
		}

		public CustomXMLPart this[object Index]
		{
			get { return Index is string ? SelectByID((string)Index) : _parts[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Adds a part; an empty text gives an empty part to be filled by LoadXML.</summary>
		public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
		{
			CustomXMLPart part = new CustomXMLPart(this);
			if (!string.IsNullOrEmpty(XML) && !part.LoadXML(XML))
			{
				throw new System.Runtime.InteropServices.COMException("The XML of the new part is not well-formed.");
			}
			_parts.Add(part);
			return part;
		}

		public CustomXMLParts SelectByNamespace(string NamespaceURI)
		{
			return new CustomXMLParts(_parts.FindAll(p => p.NamespaceURI == NamespaceURI));
		}

		public CustomXMLPart SelectByID(string Id)
		{
			return _parts.Find(p => p.Id == Id);
		}

		internal void Remove(CustomXMLPart part)
		{
			if (_selection)
			{
				throw new System.InvalidOperationException("A selection of parts cannot delete.");
			}
			_parts.Remove(part);
		}

		public IEnumerator GetEnumerator()
		{
			return _parts.GetEnumerator();
		}
	}
}
