using System.Collections;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A concept of a vocabulary; its name is its identifier.
	/// </summary>
	public class IlrConceptImpl : IlrVocabularyElementImpl, IlrConcept
	{
		private readonly IlrVocabulary _vocabulary;
		private readonly ArrayList _parents = new ArrayList();

		public IlrConceptImpl(IlrVocabulary vocabulary, string identifier, string label)
			: base(identifier, label)
		{
			_vocabulary = vocabulary;
		}

		public override IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		public string GetName()
		{
			return GetIdentifier();
		}

		public IList GetParentConceptIdentifiers()
		{
			return _parents;
		}

		/// <summary>
		/// Each parent identifier is kept once, in the order first added. The vocabulary resolves
		/// identifiers to concepts, not this class.
		/// </summary>
		public void AddParentConceptIdentifier(string identifier)
		{
			if (!_parents.Contains(identifier))
				_parents.Add(identifier);
		}
	}
}
