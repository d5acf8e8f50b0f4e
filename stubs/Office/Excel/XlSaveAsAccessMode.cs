// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlSaveAsAccessMode
	{
		xlNoChange = 1,
		xlShared = 2,
		xlExclusive = 3,
	}
}
