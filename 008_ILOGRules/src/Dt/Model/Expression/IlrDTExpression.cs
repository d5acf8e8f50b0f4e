using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Error;

namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// A business-language expression of a decision table: a column expression or a cell value.
	/// </summary>
	public interface IlrDTExpression
	{
		/// <summary>The parsed form of the expression; null if it does not parse.</summary>
		IlrSyntaxTree GetSyntaxTree();

		/// <summary>The table the expression belongs to.</summary>
		DTContext GetDTContext();

		IlrDTErrorManager GetErrorManager();
	}
}
