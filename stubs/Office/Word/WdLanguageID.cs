// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdLanguageID
	{
		wdEnglishUS = 1033,
		wdFrench = 1036,
	}
}
