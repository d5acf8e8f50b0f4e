using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// An item that holds other items in a folder of its own: the project or a folder.
	/// </summary>
	public abstract class ProjectParentItem : Item
	{
		protected ProjectParentItem(BaseHierarchy hierarchy)
			: base(hierarchy)
		{
		}

		/// <summary>The folder of the item's children, ending with a separator.</summary>
		public abstract string Directory { get; }
	}
}
