namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A sentence of a fact type, such as "the age of {0}" or "{0} is a minor": its template names
	/// the roles by index between braces.
	/// </summary>
	public interface IlrSentence : IlrVocabularyElement
	{
		IlrFactType GetFactType();

		IlrSentenceCategory GetCategory();

		string GetTextTemplate();
	}
}
