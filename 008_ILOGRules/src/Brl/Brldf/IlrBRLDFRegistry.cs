using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// Registry of the languages the business rule definitions are verbalized in. Loading the
	/// verbalizer of a locale with no keyword table records an exception, which callers read
	/// back as the registry's errors.
	/// </summary>
	public static class IlrBRLDFRegistry
	{
		private static readonly string[] _languages = { "en" };
		private static readonly ArrayList _exceptions = new ArrayList();
		private static readonly HashSet<string> _loaded = new HashSet<string>();

		public static ArrayList GetBRLDFRegistryExceptions()
		{
			return _exceptions;
		}

		public static void ResetBRLDFRegistryExceptions()
		{
			lock (_exceptions)
			{
				_exceptions.Clear();
				_loaded.Clear();
			}
		}

		/// <summary>
		/// Loads the verbalizer of the locale once; the invariant culture uses the English one.
		/// </summary>
		public static void LoadRegisteredVerbalizer(CultureInfo locale)
		{
			string language = locale == null || locale.TwoLetterISOLanguageName == "iv" ? "en" : locale.TwoLetterISOLanguageName;
			lock (_exceptions)
			{
				if (!_loaded.Add(language))
					return;
				if (Array.IndexOf(_languages, language) < 0)
					_exceptions.Add(new NotSupportedException("No business rule verbalizer is registered for the language '" + language + "'."));
			}
		}
	}
}
