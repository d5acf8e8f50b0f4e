// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The colours of a document theme (the default Office theme unless set).</summary>
	public class ThemeColorScheme
	{
		private readonly Dictionary<MsoThemeColorSchemeIndex, ThemeColor> _colors = new Dictionary<MsoThemeColorSchemeIndex, ThemeColor>();

		public ThemeColorScheme()
		{
			// Accents 1 to 6 of the default theme, as OLE colours (0x00BBGGRR).
			int[] accents = { 0xBD814F, 0x4D50C0, 0x59BB9B, 0xA26480, 0xC6AC4B, 0x4696F7 };
			for (int i = 0; i < accents.Length; i++)
			{
				_colors[MsoThemeColorSchemeIndex.msoThemeAccent1 + i] = new ThemeColor { RGB = accents[i] };
			}
		}

		public ThemeColor Colors(MsoThemeColorSchemeIndex Index)
		{
			ThemeColor color;
			if (!_colors.TryGetValue(Index, out color))
			{
				color = new ThemeColor { RGB = Index == MsoThemeColorSchemeIndex.msoThemeDark1 ? 0 : 0xFFFFFF };
				_colors[Index] = color;
			}
			return color;
		}
	}
}
