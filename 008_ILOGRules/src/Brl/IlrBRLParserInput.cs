using System.Globalization;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Brldf;

namespace ILOG.Rules.Brl
{
	/// <summary>
	/// The text given to a business rule parser, with its locale, definition and category filter.
	/// </summary>
	public interface IlrBRLParserInput
	{
		string GetText();

		CultureInfo GetLocale();

		IlrBRLDefinition GetDefinition();

		/// <summary>The categories of vocabulary the text may use; null or one holding the any
		/// category for all.</summary>
		ISet GetCategoryFilter();
	}
}
