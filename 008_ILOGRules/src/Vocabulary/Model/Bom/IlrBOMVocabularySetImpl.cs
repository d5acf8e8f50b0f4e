using System.Collections;
using System.Globalization;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// A BOM vocabulary that answers with the elements of all its vocabularies; where two define
	/// the same identifier, the later one wins.
	/// </summary>
	public class IlrBOMVocabularySetImpl : IlrBOMVocabularyImpl, IlrBOMVocabularySet
	{
		private readonly ArrayList _vocabularies = new ArrayList();

		public IlrBOMVocabularySetImpl(CultureInfo locale, IlrObjectModel objectModel, IList vocabularies)
			: base(locale, objectModel)
		{
			foreach (IlrBOMVocabulary vocabulary in vocabularies)
			{
				_vocabularies.Add(vocabulary);
				foreach (IlrConcept concept in vocabulary.GetConcepts())
				{
					AddConcept(concept);
					foreach (IlrConceptInstance instance in vocabulary.GetConceptInstances(concept))
						AddConceptInstance(instance);
				}
				foreach (IlrFactType factType in vocabulary.GetFactTypes())
					AddFactType(factType, vocabulary.GetMember(factType));
			}
		}

		public IList GetVocabularies()
		{
			return _vocabularies;
		}
	}
}
