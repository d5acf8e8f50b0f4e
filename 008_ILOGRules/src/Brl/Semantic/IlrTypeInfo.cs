using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Semantic
{
	/// <summary>
	/// The type of an expression or variable of a rule text: a concept and a cardinality.
	/// </summary>
	public interface IlrTypeInfo
	{
		IlrCardinality GetCardinality();

		IlrConcept GetConcept();

		bool IsCompatibleWith(IlrTypeInfo typeInfo, IlrVocabulary vocabulary);

		bool IsCompatibleWith(IlrConcept concept, IlrVocabulary vocabulary);
	}
}
