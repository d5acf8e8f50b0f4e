// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlInsertShiftDirection
	{
		xlShiftDown = -4121,
		xlShiftToRight = -4161,
	}
}
