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

		/// <summary>Renames the folder; the items below it follow it.</summary>
		public override void RenameItem(string newCaption)
		{
			string newPath = Path.Combine(Path.GetDirectoryName(_path), newCaption);
			if (System.IO.Directory.Exists(_path))
			{
				System.IO.Directory.Move(_path, newPath);
			}
			FolderMoved(_path, newPath);
			// Every item has its new path before any is told it moved: a listener may read the others.
			foreach (Item item in hierarchy.Items)
			{
				if (item is ProjectFileItem && item.Name.StartsWith(Directory, StringComparison.OrdinalIgnoreCase))
				{
					hierarchy.OnPropertyChanged(item, ProjectFileItem.DocumentMovedPropertyId);
				}
			}
			hierarchy.OnPropertyChanged(this, (int)VsHierarchyPropID.Caption);
			hierarchy.IsDirty = true;
		}

		internal override void FolderMoved(string oldFolder, string newFolder)
		{
			_path = newFolder + _path.Substring(oldFolder.Length);
			base.FolderMoved(oldFolder, newFolder);
		}
	}
}
