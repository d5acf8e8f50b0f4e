// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlCutCopyMode
	{
		xlCopy = 1,
		xlCut = 2,
	}
}
