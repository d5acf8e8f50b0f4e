// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlDeleteShiftDirection
	{
		xlShiftUp = -4162,
		xlShiftToLeft = -4159,
	}
}
