// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>
	/// The host's file dialog. There is no user here: the items the host example or a test puts in
	/// SelectedItems beforehand are the user's choice; with none the dialog counts as cancelled.
	/// </summary>
	public class FileDialog
	{
		public FileDialog(MsoFileDialogType type)
		{
			DialogType = type;
			SelectedItems = new FileDialogSelectedItems();
		}

		public MsoFileDialogType DialogType { get; private set; }

		public string Title { get; set; }

		public bool AllowMultiSelect { get; set; }

		public FileDialogSelectedItems SelectedItems { get; private set; }

		/// <summary>-1 when items are chosen, 0 when cancelled.</summary>
		public int Show()
		{
			return SelectedItems.Count > 0 ? -1 : 0;
		}
	}
}
