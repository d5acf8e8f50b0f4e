// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdTemplateType
	{
		wdNormalTemplate = 0,
		wdGlobalTemplate = 1,
		wdAttachedTemplate = 2,
	}
}
