namespace ILOG.Rules.Brl.Value.Info
{
	/// <summary>
	/// Checks that a value is acceptable for a concept.
	/// </summary>
	public interface IlrValueChecker
	{
		bool CheckValue(object value);
	}
}
