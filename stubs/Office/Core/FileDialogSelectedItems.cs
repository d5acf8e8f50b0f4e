// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The paths chosen in a file dialog, indexed from 1.</summary>
	public class FileDialogSelectedItems : IEnumerable
	{
		private readonly List<string> _items = new List<string>();

		public int Count
		{
			get { return _items.Count; }
		}

		public string Item(int Index)
		{
			return _items[Index - 1];
		}

		/// <summary>Chooses a path, as the user would.</summary>
		public void Add(string path)
		{
			_items.Add(path);
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}
}
