namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// The definition of an action column.
	/// </summary>
	public interface DTActionDefinition : DTDefinition
	{
	}
}
