// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdSelectionType
	{
		wdNoSelection = 0,
		wdSelectionIP = 1,
		wdSelectionNormal = 2,
		wdSelectionInlineShape = 7,
	}
}
