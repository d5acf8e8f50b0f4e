using System.Globalization;
using System.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules.Vocabulary.Model.Bom.Generator;
using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary.Model.Bom.IO
{
	/// <summary>
	/// Reads a BOM vocabulary from the text of its object model and the text of its vocabulary.
	/// The vocabulary text has one "key = value" line per label, blank lines and lines starting
	/// with '#' or '!' being skipped. The key is an element identifier, '#' and what the value
	/// gives: "concept.label" and "instance.label" the label of a concept or concept instance,
	/// "phrase." and a sentence category name (such as "phrase.navigation") the text template of
	/// that sentence of a fact type: "a.Person/age#phrase.navigation = the age of {0}".
	/// </summary>
	public static class IlrBOMVocabularySerializer
	{
		/// <summary>
		/// The vocabulary of the object model, generated from it, with the labels and sentences of
		/// the vocabulary text in place of the generated ones; keys of elements the object model
		/// does not verbalize are skipped.
		/// </summary>
		public static IlrVocabulary ReadBOMVocabulary(TextReader objectModelReader, TextReader vocabularyReader, CultureInfo locale, IlrObjectModel_Constants.Platform platform)
		{
			IlrObjectModel objectModel = new IlrReflect(platform, objectModelReader);
			IlrVocabulary vocabulary = IlrBOMVocabularyFactory.CreateBOMVocabulary(locale, objectModel);
			IlrVocabularyGeneratorConfiguration configuration = new IlrVocabularyGeneratorConfiguration1();
			configuration.SelectAllClasses(true);
			configuration.SelectGetter(true);
			configuration.SelectInstances(true);
			configuration.SelectOthers(true);
			configuration.SelectSetter(true);
			IlrVocabularyGeneratorNoGenerics generator = new IlrVocabularyGeneratorNoGenerics(vocabulary, objectModel, configuration);
			generator.ConsiderAlternateAsBOMTemplate(true);
			generator.FillVocabulary();
			string line;
			while ((line = vocabularyReader.ReadLine()) != null)
			{
				line = line.Trim();
				int equal = line.IndexOf('=');
				int hash = equal < 0 ? -1 : line.LastIndexOf('#', equal);
				if (line.Length == 0 || line[0] == '#' || line[0] == '!' || hash <= 0)
					continue;
				string kind = line.Substring(hash + 1, equal - hash - 1).Trim();
				string value = line.Substring(equal + 1).Trim();
				IlrVocabularyElement element = vocabulary.GetVocabularyElement(line.Substring(0, hash).Trim());
				IlrFactTypeImpl factType = element as IlrFactTypeImpl;
				if (factType != null && kind.StartsWith("phrase."))
				{
					foreach (IlrSentenceCategory category in IlrSentenceCategory.VALUES)
					{
						if (category.GetName() != kind.Substring("phrase.".Length))
							continue;
						IlrMutableVerbalizable sentence = factType.GetSentence(category) as IlrMutableVerbalizable;
						if (sentence != null)
							sentence.SetLabel(value);
						else
							factType.AddSentence(category, value);
					}
				}
				else if ((element is IlrConcept && kind == "concept.label") || (element is IlrConceptInstance && kind == "instance.label"))
				{
					((IlrMutableVerbalizable)element).SetLabel(value);
				}
			}
			vocabulary.GetController().GetCacheManager().SetCachingEnabled(true);
			return vocabulary;
		}
	}
}
