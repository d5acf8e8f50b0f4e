namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// What a condition leads to: a partition of the next column or an action set.
	/// </summary>
	public interface DTStatement : DTModelElement
	{
		DTCondition GetParentCondition();
	}
}
