// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A building block: named content that can be inserted in a document.</summary>
	public class BuildingBlock
	{
		private readonly BuildingBlockEntries _entries;

		internal BuildingBlock(BuildingBlockEntries entries, string name, WdBuildingBlockTypes type, string category, string description, WdDocPartInsertOptions insertOptions, string value)
		{
			_entries = entries;
			Name = name;
			Type = type;
			Category = category;
			Description = description;
			InsertOptions = insertOptions;
			Value = value;
		}

		public string Name { get; private set; }

		public WdBuildingBlockTypes Type { get; private set; }

		public string Category { get; private set; }

		public string Description { get; set; }

		public WdDocPartInsertOptions InsertOptions { get; set; }

		/// <summary>The content, as WordprocessingML.</summary>
		public string Value { get; private set; }

		/// <summary>Puts the content in place of a range; returns the range of what was inserted.</summary>
		public Range Insert(Range Where, ref object RichText)
		{
			object missing = null;
			Where.InsertXML(Value, ref missing);
			if (InsertOptions == WdDocPartInsertOptions.wdInsertParagraph)
			{
				Where.InsertParagraphAfter();
			}
			return Where;
		}

		public void Delete()
		{
			_entries.Remove(this);
		}
	}
}
