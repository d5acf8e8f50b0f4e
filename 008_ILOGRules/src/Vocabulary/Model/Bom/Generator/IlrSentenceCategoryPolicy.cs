using System.Collections;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom.Generator
{
	/// <summary>
	/// Decides whether a member gets a sentence of a category.
	/// </summary>
	public interface IlrSentenceCategoryPolicy
	{
		/// <param name="member">The member to verbalize.</param>
		/// <param name="config">The configuration of the generator.</param>
		/// <param name="props">The properties of the member (such as "type", "writable", "multiple").</param>
		bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props);
	}
}
