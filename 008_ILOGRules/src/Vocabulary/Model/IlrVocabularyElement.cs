namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// An element of a vocabulary (concept, concept instance, fact type, sentence): its
	/// identifier, its label and its properties by name.
	/// </summary>
	public interface IlrVocabularyElement
	{
		string GetIdentifier();

		string GetLabel();

		IlrVocabulary GetVocabulary();

		object GetProperty(string name);

		void SetProperty(string name, object value);

		bool HasProperty(string name);
	}
}
