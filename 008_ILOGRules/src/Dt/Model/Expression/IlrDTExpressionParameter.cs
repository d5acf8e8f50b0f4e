using ILOG.Rules.Dt.Error;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// The value a cell gives to a placeholder.
	/// </summary>
	public interface IlrDTExpressionParameter
	{
		string GetText();

		/// <summary>The value of a literal parameter.</summary>
		object GetValue();

		bool IsLiteral();

		IlrCardinality GetCardinality();

		bool IsValid();

		IlrDTErrorManager GetErrorManager();
	}
}
