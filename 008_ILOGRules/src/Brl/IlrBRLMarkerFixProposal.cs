namespace ILOG.Rules.Brl
{
	/// <summary>
	/// One way to fix a marker: a label and the text corrections that make it.
	/// </summary>
	public class IlrBRLMarkerFixProposal
	{
		private readonly string _displayString;
		private readonly IlrBRLMarkerFixTextCorrection[] _corrections;

		public IlrBRLMarkerFixProposal(string displayString, params IlrBRLMarkerFixTextCorrection[] corrections)
		{
			_displayString = displayString;
			_corrections = corrections;
		}

		public string GetDisplayString()
		{
			return _displayString;
		}

		public IlrBRLMarkerFixTextCorrection[] GetTextCorrections()
		{
			return _corrections;
		}

		public override string ToString()
		{
			return _displayString;
		}
	}
}
