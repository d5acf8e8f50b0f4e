// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlDVType
	{
		xlValidateInputOnly = 0,
		xlValidateWholeNumber = 1,
		xlValidateDecimal = 2,
		xlValidateList = 3,
		xlValidateDate = 4,
		xlValidateTime = 5,
		xlValidateTextLength = 6,
		xlValidateCustom = 7,
	}
}
