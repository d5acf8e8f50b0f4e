namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// The definition of a column of a decision table.
	/// </summary>
	public interface DTDefinition : DTExpressionDefinitionHolder
	{
		string GetId();

		int GetPlaceHolderCount();
	}
}
