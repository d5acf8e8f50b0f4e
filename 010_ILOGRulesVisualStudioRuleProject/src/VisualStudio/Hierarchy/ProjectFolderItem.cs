using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// A folder of the project.
	/// </summary>
	public class ProjectFolderItem : ProjectParentItem
	{
		private string _path;

		public ProjectFolderItem(BaseHierarchy hierarchy, string path)
			: base(hierarchy)
		{
			_path = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
		}

		public override string Name
		{
			get { return _path; }
		}

		public override string Directory
		{
			get { return _path + Path.DirectorySeparatorChar; }
		}
	}
}
