using System;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// The "References" node, always the first child of the project.
	/// </summary>
	public class ReferencesFolderItem : Item
	{
		public ReferencesFolderItem(BaseHierarchy hierarchy)
			: base(hierarchy)
		{
		}

		public override string Name
		{
			get { return "References"; }
		}

		public override string Caption
		{
			get { return "References"; }
		}
	}
}
