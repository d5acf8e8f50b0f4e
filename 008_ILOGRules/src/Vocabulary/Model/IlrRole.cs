namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A role of a fact type: the concept that plays it and its cardinality. Role 0 is the
	/// holder role (the "this" of a member).
	/// </summary>
	public interface IlrRole
	{
		IlrFactType GetFactType();

		int GetIndex();

		string GetLabel();

		IlrConcept GetConcept();

		IlrCardinality GetCardinality();
	}
}
