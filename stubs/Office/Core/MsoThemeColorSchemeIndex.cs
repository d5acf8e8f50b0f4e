// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoThemeColorSchemeIndex
	{
		msoThemeDark1 = 1,
		msoThemeLight1,
		msoThemeDark2,
		msoThemeLight2,
		msoThemeAccent1,
		msoThemeAccent2,
		msoThemeAccent3,
		msoThemeAccent4,
		msoThemeAccent5,
		msoThemeAccent6,
		msoThemeHyperlink,
		msoThemeFollowedHyperlink,
	}
}
