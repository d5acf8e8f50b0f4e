// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The theme of a document: its colour scheme.</summary>
	public class OfficeTheme
	{
		public OfficeTheme()
		{
			ThemeColorScheme = new ThemeColorScheme();
		}

		public ThemeColorScheme ThemeColorScheme { get; private set; }
	}
}
