using System;
using System.Globalization;
using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary.Model.Helper
{
	/// <summary>
	/// Look-ups and tests on the concepts of a vocabulary, such as the built-in number, string
	/// and object concepts.
	/// </summary>
	public static class IlrVocabularyHelper
	{
		public const string OBJECT_CONCEPT = "ilog.rules.brl.Object";
		public const string NUMBER_CONCEPT = "ilog.rules.brl.Number";
		public const string STRING_CONCEPT = "ilog.rules.brl.String";
		public const string BOOLEAN_CONCEPT = "ilog.rules.brl.Boolean";
		public const string CHARACTER_CONCEPT = "ilog.rules.brl.Character";

		/// <summary>An empty vocabulary of the locale.</summary>
		public static IlrVocabulary CreateVocabulary(CultureInfo locale)
		{
			return new IlrVocabularyImpl(locale);
		}

		/// <summary>The concept of all values, the root of the concepts.</summary>
		public static IlrConcept GetObjectValueType(IlrVocabulary vocabulary)
		{
			return vocabulary.GetConcept(OBJECT_CONCEPT);
		}

		/// <summary>
		/// The concept of that identifier, else the first concept of that label (case ignored),
		/// else null.
		/// </summary>
		public static IlrConcept FindConcept(string name, IlrVocabulary vocabulary)
		{
			IlrConcept concept = vocabulary.GetConcept(name);
			if (concept == null && name != null)
			{
				foreach (IlrConcept c in vocabulary.GetConcepts())
				{
					if (string.Equals(c.GetLabel(), name, StringComparison.OrdinalIgnoreCase))
						return c;
				}
			}
			return concept;
		}

		/// <summary>
		/// True when the concept is the super-concept itself, one of its descendants, or when the
		/// super-concept is the object concept.
		/// </summary>
		public static bool IsSubConceptOf(IlrConcept concept, IlrConcept superConcept, IlrVocabulary vocabulary)
		{
			if (concept == null || superConcept == null)
				return false;
			return superConcept.GetIdentifier() == OBJECT_CONCEPT || IsDescendant(concept, superConcept.GetIdentifier(), vocabulary);
		}

		public static bool IsNumber(IlrConcept concept)
		{
			return IsA(concept, NUMBER_CONCEPT);
		}

		public static bool IsString(IlrConcept concept)
		{
			return IsA(concept, STRING_CONCEPT);
		}

		public static bool IsBoolean(IlrConcept concept)
		{
			return IsA(concept, BOOLEAN_CONCEPT);
		}

		public static bool IsCharacter(IlrConcept concept)
		{
			return IsA(concept, CHARACTER_CONCEPT);
		}

		private static bool IsA(IlrConcept concept, string identifier)
		{
			return concept != null && IsDescendant(concept, identifier, concept.GetVocabulary());
		}

		private static bool IsDescendant(IlrConcept concept, string identifier, IlrVocabulary vocabulary)
		{
			if (concept.GetIdentifier() == identifier)
				return true;
			foreach (IlrConcept parent in vocabulary.GetParentConcepts(concept))
			{
				if (IsDescendant(parent, identifier, vocabulary))
					return true;
			}
			return false;
		}
	}
}
