namespace ILOG.Rules.Dt.Model.Expression
{
	/// <summary>
	/// An expression held as text.
	/// </summary>
	public interface IlrDTExpressionText : IlrDTExpression
	{
		string GetExpressionText();
	}
}
