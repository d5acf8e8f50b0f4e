// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>A list of custom XML nodes, indexed from 1.</summary>
	public class CustomXMLNodes : IEnumerable
	{
		private readonly List<CustomXMLNode> _nodes;

		internal CustomXMLNodes(List<CustomXMLNode> nodes)
		{
			_nodes = nodes;
		}

		public int Count
		{
			get { return _nodes.Count; }
		}

		public CustomXMLNode this[int Index]
		{
			get { return _nodes[Index - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _nodes.GetEnumerator();
		}
	}
}
