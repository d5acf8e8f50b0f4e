using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// An element that holds the expression definition of a column.
	/// </summary>
	public interface DTExpressionDefinitionHolder : DTExpressionHolder
	{
		IlrDTExpressionDefinition GetExpressionDefinition();
	}
}
