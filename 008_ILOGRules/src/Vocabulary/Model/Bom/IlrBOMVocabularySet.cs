using System.Collections;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// A BOM vocabulary made of several BOM vocabularies.
	/// </summary>
	public interface IlrBOMVocabularySet : IlrBOMVocabulary
	{
		/// <summary>The <see cref="IlrBOMVocabulary"/>s of the set.</summary>
		IList GetVocabularies();
	}
}
