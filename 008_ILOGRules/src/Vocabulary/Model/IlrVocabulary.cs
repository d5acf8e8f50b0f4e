using System.Collections;
using System.Globalization;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A vocabulary: the concepts, concept instances, fact types and sentences in which business
	/// rules are written, for one locale.
	/// </summary>
	public interface IlrVocabulary
	{
		CultureInfo GetLocale();

		IlrVocabularyController GetController();

		IlrGlossary GetGlossary();

		void SetGlossary(IlrGlossary glossary);

		/// <summary>The concept of that identifier, or null.</summary>
		IlrConcept GetConcept(string identifier);

		IlrConcept GetConcept(IlrConceptInstance instance);

		IList GetConcepts();

		/// <summary>The direct parent concepts of a concept.</summary>
		IList GetParentConcepts(IlrConcept concept);

		/// <summary>The instances of a concept.</summary>
		IList GetConceptInstances(IlrConcept concept);

		IlrFactType GetFactType(string identifier);

		IList GetFactTypes();

		/// <summary>Any element by identifier: concept, concept instance, fact type or sentence.</summary>
		IlrVocabularyElement GetVocabularyElement(string identifier);

		void AddConcept(IlrConcept concept);

		void AddConceptInstance(IlrConceptInstance instance);

		void AddFactType(IlrFactType factType);

		object GetProperty(string name);

		void SetProperty(string name, object value);

		bool HasProperty(string name);
	}
}
