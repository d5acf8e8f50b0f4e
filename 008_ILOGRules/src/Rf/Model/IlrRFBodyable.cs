namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// An element with a main body; null when it has none.
	/// </summary>
	public interface IlrRFBodyable
	{
		IlrRFBody GetBody();
	}
}
