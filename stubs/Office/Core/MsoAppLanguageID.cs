// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoAppLanguageID
	{
		msoLanguageIDInstall = 1,
		msoLanguageIDUI = 2,
		msoLanguageIDHelp = 3,
	}
}
