// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The building blocks of a template, by name or from 1.</summary>
	public class BuildingBlockEntries : IEnumerable
	{
		private readonly Template _template;
		private readonly List<BuildingBlock> _entries = new List<BuildingBlock>();

		internal BuildingBlockEntries(Template template)
		{
			_template = template;
		}

		public int Count
		{
			get { return _entries.Count; }
		}

		/// <summary>Keeps a range's content (its WordprocessingML) as a building block.</summary>
		public BuildingBlock Add(string Name, WdBuildingBlockTypes Type, string Category, Range Range, ref object Description, WdDocPartInsertOptions InsertOptions)
		{
			BuildingBlock entry = new BuildingBlock(this, Name, Type, Category, Description as string, InsertOptions, Range.WordOpenXML);
			_entries.Add(entry);
			_template.Saved = false;
			return entry;
		}

		/// <summary>The entry with a name or at a position; an unknown one fails as in the host.</summary>
		public BuildingBlock Item(ref object Index)
		{
			string name = Index as string;
			BuildingBlock entry = name != null ? _entries.Find(e => e.Name == name) : _entries[System.Convert.ToInt32(Index) - 1];
			if (entry == null)
			{
				throw new System.Runtime.InteropServices.COMException("No building block named '" + name + "'.");
			}
			return entry;
		}

		internal void Remove(BuildingBlock entry)
		{
			_entries.Remove(entry);
			_template.Saved = false;
		}

		public IEnumerator GetEnumerator()
		{
			return _entries.GetEnumerator();
		}
	}
}
