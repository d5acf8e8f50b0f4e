namespace ILOG.Rules.Brl
{
	/// <summary>
	/// One way to fix a marker: a label and the text corrections that make it.
	/// </summary>
	public class IlrBRLMarkerFixProposal
	{
		private readonly string _displayString;
		private readonly IlrBRLMarkerFixTextCorrection[] _corrections;
		private float _relevantDistance;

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

		/// <summary>How far the proposal is from the text it fixes: the smaller, the more relevant.</summary>
		public float GetRelevantDistance()
		{
			return _relevantDistance;
		}

		public void SetRelevantDistance(float relevantDistance)
		{
			_relevantDistance = relevantDistance;
		}

		public override string ToString()
		{
			return _displayString;
		}
	}
}
