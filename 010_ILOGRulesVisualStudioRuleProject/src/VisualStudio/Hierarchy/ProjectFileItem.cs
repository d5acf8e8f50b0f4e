using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// A file of the project, with its build action.
	/// </summary>
	public class ProjectFileItem : Item
	{
		private string _path;
		private BuildActionType _buildAction;

		public ProjectFileItem(BaseHierarchy hierarchy, string fileName, BuildActionType buildAction)
			: base(hierarchy)
		{
			_path = Path.GetFullPath(fileName);
			_buildAction = buildAction;
		}

		public override string Name
		{
			get { return _path; }
		}

		public BuildActionType BuildAction
		{
			get { return _buildAction; }
			set
			{
				if (_buildAction != value)
				{
					_buildAction = value;
					hierarchy.OnPropertyChanged(this, BuildActionPropertyId);
				}
			}
		}

		/// <summary>The hierarchy property ID of the build action.</summary>
		public const int BuildActionPropertyId = -1201;

		/// <summary>The hierarchy property ID raised when the item's file has moved.</summary>
		public const int DocumentMovedPropertyId = -2018;

		/// <summary>Renames the file; the new caption is its file name, extension included.</summary>
		public override void RenameItem(string newCaption)
		{
			string newPath = Path.Combine(Path.GetDirectoryName(_path), newCaption);
			if (File.Exists(_path))
			{
				File.Move(_path, newPath);
			}
			_path = newPath;
			hierarchy.OnPropertyChanged(this, (int)VsHierarchyPropID.Caption);
			hierarchy.OnPropertyChanged(this, DocumentMovedPropertyId);
			hierarchy.IsDirty = true;
		}

		internal override void FolderMoved(string oldFolder, string newFolder)
		{
			_path = newFolder + _path.Substring(oldFolder.Length);
		}
	}
}
