using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Semantic
{
	/// <summary>
	/// Chooses the vocabulary elements a text may use or be offered.
	/// </summary>
	public interface IlrBRLSemanticFilter
	{
		bool Accept(IlrVocabularyElement element);
	}
}
