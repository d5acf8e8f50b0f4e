// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlMousePointer
	{
		xlDefault = -4143,
		xlWait = 2,
		xlNorthwestArrow = 1,
		xlIBeam = 3,
	}
}
