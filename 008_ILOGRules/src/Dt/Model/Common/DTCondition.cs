namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// A condition of a partition.
	/// </summary>
	public interface DTCondition : DTExpressionInstanceHolder
	{
		DTPartition GetHolderPartition();

		DTStatement GetNextStatement();
	}
}
