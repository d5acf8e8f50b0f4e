namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A named instance of a concept, such as an enumerated value or a static field:
	/// identifier "Color/Red", label "red".
	/// </summary>
	public interface IlrConceptInstance : IlrVocabularyElement
	{
		string GetConceptIdentifier();
	}
}
