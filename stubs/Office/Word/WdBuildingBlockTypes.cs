// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdBuildingBlockTypes
	{
		wdTypeAutoText = 9,
		wdTypeCustom1 = 29,
	}
}
