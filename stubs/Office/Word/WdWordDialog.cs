// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdWordDialog
	{
		wdDialogToolsAutoCorrect = 378,
		wdDialogBuildingBlockOrganizer = 2067,
	}
}
