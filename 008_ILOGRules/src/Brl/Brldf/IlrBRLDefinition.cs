using System;
using System.Collections.Generic;
using System.Globalization;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// A business rule language definition for one locale: its name, its grammar properties
	/// (keywords, start symbol, marker categories) and its language properties (such as
	/// <c>keywordIgnoreCase</c>).
	/// </summary>
	public class IlrBRLDefinition
	{
		private readonly string _name;
		private readonly CultureInfo _locale;
		private readonly IDictionary<string, string> _grammarProperties;
		private readonly IlrPropertyBundle _brlProperties;

		public IlrBRLDefinition(string name, CultureInfo locale, IDictionary<string, string> grammarProperties)
		{
			_name = name;
			_locale = locale;
			_grammarProperties = grammarProperties;
			_brlProperties = new IlrPropertyBundle(name);
			_brlProperties.SetProperty("keywordIgnoreCase", "false");
		}

		public string GetName()
		{
			return _name;
		}

		public CultureInfo GetLocale()
		{
			return _locale;
		}

		/// <summary>A property of the grammar, or null when it has none of that name.</summary>
		public string GetGrammarProperty(string name)
		{
			string value;
			return _grammarProperties.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>The language properties; an <see cref="IlrPropertyBundle"/>.</summary>
		public object GetBRLProperties()
		{
			return _brlProperties;
		}

		/// <summary>The keyword of the language for a key such as <c>if</c>: its text words.</summary>
		public string GetKeyword(string key)
		{
			return GetGrammarProperty("keyword." + key) ?? key;
		}

		public bool IsKeywordIgnoreCase()
		{
			return String.Equals(_brlProperties.GetString("keywordIgnoreCase"), "true", StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString()
		{
			return _name + " (" + _locale + ")";
		}
	}
}
