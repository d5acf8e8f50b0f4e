using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A project or item was renamed.
	/// </summary>
	public class ItemNameChangedEventArgs : VsProjectEventArgs
	{
		private readonly string _oldName;
		private readonly string _newName;

		/// <summary>
		/// The names are kept as given; nothing checks that they differ or are non-null.
		/// </summary>
		public ItemNameChangedEventArgs(Guid projectGuid, string oldName, string newName)
			: base(projectGuid)
		{
			_oldName = oldName;
			_newName = newName;
		}

		public string OldName
		{
			get { return _oldName; }
		}

		public string NewName
		{
			get { return _newName; }
		}
	}
}
