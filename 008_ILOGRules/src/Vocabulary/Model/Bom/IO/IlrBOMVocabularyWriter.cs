using System.IO;

namespace ILOG.Rules.Vocabulary.Model.Bom.IO
{
	/// <summary>
	/// Writes a vocabulary in the text that <see cref="IlrBOMVocabularySerializer.ReadBOMVocabulary"/>
	/// reads: one "identifier#concept.label = label" line per concept, one
	/// "identifier#instance.label = label" line per concept instance and one
	/// "identifier#phrase.category = template" line per sentence of a fact type.
	/// </summary>
	public class IlrBOMVocabularyWriter
	{
		public void WriteVocabulary(IlrVocabulary vocabulary, TextWriter writer)
		{
			writer.WriteLine("# " + vocabulary.GetLocale().Name);
			foreach (IlrConcept concept in vocabulary.GetConcepts())
			{
				Write(writer, concept, "concept.label");
				foreach (IlrConceptInstance instance in vocabulary.GetConceptInstances(concept))
					Write(writer, instance, "instance.label");
			}
			foreach (IlrFactType factType in vocabulary.GetFactTypes())
			{
				foreach (IlrSentence sentence in factType.GetSentences())
					writer.WriteLine(factType.GetIdentifier() + "#phrase." + sentence.GetCategory().GetName() + " = " + sentence.GetTextTemplate());
			}
		}

		private static void Write(TextWriter writer, IlrVocabularyElement element, string kind)
		{
			writer.WriteLine(element.GetIdentifier() + "#" + kind + " = " + element.GetLabel());
		}
	}
}
