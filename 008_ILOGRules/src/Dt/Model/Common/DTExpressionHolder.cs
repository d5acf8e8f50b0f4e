using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// An element that holds an expression.
	/// </summary>
	public interface DTExpressionHolder : DTModelElement
	{
		IlrDTExpression GetExpression();
	}
}
