using System.Collections.Generic;

namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// The expression of a cell: the column expression with the cell's parameter values.
	/// </summary>
	public interface IlrDTExpressionInstance : IlrDTExpression
	{
		IlrDTExpressionDefinition GetDefinition();

		IlrDTExpressionParameter GetParameter(int index);

		IList<IlrDTExpressionParameter> GetParameters();

		void SetParameterText(int index, string text);
	}
}
