using System.Collections;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A fact type: the relation that a business member states between its roles, with the
	/// sentences that verbalize it.
	/// </summary>
	public interface IlrFactType : IlrVocabularyElement
	{
		/// <summary>The <see cref="IlrRole"/>s, by index.</summary>
		IList GetRoles();

		IlrRole GetHolderRole();

		/// <summary>The <see cref="IlrSentence"/>s of the fact type.</summary>
		IList GetSentences();

		IlrSentence GetSentence(IlrSentenceCategory category);
	}
}
