// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A template, with its building blocks.</summary>
	public class Template
	{
		internal Template(string name, WdTemplateType type)
		{
			Name = name;
			Type = type;
			BuildingBlockEntries = new BuildingBlockEntries(this);
		}

		public string Name { get; private set; }

		public WdTemplateType Type { get; private set; }

		public BuildingBlockEntries BuildingBlockEntries { get; private set; }

		public bool Saved { get; set; }
	}
}
