// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdDocPartInsertOptions
	{
		wdInsertContent = 0,
		wdInsertParagraph = 1,
		wdInsertPage = 2,
	}
}
