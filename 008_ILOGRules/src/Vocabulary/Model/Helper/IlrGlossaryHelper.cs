using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary.Model.Helper
{
	/// <summary>
	/// Names of the standard term properties, and term creation.
	/// </summary>
	public static class IlrGlossaryHelper
	{
		public const string SINGULAR_DEFINITE_ARTICLE = "singularDefiniteArticle";
		public const string PLURAL_DEFINITE_ARTICLE = "pluralDefiniteArticle";
		public const string SINGULAR_INDEFINITE_ARTICLE = "singularIndefiniteArticle";
		public const string PLURAL_INDEFINITE_ARTICLE = "pluralIndefiniteArticle";

		/// <summary>
		/// Returns a new term that has no listeners and is in no glossary until it is added to one.
		/// </summary>
		public static IlrTerm CreateTerm(string label)
		{
			return new IlrTermImpl(label);
		}
	}
}
