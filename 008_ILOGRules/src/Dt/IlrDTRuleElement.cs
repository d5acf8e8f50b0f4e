using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl;

namespace ILOG.Rules.Dt
{
	/// <summary>
	/// A decision table as a rule element of the business rule language.
	/// </summary>
	public interface IlrDTRuleElement : IlrBRLElement
	{
		void SetCategoryFilter(ISet categoryFilter);

		void SetPropertyValue(string propName, object value);

		int GetKind();

		string GetPackageName();

		IDictionary GetTranslationProperties();
	}
}
