using System.Collections;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A concept: the verbalization of a business class, such as "person" for a class Person.
	/// </summary>
	public interface IlrConcept : IlrVocabularyElement
	{
		/// <summary>The name of the concept, the fully qualified name of its class.</summary>
		string GetName();

		/// <summary>The identifiers of the parent concepts.</summary>
		IList GetParentConceptIdentifiers();
	}
}
