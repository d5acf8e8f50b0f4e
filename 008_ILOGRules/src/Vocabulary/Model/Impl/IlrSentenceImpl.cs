namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A sentence of a fact type; its label is its text template.
	/// </summary>
	public class IlrSentenceImpl : IlrVocabularyElementImpl, IlrSentence
	{
		private readonly IlrFactType _factType;
		private readonly IlrSentenceCategory _category;

		/// <summary>
		/// The text template is stored as the element label, so GetLabel and GetTextTemplate return
		/// the same string.
		/// </summary>
		public IlrSentenceImpl(IlrFactType factType, string identifier, IlrSentenceCategory category, string textTemplate)
			: base(identifier, textTemplate)
		{
			_factType = factType;
			_category = category;
		}

		public override IlrVocabulary GetVocabulary()
		{
			// A sentence has no vocabulary of its own; it uses its fact type's.
			return _factType.GetVocabulary();
		}

		public IlrFactType GetFactType()
		{
			return _factType;
		}

		public IlrSentenceCategory GetCategory()
		{
			return _category;
		}

		public string GetTextTemplate()
		{
			return GetLabel();
		}
	}
}
