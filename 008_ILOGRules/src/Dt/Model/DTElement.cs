namespace ILOG.Rules.Dt.Model
{
	/// <summary>
	/// A node of the XML form of a decision table.
	/// </summary>
	public interface DTElement
	{
	}
}
