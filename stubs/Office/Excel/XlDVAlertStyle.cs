// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlDVAlertStyle
	{
		xlValidAlertStop = 1,
		xlValidAlertWarning = 2,
		xlValidAlertInformation = 3,
	}
}
