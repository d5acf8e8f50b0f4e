namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// An action of an action set.
	/// </summary>
	public interface DTAction : DTExpressionInstanceHolder
	{
		bool IsEnabled();

		DTActionDefinition GetDefinition();

		DTActionSet GetHolderActionSet();
	}
}
