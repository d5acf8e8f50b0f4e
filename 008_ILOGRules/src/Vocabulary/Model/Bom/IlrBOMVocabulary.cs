using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// A vocabulary built over an object model: each concept stands for a class and each fact
	/// type for a member.
	/// </summary>
	public interface IlrBOMVocabulary : IlrVocabulary
	{
		IlrObjectModel GetObjectModel();

		IlrClass GetClass(IlrConcept concept);

		IlrMember GetMember(IlrFactType factType);

		IlrFactType GetFactType(IlrMember member);
	}
}
