// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Globalization;

namespace Microsoft.Office.Core
{
	/// <summary>The host's languages: those of the current culture unless the host example sets one.</summary>
	public class LanguageSettings
	{
		private int _uiLanguage = CultureInfo.CurrentUICulture.LCID;

		public int get_LanguageID(MsoAppLanguageID Id)
		{
			return Id == MsoAppLanguageID.msoLanguageIDUI || Id == MsoAppLanguageID.msoLanguageIDHelp ? _uiLanguage : CultureInfo.InstalledUICulture.LCID;
		}

		public void SetUILanguage(int lcid)
		{
			_uiLanguage = lcid;
		}
	}
}
