// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlInsertFormatOrigin
	{
		xlFormatFromLeftOrAbove = 0,
		xlFormatFromRightOrBelow = 1,
	}
}
