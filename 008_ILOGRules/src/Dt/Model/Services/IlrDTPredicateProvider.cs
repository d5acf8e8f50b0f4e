using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt.Model.Services
{
	/// <summary>
	/// Lists the predicates that apply to the values of a concept: the predicate sentences whose
	/// holder role is played by the concept or one of its ancestors and that start with it
	/// ("{0} is less than {1}"). One provider per locale.
	/// </summary>
	public class IlrDTPredicateProvider
	{
		private static readonly Dictionary<CultureInfo, IlrDTPredicateProvider> Providers = new Dictionary<CultureInfo, IlrDTPredicateProvider>();

		private readonly CultureInfo _locale;

		private IlrDTPredicateProvider(CultureInfo locale)
		{
			_locale = locale;
		}

		public static IlrDTPredicateProvider GetProvider(CultureInfo locale)
		{
			locale = locale ?? CultureInfo.InvariantCulture;
			lock (Providers)
			{
				IlrDTPredicateProvider provider;
				if (!Providers.TryGetValue(locale, out provider))
					Providers[locale] = provider = new IlrDTPredicateProvider(locale);
				return provider;
			}
		}

		public CultureInfo GetLocale()
		{
			return _locale;
		}

		public IList<IlrDTPredicateDescriptor> GetPredicateDescriptors(IlrVocabulary vocabulary, IlrConcept concept)
		{
			List<IlrDTPredicateDescriptor> result = new List<IlrDTPredicateDescriptor>();
			foreach (IlrFactType factType in vocabulary.GetFactTypes())
			{
				IlrRole holder = factType.GetHolderRole();
				if (holder == null || !IlrVocabularyHelper.IsSubConceptOf(concept, holder.GetConcept(), vocabulary))
					continue;
				foreach (IlrSentence sentence in factType.GetSentences())
				{
					string template = sentence.GetTextTemplate();
					if (sentence.GetCategory() == IlrSentenceCategory.PREDICATE_LITERAL && template.StartsWith("{0} "))
						result.Add(new IlrDTPredicateDescriptor(sentence, template.Substring(4)));
				}
			}
			return result;
		}
	}
}
