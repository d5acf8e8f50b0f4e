// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections.Generic;

namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// An attribute list that is filled with AddAttribute (org.xml.sax.helpers.AttributesImpl).
	/// </summary>
	public class Attributes : IAttributes
	{
		private readonly List<string[]> attributes = new List<string[]>();

		/// <summary>Appends an attribute: namespace, local name, qualified name, type, value.</summary>
		public void AddAttribute(string uri, string localName, string qName, string type, string value)
		{
			attributes.Add(new string[] { uri, localName, qName, type, value });
		}

		private string Part(int index, int part)
		{
			return index >= 0 && index < attributes.Count ? attributes[index][part] : null;
		}

		public int GetLength()
		{
			return attributes.Count;
		}

		public string GetURI(int index)
		{
			return Part(index, 0);
		}

		public string GetLocalName(int index)
		{
			return Part(index, 1);
		}

		public string GetQName(int index)
		{
			return Part(index, 2);
		}

		public string GetType(int index)
		{
			return Part(index, 3);
		}

		public string GetValue(int index)
		{
			return Part(index, 4);
		}

		public int GetIndex(string qName)
		{
			for (int i = 0; i < attributes.Count; i++)
				if (attributes[i][2] == qName)
					return i;
			return -1;
		}

		public string GetValue(string qName)
		{
			return GetValue(GetIndex(qName));
		}
	}
}
