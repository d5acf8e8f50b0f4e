using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// An element that holds an instance of a column expression: a condition or an action.
	/// </summary>
	public interface DTExpressionInstanceHolder : DTExpressionHolder
	{
		IlrDTExpressionInstance GetExpressionInstance();
	}
}
