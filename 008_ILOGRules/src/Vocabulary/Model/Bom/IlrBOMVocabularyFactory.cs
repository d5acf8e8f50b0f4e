using System.Globalization;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// Makes the empty BOM vocabulary of an object model, to be filled by a generator.
	/// </summary>
	public static class IlrBOMVocabularyFactory
	{
		public static IlrVocabulary CreateBOMVocabulary(CultureInfo locale, IlrObjectModel objectModel)
		{
			return new IlrBOMVocabularyImpl(locale, objectModel);
		}
	}
}
