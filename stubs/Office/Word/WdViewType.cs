// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdViewType
	{
		wdNormalView = 1,
		wdOutlineView = 2,
		wdPrintView = 3,
		wdPrintPreview = 4,
		wdMasterView = 5,
		wdWebView = 6,
		wdReadingView = 7,
	}
}
