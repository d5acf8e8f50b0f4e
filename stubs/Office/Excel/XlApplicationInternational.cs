// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlApplicationInternational
	{
		xlDecimalSeparator = 3,
		xlThousandsSeparator = 4,
		xlListSeparator = 5,
		xlGeneralFormatName = 26,
	}
}
