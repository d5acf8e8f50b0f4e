// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlDirection
	{
		xlDown = -4121,
		xlToLeft = -4159,
		xlToRight = -4161,
		xlUp = -4162,
	}
}
