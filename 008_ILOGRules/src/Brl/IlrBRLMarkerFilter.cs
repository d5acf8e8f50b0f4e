namespace ILOG.Rules.Brl
{
	/// <summary>
	/// Chooses which markers of a parse are kept.
	/// </summary>
	public interface IlrBRLMarkerFilter
	{
		bool Accept(IlrBRLMarker marker);
	}
}
