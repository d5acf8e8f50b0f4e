using System;
using System.Runtime.CompilerServices;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Vocabulary.Forms
{
	/// <summary>
	/// Settings attached to a vocabulary that say how a vocabulary browser shows it: which concepts,
	/// under what root text, and the variables a rule can use.
	/// </summary>
	public static class VocabularyTreeBuilder
	{
		#region Fields

		/// <summary>
		/// Root text of the vocabulary of a ruleflow's rule selections.
		/// </summary>
		public const string RuleSelectionVocabularyNodeText = "Rule selection";

		private static readonly ConditionalWeakTable<IlrVocabulary, Settings> _settings = new ConditionalWeakTable<IlrVocabulary, Settings>();

		#endregion

		#region Methods

		public static Predicate<IlrConcept> GetConceptFilter(IlrVocabulary vocabulary)
		{
			return _settings.GetOrCreateValue(vocabulary).ConceptFilter;
		}

		public static void SetConceptFilter(IlrVocabulary vocabulary, Predicate<IlrConcept> filter)
		{
			_settings.GetOrCreateValue(vocabulary).ConceptFilter = filter;
		}

		public static string GetDisplayName(IlrVocabulary vocabulary)
		{
			return _settings.GetOrCreateValue(vocabulary).DisplayName;
		}

		public static void SetDisplayName(IlrVocabulary vocabulary, string displayName)
		{
			_settings.GetOrCreateValue(vocabulary).DisplayName = displayName;
		}

		public static IlrBRLVariableProvider GetVariableProvider(IlrVocabulary vocabulary)
		{
			return _settings.GetOrCreateValue(vocabulary).VariableProvider;
		}

		public static void SetVariableProvider(IlrVocabulary vocabulary, IlrBRLVariableProvider provider)
		{
			_settings.GetOrCreateValue(vocabulary).VariableProvider = provider;
		}

		#endregion

		private class Settings
		{
			public Predicate<IlrConcept> ConceptFilter;
			public string DisplayName;
			public IlrBRLVariableProvider VariableProvider;
		}
	}
}
