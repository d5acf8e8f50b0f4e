using System;
using System.Globalization;
using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A rule artifact written in the business rule language: its name, documentation, locale,
	/// properties and the vocabulary categories it may use.
	/// </summary>
	public interface IlrBRLElement
	{
		String GetName();

		String GetDocumentation();

		/// <summary>The categories whose vocabulary the element may use; null for all.</summary>
		ISet GetCategoryFilter();

		CultureInfo GetLocale();

		Object GetPropertyValue(String propName);
	}
}
