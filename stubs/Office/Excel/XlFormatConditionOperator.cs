// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlFormatConditionOperator
	{
		xlBetween = 1,
		xlNotBetween = 2,
		xlEqual = 3,
		xlNotEqual = 4,
	}
}
