namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// A parser configuration told of each marker of a parse that reports errors.
	/// </summary>
	public interface IlrBRLParserConfigurationDef2
	{
		void MarkerAdded(IlrBRLMarker marker);
	}
}
