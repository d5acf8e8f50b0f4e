namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A named instance of a concept.
	/// </summary>
	public class IlrConceptInstanceImpl : IlrVocabularyElementImpl, IlrConceptInstance
	{
		private readonly IlrVocabulary _vocabulary;
		private readonly string _conceptIdentifier;

		/// <summary>
		/// The concept is held only by identifier. The vocabulary resolves it, and gets null while
		/// no concept has that identifier.
		/// </summary>
		public IlrConceptInstanceImpl(IlrVocabulary vocabulary, string identifier, string label, string conceptIdentifier)
			: base(identifier, label)
		{
			_vocabulary = vocabulary;
			_conceptIdentifier = conceptIdentifier;
		}

		public override IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		public string GetConceptIdentifier()
		{
			return _conceptIdentifier;
		}
	}
}
