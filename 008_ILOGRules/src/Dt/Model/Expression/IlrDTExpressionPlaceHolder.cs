using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// A placeholder of a column expression, filled by the parameters of its cells.
	/// </summary>
	public interface IlrDTExpressionPlaceHolder
	{
		string GetText();

		string GetDefaultValue();

		IlrCardinality GetCardinality();

		/// <summary>The concept of the values the placeholder takes.</summary>
		IlrConcept GetConcept();

		/// <summary>
		/// True when the type of the place holder is known.
		/// </summary>
		bool IsValid();
	}
}
