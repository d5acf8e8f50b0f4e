// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlPattern
	{
		xlPatternAutomatic = -4105,
		xlPatternNone = -4142,
		xlPatternSolid = 1,
	}
}
