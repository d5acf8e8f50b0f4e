using System.Collections;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A fact type with its roles and sentences.
	/// </summary>
	public class IlrFactTypeImpl : IlrVocabularyElementImpl, IlrFactType
	{
		private readonly IlrVocabulary _vocabulary;
		private readonly ArrayList _roles = new ArrayList();
		private readonly ArrayList _sentences = new ArrayList();

		public IlrFactTypeImpl(IlrVocabulary vocabulary, string identifier, string label)
			: base(identifier, label)
		{
			_vocabulary = vocabulary;
		}

		public override IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		public IList GetRoles()
		{
			return _roles;
		}

		public IlrRole GetHolderRole()
		{
			// Null while no role has been added.
			return _roles.Count > 0 ? (IlrRole)_roles[0] : null;
		}

		/// <summary>Adds the next role; the first one added is the holder role.</summary>
		public IlrRole AddRole(string label, string conceptIdentifier, IlrCardinality cardinality)
		{
			// The index is the count before adding, so roles are numbered 0, 1, 2 in the order
			// added, and index 0 is the holder.
			IlrRole role = new IlrRoleImpl(this, _roles.Count, label, conceptIdentifier, cardinality);
			_roles.Add(role);
			return role;
		}

		public IList GetSentences()
		{
			return _sentences;
		}

		public IlrSentence GetSentence(IlrSentenceCategory category)
		{
			// Returns the first sentence of that category. Later sentences of the same category
			// are reached only through GetSentences.
			foreach (IlrSentence sentence in _sentences)
			{
				if (sentence.GetCategory() == category)
					return sentence;
			}
			return null;
		}

		public IlrSentence AddSentence(IlrSentenceCategory category, string textTemplate)
		{
			// Example: fact type "f", category named "c" and two sentences already present give
			// "f#c2". The vocabulary splits at the last '#' to find the fact type again.
			IlrSentence sentence = new IlrSentenceImpl(this, GetIdentifier() + "#" + category.GetName() + _sentences.Count, category, textTemplate);
			_sentences.Add(sentence);
			return sentence;
		}
	}
}
