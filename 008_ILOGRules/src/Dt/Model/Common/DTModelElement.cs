namespace ILOG.Rules.Dt.Model.Common
{
	/// <summary>
	/// An element of a decision table model.
	/// </summary>
	public interface DTModelElement
	{
		DTModel GetModel();
	}
}
