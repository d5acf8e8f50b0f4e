using System.Globalization;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Brldf;

namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A parser input over a plain text.
	/// </summary>
	public class IlrBRLDefaultParserInput : IlrBRLParserInput
	{
		private readonly string _text;
		private readonly CultureInfo _locale;
		private readonly IlrBRLDefinition _definition;
		/// <summary>
		/// Null until SetCategoryFilter is called; the constructor never sets it.
		/// </summary>
		private ISet _categoryFilter;

		public IlrBRLDefaultParserInput(string text, CultureInfo locale, IlrBRLDefinition definition)
		{
			// Null text becomes empty, so GetText never returns null.
			_text = text ?? string.Empty;
			_locale = locale;
			_definition = definition;
		}

		public string GetText()
		{
			return _text;
		}

		public CultureInfo GetLocale()
		{
			return _locale;
		}

		public IlrBRLDefinition GetDefinition()
		{
			return _definition;
		}

		public ISet GetCategoryFilter()
		{
			return _categoryFilter;
		}

		public void SetCategoryFilter(ISet categoryFilter)
		{
			// The set is kept as given, not copied.
			_categoryFilter = categoryFilter;
		}
	}
}
