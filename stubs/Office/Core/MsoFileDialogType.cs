// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoFileDialogType
	{
		msoFileDialogOpen = 1,
		msoFileDialogSaveAs = 2,
		msoFileDialogFilePicker = 3,
		msoFileDialogFolderPicker = 4,
	}
}
