// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlReferenceStyle
	{
		xlA1 = 1,
		xlR1C1 = -4150,
	}
}
